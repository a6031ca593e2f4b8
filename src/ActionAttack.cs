/*
 * Runs a charge-then-ready attack button. Attack dims the recipe icon and enters CHARGE, and
 * Update then fills stateObject over the recipe's charge time. When the charge completes, Update
 * re-enables the button, restores the icon and switches to ACTIVE. Stop and Resume pause this
 * object's tweens and return to the phase saved in bPhase, and StartBoost shortens the charge to
 * 0.1 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionAttack : MonoBehaviour {
	public GameObject monsterOriginal;
	public Image stateObject;
	/// <summary>
	/// Starts in STOP, so nothing charges until Attack is called.
	/// </summary>
	private ActionAttack.PHASE phase = PHASE.STOP;
	private ActionAttack.PHASE bPhase = PHASE.STOP;
	public RecipeBase recipeData;

	public Image foodsImage; 
	private float chargeTimer;
	private float chargeLimit;
	private float chargeRecipeLimit;

	private enum PHASE
	{
		CHARGE,
		ACTIVE,
		STOP
	}

	private ActionGameManager gameManager;

	private bool boost;

	void Start () {
		gameManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<ActionGameManager>();
	}
	
	// Update is called once per frame
	void Update () {
		switch (phase) {
		case PHASE.CHARGE:
			GetComponent<Button> ().enabled = false;
			chargeTimer += Time.deltaTime;

			if (boost) {
				chargeLimit = 0.1f;
			} else {
				chargeLimit = chargeRecipeLimit;
			}

			// Example: with chargeRecipeLimit 2, 0.5 s elapsed gives a fill of 0.25; with boost
			// on, the same 0.5 s already exceeds 0.1, so the charge completes.
			stateObject.fillAmount = chargeTimer / chargeLimit;

			if (chargeTimer >= chargeLimit) {
				gameObject.GetComponent<Button> ().enabled = true;
				foodsImage.color = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
				setPhase (PHASE.ACTIVE);
			}
			break;

		case PHASE.ACTIVE:
			break;

		case PHASE.STOP:
			break;
		}
	}

	public void Attack()
	{
		chargeTimer = 0.0f;
		foodsImage.color = new Vector4(1.0f, 1.0f, 1.0f, 0.4f);
		setPhase (PHASE.CHARGE);
	}

	public void Stop() {
		Debug.Log ("attack pause");
		iTween.Pause (this.gameObject);
		setPhase (PHASE.STOP);
	}

	public void Resume() {
		Debug.Log ("attack resume");
		iTween.Resume (this.gameObject);
		setPhase (bPhase);
	}

	/// <summary>
	/// 加速開始
	/// </summary>
	public void StartBoost()
	{
		boost = true;
	}

	/// <summary>
	/// 加速終了
	/// </summary>
	public void EndBoost()
	{
		boost = false;
	}

	private void setPhase(PHASE newPhase)
	{
		// Keeps the phase being left so that Resume can return to it.
		bPhase = phase;
		phase = newPhase;
	}
	
	//新しいオブジェクトが作成された時に呼び出すメソッド
	public void setRecipe(RecipeBase recipe)
	{
		recipeData = recipe;
		if (recipeData != null) {
			foodsImage.GetComponent<Image>().sprite = recipeData.getIcon ();
			chargeRecipeLimit = recipeData.charge;
		}
	}
}
