/*
 * Sets the growing duration directly: on tap it finds ControlSeedSelect under the PlantPopup path,
 * calls SelectPlantLong with the inspector-set value and plays the select sound.
 * timeChangeButtonPushCount is left as it is.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectPlantLongButton : EventBase
{
    //選択した栽培時間を格納する変数
    public Beans_Define.PLANT_LONG plantLong;
    string m_plantPopup = "Canvas/UIManager/PlantPopup";

    public void Start()
    {
        Initialize();
    }

    //選択した栽培時間に変更し画像を変更する
    public override void TapEvent()
    {
        ControlSeedSelect controlSeedSelc = GameObject.Find(m_plantPopup).GetComponent<ControlSeedSelect>();
        if (controlSeedSelc == null)
        {
            return;
        }

        controlSeedSelc.SelectPlantLong(plantLong);
        SceneCommon scenemgr = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        scenemgr.PlaySE("se_farm_bean_select_button");
    }

}
