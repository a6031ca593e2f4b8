/*
 * Drives the farm scene's part of the tutorial. TutorialAction reads the global tutorial step and
 * either shows an explanation (speech bubble or popup whose close callback re-enters
 * TutorialAction) or hands off to an action handler that places a pointing finger on the field
 * tile or UI button to touch next. Each handler keeps its own sub-step enum field. Tap code calls
 * CheckTutorialEvent and CheckCanFieldTap, which advance those sub-steps and re-run
 * TutorialAction. Start must run first, since every handler reads the managers it caches.
 */
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FarmTutorialManager : MonoBehaviour
{
    // チュートリアルアクションステップ定義
    public enum PlantBeanStep
    {
        None = -1,
        FieldTap,
        OpenSelectPopUp,
        SelectBean,
        Plant,
        Finish
    }
    /// <summary>
    /// Strength-bean planting sub-steps, also advanced with ++; None is 0, so the field's default
    /// value already means not started.
    /// </summary>
    public enum PlantStrengthBeanStep
    {
        None,
        FieldTap,
        OpenSelectPopUp,
        SelectNomalBeanPopUp,
        SelectStrengthBeanPopUp,
        Plant,
        Finish
    }
    /// <summary>
    /// Grow-up sub-steps in flow order: Tap_SeedField moves FieldTap to TimerPopUP,
    /// PushGrowUpButton moves to Select_GrowUpItemPopUP, PushGrowUpAllButton moves to Makimono.
    /// </summary>
    public enum GrowUpBeanStep
    {
        None = -1,
        FieldTap,
        TimerPopUP,
        Select_GrowUpItemPopUP,
        Makimono,
        Finish
    }
    public enum HarvestStep
    {
        None,
        Harvesting,
        Finish
    }
    /// <summary>
    /// ExplainFarmObjectAction moves one member forward per call, so this order is the order in
    /// which the object popups appear.
    /// </summary>
    public enum ExplainFarmObjectStep
    {
        None,
        Start,
        Hut,
        Cat,
        Yatai,
        SNSCharacter,
        Ranking,
        Spirit,
        Finish,
    }
    /// <summary>
    /// Input kinds passed to CheckTutorialEvent; the matching case there decides which sub-step, if
    /// any, the tap advances.
    /// </summary>
    public enum TapKind
    {
        None,
        Tap_OutSide,
        Tap_SeedChange,
        Tap_TimeChange,
        Tap_Field,
        Open_SeedSelectPopUP,
        Tap_SeedField,
        Start_Plant,
        Plant_Bean,
        Release_PlantBean,
        PushGrowUpButton,
        PushGrowUpAllButton,
        GrowUpPopUpCancel,
        pushMakimonoOkButton,
        pushMakimonoNoButton,
        Harvest
    }
    /// <summary>
    /// Images for the explanation popups that TutorialAction opens.
    /// </summary>
    public Sprite Explain_PlantSprite;
    public Sprite Explain_UseGrowUpItemSprite;
    public Sprite Explain_GrowUpTimeSprite;
    public Sprite Explain_Harvest;
    public Sprite Explain_StrengthBean;

    // 農場オブジェクト説明用のSprite
    public Sprite HutSprite;
    public Sprite CatSprite;
    public Sprite YataiSprite;
    public Sprite SNSCharacterSprite;
    public Sprite RankingBoardSprite;
    public Sprite SpiritSprite;

    //--　各アクションステップの初期化
    PlantBeanStep plantBeanStep = PlantBeanStep.None;
    /// <summary>
    /// No initializer is needed for this field or the two below, because None is 0 in their enums.
    /// </summary>
    PlantStrengthBeanStep plantStrengthBeanStep;
    /// <summary>
    /// Needs the initializer for the same reason as plantBeanStep: 0 here is FieldTap.
    /// </summary>
    GrowUpBeanStep growUpBeanStep = GrowUpBeanStep.None;
    HarvestStep harvestStep;
    ExplainFarmObjectStep explainFarmObjectStep;

    /// <summary>
    /// Tile the finger currently points at; Tap_Field advances only when the tapped object equals
    /// it, and CheckCanFieldTap always lets it through.
    /// </summary>
    private GameObject tapField;
    private FarmManager farmManager;
    private FieldManager fieldManager;
    /// <summary>
    /// While true, an outside tap during Select_GrowUpItemPopUP does not reset the grow-up flow to
    /// FieldTap.
    /// </summary>
    public bool makimonoFlag = false;
    private Camera camera;

    /// <summary>
    /// Both managers come from one hierarchy object; if a path is missing, GameObject.Find returns
    /// null and the GetComponent call throws.
    /// </summary>
    void Start()
    {
        farmManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmManager>();
        fieldManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FieldManager>();
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }

    // チュートリアルのアクション開始
    public void TutorialAction()
    {
        //-- Tutorial.progressを受け取り行動用処理関数を呼ぶ
        var tutorialStep = TutorialManager.GetTutorialStep();
        // Steps not listed do nothing. Explain cases pass callback, so when TutorialManager
        // invokes it, TutorialAction runs again and dispatches whatever step is current then.
        switch (tutorialStep)
        {
            case TutorialStep.Farm_Explain_Opening:
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_farm_explain_opening, true, true, callback);
                break;
            case TutorialStep.Farm_Explain_PlantBean:
                TutorialManager.ShowTutorialPopUp(TextDataMaster.GetText().tutorial_farm_explain_plantBean_title, TextDataMaster.GetText().tutorial_farm_explain_plantBean_text, Explain_PlantSprite, true, false, callback);
                break;
            case TutorialStep.Farm_Action_PlantBean:
                PlantBeanAction();
                break;
            case TutorialStep.Farm_Explain_TimeGrowUp:
                TutorialManager.ShowTutorialPopUp(TextDataMaster.GetText().tutorial_farm_explain_timeGrowUp_title, TextDataMaster.GetText().tutorial_farm_explain_timeGrowUp_text, Explain_GrowUpTimeSprite, true, false, callback);
                break;
            case TutorialStep.Farm_Explain_UseGrowUpItemAll_PopUp:
                TutorialManager.ShowTutorialPopUp(TextDataMaster.GetText().tutorial_farm_explain_useGrowUpItemAll_popUp_title, TextDataMaster.GetText().tutorial_farm_explain_useGrowUpItemAll_popUp_text, Explain_UseGrowUpItemSprite, true, false, callback);
                break;
            case TutorialStep.Farm_Explain_UseGrowUpItemAll_Fukidashi:
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_farm_explain_useGrowUpItemAll_popUp_fukidashi, true, false, callback);
                break;
            // The strength-seed grow-up step reuses this handler; pushMakimonoOkButton resets
            // growUpBeanStep to None so the second run starts at FieldTap again.
            case TutorialStep.Farm_Action_UseGrowUpItemAll:
                GrowUpBeanAction();
                break;
            case TutorialStep.Farm_Explain_HarvestBean:
                StartCoroutine(OpenHarvestExplainPopUp());
                break;
            // The strength harvest step reuses HarvestAction, which turns Finish back into
            // Harvesting so the second run restarts.
            case TutorialStep.Farm_Action_HarvestBean:
                HarvestAction();
                break;
            case TutorialStep.Farm_Explain_HarvestBeanSummary:
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_farm_explain_harvestBeanSummary, true, false, callback);
                break;
            // Only shows a finger on the recipe footer button; no callback is passed, so nothing
            // here advances the step.
            case TutorialStep.Farm_Action_PushRecipeButton_Formation:
                SetFooterFinger(Scene_Define.SCENE_NAME.RECIPE);
                break;
            case TutorialStep.Farm_Explain_StrengthSeed:
                TutorialManager.ShowTutorialPopUp(TextDataMaster.GetText().tutorial_farm_explain_strengthSeed_title, TextDataMaster.GetText().tutorial_farm_explain_strengthSeed_text, Explain_StrengthBean, true, false, callback);
                break;
            case TutorialStep.Farm_Explain_StrengthSeed_Fukidashi:
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_farm_explain_strengthSeed_fukidashi, true, false, callback);
                break;
            case TutorialStep.Farm_Action_PlantStrengthSeed:
                PlantStrengthBeanAction();
                break;
            case TutorialStep.Farm_Explain_UseGrowUpItemAll_StrengthSeed:
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_farm_explain_useGrowUpItemAll_strengthSeed, true, false, callback);
                break;
            case TutorialStep.Farm_Action_UseGrowUpItemAll_StrengthSeed:
                GrowUpBeanAction();
                break;
            case TutorialStep.Farm_Explain_HarvestStrengthBean:
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_farm_explain_harvestStrengthBean, true, false, callback);
                break;
            case TutorialStep.Farm_Action_HarvestStrengthBean:
                HarvestAction();
                break;
            case TutorialStep.Farm_Explain_HarvestStrengthBeanSummary:
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_farm_explain_harvestStrengthBeanSummary, true, false, callback);
                break;
            case TutorialStep.Farm_Action_PushRecipeButton_Strength:
                SetFooterFinger(Scene_Define.SCENE_NAME.RECIPE);
                break;
            case TutorialStep.Farm_Explain_FarmObject:
                ExplainFarmObjectAction();
                break;
        }
    }

    // ↓の参照用関数
    public void callback() { TutorialAction(); }

    // レシピ画面へのシーン遷移時に呼ばれる関数
    public void SceneChange()
    {
        // Passes the result of TutorialManager.CheckTutorialBreak to FarmManager.SceneChange.
        farmManager.SceneChange(TutorialManager.CheckTutorialBreak());
    }

    //-- Actionチュートリアル時にHitするオブジェクトを制限する
    public bool CheckTutorialEvent(TapKind tapKind, GameObject obj = null)
    {

        // Outside the tutorial, this returns true without touching any sub-step. Inside it, only
        // the Tap_SeedChange path returns true; every other path ends in false.
        if (!TutorialManager.GetIsTutorial())
        {
            //-- チュートリアルではない場合trueを返して終了
            return true;
        }

        switch (tapKind)
        {
            // Cancels a half-finished action: each running flow that has opened a popup is reset
            // to FieldTap and the finger is redrawn on the tile. Example: growUpBeanStep Makimono
            // becomes FieldTap.
            case TapKind.Tap_OutSide:
                if (plantBeanStep == PlantBeanStep.SelectBean)
                {
                    plantBeanStep = PlantBeanStep.FieldTap;
                    TutorialAction();
                }
                if(growUpBeanStep == GrowUpBeanStep.TimerPopUP)
                {
                    growUpBeanStep = GrowUpBeanStep.FieldTap;
                    TutorialAction();
                }
                // Skipped while makimonoFlag is true, so that outside tap leaves the grow-up flow
                // where it is.
                if(growUpBeanStep == GrowUpBeanStep.Select_GrowUpItemPopUP && !this.makimonoFlag)
                {
                    growUpBeanStep = GrowUpBeanStep.FieldTap;
                    TutorialAction();
                }
                if(growUpBeanStep == GrowUpBeanStep.Makimono)
                {
                    growUpBeanStep = GrowUpBeanStep.FieldTap;
                    TutorialAction();
                }
                if(plantStrengthBeanStep == PlantStrengthBeanStep.SelectNomalBeanPopUp)
                {
                    plantStrengthBeanStep = PlantStrengthBeanStep.FieldTap;
                    TutorialAction();
                }
                if(plantStrengthBeanStep == PlantStrengthBeanStep.SelectStrengthBeanPopUp)
                {
                    plantStrengthBeanStep = PlantStrengthBeanStep.FieldTap;
                    TutorialAction();
                }
                break;
            case TapKind.Tap_SeedChange:
                // Moves SelectNomalBeanPopUp to SelectStrengthBeanPopUp, then TutorialAction
                // points at the Bronze button.
                if (plantStrengthBeanStep == PlantStrengthBeanStep.SelectNomalBeanPopUp)
                {
                    plantStrengthBeanStep++;
                    TutorialAction();
                    return true;
                }
                break;
            case TapKind.Tap_TimeChange:
                break;
            case TapKind.Tap_Field:
                // A tap on any tile other than tapField leaves the sub-steps unchanged.
                if (obj == this.tapField)
                {
                    // FieldTap becomes OpenSelectPopUp; PlantBeanAction has no case for that
                    // value, so the finger stays until Open_SeedSelectPopUP arrives.
                    if (plantBeanStep == PlantBeanStep.FieldTap)
                    {
                        plantBeanStep++;
                        TutorialAction();
                    }
                    if(plantStrengthBeanStep == PlantStrengthBeanStep.FieldTap)
                    {
                        // FieldTap becomes OpenSelectPopUp here too; Open_SeedSelectPopUP then
                        // moves it to SelectNomalBeanPopUp.
                        plantStrengthBeanStep++;
                        TutorialAction();
                    }
                }
                break;
            case TapKind.Open_SeedSelectPopUP:
                if (plantBeanStep == PlantBeanStep.OpenSelectPopUp)
                {
                    plantBeanStep++;
                    TutorialAction();
                }
                if(plantStrengthBeanStep == PlantStrengthBeanStep.OpenSelectPopUp)
                {
                    plantStrengthBeanStep++;
                    TutorialAction();
                }
                break;
            case TapKind.Tap_SeedField:
                // Advances only while a grow-up flow is running, e.g. FieldTap to TimerPopUP,
                // after which the finger moves to ElapseButton; TutorialAction is called even when
                // no flow is running.
                if (this.growUpBeanStep != GrowUpBeanStep.None && this.growUpBeanStep != GrowUpBeanStep.Finish)
                {
                    this.growUpBeanStep++;
                }
                TutorialAction();
                break;
            case TapKind.Start_Plant:
                // SelectBean and SelectStrengthBeanPopUp both move to Plant, and TutorialAction
                // then points at an empty farm tile.
                if (plantBeanStep == PlantBeanStep.SelectBean)
                {
                    plantBeanStep++;
                }
                if(plantStrengthBeanStep == PlantStrengthBeanStep.SelectStrengthBeanPopUp)
                {
                    plantStrengthBeanStep++;
                }
                TutorialAction();
                break;
            case TapKind.Release_PlantBean:
                // If any farm tile is still GROW_NONE after a release, the flow loops back to
                // FieldTap to plant it. Example: three empty tiles loop three times; only once
                // GetField returns null does the else branch finish.
                if (GetField(Beans_Define.GROW_PHASE.GROW_NONE) != null && plantBeanStep == PlantBeanStep.Plant)
                {
                    plantBeanStep = PlantBeanStep.FieldTap;
                    TutorialAction();
                }
                else if (plantBeanStep == PlantBeanStep.Plant)
                {
                    // NextStep runs before TutorialAction so the dispatcher sees the following
                    // global step instead of re-entering PlantBeanAction; the ++ leaves
                    // plantBeanStep at Finish.
                    TutorialManager.DestroyFinger();
                    TutorialManager.NextStep();
                    plantBeanStep++;
                    TutorialAction();
                }

                // Same loop-or-finish rule for the strength-bean flow.
                if(GetField(Beans_Define.GROW_PHASE.GROW_NONE) != null && plantStrengthBeanStep == PlantStrengthBeanStep.Plant)
                {
                    plantStrengthBeanStep = PlantStrengthBeanStep.FieldTap;
                    TutorialAction();
                }
                else if (plantStrengthBeanStep == PlantStrengthBeanStep.Plant)
                {
                    TutorialManager.DestroyFinger();
                    TutorialManager.NextStep();
                    plantStrengthBeanStep++;
                    TutorialAction();
                }
                break;
            case TapKind.Plant_Bean:
                // While an empty farm tile remains, this re-runs the dispatcher without changing
                // any sub-step, which redraws the finger for the current sub-step.
                if (GetField(Beans_Define.GROW_PHASE.GROW_NONE) != null)
                {
                   TutorialAction();
                }
                break;
            case TapKind.PushGrowUpButton:
                if (growUpBeanStep == GrowUpBeanStep.TimerPopUP)
                {
                    growUpBeanStep++;
                    TutorialAction();
                }
                break;
            case TapKind.PushGrowUpAllButton:
                if (growUpBeanStep == GrowUpBeanStep.Select_GrowUpItemPopUP)
                {
                    growUpBeanStep++;
                    TutorialAction();
                }
                break;
            case TapKind.pushMakimonoOkButton:
                // Resets to None rather than Finish, and clears tapField, so the next
                // GrowUpBeanAction run starts by looking for a GROW_START tile again.
                if (growUpBeanStep == GrowUpBeanStep.Makimono)
                {
                    growUpBeanStep = GrowUpBeanStep.None;
                    TutorialManager.NextStep();
                    tapField = null;
                    TutorialAction();
                }
                break;
            case TapKind.pushMakimonoNoButton:
                break;
            case TapKind.Harvest:
                // While harvesting, each harvest re-runs HarvestAction, which points at the next
                // finished tile or ends the step when none is left.
                if (harvestStep == HarvestStep.Harvesting)
                {
                    TutorialAction();
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Outside the tutorial every tile can be tapped. Inside it, only tapField is allowed, plus any
    /// tile whose Farm_Action reports GROW_FINISH during Harvesting. That check expects the tile to
    /// carry a Farm_Action.
    /// </summary>
    public bool CheckCanFieldTap(GameObject fieldObject)
    {
        if (!TutorialManager.GetIsTutorial())
        {
            return true;
        }

        if (fieldObject == tapField)
        {
            return true;
        }
        if (this.harvestStep == HarvestStep.Harvesting && fieldObject.GetComponent<Farm_Action>().getGrowPhase() == Beans_Define.GROW_PHASE.GROW_FINISH)
        {
            return true;
        }
        return false;
    }

    private void PlantBeanAction()
    {
        // The flow starts lazily on the first call. OpenSelectPopUp and Finish have no case below,
        // so those sub-steps leave the current finger in place.
        if (this.plantBeanStep == PlantBeanStep.None)
        {
            this.plantBeanStep = PlantBeanStep.FieldTap;
        }

        switch (this.plantBeanStep)
        {
            case PlantBeanStep.FieldTap:
                // If no empty farm tile exists, the old finger is kept and tapField is not
                // changed.
                if (GetField(Beans_Define.GROW_PHASE.GROW_NONE) != null)
                {
                    tapField = GetField(Beans_Define.GROW_PHASE.GROW_NONE).gameObject;
                    TutorialManager.DestroyFinger();
                    Vector3 position = tapField.transform.position;
                    TutorialManager.ShowFinger(position, FingerDirection.Down);
                }
                break;
            case PlantBeanStep.SelectBean:
                TutorialManager.DestroyFinger();
                // GameObject.Find returns only active objects, so the plant popup must be open
                // when this sub-step runs.
                GameObject Daizubutton = GameObject.Find("Canvas/UIManager/PlantPopup/SelectPopup/SelectBean/SelectDaizu");
                var buttonPos = Daizubutton.transform.position;
                TutorialManager.ShowFingerUI(null, buttonPos, FingerDirection.Down);
                break;
            case PlantBeanStep.Plant:
                TutorialManager.DestroyFinger();
                var field = GetField(Beans_Define.GROW_PHASE.GROW_NONE);
                if (field != null)
                {
                    Vector3 position = field.gameObject.transform.position;
                    TutorialManager.ShowFinger(position, FingerDirection.Down);
                }
                break;
        }
    }

    private void PlantStrengthBeanAction()
    {
        if(this.plantStrengthBeanStep == PlantStrengthBeanStep.None)
        {
            this.plantStrengthBeanStep = PlantStrengthBeanStep.FieldTap;
        }

        // Runs on every call, whatever the sub-step. It strips the click and animation components
        // from the three normal seed buttons, so only the strength route can be used.
        DisableNomalSeedButton();

        switch (plantStrengthBeanStep)
        {
            case PlantStrengthBeanStep.FieldTap:
                if (GetField(Beans_Define.GROW_PHASE.GROW_NONE) != null)
                {
                    tapField = GetField(Beans_Define.GROW_PHASE.GROW_NONE).gameObject;
                    TutorialManager.DestroyFinger();
                    Vector3 position = tapField.transform.position;
                    TutorialManager.ShowFinger(position, FingerDirection.Down);
                }
                break;
            case PlantStrengthBeanStep.SelectNomalBeanPopUp:
                TutorialManager.DestroyFinger();
                // At this sub-step the finger points at the button that switches to strength
                // seeds, and Tap_SeedChange advances from it.
                GameObject SeedChangeButton = GameObject.Find("Canvas/UIManager/PlantPopup/SelectPopup/SelectBean/SelectKyouka");
                var buttonPos = SeedChangeButton.transform.position;
                TutorialManager.ShowFingerUI(null, buttonPos, FingerDirection.Down);
                break;
            case PlantStrengthBeanStep.SelectStrengthBeanPopUp:
                TutorialManager.DestroyFinger();
                GameObject BronzeButton = GameObject.Find("Canvas/UIManager/PlantPopup/SelectPopup/SelectKyoukaColor/Bronze");
                // Assigns the buttonPos declared in the previous case; the sections of a switch
                // share one scope.
                buttonPos = BronzeButton.transform.position;
                TutorialManager.ShowFingerUI(null, buttonPos, FingerDirection.Down);
                break;
            case PlantStrengthBeanStep.Plant:
                TutorialManager.DestroyFinger();
                var field = GetField(Beans_Define.GROW_PHASE.GROW_NONE);
                if (field != null)
                {
                    Vector3 position = field.gameObject.transform.position;
                    TutorialManager.ShowFinger(position, FingerDirection.Down);
                }
                break;
        }
    }

    private void GrowUpBeanAction()
    {
        if (this.growUpBeanStep == GrowUpBeanStep.None)
        {
            this.growUpBeanStep = GrowUpBeanStep.FieldTap;
        }

        switch (this.growUpBeanStep)
        {
            case GrowUpBeanStep.FieldTap:
                // Grow-up targets the first farm tile in GROW_START, the phase left after
                // planting.
                if (GetField(Beans_Define.GROW_PHASE.GROW_START) != null)
                {
                    tapField = GetField(Beans_Define.GROW_PHASE.GROW_START).gameObject;
                    TutorialManager.DestroyFinger();
                    // Copies the tile position component by component, so the finger sits exactly
                    // on the tile.
                    Vector3 position = new Vector3(tapField.transform.position.x, tapField.transform.position.y , tapField.transform.position.z);
                    TutorialManager.ShowFinger(position, FingerDirection.Down);
                }
                break;
            case GrowUpBeanStep.TimerPopUP:
                TutorialManager.DestroyFinger();
                GameObject ElapseButton = GameObject.Find("Canvas/UIManager/PopupObjects/TimeCounterPopup/TimeCounter/ElapseButton");
                TutorialManager.ShowFingerUI(null, ElapseButton.transform.position, FingerDirection.Down);
                break;
            case GrowUpBeanStep.Select_GrowUpItemPopUP:
                TutorialManager.DestroyFinger();
                GameObject AllBlockItemButton = GameObject.Find("Canvas/UIManager/PopupObjects/TimeCounterPopup/BackPanel/AllBlocksItemButton");
                TutorialManager.ShowFingerUI(null, AllBlockItemButton.transform.position, FingerDirection.Down);
                break;
            // Only removes the finger; the flow continues when pushMakimonoOkButton (or an outside
            // tap) arrives.
            case GrowUpBeanStep.Makimono:
                TutorialManager.DestroyFinger();
                break;
        }

    }
    
    private void HarvestAction()
    {
        // Finish is turned back into Harvesting so the strength-bean harvest can reuse this flow
        // after the normal one.
        if (this.harvestStep == HarvestStep.None || this.harvestStep == HarvestStep.Finish)
        {
            this.harvestStep = HarvestStep.Harvesting;
        }
        switch (this.harvestStep)
        {
            case HarvestStep.Harvesting:
                TutorialManager.DestroyFinger();

                // Points left at the first finished tile and hangs a text prefab from Resources
                // under the finger at triple scale, one local unit above it. If the prefab is
                // missing, Resources.Load returns null and Instantiate throws.
                if (GetField(Beans_Define.GROW_PHASE.GROW_FINISH) != null)
                {
                    var farmObject = GetField(Beans_Define.GROW_PHASE.GROW_FINISH);
                    Vector3 position = farmObject.gameObject.transform.position;
                    var fingerObject = TutorialManager.ShowFinger(position, FingerDirection.Left);
                    string path = "Scenes/Farm/Prefabs/HarvestTutorialFingerText";

                    var loadObj = Resources.Load<GameObject>(path);
                    var obj = Instantiate(loadObj);
                    obj.transform.SetParent(fingerObject.transform);
                    obj.transform.localScale = new Vector3(3,3,3);
                    obj.transform.localPosition = new Vector3(0, 1, 0);
                }
                else
                {
                    // With no finished tile left, the flow ends. Example: two ready tiles need two
                    // Harvest taps, and the third HarvestAction call reaches here, calls NextStep,
                    // and dispatches the next global step.
                    this.harvestStep++;
                    TutorialManager.NextStep();
                    TutorialAction();
                }
                break;
        }
    }

    private void ExplainFarmObjectAction()
    {
        // Each call shows one item and steps forward before showing it. Closing the popup runs
        // callback, which comes back here as long as the global step is still
        // Farm_Explain_FarmObject.
        if (this.explainFarmObjectStep == ExplainFarmObjectStep.None)
        {
            this.explainFarmObjectStep = ExplainFarmObjectStep.Start;
        }

        switch (this.explainFarmObjectStep)
        {
            case ExplainFarmObjectStep.Start:
                this.explainFarmObjectStep++;
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_farm_explain_farmObject, false, false, callback);
                break;
            case ExplainFarmObjectStep.Hut:
                this.explainFarmObjectStep++;
                TutorialManager.ShowTutorialPopUp("小屋", TextDataMaster.GetText().tutorial_farm_explain_hut, HutSprite, false, false, callback);
                // Called after the popup opens, so the size applies to this popup's image; only
                // three of the items are resized.
                TutorialManager.ResizeSprite(new Vector2(180, 140));
                break;
            case ExplainFarmObjectStep.Cat:
                this.explainFarmObjectStep++;
                TutorialManager.ShowTutorialPopUp("行商猫", TextDataMaster.GetText().tutorial_farm_explain_cat, CatSprite, false, false, callback);
                break;
            case ExplainFarmObjectStep.Yatai:
                this.explainFarmObjectStep++;
                TutorialManager.ShowTutorialPopUp("屋台", TextDataMaster.GetText().tutorial_farm_explain_yatai, YataiSprite, false, false, callback);
                TutorialManager.ResizeSprite(new Vector2(150, 130));
                break;
            case ExplainFarmObjectStep.SNSCharacter:
                this.explainFarmObjectStep++;
                TutorialManager.ShowTutorialPopUp("SNS鳥", TextDataMaster.GetText().tutorial_farm_explain_snsCharacter, SNSCharacterSprite, false, false, callback);
                break;
            case ExplainFarmObjectStep.Ranking:
                this.explainFarmObjectStep++;
                TutorialManager.ShowTutorialPopUp("掲示板", TextDataMaster.GetText().tutorial_farm_explain_rankingBoard, RankingBoardSprite, false, false, callback);
                TutorialManager.ResizeSprite(new Vector2(120, 150));
                break;
            case ExplainFarmObjectStep.Spirit:
                this.explainFarmObjectStep++;
                TutorialManager.ShowTutorialPopUp("精霊", TextDataMaster.GetText().tutorial_farm_explain_spirit, SpiritSprite, false, false, callback);
                break;
            // Finish does not step forward, so a later call shows this closing bubble again.
            case ExplainFarmObjectStep.Finish:
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_farm_explain_finish_fukidashi, true, true, callback);
                break;
        }

    }

    /// <summary>
    /// Scans the grid first along x, then along y, and returns the first FIELD_FARM tile whose
    /// Farm_Action growPhase field matches, or null. Every grid cell must be non-null, and every
    /// farm tile must carry a Farm_Action.
    /// </summary>
    private BaseFarmObject GetField(Beans_Define.GROW_PHASE growPhase)
    {
        for (int x  = 0; x < this.fieldManager.m_fieldData.baseFarmObjectList.GetLength(0); x++)
        {
            for (int y = 0; y < this.fieldManager.m_fieldData.baseFarmObjectList.GetLength(1); y++)
            {
                if (this.fieldManager.m_fieldData.baseFarmObjectList[x, y].getFieldType() == Field_Define.FIELD_TYPE.FIELD_FARM
                    && this.fieldManager.m_fieldData.baseFarmObjectList[x, y].gameObject.GetComponent<Farm_Action>().growPhase == growPhase)
                {
                    return this.fieldManager.m_fieldData.baseFarmObjectList[x, y];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Waits one second before opening the harvest popup; the coroutine runs on this component, so
    /// it stops if the object is deactivated first.
    /// </summary>
    IEnumerator OpenHarvestExplainPopUp()
    {
        yield return new WaitForSeconds(1.0f);
        TutorialManager.ShowTutorialPopUp(TextDataMaster.GetText().tutorial_farm_explain_harvest_title, TextDataMaster.GetText().tutorial_farm_explain_harvest_text, Explain_Harvest, true, false, callback);
    }

    /// <summary>
    /// Only RECIPE is handled; any other scene name shows nothing.
    /// </summary>
    private void SetFooterFinger(Scene_Define.SCENE_NAME sceneName)
    {
        switch (sceneName)
        {
            case Scene_Define.SCENE_NAME.RECIPE:
                // フッダーにカーソル表示
                var recipeButton = GameObject.Find("Footer/ToRecipe");
                TutorialManager.ShowFingerUI(null, recipeButton.transform.position, FingerDirection.Down);
                break;
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the buttons still respond for the rest of
    /// the current frame.
    /// </summary>
    void DisableNomalSeedButton()
    {
        string daizuButtonPath = "Canvas/UIManager/PlantPopup/SelectPopup/SelectBean/SelectDaizu";
        string azukiButtonPath = "Canvas/UIManager/PlantPopup/SelectPopup/SelectBean/SelectAzuki";
        string coffeeButtonPath = "Canvas/UIManager/PlantPopup/SelectPopup/SelectBean/SelectCoffee";

        GameObject daizuSeedButton = GameObject.Find(daizuButtonPath);
        GameObject azukiSeedButton = GameObject.Find(azukiButtonPath);
        GameObject coffeeSeedButton = GameObject.Find(coffeeButtonPath);
        Destroy(daizuSeedButton.GetComponent<PlantButton>());
        Destroy(azukiSeedButton.GetComponent<PlantButton>());
        Destroy(coffeeSeedButton.GetComponent<PlantButton>());
        
        Destroy(daizuSeedButton.GetComponent<ButtonAnimation>());
        Destroy(azukiSeedButton.GetComponent<ButtonAnimation>());
        Destroy(coffeeSeedButton.GetComponent<ButtonAnimation>());
    }
}
