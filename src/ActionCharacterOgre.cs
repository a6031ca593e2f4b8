/*
 * A walking monster that fights food. Init loads its stats and walking sprites by monster id. On
 * reaching the goal, it passes its attack value to the delegate set through setGoalAction, moves
 * to y 0 and is removed from the game manager's ogreList. Death plays the purify sound and
 * particle, after which the DESTROY branch fades the sprites until the removal one second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionCharacterOgre : ActionMoveCharacter
{

	//限界距離分消えるためのタイムスタンプ
	private float currentRemainTime;

	//ゴール時のアクション
	private onGoalAction goalAction;

	public float fadeTime = 1f;

	public delegate void onGoalAction(int damage);

	// Use this for initialization
	public override void Start () {
		base.Start();
		//人間タグを敵対タグとして登録
		AddEnemyTag ("Food");
	}

	// Update is called once per frame
	public override void Update () {
		base.Update ();
		switch (phase) {
			case PHASE.BATTLE:
			{}
			break;

			case PHASE.DESTROY:
			{
				currentRemainTime -= Time.deltaTime;

				// Example: with fadeTime 1, 0.25 s after the fade starts the alpha is 0.75.
				float alpha = currentRemainTime / fadeTime;
				foreach (var s in GetComponentsInChildren<SpriteRenderer> () ) {
					var color= s.color;
					color.a = alpha;
					s.color = color;
				}
			}
			break;

			case PHASE.GOAL:
			{
				// setGoalAction must have been called first, because the delegate is invoked
				// without a null check.
				goalAction(attack);
				iTween.MoveTo(gameObject, iTween.Hash("y", 0, "time", 4, "easeType", iTween.EaseType.linear));
				currentRemainTime = fadeTime;
				StartCoroutine (ActionCharacter.DelayMethod(1.0f,() => {
					gameManager.ogreList.Remove(this);
					Destroy (this.gameObject);
				}));
				// Set directly so that the goal actions run on one frame only.
				phase = PHASE.DESTROY;
			}
			break;

		}

	}

	public void Init (string monsterId)
	{
		ActionStageMonster data = ActionDataMaster.data.monsterList [monsterId];
		SetLife (data.life);
		attack = data.attack;
		moveSpeed = data.speed;

		// The down, right and left pairs all load the same move01 and move02 sprites; the up pair
		// is left unchanged.
		Image_DOWN[0] = Resources.Load<Sprite>("Common/Image/Ogre/" + monsterId + "/move01");
		Image_DOWN[1] = Resources.Load<Sprite>("Common/Image/Ogre/" + monsterId + "/move02");
		Image_RIGHT[0] = Resources.Load<Sprite>("Common/Image/Ogre/" + monsterId + "/move01");
		Image_RIGHT[1] = Resources.Load<Sprite>("Common/Image/Ogre/" + monsterId + "/move02");
		Image_LEFT[0] = Resources.Load<Sprite>("Common/Image/Ogre/" + monsterId + "/move01");
		Image_LEFT[1] = Resources.Load<Sprite>("Common/Image/Ogre/" + monsterId + "/move02");

		Images [0].sprite = Image_DOWN[0];
		Images [1].sprite = Image_DOWN[1];

		float width = this.Images[0].sprite.bounds.size.x;
		float height = this.Images[0].sprite.bounds.size.y;
		// Dividing 1.5 by the sprite's size makes each frame 1.5 units wide and 1.5 units tall.
		float x = 1.5f / width;
		float y = 1.5f / height;
		Images [0].transform.localScale = new Vector3(x, y, 1.0f);
		Images [1].transform.localScale = new Vector3(x, y, 1.0f);
	}

	public void setGoalAction(onGoalAction action)
	{
		goalAction = action;
	}

	public override void Death()
	{
		base.Death();
		gameManager.PlaySE ("se_action_purify");
		transform.FindChild("RemoveEffect").GetComponent<ParticleSystem>().Play();
		Debug.Log ("monster destroy");

		StartCoroutine(ActionCharacter.DelayMethod(1.0f,() => {
			gameManager.ogreList.Remove(this);
			Destroy (this.gameObject);
		}));
		currentRemainTime = fadeTime;
	}
}
