/*
 * Two static helpers sit here. GodTouch turns mouse input (on any platform that is not Android or
 * iOS) or first-touch input into a GodPhase each frame. It records where a press began and how
 * long it has moved, which lets callers read a four-way swipe, a long press or a per-frame drag
 * delta. TutorialManager caches the current TutorialStep in a static field, loading it lazily from
 * LocalSaveUser and advancing and saving it through NextStep. It spawns popup, fukidashi and
 * finger prefabs from Resources and stores each dialog's close behaviour in shared static fields
 * that its close handlers consume. GetCanSceneChange gates scene transitions while the tutorial
 * runs, and CheckTutorialBreak names the scene to fall back to for the current step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using Facebook.MiniJSON;
using System;
using LitJson;

/// <summary>
/// All state is static and shared by every caller, so the press timer and start position only stay
/// meaningful if GetPhase is called once per frame from a single place during a press.
/// </summary>
public static class GodTouch
{
    /// <summary>
    /// Previous mouse position for GetDeltaPosition. It is reset on Began and overwritten by each
    /// editor-path delta read.
    /// </summary>
    static Vector3 prebPosition;
    /// <summary>
    /// Where the current press began. GetSwipeVector measures the swipe from here.
    /// </summary>
    static Vector2 startPosition;
    static Vector2 endPosition;

    /// <summary>
    /// Seconds of accumulated Moved time at or above which GetLongPress returns true. It is public
    /// and can be changed at runtime.
    /// </summary>
    public static float flickTime = 0.15f;
    /// <summary>
    /// Minimum swipe length, in screen pixels, for GetSwipeVector to report any direction.
    /// </summary>
    public static float flickMagnitude = 100;

    /// <summary>
    /// Adds Time.deltaTime only on GetPhase calls that see Moved. Calling GetPhase twice in one
    /// frame counts that frame twice.
    /// </summary>
    static float timer = 0.0f;

    /// <summary>
    /// Evaluated once when the class is first used. Every platform other than Android and iOS,
    /// including desktop builds, takes the mouse-based path.
    /// </summary>
    static readonly bool IsAndroid = (Application.platform == RuntimePlatform.Android);
    static readonly bool IsIOS = (Application.platform == RuntimePlatform.IPhonePlayer);
    static readonly bool IsEditor = (!IsAndroid && !IsIOS);

    /// <summary>
    /// Returns the current phase and, as a side effect, restarts tracking on Began or grows the
    /// timer on Moved. GetDeltaPosition also calls this on the mouse path, so both calls count
    /// toward the timer.
    /// </summary>
    public static GodPhase GetPhase()
    {
        GodPhase phase = GodPhase.None;

        if (IsEditor)
        {
            phase = GetEditorPhase();
        }
        else if (Input.touchCount > 0)
        {
            // A direct cast from Unity's TouchPhase, so it depends on GodPhase having the same
            // numeric values.
            phase = (GodPhase)(Input.GetTouch(0).phase);
        }

        if (phase == GodPhase.Began)
        {
            timer = 0.0f;
            // The mouse position is stored even on touch devices. Only the mouse-path branch of
            // GetDeltaPosition reads it.
            prebPosition = Input.mousePosition;
            startPosition = GetPosition ();
        }
        else if (phase == GodPhase.Moved)
        {
            timer += Time.deltaTime;
        }
        else if (phase == GodPhase.Ended)
        {

        }
        return phase;
    }

    /// <summary>
    /// Mouse button 0 takes precedence. A press frame is Began, a held button is Moved even when
    /// the mouse is still, and a release frame is Ended. Only when the button shows no activity
    /// does the first touch decide.
    /// </summary>
    private static GodPhase GetEditorPhase()
    {
        GodPhase phase = GodPhase.None;

        if (Input.GetMouseButtonDown(0))
        {
            phase = GodPhase.Began;
        }
        else if (Input.GetMouseButton(0))
        {
            phase = GodPhase.Moved;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            phase = GodPhase.Ended;
        }
        else if (Input.touchCount > 0)
        {
            phase = (GodPhase)(Input.GetTouch(0).phase);
        }
        return phase;
    }

    /// <summary>
    /// Reduces the swipe to a unit axis vector or zero. For example, start (100,100) and end
    /// (250,160) give a swipe of (150,60) with a length of about 161.6, which is at least 100; |x|
    /// ≥ |y| and x &gt; 0, so the result is (1,0,0). Ties between |x| and |y| go horizontal.
    /// GetPosition returns zero once no input is active, so call this while the phase is still not
    /// None, such as on the Ended frame.
    /// </summary>
    public static Vector3 GetSwipeVector()
    {
        Vector3 vector = Vector3.zero;
        endPosition = GetPosition();

        var swipe = endPosition - startPosition;
        if (swipe.magnitude >= flickMagnitude)
        {
            if (Mathf.Abs(swipe.x) >= Mathf.Abs(swipe.y))
            {
                if (swipe.x >= 0.0f)
                {
                    vector.x = 1f;
                }
                else
                {
                    vector.x = -1f;
                }
            }
            else if (Mathf.Abs(swipe.x) < Mathf.Abs(swipe.y))
            {
                if (swipe.y >= 0.0f)
                {
                    vector.y = 1f;
                }
                else
                {
                    vector.y = -1f;
                }
            }
        }
        
        return vector;
    }

    /// <summary>
    /// Compares accumulated Moved time with flickTime. At 60 fps each frame adds about 0.0167 s, so
    /// the 0.15 s threshold is crossed after roughly nine Moved frames. Every call writes a log
    /// line.
    /// </summary>
    public static bool GetLongPress()
    {
        if (timer >= flickTime)
        {
            Debug.Log("GetLongPress:true," + timer + ":" + flickTime);
            return true;
        }
        Debug.Log("GetLongPress:false");
        return false;
    } 

    /// <summary>
    /// On the mouse path this gives the mouse position only on frames where button 0 or a touch is
    /// active, and zero otherwise. A touch position is a Vector2 widened to z = 0.
    /// </summary>
    public static Vector3 GetPosition()
    {
        if (IsEditor)
        {
            GodPhase phase = GetEditorPhase();
            if (phase != GodPhase.None)
            {
                return Input.mousePosition;
            }
        }
        else if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).position;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// On the mouse path the delta is measured against prebPosition, which is then replaced. A
    /// second call in the same frame therefore returns zero. On a Began frame, GetPhase has just
    /// reset prebPosition, so that delta is also zero.
    /// </summary>
    public static Vector3 GetDeltaPosition()
    {
        if (IsEditor)
        {
            GodPhase phase = GetPhase();
            if (phase != GodPhase.None)
            {
                Vector3 currentPosition = Input.mousePosition;
                Vector3 delta = currentPosition - prebPosition;
                    
                prebPosition = currentPosition;
                    
                return delta;
            }
        }
        else if (Input.touchCount > 0)
        {
            // On devices Unity supplies the touch's own delta, and prebPosition is not involved.
            return Input.GetTouch(0).deltaPosition;

        }
        return Vector3.zero;
    }


}

/// <summary>
/// チュートリアル管理(1v1スタンプ対戦での使用は想定しない)
/// </summary>
public class TutorialManager : MonoBehaviour {
    /// <summary>
    /// Cached tutorial step. None means "not loaded yet" and makes GetTutorialStep read the local
    /// save.
    /// </summary>
    private static TutorialStep tutorialStep = TutorialStep.None;
    /// <summary>
    /// Pending close behaviour, written by ShowTutorialPopUp or ShowFukidashi and reset by either
    /// close handler. Both dialog types share it, so opening one overwrites the other's settings.
    /// </summary>
    private static bool closeButtonIsNextStep = false;
    private static bool closeButtonIsSave = false;
    /// <summary>
    /// Only the most recently shown popup is tracked. ResizeSprite and OnClickPopUpCloseButton act
    /// on it.
    /// </summary>
    private static GameObject tutorialPopUP;
    /// <summary>
    /// At most one finger exists at a time. Both show methods return null while this is set, until
    /// DestroyFinger clears it.
    /// </summary>
    private static GameObject finger;
    private static GameObject fukidashi;
    /// <summary>
    /// Run after either dialog closes. Each show call replaces it, and it becomes null when no
    /// callback is passed.
    /// </summary>
    private static UnityAction callbackAction;

    /// <summary>
    /// True from the moment a popup or fukidashi is shown until its close button is handled.
    /// </summary>
    public static bool isTutorialPopUp = false;

    /// <summary>
    /// World-space offsets indexed by (int)FingerDirection and added to the target in non-UI
    /// ShowFinger. For example, index 0 places the finger 1 unit left of and 0.2 below the target.
    /// </summary>
    private static Vector2[] fingerPos =
    {
        new Vector2(-1, -0.2f),
        new Vector2(1, -0.2f),
        new Vector2(-0.2f, -1f),
        new Vector2(0.2f, 1f)
    };

    private static Vector2[] fingerPos_Pixel =
    {
        new Vector2(0, 0),
        new Vector2(0,0),
        new Vector2(0f, 0f),
        new Vector2(0f, 0f)
    };

    /// <summary>
    /// 条件を満たしていない時にチュートリアルを中断させるシーンと中断させるチュートリアルステップの辞書
    /// </summary>
    public static Dictionary<TutorialStep, Scene_Define.SCENE_NAME> tutorialStepToSceneName
    = new Dictionary<TutorialStep, Scene_Define.SCENE_NAME>()
    {
        {TutorialStep.Farm_Explain_Opening, Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Explain_PlantBean,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Action_PlantBean,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Explain_TimeGrowUp,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Explain_UseGrowUpItemAll_PopUp,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Explain_UseGrowUpItemAll_Fukidashi,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Action_UseGrowUpItemAll,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Explain_HarvestBean,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Action_HarvestBean,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Explain_HarvestBeanSummary,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Action_PushRecipeButton_Formation,Scene_Define.SCENE_NAME.FARM},
       
        {TutorialStep.Recipe_Action_PushFormationButton, Scene_Define.SCENE_NAME.RECIPE},
        {TutorialStep.Recipe_Explain_Formation_3Team, Scene_Define.SCENE_NAME.RECIPE},
        {TutorialStep.Recipe_Action_Formation_3Team, Scene_Define.SCENE_NAME.RECIPE},
        {TutorialStep.Recipe_Action_PushActionButton, Scene_Define.SCENE_NAME.RECIPE},

        {TutorialStep.StageSelect_Action_SelectHokkaido,Scene_Define.SCENE_NAME.ACTION_SELECT },
        {TutorialStep.StageSelect_Action_Choose_TeamAndSpirit,Scene_Define.SCENE_NAME.ACTION_SELECT },
        {TutorialStep.StageSelect_Action_PushSortieButton,Scene_Define.SCENE_NAME.ACTION_SELECT },

        {TutorialStep.Battle_Explain_ClearCondition,Scene_Define.SCENE_NAME.ACTION },
        {TutorialStep.Battle_Explain_BATTLE,Scene_Define.SCENE_NAME.ACTION },
        {TutorialStep.Battle_Explain_Load,Scene_Define.SCENE_NAME.ACTION },
        {TutorialStep.Battle_Selection_Load,Scene_Define.SCENE_NAME.ACTION },
        {TutorialStep.Battle_Selection_Recipe,Scene_Define.SCENE_NAME.ACTION },

        {TutorialStep.Battle_Action_UseSpiritSkill,Scene_Define.SCENE_NAME.ACTION },
        {TutorialStep.Battle_Explain_ClearScreen,Scene_Define.SCENE_NAME.ACTION },

        {TutorialStep.Farm_Explain_StrengthSeed ,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Explain_StrengthSeed_Fukidashi ,Scene_Define.SCENE_NAME.FARM},

        {TutorialStep.Farm_Action_PlantStrengthSeed ,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Explain_UseGrowUpItemAll_StrengthSeed,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Action_UseGrowUpItemAll_StrengthSeed,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Explain_HarvestStrengthBean,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Action_HarvestStrengthBean,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Explain_HarvestStrengthBeanSummary,Scene_Define.SCENE_NAME.FARM},
        {TutorialStep.Farm_Action_PushRecipeButton_Strength ,Scene_Define.SCENE_NAME.FARM},

        {TutorialStep.Recipe_Action_PushPowerUpButton,Scene_Define.SCENE_NAME.RECIPE },
        {TutorialStep.Recipe_Explain_RecipeStrength,Scene_Define.SCENE_NAME.RECIPE },
        {TutorialStep.Recipe_Action_SelectStrengthBean,Scene_Define.SCENE_NAME.RECIPE },
        {TutorialStep.Recipe_Action_UseStrengthBean,Scene_Define.SCENE_NAME.RECIPE },

        {TutorialStep.Recipe_Action_PushCharacterButton, Scene_Define.SCENE_NAME.RECIPE},
        {TutorialStep.Character_Explain_PowerUp, Scene_Define.SCENE_NAME.CHARACTERS},
        {TutorialStep.Character_Action_PowerUp,  Scene_Define.SCENE_NAME.CHARACTERS},
        {TutorialStep.Character_Explain_EffectSpiritPowerUp_Action, Scene_Define.SCENE_NAME.CHARACTERS},
        {TutorialStep.Character_Explain_EffectSpiritPowerUp_Farm, Scene_Define.SCENE_NAME.CHARACTERS},
        {TutorialStep.Character_Explain_PowerUpSummary, Scene_Define.SCENE_NAME.CHARACTERS},
        {TutorialStep.Character_PushFarmButton, Scene_Define.SCENE_NAME.CHARACTERS},

        {TutorialStep.Farm_Explain_FarmObject,Scene_Define.SCENE_NAME.FARM },


    };


    /// <summary>
    /// ゲームの進行状況を取得するメソッド
    /// </summary>
    /// <returns>ゲームの進行状況</returns>
    public static TutorialStep GetTutorialStep()
    {
        //現在のチュートリアルのステップが初期値の場合ローカルデータから取得
        if (tutorialStep == TutorialStep.None)
        {
            // If the saved step is also None, the cache stays None and each later call reads the
            // save again.
            LocalSaveUser localUser = LocalSaveManager.GetData<LocalSaveUser>();
            TutorialStep step = localUser.tutorialStep;
            tutorialStep = step;
            return step;
        }
        else
        {
            return tutorialStep;
        }
    }
    /// <summary>
    /// Advances by adding 1 to the enum's integer value, so step order is the numeric order of
    /// TutorialStep, and the step never moves past Finish. With isSave, the cached step is written
    /// and saved even when it did not advance.
    /// </summary>
    public static void NextStep(bool isSave = true)
    {
        TutorialStep step = GetTutorialStep();

        if ((int)step < (int)TutorialStep.Finish)
        {
            step = (TutorialStep)((int)step + 1);
            tutorialStep = step;
        }
        //セーブするかどうか
        if (isSave)
        {
            LocalSaveUser localUser = LocalSaveManager.GetData<LocalSaveUser>();
            localUser.tutorialStep = tutorialStep;
            LocalSaveManager.Save();
        }
        Debug.Log("NextStep:" + GetTutorialStep());
    }


    //チュートリアルでのステップ移行時に表示するPopUpを制御するメソッド
    public static GameObject ShowTutorialPopUp(string titleText, string explainText, Sprite explainSprite, bool isNextStep, bool isSave, UnityAction callback=null)
    {

        // Marks the sub-window as active on the SceneCommon found by its hierarchy path. If that
        // object is absent, Find yields null and GetComponent throws.
        isTutorialPopUp = true;
        SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        sceneCommon.SetSubWindowActiveFlag(true);


        string path = "Common/Tutorial/TutorialPopUp";
        GameObject preb = Resources.Load<GameObject>(path);

        GameObject tutorialPopUp = GameObject.Instantiate(preb);

        GameObject popUp = tutorialPopUp.transform.FindChild("PopUpImage").gameObject;

        Text title = popUp.transform.FindChild("TitleText").gameObject.GetComponent<Text>();
        Text explain = popUp.transform.FindChild("ExplainText").gameObject.GetComponent<Text>();
        Image explainImage = popUp.transform.FindChild("ExplainImage").gameObject.GetComponent<Image>();

        Button closeButton = popUp.transform.FindChild("CloseButton").gameObject.GetComponent<Button>();

        title.text = titleText;
        explain.text = explainText;
        explainImage.sprite = explainSprite;
        // The listener is attached to the newly instantiated button, so each popup instance has
        // its own subscription.
        closeButton.onClick.AddListener(OnClickPopUpCloseButton);

        if (callback != null)
        {
			callbackAction = callback;

        }
        else
        {
            callbackAction = null;
        }

        // These are read only when the close button is pressed, so they decide whether closing
        // advances the step and whether it saves.
        closeButtonIsNextStep = isNextStep;
        closeButtonIsSave = isSave;

        tutorialPopUP = tutorialPopUp;

        return tutorialPopUP;
    }

    public static void ResizeSprite(Vector2 size)
    {
        // Uses the last popup from ShowTutorialPopUp, which must already exist. Setting sizeDelta
        // changes the explain image's size relative to its anchors.
        RectTransform imageRectTransform = tutorialPopUP.transform.FindChild("PopUpImage/ExplainImage").gameObject.GetComponent<RectTransform>();

        imageRectTransform.sizeDelta = size;


    }


    /// <summary>
    /// In UI mode, pos is applied directly to the FingerPanel's position. In world mode, the
    /// fingerPos offset is added and one sprite is chosen by the direction index. Both modes need
    /// the FingerDirection values to be 0–3.
    /// </summary>
    public static GameObject ShowFinger(Vector3 pos, FingerDirection direction,bool isUI = false)
    {
        if (finger != null)
        {
            return null;
        }
        GameObject temp = null;

        if (isUI)
        {
            string path = "Common/Tutorial/Finger_UIVersion_Two";
            GameObject preb = Resources.Load<GameObject>(path);

            temp = GameObject.Instantiate(preb);

            Transform fingerPanel = temp.transform.FindChild("FingerPanel");
            RectTransform rt = fingerPanel.GetComponent<RectTransform>();
            fingerPanel.position = pos;

            // Hides every direction child except the requested one, looked up by enum name. For
            // example, direction 2 hides the children named for values 0, 1 and 3.
            for (int i = 0; i < 4; i++)
            {
                if (i != (int)direction)
                {
                    fingerPanel.FindChild(((FingerDirection)i).ToString()).gameObject.SetActive(false);
                }
            }
        }
		else {
			string path = "Common/Tutorial/Finger";
			GameObject preb = Resources.Load<GameObject>(path);

			temp = GameObject.Instantiate(preb);

			temp.transform.position = new Vector3(
				pos.x + fingerPos[(int)direction].x,
				pos.y + fingerPos[(int)direction].y,
				pos.z);


			Sprite[] fingerSpriteArray = Resources.LoadAll<Sprite>("Common/Tutorial/Tutorial_Finger");
			// Picks the sprite at the direction's index in the array loaded from that resource
			// path.
			temp.GetComponent<SpriteRenderer>().sprite = fingerSpriteArray[(int)direction];
		
		}
		

        finger = temp;

        return finger;
    }

    /// <summary>
    /// With a camera, the world position is converted to a screen point for the UI panel. With
    /// null, pos is treated as already being a screen position.
    /// </summary>
    public static GameObject ShowFingerUI(Camera camera, Vector3 pos, FingerDirection direction)
    {
        if (finger != null)
        {
            return null;
        }
        GameObject temp = null;

        string path = "Common/Tutorial/Finger_UIVersion_Two";
        GameObject preb = Resources.Load<GameObject>(path);

        temp = GameObject.Instantiate(preb);

        Transform fingerPanel = temp.transform.FindChild("FingerPanel");
        RectTransform rt = fingerPanel.GetComponent<RectTransform>();

        if (camera != null)
        {
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(camera, pos);
            fingerPanel.position = screenPos;

        }
        else 
        {
            fingerPanel.position = pos;
        }


        // Hides the children for the other directions, as in ShowFinger, so the child names must
        // match the FingerDirection names.
        for (int i = 0; i < 4; i++)
        {
            if (i != (int)direction)
            {
                fingerPanel.FindChild(((FingerDirection)i).ToString()).gameObject.SetActive(false);
            }
        }


        finger = temp;

        return finger;
    }

    public static void DestroyFinger()
    {
        if (finger != null)
        {
            // Destroy is deferred by Unity, but clearing the field right away lets a new finger be
            // shown in the same frame.
            UnityEngine.Object.Destroy(finger);
            finger = null;
        }
    }



    /// <summary>
    /// Follows the same flow as ShowTutorialPopUp, with text only and no returned instance. It
    /// writes the same shared close flags and callback.
    /// </summary>
    public static void ShowFukidashi(string explainText, bool isNextStep, bool isSave, UnityAction callback = null)
    {
        isTutorialPopUp = true;

        SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        sceneCommon.SetSubWindowActiveFlag(true);


        string path = "Common/Tutorial/Tutorial_Fukidashi";
        GameObject preb = Resources.Load<GameObject>(path);

        GameObject tempFukidashi = GameObject.Instantiate(preb);

        Text explain = tempFukidashi.transform.FindChild("ExplainText").gameObject.GetComponent<Text>();
        Button closeButton = tempFukidashi.transform.FindChild("CloseButton").gameObject.GetComponent<Button>();

        explain.text = explainText;
        closeButton.onClick.AddListener(OnClickFukidaShiCloseButton);


        if (callback != null)
        {
			callbackAction = callback;
        }
        else
        {
            callbackAction = null;
        }

        closeButtonIsNextStep = isNextStep;
        closeButtonIsSave = isSave;



        fukidashi = tempFukidashi;
    }


    /// <summary>
    /// チュートリアル中かどうかを取得するメソッド
    /// </summary>
    /// <returns>チュートリアル中かどうか</returns>
    public static bool GetIsTutorial()
    {
        // True only for steps between None and Finish. A save still at None counts as not in the
        // tutorial.
        TutorialStep step = GetTutorialStep();
        //全てのステップが終了していない場合
        if ((int)step < (int)TutorialStep.Finish && step != TutorialStep.None)
        {
            return true;
        }
        //全てのステップが終了している場合
        else
        {
            return false;
        }
    }


    //TutorialPopUp内の閉じるボタンが押されたか検出するメソッド
    public static void OnClickPopUpCloseButton()
    {

        //ポップアップを閉じる
        isTutorialPopUp = false;

        

        //ステップを新しく進めるかどうか
        if (closeButtonIsNextStep)
        {
            // Advances before the popup is destroyed and the flags are reset, so the callback
            // below sees the new step.
            NextStep(closeButtonIsSave);
        }

        UnityEngine.Object.Destroy(tutorialPopUP);
        Debug.Log("nextStep 現在:" + GetTutorialStep());
        closeButtonIsNextStep = false;
        closeButtonIsSave = false;

        SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        sceneCommon.SetSubWindowActiveFlag(false);



        // Runs last, after the flags and sub-window state are cleared, so a callback can open the
        // next dialog without that dialog's settings being wiped.
        if (callbackAction != null)
        {
            callbackAction();
        }
    }

    /// <summary>
    /// ふきだしの閉じるボタンを押したときの処理
    /// </summary>
    public static void OnClickFukidaShiCloseButton()
    {
        // Mirrors OnClickPopUpCloseButton for the fukidashi: advance, destroy, reset flags, clear
        // the sub-window state, then run the callback.
        isTutorialPopUp = false;



        //ステップを新しく進めるかどうか
        if (closeButtonIsNextStep)
        {
            NextStep(closeButtonIsSave);
        }

        // Destroys only the most recently shown fukidashi.
        UnityEngine.Object.Destroy(fukidashi);
        Debug.Log("nextStep 現在:" + GetTutorialStep());
        closeButtonIsNextStep = false;
        closeButtonIsSave = false;

        SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        sceneCommon.SetSubWindowActiveFlag(false);

        if (callbackAction != null)
        {
            callbackAction();
        }


    }

    /// <summary>
    /// チュートリアルのステップをリセットするメソッド
    /// </summary>
    public static void RecetTutorialStep()
    {
        // Restarts at the first step and persists it immediately, bypassing NextStep.
        tutorialStep = TutorialStep.Farm_Explain_Opening;
        LocalSaveManager.GetData<LocalSaveUser>().tutorialStep = TutorialStep.Farm_Explain_Opening;
        LocalSaveManager.Save();
    }

    /// <summary>
    /// チュートリアルを終了するメソッド
    /// </summary>
    public static void EndTutorialStep()
    {
        // Writing Finish makes GetIsTutorial false from now on, so scene changes are no longer
        // gated.
        tutorialStep = TutorialStep.Finish;
        LocalSaveManager.GetData<LocalSaveUser>().tutorialStep = TutorialStep.Finish;
        LocalSaveManager.Save();
    }

    /// <summary>
    /// チュートリアルのステップを変更するメソッド
    /// </summary>
    public static void ChangeTutorialStep(TutorialStep step)
    {
        // Jumps straight to any step, in cache and save alike, without the bounds check that
        // NextStep applies.
        tutorialStep = step;
        LocalSaveManager.GetData<LocalSaveUser>().tutorialStep = step;
        LocalSaveManager.Save();
        
    }

    /// <summary>
    /// 遷移先のシーンに移ることが出来るかどうか
    /// 
    /// 遷移先が本来遷移出来るシーンを参照
    /// </summary>
    /// <param name="nextSceneName">遷移先のシーン</param>
    /// <returns>遷移できるか</returns>
    public static bool GetCanSceneChange(Scene_Define.SCENE_NAME nextSceneName)
    {

        //チュートリアルが終了済みなら必ずtrue
        if (GetIsTutorial() == false)
        {

            return true;
        }

        // Each case below both permits the transition and advances the step, so calling this only
        // to probe has a side effect.
        TutorialStep step = GetTutorialStep();

        switch (nextSceneName)
        {
            //畑シーンへ移ることが出来るか
            case Scene_Define.SCENE_NAME.FARM:

                SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

                // Leaving the title screen for the farm is always allowed and does not change the
                // step.
                if (sceneCommon.m_playingData.nowSceneName == Scene_Define.SCENE_NAME.TITLE)
                {

                    return true;
                }

                // Returning to the farm is allowed only after the battle clear screen or the
                // character screen's farm-button step.
                if (step == TutorialStep.Battle_Explain_ClearScreen || step == TutorialStep.Character_PushFarmButton)
                {
                    NextStep(true);

                    return true;
                }
                else
                {
                    return false;
                }

            //キャラクターシーンへ移ることが出来るか
            case Scene_Define.SCENE_NAME.CHARACTERS:
                if (step == TutorialStep.Recipe_Action_PushCharacterButton)
                {
                    NextStep(true);

                    return true;
                }
                else
                {
                    return false;
                }
            //ステージセレクトシーンへ移ることが出来るか
            case Scene_Define.SCENE_NAME.ACTION_SELECT:
                // The finger pointing at the action button is removed before advancing.
                if (step == TutorialStep.Recipe_Action_PushActionButton)
                {
                    DestroyFinger();
                    NextStep(true);

                    return true;
                }
                else
                {
                    return false;
                }
            //バトルシーンへ移ることが出来るか
            case Scene_Define.SCENE_NAME.ACTION:
                if (step == TutorialStep.StageSelect_Action_PushSortieButton)
                {
                    NextStep(true);

                    return true;
                }
                else
                {
                    return false;
                }
            //レシピシーンへ移ることが出来るか
            case Scene_Define.SCENE_NAME.RECIPE:
                // Either recipe-button step (formation or strength) opens the recipe scene.
                if (step == TutorialStep.Farm_Action_PushRecipeButton_Formation || step == TutorialStep.Farm_Action_PushRecipeButton_Strength)
                {
                    NextStep(true);

                    return true;
                }
                else
                {
                    return false;
                }
            //ショップシーンへ移ることが出来るか
            case Scene_Define.SCENE_NAME.SHOP:
                // The shop, and every other scene, stays closed during the tutorial.
                return false;
            default:
                return false;



        }

    }

    /// <summary>
    /// 現在のステップで中断させる場合に遷移させるシーンを取得する
    /// </summary>
    /// <returns>遷移させるシーン(該当しない場合はNONE)</returns>
    public static Scene_Define.SCENE_NAME CheckTutorialBreak()
    {
        TutorialStep step = GetTutorialStep();
        // Steps missing from tutorialStepToSceneName, including None and Finish, yield NONE.
        if (tutorialStepToSceneName.ContainsKey(step))
        {
            return tutorialStepToSceneName[step];
        }
        else
        {
            return Scene_Define.SCENE_NAME.NONE;
        }
    }
}
