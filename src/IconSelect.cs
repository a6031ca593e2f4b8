/*
 * Builds a paged, horizontally scrolling grid of icons and lets the player pick one. Start loads
 * every sprite under the icon resource folder and keeps only those that ChkUserImage accepts
 * against local save data. It lays them out in rows of five, three rows per page, and highlights
 * the one whose name matches PlayerIcon's sprite. Update eases the scroll view toward
 * targetPosition and turns horizontal swipes of more than 50 pixels into MovePage calls, which set
 * the new page index and target. OnClick and currentSelIcon track the single highlighted icon,
 * which GetCurrentIcon returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Linq;
using System.IO;

/// <summary>
/// アイコン選択
/// </summary>
public class IconSelect : MonoBehaviour
{
    /// <summary>
    /// Start resets its horizontalNormalizedPosition to 0, and Update eases it toward
    /// targetPosition.
    /// </summary>
    public ScrollRect scrollView;
    public Transform Content;
    /// <summary>
    /// Page prefab; Start creates one instance for every 15 shown icons and places it under the
    /// scroll view's Content.
    /// </summary>
    public GameObject IconPanelPrafab;
    /// <summary>
    /// Row prefab; Start creates one instance for every 5 shown icons and places it under the
    /// current page.
    /// </summary>
    public GameObject HorizonPanelPrafab;
    /// <summary>
    /// Icon prefab; OnClick and Start read or toggle its children named NotShowImage and
    /// SelectIconImage.
    /// </summary>
    public GameObject IconImagePrafab;

    /// <summary>
    /// アイコンパネルリスト
    /// </summary>
    public List<Transform> iconPanel;
    /// <summary>
    /// Rows in creation order across all pages; Start always adds the next icon to the last one.
    /// </summary>
    public List<Transform> horizonPanel;
    /// <summary>
    /// Holds only icons that passed ChkUserImage; its count decides when a new page or row is
    /// started.
    /// </summary>
    public List<GameObject> iconList;

    /// <summary>
    /// 選択できるアイコンリスト
    /// </summary>
    public Sprite[] selectinoIcons;
    
    /// <summary>
    /// 最大ページングページ
    /// </summary>
    private int maxPageSize = 15;

    /// <summary>
    /// 横に並ぶ最大アイコン数
    /// </summary>
    private int maxIconHorizonCnt = 5;
    /// <summary>
    /// Rows per page, matching maxPageSize / maxIconHorizonCnt = 15 / 5 = 3.
    /// </summary>
    private int maxPanelHorizonCnt = 3;

    /// <summary>
    /// 選択中のパネルIndex
    /// </summary>
    public int selectPanelIndex;

    /// <summary>
    /// 現在選択しているアイコン
    /// </summary>
    public Image currentSelIcon;

    /// <summary>
    /// Pointer position at the start of a swipe, compared with the release position in Update and
    /// reset to zero after each release.
    /// </summary>
    private Vector2 swipPos;
    /// <summary>
    /// A default Touch has phase Began (TouchPhase value 0), which lets Update capture the next
    /// touch's start point.
    /// </summary>
    Touch touch = new Touch();

    /// <summary>
    /// Normalized horizontal scroll target from 0 (first page) to 1 (last page), set by MovePage.
    /// </summary>
    public float targetPosition;

    /// <summary>
    /// Assigned by IconSelectPopupView.showPopUp.
    /// </summary>
    public string stageId;
    /// <summary>
    /// Assigned by IconSelectPopupView before Start runs; Start reads its sprite, so it must not be
    /// null, and an icon with the same sprite name starts out selected.
    /// </summary>
    public Image PlayerIcon;

    /// <summary>
    /// 画像を選択する
    /// </summary>
    /// <param name="selectIcon">Select icon.</param>
    public void OnClick(Image selectIcon)
    {
        // アンロックされていない場合は選択できない
        if (selectIcon.transform.FindChild("NotShowImage").gameObject.activeSelf)
        {
            // A locked icon leaves the current selection unchanged.
            return;
        }

        // 前に選択していたアイコンの選択状態を解除する
        if (currentSelIcon != null)
        {
            // Only one highlight shows at a time, so the previous one is hidden before the new one
            // is shown.
            currentSelIcon.transform.FindChild("SelectIconImage").gameObject.SetActive(false);
        }

        // 選択したアイコンを変更する
        selectIcon.transform.FindChild("SelectIconImage").gameObject.SetActive(true);
        currentSelIcon = selectIcon;
    }

    /// <summary>
    /// Runs before Start, so the master data is ready before the grid is built.
    /// </summary>
    void Awake()
    {
        //アクションパターンマスタ初期化
        ActionDataMaster.Init();
    }

    void Start()
    {

        // 画面最初の状態
        selectPanelIndex = 0;
        currentSelIcon = null;

        int totalIconMaxSize;       // 総アイコン枚数
        // Both counters start at -1 because the first accepted icon always opens a new page and a
        // new row (0 % 15 and 0 % 5 are 0), which raises them to 0 before use.
        int currentPanelIndex = -1; // アイコンパネル作成の為のパネルカウント
        int horizonIndex = -1;     // 横に並ぶ為のカウント
        int pageMaxSize = 0;        // 表示するパネルページ数
        int horizonPanelCnt = 0;

        // 最初のパネルに戻しておく
        scrollView.horizontalNormalizedPosition = 0;
        DirectoryInfo info = new DirectoryInfo(Application.dataPath);

        // 選択できるアイコン数を取得
        selectinoIcons = Resources.LoadAll<Sprite>("Common/Image/Icon/");
        // 全アイコン数
        totalIconMaxSize = selectinoIcons.Length;
        // 表示するページ数
        pageMaxSize = totalIconMaxSize / maxPageSize;
        // 余りがある場合には
        if (totalIconMaxSize % maxPageSize == 0)
        {
        }
        else
        {
            //余り枚数分をページに追加する
            pageMaxSize++;
        }
        // イメージパネル初期化
        iconPanel = new List<Transform>();
        // パネルに表示する画像初期化
        horizonPanelCnt = pageMaxSize * maxPanelHorizonCnt;
        horizonPanel = new List<Transform>();
        iconList = new List<GameObject>();
        // Icon生成
        for (int i = 0; i < totalIconMaxSize; i++)
        {
            // アイコンパネル生成
            bool ChkRst =ChkUserImage(selectinoIcons[i].name);
            // Rejected sprites take no slot, so the grid has no gaps.
            if (ChkRst)
            {
                // Every 15th accepted icon starts a page. With 17 accepted icons, pages open at
                // counts 0 and 15 and rows at 0, 5, 10 and 15, so the second page holds one row of
                // two icons.
                if (iconList.Count % maxPageSize == 0)
                {
                    // N番のぺージから、次のパネルが新規の場合は
                    currentPanelIndex++;
                    // アイコンパネルの生成
                    GameObject panel = Instantiate(IconPanelPrafab);
                    // The page is first parented under the Viewport with worldPositionStays false,
                    // so it takes local layout there; it is then moved to the Content sibling
                    // keeping its world position.
                    panel.transform.SetParent(GameObject.Find("EditPopup_Icon/IconScrollView/Scroll View/Viewport").transform, false);

                    GameObject con = panel.transform.parent.Find("Content").gameObject;
                    panel.transform.SetParent(con.transform, true);
                    // Sets the LayoutElement's preferred width to the width the page has after
                    // parenting.
                    float width = panel.GetComponent<RectTransform>().rect.width;
                    panel.GetComponent<LayoutElement>().preferredWidth = width;

                    iconPanel.Add(panel.transform);
                    panel.SetActive(true);
                }

                // 横に並ぶ数が最大横アイコン数の場合
                if (iconList.Count % maxIconHorizonCnt == 0)
                {
                    // カウントアップ
                    horizonIndex++;
                    // 横並びの画像パネルの生成
                    GameObject panel = Instantiate(HorizonPanelPrafab);
                    // Rows go under the latest page, so currentPanelIndex must already point at
                    // it.
                    panel.transform.SetParent(iconPanel[currentPanelIndex]);
                    horizonPanel.Add(panel.transform);
                    // SetParent keeps world transforms by default, so local scale is reset to 1.
                    panel.transform.localScale = new Vector3(1, 1, 1);
                    panel.SetActive(true);
                }
                // 画像を生成
                GameObject icon = null;
                icon = Instantiate(IconImagePrafab);
                // Uses the last created row, which the modulo check above keeps below five icons.
                icon.transform.SetParent(horizonPanel[horizonIndex]);
                icon.GetComponent<Image>().sprite = selectinoIcons[i];
                icon.SetActive(true);
                icon.transform.localScale = new Vector3(1, 1, 1);
                // Matches by sprite name, so the player's current icon starts out highlighted.
                if (PlayerIcon.sprite != null && selectinoIcons[i].name == PlayerIcon.sprite.name)
                {
                    currentSelIcon = icon.GetComponent<Image>();
                    currentSelIcon.transform.FindChild("SelectIconImage").gameObject.SetActive(true);
                }
                // Added after the modulo checks, so the count seen there is the index of the icon
                // being placed.
                iconList.Add(icon);
            }

        }
    }
    /// <summary>
    /// Decides from the first three characters of the sprite name whether an icon is shown, so
    /// names need at least three characters. PXX, CES and IBE always pass, CSP and CFR need a
    /// matching spirit or recipe in the local save, ARE and CEM need a score entry under a derived
    /// stage key, and any other prefix fails.
    /// </summary>
    private bool ChkUserImage(string imageName)
    {
        string strPic = imageName.Substring(0, 3);
    
      


        switch (strPic)
        {
            //共通
            case "PXX":
                return true;
            //キャラ
            case "CSP":
                        
                    SpiritBase chkSpiritBase = LocalSaveManager.GetData<LocalSaveSpirit>().GetSpiritBase(imageName);
                    if (chkSpiritBase != null)
                    {
                    return true;
                    }
                    break;
            //ステージ
            case "ARE":
                    string stageKey = "";
                    // ARE01000 maps to AST01001; any other ARE name uses its characters 3 and 4
                    // plus 010, so ARE05000 maps to AST05010.
                    if (imageName == "ARE01000")
                    {
                        stageKey = "AST" + imageName.Substring(3, 2) + "001";
                    }
                    else
                    {
                        stageKey = "AST" + imageName.Substring(3, 2) + "010";
                    }

                    if (LocalSaveManager.GetData<LocalSaveStage>().ScoreData.ContainsKey(stageKey))
                    {
                        return true;
                    }
                    return false;
            //イベント
            case "CEM":
                    // Keeps everything after the prefix, so CEM12345 maps to AST12345.
                    string eventstageKey = "AST" + imageName.Substring(3);

                    if (LocalSaveManager.GetData<LocalSaveStage>().ScoreData.ContainsKey(eventstageKey))
                    {
                        return true;
                    }
                    return false;
            //コスチューム
            case "CES":
                    return true;
            //フレーム。。
            case "CFR":
                    RecipeBase recipe = LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase(imageName);
                    if (recipe != null)
                    {
                        return true;
                    }
                    break;
            //無料Stone
            case "IBE":
                    return true;
            default:
                break;
        }

        return false;

    }
    void Update()
    {
        // Each frame Lerp covers 16% of the remaining distance: from 0 toward 0.5, the position
        // goes 0.08, then about 0.147, and keeps closing in.
        if (scrollView.horizontalNormalizedPosition != targetPosition)
        {
            //スムーズに移動させる
            scrollView.horizontalNormalizedPosition = Mathf.Lerp(scrollView.horizontalNormalizedPosition, targetPosition, 0.16f);
        }
        // In the editor the mouse is read; in other builds the first touch is read.
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                swipPos = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                Vector2 touchSipPos = Input.mousePosition;
                // Only a horizontal move of more than 50 pixels counts as a swipe. A press at x
                // 300 released at x 220 passes (220 + 50 < 300) and moves to the next page.
                if (touchSipPos.x + 50 < swipPos.x || touchSipPos.x - 50 > swipPos.x)
                {
                    if (swipPos.x > touchSipPos.x) // 左方向にスワイプ
                    {
                        MovePage(1);
                    }
                    else if (swipPos.x < touchSipPos.x) // 右方向にスワイプ
                    {
                        MovePage(-1);
                    }
                }
                swipPos = new Vector2(0.0f, 0.0f);
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                // While the stored touch still has phase Began, each frame overwrites it and
                // swipPos with the current first touch. swipPos therefore ends up at the first
                // captured position whose phase is not Began.
                if (touch.phase == TouchPhase.Began)
                {
                    touch = Input.GetTouch(0);
                    swipPos = touch.position;
                }

                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    Vector2 touchSipPos = Input.GetTouch(0).position;
                    if (touchSipPos.x + 50 < swipPos.x || touchSipPos.x - 50 > swipPos.x)
                    {
                        if (swipPos.x > touchSipPos.x) // 左方向にスワイプ
                        {
                            MovePage(1);
                        }
                        else if (swipPos.x < touchSipPos.x) // 右方向にスワイプ
                        {
                            MovePage(-1);
                        }
                    }
                    // A fresh default Touch has phase Began again, so the next touch will be
                    // captured.
                    touch = new Touch();
                    swipPos = new Vector2(0.0f, 0.0f);
                }
            }
        }
    }

    /// <summary>
    /// ページを移動させる
    /// </summary>
    /// <param name="move">Move.</param>
    public void MovePage(int move)
    {
        // Moves that would go past the first or last page are ignored.
        int massageIndex = selectPanelIndex + move;

        if (massageIndex >= 0 && massageIndex < iconPanel.Count)
        {
            Debug.Log("単位：" + (1 / ((float)iconPanel.Count - 1)) + ",next:" + massageIndex);
            // Page i maps to i / (pages - 1); with 3 pages, index 1 gives 0.5 and index 2 gives 1.
            targetPosition = (1 / ((float)iconPanel.Count-1)) * ((float)massageIndex);
            selectPanelIndex = massageIndex;
        }
    }

    /// <summary>
    /// 現在選択しているアイコン
    /// </summary>
    /// <returns>The current icon.</returns>
    public Image GetCurrentIcon()
    {
        return currentSelIcon;
    }
}
