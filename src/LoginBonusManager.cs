/*
 * Shows the daily login bonus popup on the farm scene. CheckLoginBonus reads the bonus stored in
 * LocalSavePresent, adds it to the saved list of this cycle's bonuses and starts
 * LoginBonusOpenAnimation. That coroutine instantiates the popup prefab, finds its parts, fills
 * the seven day slots with item icons and plays a chain of scale animations that ends with the
 * close button. The popup references live in shared fields, so GetChildObject must run on each
 * fresh instance before any animation or sprite step touches them. The FarmManager sub-window flag
 * is raised while the popup opens; ClosePopUp shrinks and destroys the popup and, outside the
 * tutorial popup case, clears that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LoginBonusManager : MonoBehaviour
{
    private string loginBonusPopUpPrefabPath = "Scenes/Farm/LoginBonus/LoginBonusPopUp";
    private GameObject loginBonusPopUpPrefab;
    private GameObject loginBonusPopUpObject;
    private string backPanelObjectPath = "BackPanel";
    private GameObject backPanelObject;
    private string titleImageObjectPath = "BackPanel/TitleImage";
    private GameObject titleImageObject;
    /// <summary>
    /// Child paths for the seven day slots in day order; GetChildObject fills daysObject index for
    /// index from this array, so the two must keep the same length.
    /// </summary>
    private string[] daysObjetPath = new string[]
    {
        "BackPanel/Item/Day1",
        "BackPanel/Item/Day2",
        "BackPanel/Item/Day3",
        "BackPanel/Item/Day4",
        "BackPanel/Item/Day5",
        "BackPanel/Item/Day6",
        "BackPanel/Item/Day7",
    };

    GameObject[] daysObject = new GameObject[7];

    private string attentionTextObjectPath = "BackPanel/AttentionText";
    private GameObject attentionTextObject;

    private string closeButtonObjectPath = "BackPanel/CloseButton";
    private GameObject closeButtonObject;

    private string startPointObjectPath = "BackPanel/StartPoint";
    private GameObject startPointObject;

    /// <summary>
    /// Day replayed by OnClickLoginBonusButton; CheckLoginBonus sets it to the saved bonus count,
    /// and 0 or any value outside 1..7 replays as day 1.
    /// </summary>
    [SerializeField]
    public int dayNum = 0;

    /// <summary>
    /// Icons for days 1 to 7 by index; GetItemSprite fills one slot per saved bonus, and slots past
    /// that keep their earlier sprite, which is null before the first fill.
    /// </summary>
    Sprite[] itemSprite = new Sprite[7];

    #region LoginBonusState

    private static List<PresentItemBase> loginPresentList = new List<PresentItemBase>();

    /// <summary>
    /// Replays the popup for the stored day without touching saved data.
    /// </summary>
    public void OnClickLoginBonusButton()
    {
        StartCoroutine(LoginBonusOpenAnimation(dayNum));
    }
    /// <summary>
    /// Builds and animates the popup for day Num; each call instantiates a new popup and replaces
    /// the references held in the fields.
    /// </summary>
    public IEnumerator LoginBonusOpenAnimation(int Num)
    {
        // This local shadows the dayNum field; a day outside 1..7 falls back to 1, which keeps the
        // daysObject[dayNum - 1] lookups below in range.
        int dayNum = Num;
        if (dayNum < 1 || dayNum > 7)
        {
            dayNum = 1;
        }
        // The sub-window flag is raised before anything appears, and the short wait that follows
        // delays the popup by 0.2 seconds.
        GetComponent<FarmManager>().SetSubWindowActiveFlag(true);
        yield return new WaitForSeconds(0.2f);
        loginBonusPopUpPrefab = Resources.Load<GameObject>(loginBonusPopUpPrefabPath);
        loginBonusPopUpObject = Instantiate(loginBonusPopUpPrefab) as GameObject;
        GetChildObject();
        // Title, attention text and close button start hidden so their own animations can reveal
        // them one after another.
        titleImageObject.SetActive(false);
        attentionTextObject.SetActive(false);
        closeButtonObject.SetActive(false);
        GetItemSprite();
        SetItemSprite();
        // Days before the current one start with icon and mark visible; the current day's icon and
        // mark stay hidden until their pop animations below.
        SetDayObjectState(dayNum);
        yield return BackPanelAnimation(backPanelObject, true, 0.05f, 1.1f);
        yield return TitleAnimation();
        // Sibling order sets UI draw order: the title moves to the back, while the Item container
        // and then the current day move to the front, so the enlarged icon and mark draw over
        // their neighbours.
        titleImageObject.transform.SetAsFirstSibling();
        loginBonusPopUpObject.transform.FindChild("BackPanel/Item").SetAsLastSibling();
        daysObject[dayNum - 1].transform.SetAsLastSibling();
        GameObject itemImage = daysObject[dayNum - 1].transform.FindChild("ItemImage").gameObject;
        itemImage.SetActive(true);
        //ポップアニメーション
        yield return BackPanelAnimation(itemImage, true, 0.08f, 1.4f);
        yield return AlreadyMarkAnimation(daysObject[dayNum - 1]);
        // ClosePopUp is hooked up only after the close button has finished popping in, so the
        // popup cannot be closed mid-animation; each open instantiates a fresh popup, so the
        // listener goes onto a new button every time.
        yield return CloseButtonAnimation();

        // クローズボタンに閉じる機能を追加
        closeButtonObject.GetComponent<Button>().onClick.AddListener(ClosePopUp);
        yield return null;
    }
    //パネル背景開閉アニメーション
    public IEnumerator BackPanelAnimation(GameObject obj, bool isOpen, float speed, float bulgeRate, GameObject destroyObject = null)
    {
        // Open runs the scale 0, past bulgeRate, back to exactly 1; close runs 1, past bulgeRate,
        // to exactly 0 and then destroys destroyObject. Each frame adds or subtracts speed on all
        // three axes. Example: speed 0.05 and bulgeRate 1.1 grow for roughly 23 frames to about
        // 1.15, then step down a few frames before the snap to 1.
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
                // A step that would land below 1 is skipped, so the scale never undershoots before
                // the final snap.
                if (vec.x < 1)
                {
                    break;
                }

                rect.localScale = vec;

                yield return null;
            }
            // Snapping clears the float drift left by the repeated additions.
            rect.localScale = new Vector3(1, 1, 1);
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

            // Same overshoot-then-settle shape toward zero; the step that would reach 0 or below
            // is skipped and replaced by the exact 0 set below.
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
            // Only the close branch reaches this; ClosePopUp passes the whole popup, so it is
            // removed once the shrink finishes.
            Destroy(destroyObject);
        }
    }

    //タイトルアニメーション
    public IEnumerator TitleAnimation()
    {
        float speed = 0.1f;
        titleImageObject.SetActive(true);

        var rect = titleImageObject.GetComponent<RectTransform>();
        // The title starts at 5x and shrinks 0.1 per frame, about 40 frames to reach 1, then is
        // snapped to exactly 1.
        rect.localScale = new Vector3(5, 5, 5);

        while (rect.localScale.x > 1)
        {
            Vector3 vec = new Vector3(rect.localScale.x - speed, rect.localScale.y - speed, rect.localScale.z - speed);
            rect.localScale = vec;
            yield return null;
        }
        rect.localScale = new Vector3(1, 1, 1);

        yield return null;

    }

    //受け取った印ポン♪のアニメーション
    public IEnumerator AlreadyMarkAnimation(GameObject dayObject)
    {
        // The mark starts at 6x and, while its scale is at least 1, shrinks 0.15 and turns -21.15
        // degrees about z each frame: about 34 frames and roughly 719 degrees, just short of two
        // full turns, before the snap to scale 1.
        int startSize = 6;
        float sizeChangeSpeed = 0.15f;
        float rotateValue = 21.15f;
        GameObject alreadyMark = dayObject.transform.FindChild("AlreadyMark").gameObject;

        alreadyMark.SetActive(true);
        var rect = alreadyMark.GetComponent<RectTransform>();

        rect.localScale = new Vector3(startSize, startSize, startSize);

        while (rect.localScale.x >= 1)
        {
            Vector3 sizeVec = new Vector3(rect.localScale.x - sizeChangeSpeed, rect.localScale.y - sizeChangeSpeed, rect.localScale.z - sizeChangeSpeed);
            rect.localScale = sizeVec;
            rect.transform.Rotate(new Vector3(0, 0, 1), -rotateValue);
            yield return null;
        }
        rect.localScale = new Vector3(1, 1, 1);
        rect.transform.rotation = Quaternion.Euler(1, 1, 1);
        yield return null;

    }

    //閉じるボタンとメッセージをの出現するアニメーション
    public IEnumerator CloseButtonAnimation()
    {
        attentionTextObject.SetActive(true);
        // MoveFrom places the text at the StartPoint child's x, keeping its own y and z, and moves
        // it back to where it sits now over 1.5 seconds with an overshooting ease.
        iTween.MoveFrom(attentionTextObject, iTween.Hash("position", new Vector3(startPointObject.transform.position.x, attentionTextObject.transform.position.y, attentionTextObject.transform.position.z),
                                          "time", 1.5f,
                                          "easetype", iTween.EaseType.easeOutBack));
        // The wait matches the tween time, so the close button appears only after the text has
        // settled.
        yield return new WaitForSeconds(1.5f);
        closeButtonObject.SetActive(true);
        yield return BackPanelAnimation(closeButtonObject, true, 0.1f, 1.3f);
        yield return null;
    }

    //このポップアップを閉じる
    private void ClosePopUp()
    {
        // The shrink runs as its own coroutine and ends by destroying the popup; the flag update
        // below does not wait for it.
        StartCoroutine(BackPanelAnimation(backPanelObject, false, 0.1f, 1.1f, loginBonusPopUpObject));
        // The flag is cleared unless the tutorial is running and the tutorial popup flag is also
        // set; in that case it stays raised.
        if (!TutorialManager.GetIsTutorial() || !TutorialManager.isTutorialPopUp)
        {
            GetComponent<FarmManager>().SetSubWindowActiveFlag(false);
        }
    }

    //子オブジェクトを取得する
    private void GetChildObject()
    {
        // Every lookup is relative to the new popup instance; a missing child gives a null
        // Transform and the .gameObject access throws.
        backPanelObject = loginBonusPopUpObject.transform.FindChild(backPanelObjectPath).gameObject;
        titleImageObject = loginBonusPopUpObject.transform.FindChild(titleImageObjectPath).gameObject;
        for (int a = 0; a < daysObject.Length; a++)
        {
            daysObject[a] = loginBonusPopUpObject.transform.FindChild(daysObjetPath[a]).gameObject;
        }
        attentionTextObject = loginBonusPopUpObject.transform.FindChild(attentionTextObjectPath).gameObject;
        closeButtonObject = loginBonusPopUpObject.transform.FindChild(closeButtonObjectPath).gameObject;
        startPointObject = loginBonusPopUpObject.transform.FindChild(startPointObjectPath).gameObject;
    }

    /// <summary>
    /// Example with dayNum 3: Day1 and Day2 show icon and mark, Day3 to Day7 hide both.
    /// </summary>
    private void SetDayObjectState(int dayNum)
    {
        for (int a = 0; a < daysObject.Length; a++)
        {
            if (a + 1 < dayNum)
            {
                daysObject[a].transform.FindChild("ItemImage").gameObject.SetActive(true);
                daysObject[a].transform.FindChild("AlreadyMark").gameObject.SetActive(true);
            }
            else
            {
                daysObject[a].transform.FindChild("ItemImage").gameObject.SetActive(false);
                daysObject[a].transform.FindChild("AlreadyMark").gameObject.SetActive(false);
            }
        }
    }

    private void GetItemSprite()
    {
        // Slot a takes the icon for the item_id of the a-th saved bonus, looked up through
        // ItemDataMaster; the list is reread from LocalSavePresent on each pass.
        for (int a = 0; a < LocalSaveManager.GetData<LocalSavePresent>().loginBonusList.Count; a++)
        {
            string id = LocalSaveManager.GetData<LocalSavePresent>().loginBonusList[a].item_id;
            itemSprite[a] = ItemDataMaster.SearchItem(id).getIcon();
        }
    }

    /// <summary>
    /// Pushes all seven slots to the day ItemImage components, including slots that hold no sprite.
    /// </summary>
    private void SetItemSprite()
    {
        for (int a = 0; a < itemSprite.Length; a++)
        {
            var image = daysObject[a].transform.FindChild("ItemImage").gameObject.GetComponent<Image>();
            image.sprite = itemSprite[a];

        }
    }

    /// <summary>
    /// Handles the bonus saved in LocalSavePresent.loginBonusData: login_days 0 means nothing new,
    /// 1 starts a new cycle, and larger values extend the current one.
    /// </summary>
    public void CheckLoginBonus()
    {
        LoginBonusClassAPIData data = LocalSaveManager.GetData<LocalSavePresent>().loginBonusData;
        Debug.Log("ログインボーナスのチェック:" + data.item_id);
        if (data.login_days != 0)
        {
            // Day 1 empties the saved list first, so the list holds only this cycle's bonuses.
            if (data.login_days == 1)
            {
                LocalSaveManager.GetData<LocalSavePresent>().loginBonusList.Clear();
                LocalSaveManager.GetData<LocalSavePresent>().loginBonusList.Add(data);
                StartCoroutine(LoginBonusOpenAnimation(data.login_days));
                // The coroutine has already received the day as an int argument, so zeroing
                // login_days afterwards does not change the popup being shown.
                data.login_days = 0;
                LocalSaveManager.Save();

            }
            else
            {
                LocalSaveManager.GetData<LocalSavePresent>().loginBonusList.Add(data);
                StartCoroutine(LoginBonusOpenAnimation(data.login_days));
                data.login_days = 0;
                LocalSaveManager.Save();
            }

        }
        // The replay (OnClickLoginBonusButton) shows the last day shown: one saved bonus a day of this cycle.
        dayNum = LocalSaveManager.GetData<LocalSavePresent>().loginBonusList.Count;
    }
    #endregion

}
