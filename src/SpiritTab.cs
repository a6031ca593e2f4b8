/*
 * One spirit tab: SpiritList fills its icon, level, names and SpiritBase. When the tab is tapped,
 * Down finds SpiritList by hierarchy path, shows this tab's texts there, clears all frames and
 * then highlights this one. It hands its SpiritBase to SelectToActionData and plays a sound
 * effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpiritTab : MonoBehaviour{


    [SerializeField]
    Image spirit;
    [SerializeField]
    Image frame;
    [SerializeField]
    Text level;

    /// <summary>
    /// Kept only to be shown in SpiritList's shared fields when the tab is tapped.
    /// </summary>
    [HideInInspector]
    public string seireiName;
    [HideInInspector]
    public string skillName;
    [HideInInspector]
    public string skillDescription;

    private SpiritBase spiritBase;

    public void SetSpirit(Sprite sprite)
    {
        spirit.sprite = sprite;
    }
    public void SetFrame(Sprite sprite)
    {
        frame.sprite = sprite;
    }
    public void SetLevel(int str)
    {

        level.text = str.ToString();
    }

    public void SetSkillName(string name)
    {
        this.skillName = name;
    }
    public void SetSkillDescription(string description)
    {
        this.skillDescription = description;
    }
    public void SetSeireiName(string name)
    {
        this.seireiName = name;
    }

    public void SetSpiritBase(SpiritBase sBase) {
        this.spiritBase = sBase;
    }

    public void Down() 
    {
        // Path lookup: this only works while the hierarchy has Canvas/PartyPopup/Spirit with a
        // SpiritList on it.
        GameObject spiritObject = GameObject.Find("Canvas/PartyPopup/Spirit");

        SpiritList spiritList = spiritObject.GetComponent<SpiritList>();
        spiritList.UpdateTab(seireiName, skillName, skillDescription);
        // Resetting before SetFrame ensures that only this tab ends up highlighted.
        spiritList.ResetFlame();
        SetFrame(spiritList.serectFlame[1]);
        ToSpirit();

        SceneCommon scManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        scManager.PlaySE("se_recipe_teamadd");
    }

    public void ToSpirit()
    {
        SelectToActionData.SetSpirit(spiritBase);
    }
}
