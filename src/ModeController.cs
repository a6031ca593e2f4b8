/*
 * Handles the difficulty buttons of the selection screen. ChangeMode, ignored during the tutorial,
 * closes an open stage card and then waits in a coroutine up to five seconds for the card
 * controller to reach region mode before switching difficulty. ChangeEnable disables all buttons
 * and marks the chosen one. After 2.1 seconds it re-enables them, except the chosen one and those
 * not yet released. ChangeReleaseMode_Image shows lock images according to the released
 * difficulty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ModeController : CommonBehaviour {

	public CardController cardController;

	public ButtonImageItem[] ButtonList;

    private bool isChaneging;

    public ButtonImageItem[] ReleaseButtonList;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ChangeMode(int diffcultNum) {

		//チュートリアル中なら押せないように
		if(TutorialManager.GetIsTutorial()) {
			return;
		}

		// From stage mode the stage card is closed first, because the switch below runs only once
		// the mode is REGION.
		if(cardController.mode == Mode.STAGE) {

			cardController.CloseStageCard();
		}

		//カメラ移動の終わりを待つ
        StartCoroutine(WaitForEnd(Mode.REGION, 5.0f, () => {

			if(cardController.mode == Mode.REGION) {

				cardController.ChangeMode(diffcultNum);
				ChangeEnable(diffcultNum);
			}
		}));
	}

	public void ChangeEnable(int diffcultNum) {

		foreach(ButtonImageItem i in ButtonList) {

			i.image.GetComponent<Button>().enabled = false;
			i.image.sprite = i.disable;
        }

		// diffcultNum must be a valid index into ButtonList; positions 0, 1 and 2 are used below
		// as the three difficulties.
		ButtonList[diffcultNum].image.sprite = ButtonList[diffcultNum].enable;

		CallWaitForSeconds(2.1f,()=>{

            foreach (ButtonImageItem i in ButtonList) {
                i.image.GetComponent<Button>().enabled = true;
            }

			//今の難易度に設定してるやつを押せなくする
            ButtonList[diffcultNum].image.GetComponent<Button>().enabled = false;

            ChangeReleaseMode_Enable();
        });
	}

    //モード変化終了を待つ
    IEnumerator WaitForEnd(Mode forMode, float waitTime, System.Action act){

        float nowTime = 0.0f;

        // Only one wait runs at a time: a call made while isChaneging is set ends at once, and its
        // action is dropped.
        if (isChaneging) {

            yield break;
        }

        isChaneging = true;

        while (cardController.mode != forMode) {

            yield return null;

            nowTime += Time.deltaTime;

            // On timeout the flag is cleared and the action never runs.
            if(nowTime > waitTime) {
                Debug.Log("待機時間を超過しました。");
                isChaneging = false;
                yield break;
            }
        }

        isChaneging = false;

        act();
    }

    //リリース難易度からボタンのenable,disableを変更
    private void ChangeReleaseMode_Enable() {
        
        // Example: with EASY released, buttons 1 and 2 are disabled and button 2 also shows its
        // lock; NORMAL disables only button 2; HARD leaves the re-enabled buttons as they are.
        switch (cardController.ReleaseMode) {

            case Difficulty.EASY:

                ButtonList[1].image.GetComponent<Button>().enabled = false;
                SetButtonOption(ButtonList[2].image.GetComponent<Button>(),false);

                break;

            case Difficulty.NORMAL:

                ButtonList[2].image.GetComponent<Button>().enabled = false;

                break;

            case Difficulty.HARD:
                break;

            default:
                break;
        }
    }

    //リリース難易度から鍵の画像をactive
    //難易度解放は常に左下が起点になる
    public void ChangeReleaseMode_Image(){

        // Each difficulty button needs a child named NotRelease, or Find returns null and reading
        // gameObject throws.
        GameObject easy = ButtonList[0].image.GetComponent<Button>().transform.Find("NotRelease").gameObject;
        GameObject normal = ButtonList[1].image.GetComponent<Button>().transform.Find("NotRelease").gameObject;
        GameObject vhard = ButtonList[2].image.GetComponent<Button>().transform.Find("NotRelease").gameObject;

        switch (cardController.ReleaseMode) {

            case Difficulty.EASY:

                easy.SetActive(false);
                normal.SetActive(true);
                vhard.SetActive(true);

                break;

            case Difficulty.NORMAL:

                easy.SetActive(false);
                normal.SetActive(false);
                vhard.SetActive(true);

                break;

            case Difficulty.HARD:

                easy.SetActive(false);
                normal.SetActive(false);
                vhard.SetActive(false);

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Enabling hides the button's NotRelease lock, and disabling shows it.
    /// </summary>
    private void SetButtonOption(Button button,bool enabled) {

        if (enabled) {

            button.enabled = true;
            button.transform.Find("NotRelease").gameObject.SetActive(false);

        } else {

            button.enabled = false;
            button.transform.Find("NotRelease").gameObject.SetActive(true);
        }
    }
}

//難易度のボタン用クラス
[System.Serializable]
public class ButtonImageItem {

	/// <summary>
	/// The Image whose sprite is swapped between enable and disable and whose Button component is
	/// toggled.
	/// </summary>
	public Image image;
	public Sprite enable;
	public Sprite disable;
}
