/*
 * Runs the character-screen part of the tutorial, dispatching on TutorialManager's global step.
 * Explanation steps show a speech bubble or a pop-up with callback, which runs TutorialAction
 * again for whatever step is current then. The power-up step keeps its own sub-state: bean buttons
 * call CheckTutorialEvent with Enter and Exit to hide and re-show the pointing finger, and a
 * levelUp event advances the global step and moves on to the next explanation.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterTutorialManager : MonoBehaviour
{
    public Sprite actionSkillSprite;
    public Sprite farmSkillSprite;

    public enum TapKind
    {
        None,
        Enter,
        Exit,
        levelUp
    }

    public enum CharacterPowerUpStep
    {
        None,
        ShowFinger,
        Push,
        LevelUp,
        Finish
    }
    /// <summary>
    /// Sub-state of the power-up step: None becomes ShowFinger, Enter moves to Push and Exit back
    /// to ShowFinger, and levelUp leads through LevelUp to Finish.
    /// </summary>
    private CharacterPowerUpStep characterPowerUpStep;

    public void TutorialAction()
    {
        // Steps not listed here do nothing on this screen.
        var step = TutorialManager.GetTutorialStep();
        switch (step)
        {
            case TutorialStep.Character_Explain_PowerUp:
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_character_explain_powerUp, true, false, callback);
                break;
            case TutorialStep.Character_Action_PowerUp:
                CharacterPowerUpAction();
                break;
            case TutorialStep.Character_Explain_EffectSpiritPowerUp_Action:
                TutorialManager.ShowTutorialPopUp(TextDataMaster.GetText().tutorial_character_explain_effectSpiritPowerUp_action_title, TextDataMaster.GetText().tutorial_character_explain_effectSpiritPowerUp_action_text, actionSkillSprite, true, false, callback);
                break;
            case TutorialStep.Character_Explain_EffectSpiritPowerUp_Farm:
                TutorialManager.ShowTutorialPopUp(TextDataMaster.GetText().tutorial_character_explain_effectSpiritPowerUp_farm_title, TextDataMaster.GetText().tutorial_character_explain_effectSpiritPowerUp_farm_text, farmSkillSprite, true, false, callback);
                break;
            case TutorialStep.Character_Explain_PowerUpSummary:
                TutorialManager.ShowFukidashi(TextDataMaster.GetText().tutorial_character_explain_powerUpSummary, true, false, callback);
                break;
            case TutorialStep.Character_PushFarmButton:
                // The last step points the player to the footer button for the farm scene.
                SetFooterFinger(Scene_Define.SCENE_NAME.FARM);
                break;
        }
    }

    /// <summary>
    /// Passed to the bubble and pop-up calls so the flow re-enters TutorialAction.
    /// </summary>
    public void callback()
    {
        TutorialAction();
    }

    public bool CheckTutorialEvent(TapKind tapKind, GameObject obj = null)
    {
        // Outside the tutorial this returns true and touches no state; during the tutorial it
        // always returns false after handling the event.
        if (!TutorialManager.GetIsTutorial()) return true;

        switch (tapKind)
        {
            case TapKind.Enter:
                // Only the first press while the finger is shown counts, and its TutorialAction
                // call removes the finger.
                if (characterPowerUpStep == CharacterPowerUpStep.ShowFinger)
                {
                    characterPowerUpStep = CharacterPowerUpStep.Push;

                    TutorialAction();
                }
                break;
            case TapKind.Exit:
                // Releasing before a level-up puts the finger back over the button.
                if (characterPowerUpStep == CharacterPowerUpStep.Push)
                {
                    characterPowerUpStep = CharacterPowerUpStep.ShowFinger;

                    TutorialAction();
                }
                break;
            case TapKind.levelUp:
                // A level-up is accepted from any sub-state, and the finger is removed before the
                // flow moves on.
                characterPowerUpStep = CharacterPowerUpStep.LevelUp;

                TutorialManager.DestroyFinger();
                TutorialAction();
                break;
            default:
                break;
        }
        return false;
    }

    private void CharacterPowerUpAction()
    {
        // The first entry into the power-up step starts by showing the finger.
        if (characterPowerUpStep == CharacterPowerUpStep.None)
        {
            characterPowerUpStep = CharacterPowerUpStep.ShowFinger;
        }

        switch (characterPowerUpStep)
        {
            case CharacterPowerUpStep.ShowFinger:
                Vector3 wordPos;
                GameObject daizuButton = GameObject.Find("Canvas/PowerUp/BeanButtons/DaizuButton");
                string cloneFingerPath = "Scenes/Characters/CharacterPowerUpFingerText";

                GameObject prefab = Resources.Load<GameObject>(cloneFingerPath);

                GameObject cloneFinger = (GameObject)Instantiate(prefab);
                wordPos.x = daizuButton.transform.position.x;
                // The finger aims 0.5 world units above the first bean button; the instructional
                // text prefab is parented under the downward finger panel, 40 units above its
                // origin.
                wordPos.y = daizuButton.transform.position.y + 0.5f;
                wordPos.z = daizuButton.transform.position.z;

                Camera Main_Camera = GameObject.Find("Cameras/Main Camera").GetComponent<Camera>();

                GameObject tutorialFinger = TutorialManager.ShowFingerUI(Main_Camera, wordPos, FingerDirection.Down);
                cloneFinger.transform.SetParent(tutorialFinger.transform.FindChild("FingerPanel/Down"));
                cloneFinger.transform.localPosition = new Vector3(0.0f, 40.0f, 0.0f);
                cloneFinger.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                break;
            case CharacterPowerUpStep.Push:
                TutorialManager.DestroyFinger();
                break;
            case CharacterPowerUpStep.LevelUp:
                // Advances the global tutorial step, marks this sub-flow finished and dispatches
                // right away so the next explanation appears.
                TutorialManager.NextStep(false);
                characterPowerUpStep = CharacterPowerUpStep.Finish;
                TutorialAction();
                break;
            case CharacterPowerUpStep.Finish:
                break;
            default:
                break;
        }
    }

    private void SetFooterFinger(Scene_Define.SCENE_NAME sceneName)
    {
        Vector3 wordPos;
        GameObject targetObject;

        switch (sceneName)
        {
            case Scene_Define.SCENE_NAME.FARM:
                targetObject = GameObject.Find("Footer/ToFarm");


                wordPos.x = targetObject.transform.position.x;
                wordPos.y = targetObject.transform.position.y;
                wordPos.z = targetObject.transform.position.z;

                // Unlike the bean-button finger, this one is placed at the footer button's
                // position with no camera passed.
                TutorialManager.ShowFingerUI(null, wordPos, FingerDirection.Down);
                break;

            default:
                break;
        }
    }
}
