/*
 * Drives the seed-planting popup: it shows either the bean panel or the strengthening panel,
 * tracks the chosen growing duration, and turns a tapped seed into a FarmManager.PlantStart call.
 * Button scripts find it under the PlantPopup path and call ChangeStatus to open or close panels,
 * SelectPlantLong to set the duration, and TappedSeed to plant. Opening and closing both run the
 * OpenPopUpAnimation coroutine, which scales the target with a small overshoot; closing hides the
 * panels only when that coroutine ends. m_plantLong and timeChangeButtonPushCount are shared
 * state: ChangeStatus resets the counter, and TappedSeed resets the duration to five minutes after
 * planting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ControlSeedSelect : MonoBehaviour
{

    /// <summary>
    /// Values passed to ChangeStatus by this class and by SelectSeedButton.
    /// </summary>
    public enum BeanSelectStatus
    {
        NONE,
        CLOSE,          //閉じる
        SELECT_BEAN,    //豆を選ぶ
        SELECT_KYOUKA,  //強化を選ぶ

    };

    /// <summary>
    /// Sprites shown in the duration image, one per PLANT_LONG value, picked in SelectPlantLong.
    /// </summary>
    [SerializeField]
    public UnityEngine.Sprite fiveMinSprite;
    [SerializeField]
    public UnityEngine.Sprite thirtyMinSprite;
    [SerializeField]
    public UnityEngine.Sprite oneHourSprite;
    /// <summary>
    /// Holder whose child named Image shows the duration sprite; SelectPlantLong also replays the
    /// open animation on it each time the duration changes.
    /// </summary>
    [SerializeField]
    public UnityEngine.GameObject plantLongImageObject;
    /// <summary>
    /// Only the y of these marker objects is used, by SetPopupPosition.
    /// </summary>
    [SerializeField]
    public UnityEngine.GameObject upPos;
    [SerializeField]
    public UnityEngine.GameObject downPos;

    /// <summary>
    /// Scene-wide lookup of the popup, filled in Start; while it is null or inactive, closing skips
    /// the animation.
    /// </summary>
    private GameObject selectPopUp;

    //栽培時間を変更ボタンを押した回数
    [HideInInspector]
    public int timeChangeButtonPushCount = 0;


    /// <summary>
    /// Duration used by the next TappedSeed; SelectPlantLong sets it, and TappedSeed sets it back
    /// to FIVE_MIN after planting.
    /// </summary>
    Beans_Define.PLANT_LONG m_plantLong = Beans_Define.PLANT_LONG.FIVE_MIN;

    /// <summary>
    /// m_selectPopup is a scene path for GameObject.Find; the other names are paths below this
    /// transform for FindChild.
    /// </summary>
    string m_backPanelName = "BackPanel";
    string m_selectPopup = "Canvas/UIManager/PlantPopup/SelectPopup";
    string m_selectBeanName = "SelectPopup/SelectBean";
    string m_selectKyoukaName = "SelectPopup/SelectKyoukaColor";

    // Use this for initialization
    void Start()
    {
        // selectPopUp is looked up first, so the close branch runs its animation, which hides the
        // panels, and clears the sub-window flag.
        selectPopUp = GameObject.Find(m_selectPopup);
        ChangeStatus(BeanSelectStatus.CLOSE);
    }

    /// <summary>
    /// Moves the outer popup and both panels to the height of upPos or downPos, keeping each one's
    /// x and z; all use world positions, so they end at the same y. Nothing moves if the outer
    /// popup is not found.
    /// </summary>
    public void SetPopupPosition(bool isUp)
    {
        GameObject plantPopUp = GameObject.Find(m_selectPopup);
        GameObject beanPopUp = this.transform.FindChild(m_selectBeanName).gameObject;
        GameObject kyoukaPopUp = this.transform.FindChild(m_selectKyoukaName).gameObject;
        if (plantPopUp == null || beanPopUp == null || kyoukaPopUp == null)
        {
            return;
        }
        if (isUp)
        {
            plantPopUp.transform.position = new Vector3(plantPopUp.transform.position.x, upPos.transform.position.y, plantPopUp.transform.position.z);
            beanPopUp.transform.position  = new Vector3(beanPopUp.transform.position.x, upPos.transform.position.y, beanPopUp.transform.position.z);
            kyoukaPopUp.transform.position  = new Vector3(kyoukaPopUp.transform.position.x, upPos.transform.position.y, kyoukaPopUp.transform.position.z);
        }
        else
        {
            plantPopUp.transform.position = new Vector3(plantPopUp.transform.position.x, downPos.transform.position.y, plantPopUp.transform.position.z);
            beanPopUp.transform.position  = new Vector3(beanPopUp.transform.position.x, downPos.transform.position.y, beanPopUp.transform.position.z);
            kyoukaPopUp.transform.position  = new Vector3(kyoukaPopUp.transform.position.x, downPos.transform.position.y, kyoukaPopUp.transform.position.z);
        }
    }

    /// <summary>
    /// 種選択状態の変更
    /// </summary>
    /// <param name="nextStatus"> 状態 </param>
    public void ChangeStatus(BeanSelectStatus nextStatus)
    {
        switch (nextStatus)
        {
            //  閉じる
            case BeanSelectStatus.CLOSE:
                // Every branch resets the counter so the next TimeChangeButton tap starts again
                // from thirty minutes.
                timeChangeButtonPushCount = 0;
                if (selectPopUp != null && selectPopUp.activeInHierarchy)
                {
                    StartCoroutine(OpenPopUpAnimation(selectPopUp, false));
                }
                // The sub-window flag is cleared even when no close animation runs.
                GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
                break;

            //  種を選ぶ
            case BeanSelectStatus.SELECT_BEAN:
                timeChangeButtonPushCount = 0;
                // Resets both the stored duration and the shown sprite to five minutes, matching
                // the counter reset; this also starts a scale-in of the duration image.
                SelectPlantLong(Beans_Define.PLANT_LONG.FIVE_MIN);
                SetActiveObjects(true, true, false,true);
                StartCoroutine(OpenPopUpAnimation(selectPopUp, true));
                break;

            //  強化を選ぶ
            case BeanSelectStatus.SELECT_KYOUKA:
                timeChangeButtonPushCount = 0;
                // m_plantLong is left as it is here, since TappedSeed forces ONE_HOUR for the
                // three strengthening kinds.
                SetActiveObjects(true, false, true, false);
                // Each label shows the held count of the same item code TappedSeed passes for
                // BRONZE, SILVER and GOLD; a count of 3 shows as ×3.
                this.transform.FindChild(m_selectKyoukaName + "/Bronze/Text").GetComponent<Text>().text = "×" + LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["ISE00010"];
                this.transform.FindChild(m_selectKyoukaName + "/Silver/Text").GetComponent<Text>().text = "×" + LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["ISE00011"];
                this.transform.FindChild(m_selectKyoukaName + "/Gold/Text").GetComponent<Text>().text = "×" + LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["ISE00012"];
                StartCoroutine(OpenPopUpAnimation(selectPopUp, true));
                break;

            // Reached by NONE; same steps as CLOSE plus a log line.
            default:
                timeChangeButtonPushCount = 0;
                if (selectPopUp != null && selectPopUp.activeInHierarchy)
                {
                    Debug.Log("BeanSelectStatus.CLOSE");
                    StartCoroutine(OpenPopUpAnimation(selectPopUp, false));
                }
                GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
                break;
        }
    }

    /// <summary>
    /// Toggles the back panel and the two panels by path below this transform; closing calls it
    /// with all false once the scale-down ends.
    /// </summary>
    void SetActiveObjects(bool back, bool bean, bool kyouka, bool time)
    {
        this.transform.FindChild(m_backPanelName).gameObject.SetActive(back);
        this.transform.FindChild(m_selectBeanName).gameObject.SetActive(bean);
        this.transform.FindChild(m_selectKyoukaName).gameObject.SetActive(kyouka);
    }

    /// <summary>
    /// Stores the duration for TappedSeed and swaps the sprite; a value outside the three cases
    /// keeps the old sprite. The image then replays the open animation, which on completion also
    /// sends the Open_SeedSelectPopUP tutorial event.
    /// </summary>
    public void SelectPlantLong(Beans_Define.PLANT_LONG plantLong)
    {
        this.m_plantLong = plantLong;

        Image  timeImage       = plantLongImageObject.transform.FindChild("Image").gameObject.GetComponent<Image>();

        switch (plantLong)
        {
            case Beans_Define.PLANT_LONG.FIVE_MIN:
                timeImage.sprite = fiveMinSprite;
                break;
            case Beans_Define.PLANT_LONG.THIRTY_MIN:
                timeImage.sprite = thirtyMinSprite;
                break;
            case Beans_Define.PLANT_LONG.ONE_HOUR:
                timeImage.sprite = oneHourSprite;
                break;
        }

        StartCoroutine(OpenPopUpAnimation(plantLongImageObject, true));
    }

    /// <summary>
    /// Closes the popup first, then maps the tapped kind and current duration to a seed kind and
    /// item code for FarmManager.PlantStart; for example AZUKI with THIRTY_MIN gives
    /// AZUKI_THIRTY_MIN. If FarmManager is missing it logs and returns without planting, leaving
    /// m_plantLong unchanged.
    /// </summary>
    public void TappedSeed(Beans_Define.BEAN_KIND beanKind)
    {
        Beans_Define.SEED_KIND sdKind = Beans_Define.SEED_KIND.NONE;

        string itemNo = string.Empty;

        ChangeStatus(BeanSelectStatus.CLOSE);
        FarmManager farmManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmManager>();
        if (farmManager == null)
        {
            Debug.Log("Button:FarmManagerの取得に失敗しました");
            return;
        }

        switch (beanKind)
        {
            case Beans_Define.BEAN_KIND.DAIZU:
                if (m_plantLong == Beans_Define.PLANT_LONG.FIVE_MIN)
                {
                    sdKind = Beans_Define.SEED_KIND.DAIZU_FIVE_MIN;
                    itemNo = "ISE00001";
                }
                if (m_plantLong == Beans_Define.PLANT_LONG.THIRTY_MIN)
                {
                    sdKind = Beans_Define.SEED_KIND.DAIZU_THIRTY_MIN;
                    itemNo = "ISE00002";
                }
                if (m_plantLong == Beans_Define.PLANT_LONG.ONE_HOUR)
                {
                    sdKind = Beans_Define.SEED_KIND.DAIZU_ONE_HOUR;
                    itemNo = "ISE00003";
                }
                break;

            case Beans_Define.BEAN_KIND.AZUKI:
                if (m_plantLong == Beans_Define.PLANT_LONG.FIVE_MIN)
                {
                    sdKind = Beans_Define.SEED_KIND.AZUKI_FIVE_MIN;
                    itemNo = "ISE00004";
                }
                if (m_plantLong == Beans_Define.PLANT_LONG.THIRTY_MIN)
                {
                    sdKind = Beans_Define.SEED_KIND.AZUKI_THIRTY_MIN;
                    itemNo = "ISE00005";
                }
                if (m_plantLong == Beans_Define.PLANT_LONG.ONE_HOUR)
                {
                    sdKind = Beans_Define.SEED_KIND.AZUKI_ONE_HOUR;
                    itemNo = "ISE00006";
                }
                break;

            case Beans_Define.BEAN_KIND.COFFEE:
                if (m_plantLong == Beans_Define.PLANT_LONG.FIVE_MIN)
                {
                    sdKind = Beans_Define.SEED_KIND.COFFEE_FIVE_MIN;
                    itemNo = "ISE00007";
                }
                if (m_plantLong == Beans_Define.PLANT_LONG.THIRTY_MIN)
                {
                    sdKind = Beans_Define.SEED_KIND.COFFEE_THIRTY_MIN;
                    itemNo = "ISE00008";
                }
                if (m_plantLong == Beans_Define.PLANT_LONG.ONE_HOUR)
                {
                    sdKind = Beans_Define.SEED_KIND.COFFEE_ONE_HOUR;
                    itemNo = "ISE00009";
                }
                break;

            case Beans_Define.BEAN_KIND.BRONZE:
                sdKind = Beans_Define.SEED_KIND.BRONZE;
                itemNo = "ISE00010";
                // Strengthening seeds always plant for one hour, whatever duration was shown.
                m_plantLong = Beans_Define.PLANT_LONG.ONE_HOUR;
                break;
            case Beans_Define.BEAN_KIND.SILVER:
                sdKind = Beans_Define.SEED_KIND.SILVER;
                itemNo = "ISE00011";
                m_plantLong = Beans_Define.PLANT_LONG.ONE_HOUR;
                break;
            case Beans_Define.BEAN_KIND.GOLD:
                sdKind = Beans_Define.SEED_KIND.GOLD;
                itemNo = "ISE00012";
                m_plantLong = Beans_Define.PLANT_LONG.ONE_HOUR;
                break;
        }

        farmManager.PlantStart(sdKind, m_plantLong, itemNo);
        // Restores the default so the next planting starts at five minutes unless a duration is
        // chosen again.
        m_plantLong = Beans_Define.PLANT_LONG.FIVE_MIN;
    }

    /// <summary>
    /// Handles taps outside the panels: closes the popup, tells FarmManager planting has ended,
    /// then reports Tap_OutSide to the tutorial.
    /// </summary>
    public void OutsideTapped()
    {
        ChangeStatus(BeanSelectStatus.CLOSE);
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmManager>().SetIsPlanting(false);
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager>().CheckTutorialEvent(FarmTutorialManager.TapKind.Tap_OutSide, null);
    }

    /// <summary>
    /// Scales by 0.2 per frame on all axes. Opening starts at 0, grows past bulgeRate (0, 0.2 …
    /// 1.2), steps back down while the next step stays at or above 1, then snaps to exactly 1 and
    /// fires the Open_SeedSelectPopUP tutorial event. Closing starts at 1, grows past 1.05 the same
    /// way, shrinks until the next step would reach 0, then snaps to 0 and hides all panels.
    /// </summary>
    IEnumerator OpenPopUpAnimation(GameObject obj, bool isOpen)
    {
        float speed = 0.2f;
        float bulgeRate = 1.05f;
        RectTransform rect = obj.GetComponent<RectTransform>();
        if (isOpen)
        {
            rect.localScale = new Vector3(0, 0, 0);

            while (rect.localScale.x <= bulgeRate)
            {
                Vector3 vec = new Vector3(rect.localScale.x + speed, rect.localScale.y + speed, rect.localScale.z + speed);
                rect.localScale = vec;
                yield return null;
            }
            while (rect.localScale.x >= 1)
            {
                Vector3 vec = new Vector3(rect.localScale.x - speed, rect.localScale.y - speed, rect.localScale.z - speed);
                // Stops before going under 1; the exact final scale is set after the loop.
                if (vec.x < 1)
                {
                    break;
                }
                rect.localScale = vec;
                yield return null;
            }
            rect.localScale = new Vector3(1, 1, 1);
            GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager>().CheckTutorialEvent(FarmTutorialManager.TapKind.Open_SeedSelectPopUP, null);
        }
        else
        {
            rect.localScale = new Vector3(1, 1, 1);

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
            SetActiveObjects(false, false, false, false);
        }
    }
}
