/*
 * Party-selection popup for a stage: OpenPartyPopup shows it, stores the stage ID and writes the
 * stage name, and ClosePartyPopup hides it. During the tutorial it disables the Back and Start
 * buttons and runs a chain of speech balloons and pointing fingers. For the team-and-spirit step
 * the chain is: explain party select, then a finger on BeanCounter, then explain team edit, then a
 * finger on Spirit, then explain spirit select, then StartActionTutorial. Each link starts only
 * from the previous balloon's callback or after a wait of showTime_Finger seconds.
 * StartActionTutorial is also the entry point for the sortie-button step, and it is the only place
 * that enables Start again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

public class PartySelectManager : MonoBehaviour {
    string stageID;

    [SerializeField]
    Sprite DentStart;

    public Text StageName;

    /// <summary>
    /// Seconds each tutorial finger stays visible before the next balloon appears.
    /// </summary>
    float showTime_Finger = 1.6f;
    /// <summary>
    /// パーティを開く
    /// </summary>
    /// <param name="sID"></param>
    public void OpenPartyPopup(string sID)
    {
        gameObject.SetActive(true);
        stageID = sID;
        SetStage();
        if (TutorialManager.GetIsTutorial())
        {
            TutorialManager.DestroyFinger();
            // Both buttons are locked here so the player cannot leave or sortie mid-tutorial; this
            // code enables Start again later but never re-enables Back.
            gameObject.transform.FindChild("Back").gameObject.GetComponent<Button>().enabled = false;
            gameObject.transform.FindChild("Start").gameObject.GetComponent<Button>().enabled = false;
            switch (TutorialManager.GetTutorialStep())
            {
                case TutorialStep.StageSelect_Action_Choose_TeamAndSpirit:
                    TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_stageselect_explain_partySelect,false,false,() =>
                    {
                        // The coroutine starts only after the balloon is dismissed, so the
                        // BeanCounter finger never overlaps the explanation text.
                        StartCoroutine(Tutorial());
                    });
                    break;
                case TutorialStep.StageSelect_Action_PushSortieButton:
                    StartActionTutorial();
                    break;
            }
        }
    }

    /// <summary>
    /// パーティを閉じる
    /// </summary>
    public void ClosePartyPopup()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 敵のステージ情報をセットする
    /// </summary>
    void SetStage()
    {
        // Resolves the stage ID to a stage-tree index, then to that entry's modeId, then to the
        // mode record; the mode name is only logged, and only the stage name reaches the UI.
        int index = ActionDataMaster.getModeIndex(stageID);

        string modeId = ActionDataMaster.data.stageTree[index].modeId;

        string modeName = ActionDataMaster.data.modeList[modeId].name;
        Debug.Log(modeName);

        string stageName = ActionDataMaster.getStageName(stageID);
        StageName.text = stageName;
        Debug.Log(stageName);
    }

    /// <summary>
    /// 出撃ボタンを押した時
    /// </summary>
    public void StartDown()
    {
        Debug.Log("REMIND:出撃SEを再生する");

        Transform startButton = transform.Find("Start");
        Image image = startButton.GetComponent<Image>();
        // Swaps the Start button's image to the pressed sprite while the button is held.
        image.sprite = DentStart;
    }

    IEnumerator Tutorial()
    {
        TutorialManager.DestroyFinger();
        SetFinger_Down(gameObject.transform.FindChild("BeanCounter").gameObject,true,0,0);
        yield return new WaitForSeconds(showTime_Finger);
        TutorialManager.DestroyFinger();
        TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_stageselect_explain_teamEdit,false,false,() =>
        {
            StartCoroutine(StartSpiritTutorial());
        });
    }

    IEnumerator StartSpiritTutorial()
    {
        // The 90-unit Y offset raises the finger above the Spirit object's centre.
        SetFinger_Down(gameObject.transform.FindChild("Spirit").gameObject,true, 0, 90);
        yield return new WaitForSeconds(showTime_Finger);
        TutorialManager.DestroyFinger();
        TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_stageselect_explain_spiritSelect,false,false,StartActionTutorial);
    }

    void StartActionTutorial()
    {
        // Advancing only from the choose step keeps the step from moving twice when the popup
        // opens again already at the sortie-button step.
        if(TutorialManager.GetTutorialStep() == TutorialStep.StageSelect_Action_Choose_TeamAndSpirit)
        {
            TutorialManager.NextStep(true);
        }
        TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_stageSelect_explain_Choose_TeamAndSpirit,false,false,() =>
        {
            // The finger on Start appears only after this last balloon is dismissed.
            SetFinger_Down(gameObject.transform.FindChild("Start").gameObject,true, 0, 0);
        });
        gameObject.transform.FindChild("Start").gameObject.GetComponent<Button>().enabled = true;
    }
    /// <summary>
    /// Clears any current finger, then places a downward finger at the target's world position plus
    /// addX and addY; ui picks between the UI finger and the world-space finger.
    /// </summary>
    void SetFinger_Down(GameObject tapObjectPath,bool ui, float addX, float addY)
    {
        GameObject tapObject = null;
        TutorialManager.DestroyFinger();
        tapObject = tapObjectPath;
        Vector3 pos = new Vector3(tapObject.transform.position.x + addX, tapObject.transform.position.y + addY, tapObject.transform.position.z);
        if (!ui) {
            TutorialManager.ShowFinger(pos, FingerDirection.Down, false);
        }
        else
        {
            TutorialManager.ShowFingerUI(null, pos, FingerDirection.Down);
        }
    }
}
