/*
 * Loads the spirit master JSON array and serves lookups by spiritID. It also serves three sprites
 * per id, read from the icon, image and skill entries of that id's folder under
 * Common/Image/Spirit.
 */
using UnityEngine;

using Newtonsoft.Json;

public class SpiritDataMaster {
    public static SpiritData[] data;

	public static void Init() {
		// Reloads on every call and replaces the array; before the first call, SearchSpirit throws
		// on null data.
		TextAsset textData = Resources.Load<TextAsset>(string.Format("Common/Master/spirit_data"));
		data		= JsonConvert.DeserializeObject<SpiritData[]>(textData.text);
	}

    public static SpiritData SearchSpirit(string id)
    {
        SpiritData result = null;
        
		int length = data.Length;
        // Linear scan that returns the first matching entry, or null when none matches.
        for(int i = 0; i < length; i++)
        {
            if (data[i].spiritID == id)
            {
                result = data[i];
                break;
            }
        }

        return result;
    }

	public static Sprite GetSpiritIcon(string id)
	{
		// Resources.Load yields null for a missing sprite, and the same holds for the image and
		// skill lookups below.
		Sprite icon = Resources.Load<Sprite>(string.Format("Common/Image/Spirit/{0}/icon", id));
		
		return icon;
	}

	public static Sprite GetSpiritImage(string id)
	{
		Sprite icon = Resources.Load<Sprite>(string.Format("Common/Image/Spirit/{0}/image", id));
		
		return icon;
	}

	public static Sprite GetSpiritSkillImage(string id)
	{
		Sprite icon = Resources.Load<Sprite>(string.Format("Common/Image/Spirit/{0}/skill", id));
		
		return icon;
	}
}

[System.Serializable]
public class SpiritData {
    public string spiritID;

    public string spiritName;
    public string spiritCaption;
    public string[] spiritDescription;

    public int recharge;
    public string skillName;
    public string skillDescription;
    public bool combatSkill;
}
