/*
 * Sets up the action-select scene: registers its scene name, preloads three sound effects, then
 * signals that loading is finished.
 */
using UnityEngine;


public class ActionSelectManager : SceneCommon {

    // Use this for initialization
    void Start () {

        Initialize(Scene_Define.SCENE_NAME.ACTION_SELECT);

        LoadSE(new string[]{
            "se_stageselect_cardopen",
            "se_common_pageChange",
            "se_recipe_teamadd"
        });

        LoadEnd();
    }
}
