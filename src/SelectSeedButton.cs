/*
 * Opens the bean or strengthening panel when the pot button is tapped. The tutorial check runs
 * first and a false result ends the tap with no change; otherwise selectKyouka picks SELECT_KYOUKA
 * or SELECT_BEAN for ControlSeedSelect.ChangeStatus, followed by the select sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//種を選ぶ鉢のボタン
public class SelectSeedButton : EventBase
{
    //強化か否か
    public bool selectKyouka;
    string m_plantPopup = "Canvas/UIManager/PlantPopup";

    // Use this for initialization
    public void Start()
    {
        Initialize();
    }

    public override void TapEvent()
    {
        bool ret = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager>().CheckTutorialEvent(FarmTutorialManager.TapKind.Tap_SeedChange, null);
        if (!ret)
        {
            return;
        }

        ControlSeedSelect controlSeedSelc = GameObject.Find(m_plantPopup).GetComponent<ControlSeedSelect>();
        if (controlSeedSelc == null)
        {
            return;
        }

        // CLOSE is only an initial value; both branches below replace it.
        ControlSeedSelect.BeanSelectStatus nextStatus = ControlSeedSelect.BeanSelectStatus.CLOSE;
        if (selectKyouka == true)
        {
            nextStatus = ControlSeedSelect.BeanSelectStatus.SELECT_KYOUKA;
        }
        else
        {
            nextStatus = ControlSeedSelect.BeanSelectStatus.SELECT_BEAN;
        }
        
        controlSeedSelc.ChangeStatus(nextStatus);
        SceneCommon scenemgr = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        scenemgr.PlaySE("se_farm_bean_select_button");
    }
}
