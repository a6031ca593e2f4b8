/*
 * Provides public methods meant to be wired to debug buttons. They toggle SceneCommon's static
 * maintenance debug flag, jump to the title scene, and drive the TutorialManager popup, finger
 * cursor, speech balloon and tutorial step reset or end. The popup and balloon calls pass
 * callback, which only logs whether TutorialManager still reports a tutorial in progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// デバッグ用	機能補正を行うボタン
/// </summary>
public class DebugButton : MonoBehaviour
{
    public Sprite testSprite01;

    public DebugButton()
    {
    }

    /// <summary>
    /// メンテナンス突入(更新する事のみ)
    /// </summary>
    public void MaintenanceOn()
    {
        // This only sets the static flag; the code that reads SceneCommon.isMaintenanceDebug
        // decides what maintenance mode does.
        SceneCommon.isMaintenanceDebug = true;
    }

    /// <summary>
    /// メンテナンス退出(更新する事のみ)
    /// </summary>
    public void MaintenanceOff()
    {
        SceneCommon.isMaintenanceDebug = false;
    }

    /// <summary>
    /// タイトルシーンへ飛ぶ
    /// </summary>
    public void toTitle()
    {
        SceneCommon manager = GameObject.Find(DefineData.NAME_SCENE_COMMON).GetComponent<SceneCommon>();
        // The scene change goes through the SceneCommon found by hierarchy path, so that object
        // must be present in the current scene.
        manager.SceneChange(Scene_Define.SCENE_NAME.TITLE);
    }

    /// <summary>
    /// 説明PopUpを表示(カブはデバッグ)
    /// </summary>
    public void TutorialPopUp()
    {
        string title = "種まき説明！";
        string description = "setumeiせつめい説明ああああああああああaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
        TutorialManager.ShowTutorialPopUp(title,description,testSprite01,true,false,callback);
    }

    /// <summary>
    /// 指カーソルを表示
    /// </summary>
    public void Finger()
    {
        // Shows the finger at position (0, -3, 0) pointing down; the true argument is passed
        // through to TutorialManager unchanged.
        TutorialManager.ShowFinger(new Vector3(0, -3, 0), FingerDirection.Down , true);
    }

    /// <summary>
    /// 指カーソルを削除(カブはデバッグ)
    /// </summary>
    public void DestroyFinger()
    {
        TutorialManager.DestroyFinger();
    }

    /// <summary>
    /// 吹き出し型説明文を表示(カブはデバッグ)
    /// </summary>
    public void TutorialFukidashiPopUp()
    {
        TutorialManager.ShowFukidashi("説明文、aaa\nああああああああああああああああああああああああああああああああああああああああああ", true, true, callback);
    }

    /// <summary>
    /// チュートリアルステップを初期値に戻す(カブはデバッグ)
    /// </summary>
    public void RecetTutorialStep()
    {
        TutorialManager.RecetTutorialStep();
    }

    /// <summary>
    /// 強制的にチュートリアルを終了させる(カブはデバッグ)
    /// </summary>
    public void EndTutorialStep()
    {
        TutorialManager.EndTutorialStep();
    }


    /// <summary>
    /// Public so that it can be handed to TutorialManager as the completion action for the popup
    /// and balloon.
    /// </summary>
    public void callback()
    {
        if(TutorialManager.GetIsTutorial())
        {
            Debug.Log("チュートリアル中");
        }
        else
        {
            Debug.Log("チュートリアルではない");
        }
    }

}
