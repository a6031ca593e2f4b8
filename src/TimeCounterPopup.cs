/*
 * Drives a farm-plot popup with two panels: a live countdown with a fill gauge for a growing seed,
 * and a panel offering to shorten the growth time with an item or with koban. SetTimeCounterPopup
 * places both panels over the plot's screen point and starts Viewing, which refreshes the text and
 * gauge once a second. The elapse button calls UseElapsePopup, which fills the option cards. The
 * chosen option stores itemId and shows a confirmation popup whose yes button calls DoElapseTime.
 * OutsideTapped is the shared close path. SetPopupActive and OpenPopUpAnimation share per-panel
 * busy flags that drop a second animation of the same kind while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;


public class TimeCounterPopup : MonoBehaviour {

	/// <summary>
	/// Selects which busy flag OpenPopUpAnimation checks. NONE has no flag, so animations of that
	/// kind are never skipped.
	/// </summary>
	public enum popupKind{
        NONE,
        TIMER,
        SELECT_GROW_UP_ITEM,
	}

    /// <summary>
    /// Koban costs used when the player has no item. They are shown as the amount text and compared
    /// with charged plus free koban.
    /// </summary>
    private const int GrowUpSingleKobanNum = 1;
    private const int GrowUpAllKobanNum = 8;

	[SerializeField, Header("[タイムゲージ画像オブジェクト]")]
	public GameObject timeGaugeImageObject;
    /// <summary>
    /// Cached in Start from timeGaugeImageObject; Viewing writes its fillAmount every tick.
    /// </summary>
    UnityEngine.UI.Image timeGaugeImageComponent;
    [SerializeField, Header("[時短アイテム使用ポップアップの1マス短縮アイテムの情報を表示するオブジェクト]")]
    public GameObject oneBlockItemInfoObject;
    [SerializeField, Header("[時短アイテム使用ポップアップの全体短縮アイテムの情報を表示するオブジェクト]")]
	public GameObject allBlockItemInfoObject;
	[SerializeField, Header("[時短アイテム使用ポップアップに表示するテキストオブジェクト]")]
	public GameObject growUpPopUptext;

    [Header("[小判のスプライト]")]
    [SerializeField]
    public Sprite kobanSprite;
    [Header("[時間短縮アイテム(1マス)のスプライト]")]
    [SerializeField]
    public Sprite growUpSingleItemSprite;
	[SerializeField, Header("[時間短縮アイテム(全体)のスプライト]")]
    public Sprite growUpAllItemSprite;
    /// <summary>
    /// Set by the Use/Consume methods just before a confirmation popup and read by DoElapseTime
    /// when "はい" fires, so it holds whichever option was offered last. It stays empty until an
    /// option is chosen.
    /// </summary>
    private string itemId = string.Empty;
    private GameObject m_backPanel;
    private GameObject m_outsidePanel;
    private GameObject m_timeCounterPanel;

    /// <summary>
    /// Resolved lazily by SetButtonsActive, which attaches each click listener only on the call
    /// that finds the button.
    /// </summary>
    private Button oneBlockItemButton;
	private Button allBlocksItemButton;
    private string m_oneBlockItemPath = "BackPanel/OneBlockItemButton";
    private string m_allBlocksItemPath = "BackPanel/AllBlocksItemButton";
    private string m_oneBlockTextPath = "BackPanel/OneBlockText";
    private string m_allBlocksTextPath = "BackPanel/AllBlocksText";

	private Coroutine cor;
    private string m_timeViewerPath = "TimeCounter/TimeViewText";
    private Text timeText;
	private RectTransform m_canvasRect;
    private SceneCommon sceneCommon;

    /// <summary>
    /// Written by UseElapsePopup from the saved item counts and read by
    /// UseOneBlockItem/UseAllBlocksItem to choose between the item path and the koban path.
    /// </summary>
    private bool m_oneBlockItemIsExist = false;
    private bool m_allBlocksItemIsExist = false;

    /// <summary>
    /// Set by OutsideTapped and cleared at the end of any closing animation. While it is true,
    /// SetTimeCounterPopup returns at once, so taps on a plot during a close are ignored.
    /// </summary>
    private bool isOutsideTapped = false;

    /// <summary>
    /// Busy flags, one per panel kind, set and cleared by OpenPopUpAnimation.
    /// </summary>
    private bool isTimerPopUpCoroutine = false;
    private bool isSelectGrowUpItemPopUpCoroutine = false;

	// Use this for initialization
	void Start () {
        // The canvas rect supplies the vertical offset used when placing the panels; if no Canvas
        // is found, SetTimeCounterPopup takes its hide branch.
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null)
        {
            m_canvasRect = canvas.GetComponent<RectTransform>();
        }
        m_backPanel = transform.FindChild("BackPanel").gameObject;
        m_outsidePanel = transform.FindChild("OutsidePanel").gameObject;
        m_timeCounterPanel = transform.FindChild("TimeCounter").gameObject;

        timeText = transform.FindChild(m_timeViewerPath).GetComponent<Text>();

		transform.FindChild("TimeCounter/ElapseButton").GetComponent<Button> ().onClick.AddListener (UseElapsePopup);

        timeGaugeImageComponent = timeGaugeImageObject.GetComponent<Image>();

        // Runs the first lookup of both buttons, which registers their listeners, then hides
        // everything. The two panels play a closing animation that ends with them deactivated.
        SetButtonsActive(true, true);
        SetPopupActive(false, false, false);

		// Cached for OutsideTapped; the other methods look SceneCommon up again on each call.
		sceneCommon = GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon> ();
    }
	
	/// <summary>
	/// needTime is in seconds counted from startDate, matching the TotalSeconds arithmetic in
	/// Viewing. Any running countdown is stopped first so only one Viewing coroutine exists.
	/// </summary>
	public void SetTimeCounterPopup(DateTime startDate, double needTime, Vector3 farmPosition, string seedName)
    {
        if (isOutsideTapped) { return; }

        if (cor != null)
        {
            StopCoroutine(cor);
            cor = null;
        }

		transform.FindChild ("TimeCounter/SeedKindText").GetComponent<Text> ().text = seedName;
        transform.FindChild ("TimeCounter/ElapseButton").gameObject.SetActive(true);

        GameObject mainCamera = GameObject.Find("Main Camera");
        RectTransform timeCounterPanelRect = m_timeCounterPanel.GetComponent<RectTransform>();
        RectTransform backPanelRect = m_backPanel.GetComponent<RectTransform>();



        // If the camera, canvas or either rect is missing, all panels are hidden and the
        // sub-window flag is cleared instead.
        if (timeCounterPanelRect != null && backPanelRect != null && m_canvasRect != null && mainCamera != null)
        {
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(mainCamera.GetComponent<Camera>(), farmPosition);
            // Both panels share one point, raised by a twenty-fifth of the canvas height. For
            // example, a 1280-high canvas lifts them 51.2 above the plot's screen point.
            timeCounterPanelRect.position = new Vector3(screenPos.x, screenPos.y + (m_canvasRect.sizeDelta.y / 25), 0.0f);
            backPanelRect.position = new Vector3(screenPos.x, screenPos.y + (m_canvasRect.sizeDelta.y / 25), 0.0f);
            // Outside panel off, selection panel closed, timer panel opened.
            SetPopupActive(true, false, true);
            GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
            cor = StartCoroutine(Viewing(startDate, needTime));
        }
        else
        {
            SetPopupActive(false, false, false);
            GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
        }
    }

    /// <summary>
    /// Refills both option cards from ItemAmount: "IGU00001" for one plot and "IGU00002" for all
    /// plots. A count above zero shows the item sprite, "×１" and the remaining count. Otherwise the
    /// card shows the koban sprite, the koban cost and a blank remain text.
    /// </summary>
    public void UseElapsePopup()
    {
        var sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        sceneCommon.PlaySE("se_farm_bean_select_button");
        // Re-enables the buttons, since Viewing disables them when time runs out.
        SetButtonsActive(true, true);
        growUpPopUptext.GetComponent<Text>().text = TextDataMaster.GetText().farm_growUpItemSelect;
		if (LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IGU00001"] > 0) {
			m_oneBlockItemIsExist = true;

			oneBlockItemInfoObject.transform.FindChild("ItemImage").gameObject.GetComponent<Image>().sprite = growUpSingleItemSprite;
			oneBlockItemInfoObject.transform.FindChild("AmountText").gameObject.GetComponent<Text>().text = "×１";
			int nowAmount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IGU00001"];
			oneBlockItemInfoObject.transform.FindChild("RemainText").gameObject.GetComponent<Text>().text = "残り：" + nowAmount;
		} else {
			m_oneBlockItemIsExist = false;

			oneBlockItemInfoObject.transform.FindChild("ItemImage").gameObject.GetComponent<Image>().sprite = kobanSprite;
			oneBlockItemInfoObject.transform.FindChild("AmountText").gameObject.GetComponent<Text>().text = "×" + GrowUpSingleKobanNum;
			oneBlockItemInfoObject.transform.FindChild("RemainText").gameObject.GetComponent<Text>().text = string.Empty;
		}
		if(LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IGU00002"] > 0){
			m_allBlocksItemIsExist = true;

            allBlockItemInfoObject.transform.FindChild("ItemImage").gameObject.GetComponent<Image>().sprite = growUpAllItemSprite;
            allBlockItemInfoObject.transform.FindChild("AmountText").gameObject.GetComponent<Text>().text = "×１";
			int nowAmount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IGU00002"];
            allBlockItemInfoObject.transform.FindChild("RemainText").gameObject.GetComponent<Text>().text = "残り：" + nowAmount;
		} else {
			m_allBlocksItemIsExist = false;

			allBlockItemInfoObject.transform.FindChild("ItemImage").gameObject.GetComponent<Image>().sprite = kobanSprite;
			allBlockItemInfoObject.transform.FindChild("AmountText").gameObject.GetComponent<Text>().text = "×" + GrowUpAllKobanNum;
			allBlockItemInfoObject.transform.FindChild("RemainText").gameObject.GetComponent<Text>().text = string.Empty;
		}

        // Turns on the outside panel, opens the selection panel and closes the timer panel.
        SetPopupActive(true, true, false);
    }

	/// <summary>
	/// Used directly, as every cancel/no callback, and at the start of each Use/Consume method so
	/// confirmation popups replace the panels. It releases cantTapButton, stops the countdown,
	/// hides everything, clears the sub-window flag and reports Tap_OutSide.
	/// </summary>
	public void OutsideTapped()
    {

		sceneCommon.m_playingData.cantTapButton = false;

        isOutsideTapped = true;

        if (cor != null)
        {
            StopCoroutine(cor);
            cor = null;
        }

        SetPopupActive(false, false, false);
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
		GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager> ().
			CheckTutorialEvent (FarmTutorialManager.TapKind.Tap_OutSide);
    }

    /// <summary>
    /// Example: needTime 3700 with 100 s elapsed gives lastTime (int)(3700+1-100) = 3601, so hour
    /// 1, min 0, sec 1, shown as "1:00:01". Hours are not zero-padded. Because of the +1 and the
    /// truncation, lastTime reaches 0 only once elapsed time exceeds needTime.
    /// </summary>
    IEnumerator Viewing(DateTime startDate, double needTime)
    {
        int hour = 0;
        int min = 0;
        int sec = 0;
        // Only this first value is computed before the frame wait; the loop overwrites it on every
        // pass.
        double lastTime = needTime - (DateTime.Now - startDate).TotalSeconds;

        yield return 0;

        SceneCommon sc = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        // The loop runs only while the scene state is NONE. If the state changes, the coroutine
        // ends without disabling the buttons.
        while (sc.GetSceneState() == SceneCommon.SceneState.NONE)
        {
            if (TutorialManager.GetIsTutorial())
            {
                lastTime = 10;      //チュートリアル中はずっと同じ
            }
            else
            {
                lastTime = (int)(needTime + 1 - (DateTime.Now - startDate).TotalSeconds);
            }
            // Splits the remaining seconds. For 3601 that gives 1, 0 and 1; negative values fall
            // through to the "00:00:00" branch.
            hour = (int)(lastTime / 3600);
            min = (int)(lastTime % 3600) / 60;
            sec = (int)lastTime % 60;

            if (timeText != null)
            {
                if (TutorialManager.GetIsTutorial())
                {
                    timeText.text = "00:00:00";
                }
                else if (hour > 0 || min > 0 || sec > 0)
                {
                    timeText.text = string.Empty + hour + ":" + min.ToString("00") + ":" + sec.ToString("00");
                }
                else
                {
                    timeText.text = "00:00:00";
                }
            }
            else
            {
                // If the text was not cached, it is looked up here; this tick shows nothing and
                // the next tick uses it.
                timeText = transform.FindChild(m_timeViewerPath).GetComponent<Text>();
            }


            if (TutorialManager.GetIsTutorial())
            {
                timeGaugeImageComponent.fillAmount = 1;
            }
            else
            {
                // Fill is elapsed over needTime. For example, 100 s of 3700 gives about 0.027.
                timeGaugeImageComponent.fillAmount = (float)((DateTime.Now - startDate).TotalSeconds / needTime);
            }


            // When time is up, both option buttons and the elapse button are disabled and the
            // coroutine ends. During a tutorial lastTime is held at 10, so this never triggers.
            if (lastTime <= 0)
            {
                SetButtonsActive(false, false);
                transform.FindChild("TimeCounter/ElapseButton").gameObject.SetActive(false);
                yield break;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Ignored during a tutorial. The sub-window flag is set again after OutsideTapped clears it,
    /// because a confirmation popup follows. With the item, itemId becomes "IGU00001"; without it,
    /// the koban total is passed on.
    /// </summary>
    public void UseOneBlockItem()
    {

        if (TutorialManager.GetIsTutorial()) { return; }

        OutsideTapped();
        Debug.Log("1");
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
        if (m_oneBlockItemIsExist)
        {
            itemId = "IGU00001";
            PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_growUpItemSinglePopUp, (() => OutsideTapped()));
            popUpConfig.addButton(new PopupButtonConfig("はい", () => DoElapseTime(),ButtonSeKind.Yes));
            popUpConfig.addButton(new PopupButtonConfig("いいえ", () => OutsideTapped(),ButtonSeKind.No));
            PopUpMenu.ShowPopUp(popUpConfig);
        }
        else
        {
            long nowAmount = LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban + LocalSaveManager.GetData<LocalSaveUser>().FreeKoban;
            ConsumeKoban_OneBlock(nowAmount);
        }
    }

    /// <summary>
    /// makimonoFlag is true while OutsideTapped reports Tap_OutSide. It is cleared before
    /// PushGrowUpAllButton is reported. Unlike the single-plot path, there is no tutorial guard.
    /// </summary>
    public void UseAllBlocksItem()
    {
        var farmTp = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager>();
        farmTp.makimonoFlag = true;

        OutsideTapped();
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
        if (m_allBlocksItemIsExist)
        {
            itemId = "IGU00002";
            PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_growUpItemAllPopUp, (() => OutsideTapped()));
            popUpConfig.addButton(new PopupButtonConfig("はい", () => DoElapseTime(),ButtonSeKind.Yes));
            popUpConfig.addButton(new PopupButtonConfig("いいえ", () => OutsideTapped(),ButtonSeKind.No));
            PopUpMenu.ShowPopUp(popUpConfig);
        }
        else
        {
            long nowAmount = LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban + LocalSaveManager.GetData<LocalSaveUser>().FreeKoban;
            ConsumeKoban_AllBlocks(nowAmount);
        }

        farmTp.makimonoFlag = false;
        farmTp.CheckTutorialEvent(FarmTutorialManager.TapKind.PushGrowUpAllButton);
    }

    /// <summary>
    /// Koban is not deducted here. Only itemId is recorded, and FarmManager receives it when "はい"
    /// calls DoElapseTime.
    /// </summary>
    public void ConsumeKoban_OneBlock(long nowAmount)
    {
        OutsideTapped();
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
        // With 0 koban, the no-koban popup appears with a shop button instead of a confirmation.
        if (nowAmount < GrowUpSingleKobanNum)
        {
            PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_growUpNoKoban, (() => OutsideTapped()));
			popUpConfig.addButton(new PopupButtonConfig("ショップへ", () => ToShopButton(),ButtonSeKind.Yes));
			popUpConfig.addButton(new PopupButtonConfig("閉じる", ()	=> OutsideTapped(),ButtonSeKind.No));
			PopUpMenu.ShowPopUp(popUpConfig);
        }
        else
        {
			itemId = "IdItemGrowUpSingleKoban";
            PopUpConfig popUpConfig = new PopUpConfig("小判" + GrowUpSingleKobanNum + "枚で畑１つの時間を短縮しますか？", (() => OutsideTapped()));
			popUpConfig.addButton(new PopupButtonConfig("はい", () => DoElapseTime(),ButtonSeKind.Yes));
			popUpConfig.addButton(new PopupButtonConfig("いいえ", () => OutsideTapped(),ButtonSeKind.No));
            PopUpMenu.ShowPopUp(popUpConfig);
        }
    }

    public void ConsumeKoban_AllBlocks(long nowAmount)
    {
        OutsideTapped();
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
        // With 5 koban, 5 < 8 shows the shop popup, even though the single-plot option at 1 koban
        // would be affordable.
        if(nowAmount < GrowUpAllKobanNum)
        {
            PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_growUpNoKoban, (() => OutsideTapped()));
			popUpConfig.addButton(new PopupButtonConfig("ショップへ", () => ToShopButton(),ButtonSeKind.Yes));
			popUpConfig.addButton(new PopupButtonConfig("閉じる", () => OutsideTapped(),ButtonSeKind.No));
			PopUpMenu.ShowPopUp(popUpConfig);
        }
        else
        {
			itemId = "IdItemGrowUpAllKoban";
            PopUpConfig popUpConfig = new PopUpConfig("小判" + GrowUpAllKobanNum + "枚で畑全体の時間を短縮しますか？", (() => OutsideTapped()));
            popUpConfig.addButton(new PopupButtonConfig("はい", () => DoElapseTime(),ButtonSeKind.Yes));
            popUpConfig.addButton(new PopupButtonConfig("いいえ", () => OutsideTapped(),ButtonSeKind.No));
            PopUpMenu.ShowPopUp(popUpConfig);
        }
    }

	/// <summary>
	/// Hands the last recorded itemId to FarmManager, then reports pushMakimonoOkButton to the
	/// tutorial manager.
	/// </summary>
	public void DoElapseTime()
    {
		GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmManager>().UseElapseTimeItem(itemId);
		GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager>().
                    CheckTutorialEvent(FarmTutorialManager.TapKind.pushMakimonoOkButton);
    }

	/// <summary>
	/// Opens the purchase shop popup; reached from the no-koban popups.
	/// </summary>
	public void ToShopButton()
	{
		var sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

		NewPurchaseShopPopUp.ShowPopUp ();
	}

    /// <summary>
    /// The first call finds each button and adds its listener; later calls only set interactable,
    /// so listeners are never added twice. If the Button component is missing, the lookup is
    /// retried on the next call.
    /// </summary>
    private void SetButtonsActive(bool actOneBlockButton, bool actAllBlocksButton)
    {
        if(oneBlockItemButton == null)
        {
            oneBlockItemButton = transform.FindChild(m_oneBlockItemPath).GetComponent<Button>();
            if (oneBlockItemButton != null)
            {
                oneBlockItemButton.onClick.AddListener(() => UseOneBlockItem());
                oneBlockItemButton.interactable = actOneBlockButton;
            }
        }
        else
        {
            oneBlockItemButton.interactable = actOneBlockButton;
        }

        if (allBlocksItemButton == null)
        {
            allBlocksItemButton = transform.FindChild(m_allBlocksItemPath).GetComponent<Button>();
            if (allBlocksItemButton != null)
            {
                allBlocksItemButton.onClick.AddListener(() => UseAllBlocksItem());
                allBlocksItemButton.interactable = actAllBlocksButton;
            }
        }
        else
        {
            allBlocksItemButton.interactable = actAllBlocksButton;
        }
    }

    
    /// <summary>
    /// The outside panel is toggled directly, while the other two are animated. Opening activates a
    /// panel before its animation; closing leaves it active until the animation deactivates it.
    /// When a field is null, that call only looks the panel up and applies no state.
    /// </summary>
    private void SetPopupActive(bool outSide, bool backPanel, bool timeCounter)
    {
        if (m_outsidePanel == null)
        {
            m_outsidePanel = transform.FindChild("OutsidePanel").gameObject;
        }
        else
        {
            m_outsidePanel.SetActive(outSide);
        }

        if (m_backPanel == null)
        {
            m_backPanel = transform.FindChild("BackPanel").gameObject;
        }
        else
        {
            if (backPanel == true)
            {
                m_backPanel.SetActive(backPanel);
            }
            StartCoroutine(OpenPopUpAnimation(m_backPanel, backPanel, popupKind.SELECT_GROW_UP_ITEM));
        }

        if (m_timeCounterPanel == null)
        {
            m_timeCounterPanel = transform.FindChild("TimeCounter").gameObject;
        }
        else
        {
            if (timeCounter == true)
            {
                m_timeCounterPanel.SetActive(timeCounter);
            }
            StartCoroutine(OpenPopUpAnimation(m_timeCounterPanel, timeCounter, popupKind.TIMER));
        }
    }


    /// <summary>
    /// Scale moves by 0.2 per frame. Opening goes 0, 0.2 … 1.0, 1.2 (the first value above 1.05),
    /// then back to 1.0; the next step to 0.8 breaks and scale is fixed at 1. Closing from 1 bulges
    /// to 1.2, shrinks to about 0.2, then snaps to 0 and deactivates. A call whose kind's flag is
    /// set exits at once, so a close requested mid-open is dropped.
    /// </summary>
    IEnumerator OpenPopUpAnimation(GameObject obj, bool isOpen,popupKind kind)
    {
        if (kind == popupKind.TIMER)
        {
            if (isTimerPopUpCoroutine == true)
            {
                yield break;
            }
            isTimerPopUpCoroutine = true;
        }
        else if (kind == popupKind.SELECT_GROW_UP_ITEM)
        {
            if (isSelectGrowUpItemPopUpCoroutine == true)
            {
                yield break;
            }
            isSelectGrowUpItemPopUpCoroutine = true;
        }

        float speed = 0.2f;					//ポップアップが開閉するときの速さ
		float bulgeRate = 1.05f;			//ポップアップのバウンド幅。 1.05 = 105% 

        RectTransform rect = obj.GetComponent<RectTransform>();

        //ポップアップが開くアニメーション
        if (isOpen == true)
        {
            // The panel starts from zero scale, and the scaling begins on the next frame.
            rect.localScale = new Vector3(0, 0, 0);
            yield return null;
            while (rect.localScale.x <= bulgeRate)
            {
                Vector3 vec = new Vector3(rect.localScale.x + speed, rect.localScale.y + speed, rect.localScale.z + speed);
                rect.localScale = vec;
                yield return null;
            }
            while (rect.localScale.x >= 1)
            {
                Vector3 vec = new Vector3(rect.localScale.x - speed, rect.localScale.y - speed, rect.localScale.z - speed);
                if (vec.x < 1)
                {
                    break;
                }
                rect.localScale = vec;
                yield return null;
            }
            rect.localScale = new Vector3(1, 1, 1);
            if (kind == popupKind.TIMER)
            {
                isTimerPopUpCoroutine = false;
            }
            else if (kind == popupKind.SELECT_GROW_UP_ITEM)
            {
                isSelectGrowUpItemPopUpCoroutine = false;
                // PushGrowUpButton is reported only after the selection panel has finished
                // opening.
                GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager>().
                    CheckTutorialEvent(FarmTutorialManager.TapKind.PushGrowUpButton);
            }
            yield break;
        }

        //ポップアップが閉じるアニメーション
        rect.localScale = new Vector3(1, 1, 1);
        yield return null;
        // The close animation bulges outward before it shrinks.
        while (rect.localScale.x <= bulgeRate)
        {
            Vector3 vec = new Vector3(rect.localScale.x + speed, rect.localScale.y + speed, rect.localScale.z + speed);
            rect.localScale = vec;
            yield return null;
        }
        while (rect.localScale.x >= 0)
        {
            Vector3 vec = new Vector3(rect.localScale.x - speed, rect.localScale.y - speed, rect.localScale.z - speed);
            if (vec.x <= 0)
            {
                break;
            }
            rect.localScale = vec;
            yield return null;
        }
        rect.localScale = new Vector3(0, 0, 0);
        obj.SetActive(false);
        // Clearing isOutsideTapped here lets SetTimeCounterPopup open a popup again once any panel
        // has finished closing.
        isOutsideTapped = false;
        if (kind == popupKind.TIMER)
        {
            isTimerPopUpCoroutine = false;
        }
        else if (kind == popupKind.SELECT_GROW_UP_ITEM)
        {
            isSelectGrowUpItemPopUpCoroutine = false;
        }

        yield break;
    }
}
