/*
 * A walking food character that fights monsters tagged "Enemy". It plays walking sounds and a
 * battle particle according to its phase, shows a floating damage number on each Damage call, and
 * on death flees toward a random point no higher than its current one before removing itself from
 * the game manager's foodList. Its own phase switch runs before the base phase machine each frame.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using UnityEngine.UI;

public class ActionCharacterFood : ActionMoveCharacter
{

	private float moveTimer;
	private float currentRemainTime;
	private ParticleSystem battleEffect;

	public CanvasGroup DamageCanvas;
	public Text DamageText;
	public GameObject RecipeImage;

	[SerializeField]
	private float dist = 20;
	private float walkingTime = 1f;
	public float fadeTime = 1f;

	// Use this for initialization
	public override void Start () {
		base.Start();
		//モンスタータグを敵対タグとして登録
		AddEnemyTag ("Enemy");

		Images [0].sprite = Image_UP[0];
		Images [1].sprite = Image_UP[1];

		float width = this.Images[0].sprite.bounds.size.x;
		float height = this.Images[0].sprite.bounds.size.y;
		float x = 1f / width;
		float y = 1f / height;
		// Both axes use x so the recipe image keeps its aspect ratio; a sprite 2 units wide yields
		// a scale of 0.5.
		RecipeImage.transform.localScale = new Vector3(x, x, 1.0f);

		battleEffect = transform.FindChild ("KemuriEffect").GetComponent<ParticleSystem> ();
	}

	// Update is called once per frame
	public override void Update () {
		switch (phase) {
		case PHASE.NEW:
			{
			}
			break;

		case PHASE.MOVE:
			{
				moveTimer += Time.deltaTime;

				if (moveTimer > walkingTime) {
					seManager.Play ("se_action_walking");
					moveTimer = 0f;
				}
			}
			break;

		case PHASE.BATTLESTART:
			{
				// This switch runs before base.Update moves BATTLESTART on to BATTLE, so the
				// effect is started on a single frame per battle.
				battleEffect.Play();
			}
			break;

		case PHASE.BATTLE:
			{
				// Restarts the effect that STOP paused once Resume brings the phase back to
				// BATTLE.
				if (battleEffect.isPaused) {
					battleEffect.Play();
				}
			}
			break;

		case PHASE.BATTLEEND:
			{
				battleEffect.Stop ();
			}
			break;

		case PHASE.STOP:
			{
				battleEffect.Pause ();
			}
			break;

		case PHASE.GOAL:
			{
				iTween.MoveBy (gameObject, iTween.Hash ("y", 4, "time", 4, "easeType", iTween.EaseType.linear));
				currentRemainTime = fadeTime;
				StartCoroutine (ActionCharacter.DelayMethod (1.0f, () => {
					gameManager.foodList.Remove(this);
					Destroy (this.gameObject);
				}));
				// Assigning DESTROY directly, without setPhase, limits the GOAL branch to one
				// frame, so the tween and the delayed removal are scheduled once.
				phase = PHASE.DESTROY;
			}
			break;

		}
		base.Update ();
	}

	public void setRecipeData(RecipeBase data)
	{
		moveSpeed = data.speed;
		SetLife(data.life);
	}

	/// <summary>
	/// ダメージ処理
	/// </summary>
	/// <param name="damage">Damage.</param>
	public override int Damage(int damage)
	{
		//ダメージ表示
		DamageText.text = damage.ToString();
		// The number is written to the template before cloning, so the clone carries it;
		// RemoveDamage destroys the clone when its 0.5 s rise ends.
		GameObject copyCanvas = (GameObject)Instantiate(DamageCanvas.gameObject, Vector3.zero, Quaternion.identity);
		copyCanvas.SetActive(true);
		copyCanvas.transform.SetParent(this.transform, false);
		GameObject text =  copyCanvas.transform.Find("DamageText").gameObject;
		text.transform.localPosition = Vector3.zero;
		copyCanvas.transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(-30f, 30f)));
		iTween.MoveTo(text, iTween.Hash("y", 200, "time", 0.5f, "easeType", iTween.EaseType.easeOutExpo, "isLocal", true, "oncomplete", "RemoveDamage", "oncompletetarget", this.gameObject, "oncompleteparams", copyCanvas));

		return base.Damage (damage);
	}

	public void RemoveDamage(GameObject target) {
		Destroy (target);
	}

	/// <summary>
	/// 加速開始
	/// </summary>
	public void startBoost()
	{
		boost = true;
	}

	/// <summary>
	/// 加速終了
	/// </summary>
	public void endBoost()
	{
		boost = false;
	}

	/// <summary>
	/// OnePunchStart
	/// </summary>
	public void startOnePunch()
	{
		onePunch = true;
	}

	/// <summary>
	/// OnePunchEnd
	/// </summary>
	public void endOnePunch()
	{
		onePunch = false;
	}

	/// <summary>
	/// ライフを10回復
	/// </summary>
	public void startHpUp()
	{
		// No cap is applied, so life can rise above maxLife.
		life += 10;
	}

	public override void Death()
	{
		base.Death();
		gameManager.PlaySE ("se_action_escape");
		// Random.Range with int arguments yields 0 to 179, and Cos and Sin read that value as
		// radians.
		float rad = UnityEngine.Random.Range (0, 180);
		float newX = this.transform.position.x - this.dist * Mathf.Cos (rad);
		// The absolute value keeps the escape target at or below the current height.
		float newY = this.transform.position.y - Mathf.Abs(this.dist * Mathf.Sin (rad));
		// Disabling the collider and putting the body to sleep stop further trigger contact while
		// the character flees.
		GetComponent<BoxCollider2D>().enabled = false;
		GetComponent<Rigidbody2D> ().Sleep ();
		Debug.Log (life + ":escape");
		iTween.Resume (this.gameObject, "move");
		iTween.MoveTo (this.gameObject, iTween.Hash ("y", newY, "x", newX, "time", 2, "oncomplete", "destroyCallBack", "oncompletetarget", this.gameObject, "easeType", iTween.EaseType.linear));
		Debug.Log ("food destroy");
	}

	//食事削除処理
	public void destroyCallBack() {
		gameManager.foodList.Remove(this);
		Destroy (this.gameObject);
	}
}
