using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ヘッダ操作クラス
/// </summary>
public class HeaderController : MonoBehaviour
{
	/// <summary>
	/// プレイヤ名を表示するオブジェクト
	/// </summary>
	public GameObject nameTextObject;

	/// <summary>
	/// 大豆の保持量を表示するオブジェクト
	/// </summary>
	public GameObject daizuAmountTextObject;

	/// <summary>
	/// 小豆の保持量を表示するオブジェクト
	/// </summary>
	public GameObject azukiAmountTextObject;

	/// <summary>
	/// コーヒーの保持量を表示するオブジェクト
	/// </summary>
	public GameObject coffeeAmountTextObject;

	/// <summary>
	/// 小判の保持量を表示するオブジェクト
	/// </summary>
	public GameObject kobanAmountTextObject;

	/// <summary>
	/// プロフィール画像を表示するオブジェクト
	/// </summary>
	public GameObject IconImageObject;

	/// <summary>
	/// 大豆数を表示するテキスト
	/// </summary>
	private static Text daizuAmountText;

	/// <summary>
	/// 小豆数を表示するテキスト
	/// </summary>
	private static Text azukiAmountText;

	/// <summary>
	/// コーヒー豆数を表示するテキスト
	/// </summary>
	private static Text coffeeAmountText;

	/// <summary>
	/// 小判数を表示するテキスト
	/// </summary>
	private static Text kobanAmountText;

	/// <summary>
	/// 大豆数
	/// </summary>
	private static int daizuAmount;

	/// <summary>
	/// 小豆数
	/// </summary>
	private static int azukiAmount;

	/// <summary>
	/// コーヒー豆数
	/// </summary>
	private static int coffeeAmount;

	/// <summary>
	/// 小判数
	/// </summary>
	private static long kobanAmount;

	/// <summary>
	/// アイコン画像のID
	/// </summary>
	private string IconId;

	/// <summary>
	/// アイコン画像のスプライト
	/// </summary>
	private Sprite IconSprite;


	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		// Texts are held in static fields so the static update methods can be called from anywhere
		// without an instance.
		daizuAmountText = daizuAmountTextObject.GetComponent<Text>();
		azukiAmountText = azukiAmountTextObject.GetComponent<Text>();
		coffeeAmountText = coffeeAmountTextObject.GetComponent<Text>();
		kobanAmountText = kobanAmountTextObject.GetComponent<Text>();
	}
	
	/// <summary>
	/// 初期値を設定する
	/// </summary>
	private void Start()
	{
		nameTextObject.GetComponent<Text>().text = LocalSaveManager.GetData<LocalSaveUser>().UserName;

		IconId = LocalSaveManager.GetData<LocalSaveUser>().IconId;

		// The icon is loaded by its saved ID; if no sprite exists at that path, the image gets a
		// null sprite.
		IconSprite = Resources.Load<Sprite>("Common/Image/Icon/" + IconId);

		IconImageObject.GetComponent<Image>().sprite = IconSprite;

		// Awake has already filled the static texts, so both updates can write to them here.
		UpdateBeanAmount();
		UpdateKobanAmount();
	}

	/// <summary>
	/// 小判プラスボタン押下
	/// </summary>
	public void OnClickPlusButton()
	{
		// チュートリアル時は、ボタンが押せない
		if (TutorialManager.GetIsTutorial()) { return; }

		SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

		if (!sceneCommon.m_playingData.cantTapButton && !sceneCommon.GetSubWindowActiveFlag())
		{
			Debug.Log("小判購入ポップアップを表示");

			// ポップアップを表示する
			NewPurchaseShopPopUp.ShowPopUp();
		}
	}


	/// <summary>
	/// 豆数更新処理
	/// </summary>
	public static void UpdateBeanAmount()
	{
		// Reading a bean ID not present in ItemAmount throws, so all three IDs must exist in the
		// save.
		daizuAmount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00001"];
		azukiAmount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00002"];
		coffeeAmount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00003"];

		// Null checks let this run before any header exists; the save is still read.
		if (daizuAmountText != null)
		{
			daizuAmountText.text = daizuAmount.ToString();
		}

		if (azukiAmountText != null)
		{
			azukiAmountText.text = azukiAmount.ToString();
		}

		if (coffeeAmountText != null)
		{
			coffeeAmountText.text = coffeeAmount.ToString();
		}
	}

	/// <summary>
	/// 小判更新処理
	/// </summary>
	public static void UpdateKobanAmount()
	{
		// The shown total is paid plus free coins, held as a long so the sum has room beyond int
		// range.
		kobanAmount = LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban + LocalSaveManager.GetData<LocalSaveUser>().FreeKoban;
		// Unlike the bean update there is no null check: calling this before a header's Awake
		// throws.
		kobanAmountText.text = kobanAmount.ToString();
	}


	/// <summary>
	/// オーナーのプロフィール情報を表示
	/// </summary>
	public void OpenMyProfile()
	{
		// チュートリアル時は、ボタンが押せない
		if (TutorialManager.GetIsTutorial()) { return; }

		// Opens the same profile popup used for friends, with the player's own user code.
		NewFriendProfileManager.OpenProfilePopup(LocalSaveManager.GetData<LocalSaveUser>().UserCode);
	}

}
