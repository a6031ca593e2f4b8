/*
 * Loads the shop master JSON once into categories and pages, where each page holds a jagged array
 * of entries. Icons come from the item image folder, keyed by id.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class ShopListData
{
	public ShopCategoryData[]	ShopCategoryList;
	public ShopPageData[]		ShopPageList;
}

[System.Serializable]
public class ShopCategoryData {
	public string id			= string.Empty;
	public string name			= string.Empty;
	public string description	= string.Empty;
}

[System.Serializable]
public class ShopPageData {
	/// <summary>
	/// Json.NET fills this from nested JSON arrays, and each inner array may have its own length.
	/// </summary>
	public ShopMasterData[][]	tanaList;
	public string				description	= string.Empty;
}

[System.Serializable]
public class ShopMasterData
{
	public string	id			= string.Empty;
	public string	categolyId	= string.Empty;
	public string	description	= string.Empty;
	public int		effectId	= 0;
	public int		amount		= 0;
}

internal class ShopDataMaster
{
	public static ShopListData data = null;
	
	public static void Init()
	{
		// Guarded, so repeated calls reuse the first load.
		if(data == null) {
			TextAsset textData = Resources.Load<TextAsset>(string.Format("Common/Master/Shop_data"));
			data				= JsonConvert.DeserializeObject<ShopListData>(textData.text);
			Debug.Log(data);
		}
	}

	public static Sprite GetShopIcon(string id)
	{
		// Reads the same folder as ItemData.getIcon, so an id gets an icon only if an item image
		// folder exists under that id.
		Sprite icon = Resources.Load<Sprite>(string.Format("Common/Image/Item/{0}/icon", id));
		
		return icon;
	}
	
}
