/*
 * Keeps a five-button footer in step with the current scene and turns taps on the adventure,
 * recipe and shop buttons into scene changes. CheckFooterButtonState first re-enables every button
 * and sets every image to its off sprite. It then disables and lights only the button for the
 * given scene, so any other scene name leaves all five enabled and off. Awake fills the buttons
 * array in the fixed order farm, characters, stage select, recipe, shop, which the index-based
 * switch depends on, so it must run first. The three click handlers share one gate: tutorial
 * permission, then the SceneCommon cantTapButton flag and the open sub-window check, after which
 * they set cantTapButton themselves.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// フッター操作クラス
/// </summary>
public class FooterController : MonoBehaviour
{
	/// <summary>
	/// 畑画面へ戻るボタン
	/// </summary>
	public GameObject toFarmButton;

	/// <summary>
	/// キャラクター画面を開くボタン
	/// </summary>
	public GameObject toCharactersButton;

	/// <summary>
	/// ステージ選択画面を開くボタン
	/// </summary>
	public GameObject toStageSelectButton;

	/// <summary>
	/// レシピ画面を開くボタン
	/// </summary>
	public GameObject toRecipeButton;

	/// <summary>
	/// 猫屋敷を開くボタン
	/// </summary>
	public GameObject toShopButton;


	/// <summary>
	/// Each on/off pair is the image ChangeButtonSprite gives a footer button when its scene is or
	/// is not the current one.
	/// </summary>
	public Sprite farmOnSprite;
	public Sprite farmOffSprite;
	public Sprite characterOnSprite;
	public Sprite characterOffSprite;
	public Sprite actionOnSprite;
	public Sprite actionOffSprite;
	public Sprite recipeOnSprite;
	public Sprite recipeOffSprite;
	public Sprite shopOnSprite;
	public Sprite shopOffSprite;


	/// <summary>
	/// フッター全ボタン
	/// </summary>
	private Button[] buttons;

	/// <summary>
	/// 屋台オブジェクトへのパス
	/// </summary>
	private string yataiObjectPath = "SceneObjects/Yatai";

	/// <summary>
	/// 小屋オブジェクトへのパス
	/// </summary>
	private string hutObjectPath = "SceneObjects/Hut";

	/// <summary>
	/// 猫オブジェクトへのパス
	/// </summary>
	private string catObjectPath = "SceneObjects/Cat/CatObject";


	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		// ボタンを取得
		buttons = new Button[5]
		{
			toFarmButton.GetComponent<Button>(),
			toCharactersButton.GetComponent<Button>(),
			toStageSelectButton.GetComponent<Button>(),
			toRecipeButton.GetComponent<Button>(),
			toShopButton.GetComponent<Button>(),
		};
	}


	/// <summary>
	/// 現在のフッター状態を確認
	/// </summary>
	public void CheckFooterButtonState(Scene_Define.SCENE_NAME sceneName)
	{
		ChangeButtonState(sceneName);
		ChangeButtonSprite(sceneName);
	}
	
	/// <summary>
	/// フッタのボタンの状態を変更
	/// </summary>
	private void ChangeButtonState(Scene_Define.SCENE_NAME sceneName)
	{
		// Every button is reset to tappable first, so a button disabled for an earlier scene works
		// again.
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].interactable = true;
		}

		// Indices follow Awake's array order. For example, RECIPE disables buttons[3], which is
		// toRecipeButton.
		switch (sceneName)
		{
			case Scene_Define.SCENE_NAME.FARM:
				buttons[0].interactable = false;
				break;
			case Scene_Define.SCENE_NAME.CHARACTERS:
				buttons[1].interactable = false;
				break;
			case Scene_Define.SCENE_NAME.ACTION_SELECT:
				buttons[2].interactable = false;
				break;
			case Scene_Define.SCENE_NAME.RECIPE:
				buttons[3].interactable = false;
				break;
			case Scene_Define.SCENE_NAME.SHOP:
				buttons[4].interactable = false;
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// フッタのボタンの画像を変更
	/// </summary>
	private void ChangeButtonSprite(Scene_Define.SCENE_NAME sceneName)
	{
		// Resetting all five images to off first means at most one button shows its on sprite.
		toFarmButton.GetComponent<Image>().sprite = farmOffSprite;
		toCharactersButton.GetComponent<Image>().sprite = characterOffSprite;
		toStageSelectButton.GetComponent<Image>().sprite = actionOffSprite;
		toRecipeButton.GetComponent<Image>().sprite = recipeOffSprite;
		toShopButton.GetComponent<Image>().sprite = shopOffSprite;

		switch (sceneName)
		{
			case Scene_Define.SCENE_NAME.FARM:
				toFarmButton.GetComponent<Image>().sprite = farmOnSprite;
				break;
			case Scene_Define.SCENE_NAME.CHARACTERS:
				toCharactersButton.GetComponent<Image>().sprite = characterOnSprite;
				break;
			case Scene_Define.SCENE_NAME.ACTION_SELECT:
				toStageSelectButton.GetComponent<Image>().sprite = actionOnSprite;
				break;
			case Scene_Define.SCENE_NAME.RECIPE:
				toRecipeButton.GetComponent<Image>().sprite = recipeOnSprite;
				break;
			case Scene_Define.SCENE_NAME.SHOP:
				toShopButton.GetComponent<Image>().sprite = shopOnSprite;
				break;
			default:
				break;
		}
	}


	/// <summary>
	/// フッターの冒険ボタン押下
	/// </summary>
	public void OnClickFooterActionButton()
	{
		// シーンの切り替えが行えるかどうかチェック
		if (!TutorialManager.GetCanSceneChange(Scene_Define.SCENE_NAME.ACTION_SELECT)) { return; }

		// SceneCommon is looked up by path on every tap rather than cached.
		SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

		// Returns while an earlier tap still holds cantTapButton or a sub-window is open, so
		// repeated taps cannot start a second transition.
		if (sceneCommon.m_playingData.cantTapButton || sceneCommon.GetSubWindowActiveFlag()) { return; }

		// ボタンを押せないようにする
		sceneCommon.m_playingData.cantTapButton = true;
		
		// ボタンをカメラに近づけるアニメーション呼ぶ
		if (sceneCommon.m_playingData.nowSceneName == Scene_Define.SCENE_NAME.FARM)
		{
			// On the farm, the Farm_Yatai object supplies the coroutine, but StartCoroutine runs
			// it on this footer component, so it stops if this object is disabled or destroyed.
			Farm_Yatai farm_Yatai = GameObject.Find(yataiObjectPath).GetComponent<Farm_Yatai>();

			StartCoroutine(farm_Yatai.ActionButtonAnimation());
		}

		// ボタンをカメラに近づけなくても良い画面の場合
		else
		{
			// Outside the farm the scene changes at once, with cantTapButton already set just
			// above.
			sceneCommon.SceneChange(Scene_Define.SCENE_NAME.ACTION_SELECT);
		}

	}

	/// <summary>
	/// フッターのレシピボタン押下
	/// </summary>
	public void OnClickFooterRecipeButton()
	{
		// シーンの切り替えが行えるかどうかチェック
		if (!TutorialManager.GetCanSceneChange(Scene_Define.SCENE_NAME.RECIPE)) { return; }

		SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

		if (sceneCommon.m_playingData.cantTapButton || sceneCommon.GetSubWindowActiveFlag()) { return; }

		// ボタンを押せないようにする
		sceneCommon.m_playingData.cantTapButton = true;

		// ボタンをカメラに近づけるアニメーション呼ぶ
		if (sceneCommon.m_playingData.nowSceneName == Scene_Define.SCENE_NAME.FARM)
		{
			// Same farm-only pattern, using the Hut object's HutAnimation coroutine for the recipe
			// button.
			Hut hut = GameObject.Find(hutObjectPath).GetComponent<Hut>();

			StartCoroutine(hut.HutAnimation());
		}

		// ボタンをカメラに近づけなくても良い画面の場合
		else
		{
			sceneCommon.SceneChange(Scene_Define.SCENE_NAME.RECIPE);
		}
	}

	/// <summary>
	/// フッターの猫ボタン押下
	/// </summary>
	public void OnClickFooterShopButton()
	{
		// シーンの切り替えが行えるかどうかチェック
		if (!TutorialManager.GetCanSceneChange(Scene_Define.SCENE_NAME.SHOP)) { return; }

		SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

		if (sceneCommon.m_playingData.cantTapButton || sceneCommon.GetSubWindowActiveFlag()) { return; }

		// ボタンを押せないようにする
		sceneCommon.m_playingData.cantTapButton = true;

		// ボタンをカメラに近づけるアニメーション呼ぶ
		if (sceneCommon.m_playingData.nowSceneName == Scene_Define.SCENE_NAME.FARM)
		{
			// Same pattern again, using the cat object's ShopButtonAnimation coroutine for the
			// shop button.
			Farm_Cat farm_Cat = GameObject.Find(catObjectPath).GetComponent<Farm_Cat>();

			StartCoroutine(farm_Cat.ShopButtonAnimation());
		}

		// ボタンをカメラに近づけなくても良い画面の場合
		else
		{
			sceneCommon.SceneChange(Scene_Define.SCENE_NAME.SHOP);
		}
	}
}
