/*
 * Cycles the growing duration on each tap using the counter kept on ControlSeedSelect: 0 gives
 * thirty minutes, 1 one hour, 2 five minutes and back to 0, so three taps after opening show 30
 * min, 1 h, then 5 min. The chosen value goes to SelectPlantLong, then the select sound plays.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TimeChangeButton : MonoBehaviour
{

    Beans_Define.PLANT_LONG plantLong;
    string plantPopupObjectPath = "Canvas/UIManager/PlantPopup";
    //現在押した数によって画像を変更する。

    public void OnClickTimeChangeButton()
    {
        ControlSeedSelect controlSeedSelc = GameObject.Find(plantPopupObjectPath).GetComponent<ControlSeedSelect>();

        if (controlSeedSelc == null)
        {
            return;
        }

        switch (controlSeedSelc.timeChangeButtonPushCount)
        {
            //始めに押されたら
            case 0:
                plantLong = Beans_Define.PLANT_LONG.THIRTY_MIN;
                controlSeedSelc.timeChangeButtonPushCount++;
                break;
            //二回目に押されたら
            case 1:
                plantLong = Beans_Define.PLANT_LONG.ONE_HOUR;
                controlSeedSelc.timeChangeButtonPushCount++;
                break;
            //三回目に押されたら
            case 2:
                plantLong = Beans_Define.PLANT_LONG.FIVE_MIN;
                controlSeedSelc.timeChangeButtonPushCount = 0;
                break;
            // Any other count leaves the counter unchanged and reuses the plantLong kept from the
            // previous tap.
            default:
                break;
        }

        controlSeedSelc.SelectPlantLong(plantLong);


        SceneCommon scenemgr = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        scenemgr.PlaySE("se_farm_bean_select_button");

    }
}
