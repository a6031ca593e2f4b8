/*
 * Passes this button's bean kind to ControlSeedSelect.TappedSeed, which closes the popup and
 * starts planting, and only then reports Start_Plant to the tutorial.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlantButton : MonoBehaviour
{
    public Beans_Define.BEAN_KIND m_beanKind;
    string m_plantPopup = "Canvas/UIManager/PlantPopup";


    public void TapEvent(BaseEventData eventData)
    {
        ControlSeedSelect controlSeedSelc = GameObject.Find(m_plantPopup).GetComponent<ControlSeedSelect>();
        controlSeedSelc.TappedSeed(m_beanKind);
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager>().CheckTutorialEvent(FarmTutorialManager.TapKind.Start_Plant, null);
    }

}
