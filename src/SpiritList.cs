/*
 * Fills the spirit tabs with saved spirits whose combatSkill is true, in save order, up to one
 * spirit per tab. Tabs without a spirit are hidden. The first tab is selected: its details go to
 * the shared text fields, it gets the highlighted frame, and its spirit is passed on through
 * ToSpirit.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpiritList : MonoBehaviour {

    [SerializeField]
    SpiritTab[] spiritList;

    [SerializeField]
    Text seireiName;

    [SerializeField]
    Text skillName;

    [SerializeField]
    Text skillDescription;

    /// <summary>
    /// Frame sprites: index 0 is the normal frame and index 1 the selected frame.
    /// </summary>
    public Sprite[] serectFlame;

    public void Start()
    {
        LocalSaveSpirit lsManager = LocalSaveManager.GetData<LocalSaveSpirit>();
        SpiritBase[] allSpiritList = lsManager.GetSpiritBaseList();

        int size = spiritList.Length;
        SpiritBase[] spirits = new SpiritBase[size];

        int idx = 0;
        // Stops once every tab has a spirit; if fewer spirits qualify, the rest of the array stays
        // null.
        foreach (SpiritBase spiritBase in allSpiritList)
        {
            if (spiritBase.combatSkill != true)
            {
                continue;
            }
            spirits[idx++] = spiritBase;
            if (idx == size)
            {
                break;
            }
        }

        SpiritTab spiritTab;
        SpiritBase sBase;

        for (int i = 0; i < spiritList.Length; i++)
        {
            sBase = spirits[i];

            spiritTab = spiritList[i];

            if (sBase != null)
            {
                spiritTab.SetLevel(sBase.level);
                spiritTab.SetSkillName(sBase.skillName);
                spiritTab.SetSkillDescription(sBase.skillDescription);
                spiritTab.SetSeireiName(sBase.name);

                spiritTab.SetSpiritBase(sBase);

                spiritTab.SetSpirit(SpiritDataMaster.GetSpiritImage(sBase.seireiID));
            }
            else
            {
                // A null slot means no qualifying spirit is left, so its tab is hidden rather than
                // showing stale data.
                spiritTab.gameObject.SetActive(false);
            }
        }

        // When no spirit qualifies, nothing is selected and the text fields keep whatever they
        // held.
        sBase = spirits[0];

        if (sBase != null)
        {
            UpdateTab(sBase.name, sBase.skillName, sBase.skillDescription);
            spiritList[0].SetFrame(serectFlame[1]);
            spiritList[0].ToSpirit();
        }

    }

    public void UpdateTab(string seireiName, string name, string description)
    {
        this.seireiName.text = seireiName;
        this.skillName.text = name;
        this.skillDescription.text = description;
    }

    /// <summary>
    /// Clears every tab to the normal frame; the caller then highlights the tapped tab.
    /// </summary>
    public void ResetFlame()
    {
        foreach(SpiritTab tab in spiritList)
        {
            tab.SetFrame(serectFlame[0]);
        }
    }
}
