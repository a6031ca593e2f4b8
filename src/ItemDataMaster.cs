/*
 * Loads the item master JSON array into a static field and finds items by id with a linear scan.
 */
using UnityEngine;
using Newtonsoft.Json;

public class ItemDataMaster
{
    //データ本体
    public static ItemData[] data;

	public static void Init() {
		// Reloads on every call and replaces data; until it runs, SearchItem throws on the null
		// array.
		TextAsset textData = Resources.Load<TextAsset>(string.Format("Common/Master/item_data"));
		data		= JsonConvert.DeserializeObject<ItemData[]>(textData.text);
	}

    public static ItemData SearchItem(string id)
    {
        ItemData result = null;
        int length = data.Length;
        // Returns the first entry whose ItemID matches, or null when none does.
        for (int i = 0; i < length; i++)
        {
            if (data[i].ItemID == id)
            {
                result = data[i];
                break;
            }
        }

        return result;
    }
}

//アイテムの基礎となる情報
public class ItemData
{
    public string ItemID;
    public string ItemName;
    public string ItemDescription;
    public int max = 10000;

	public Sprite getIcon() {
		// The path comes from ItemID; Resources.Load yields null when no sprite exists there.
		Sprite icon = Resources.Load<Sprite>(string.Format("Common/Image/Item/{0}/icon", this.ItemID));

		return icon;
	}
}
