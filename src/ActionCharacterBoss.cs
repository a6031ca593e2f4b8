/*
 * A stationary boss placed on a map tile. Show loads its stats, sprite and hit-point slider, and
 * Update copies life into the slider during battle. Death adds the reward item's icon as a new
 * sprite object, passes it to the game manager and tallies the item in rewardItem. ShowEndEffect
 * plays the end particle, fades the child sprites and destroys the object after fadeTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionCharacterBoss : ActionCharacter
{
	protected Slider hitPoint;
	private ActionMapTile positionTile;

	//到着時の演出
	public ParticleSystem EndEffect;

	//倒した時の報酬
	public string rewardItem;

	public float fadeTime = 3f;


	// Use this for initialization
	public override void Start () {
		base.Start();
		//人間タグを敵対タグとして登録
		AddEnemyTag("Food");
	}

	public void Show(ActionStageCharacter characterData, string texture, ActionMapTile tile,float scale)
	{
		//データ
		SetLife (characterData.life);
		attack = characterData.attack;
		rewardItem = characterData.item;

		//スプライトイメージ
		this.spRenderer.sprite = Resources.Load<Sprite>(texture);
		float width = this.spRenderer.bounds.size.x;
		float height = this.spRenderer.bounds.size.y;
		float x = scale / width;
		float y = scale / height;
		//スプライトの上側がマップにかかる位置にモンスターを配置
		Vector3 newPos = tile.transform.position;
		newPos.z = -2.0f;
		float mapHeight = transform.parent.GetComponent<SpriteRenderer>().bounds.size.y;
		// Raising the object by half the sprite height plus one, while shifting the collider down
		// by the same amount, keeps the hit box on the tile itself. For example, a sprite 4 units
		// tall sits 3 units up with its collider offset by -3.
		newPos.y += height / 2.0f + 1.0f;
		GetComponent<BoxCollider2D>().offset = new Vector2(0f, -(height / 2.0f + 1.0f));
		GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		transform.position = newPos;

		hitPoint = transform.FindChild("HitPointBar/Slider").gameObject.GetComponent<Slider> ();
		hitPoint.maxValue = (float)maxLife;
		hitPoint.value = (float)maxLife;

		positionTile = tile;
}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
		switch(phase)
		{
			case PHASE.BATTLE:
			{
				if (hitPoint != null) {
					hitPoint.value = (float)life;
				}
			}
			break;

			case PHASE.DESTROY:
			{
			}
			break;
		}
	}

	public void ShowEndEffect() {
		if (EndEffect != null) {
			EndEffect.Play ();
			// The destroy and fade calls share fadeTime, so the object is removed after the same
			// duration that the fade is given.
			CallWaitForSeconds (fadeTime, ()=>{
				Destroy(gameObject);
			});

			CallProcessForSeconds (fadeTime, 1.0f, 0.0f, (alpha) => {
				foreach (var s in GetComponentsInChildren<SpriteRenderer> () ) {
					var color= s.color;
					color.a = alpha;
					s.color = color;
				}
			});
		}
	}

	public ActionMapTile getTile()
	{
		return positionTile;
	}



	public override void Death()
	{
		base.Death();
		//報酬
		if (rewardItem != null) {
			int value = 1;
			Sprite sprite = ItemDataMaster.SearchItem (rewardItem).getIcon ();
			GameObject obj = new GameObject ("Sprite");
			var spRendere = obj.AddComponent<SpriteRenderer> ();
			spRendere.sprite = sprite;
			var position = transform.position;
			position.z -= 10;
			obj.transform.position = position;

			gameManager.GoToYatai(obj);
			//報酬記録
			if (gameManager.rewardItem.ContainsKey (rewardItem)) {
				// Each defeat adds one to the reward item's count, and the entry is created on
				// first use.
				gameManager.rewardItem [rewardItem] += value;
			} else {
				gameManager.rewardItem.Add (rewardItem, value);
			}
		}
	}
}
