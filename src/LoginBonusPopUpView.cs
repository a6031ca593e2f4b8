/*
 * Static helpers for a simpler login present popup whose message reports how many entries
 * loginPresentList holds, plus the close handler that destroys it and clears the SceneCommon
 * sub-window flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusPopUpView : MonoBehaviour
{
    private static string popUpPrefabPath = "Scenes/Farm/LoginBonus/LoginBonusPopUpView";

    private static List<PresentItemBase> loginPresentList = new List<PresentItemBase>();

    #region LoginBonusState
    public static void CheckLoginBonus()
    {
    }
    private static void ShowPopUp()
    {
        GameObject popUp = Instantiate(Resources.Load<GameObject>(popUpPrefabPath)) as GameObject;
        Text messageText = popUp.transform.FindChild("Message").gameObject.GetComponent<Text>();
        // The count comes from the static loginPresentList, so it must be filled before this runs.
        messageText.text = "贈り物を\n" + loginPresentList.Count + "個もらったよ！！\n\n受取箱から受け取ってね。";

        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }
    /// <summary>
    /// Returns the largest present_id, or -1 for an empty list; example ids 3, 7, 5 give 7.
    /// </summary>
    private static int GetMaxPresentId(List<PresentItemBase> presentList)
    {
        int maxId = -1;
        foreach (PresentItemBase present in presentList)
        {
            if (maxId == -1)
            {
                maxId = present.present_id;
            }
            else if (maxId < present.present_id)
            {
                maxId = present.present_id;
            }
        }
        return maxId;
    }
    #endregion

    //ログインボーナスポップアップを閉じる。
    public void OnClickCloseButton()
    {
        // Clears the sub-window flag that ShowPopUp raised.
        Destroy(gameObject);
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
    }


}
