/*
 * Loads the recipe master JSON once into a dictionary keyed by recipe id, and
 * RecipeBase.UpdateRecipeStatus reads its entries to compute stats. Each entry groups base info,
 * value-and-rate pairs for four stats and three bean amounts.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class RecipeListData
{
	public Dictionary<string, RecipeMasterData> recipeList;
}

// レシピの基礎となる情報

[System.Serializable]
public class RecipeMasterData
{
    /// <summary>
    /// Json.NET leaves any of these null when the entry's JSON lacks the key, and
    /// UpdateRecipeStatus dereferences them without checks.
    /// </summary>
    public RecipeInfoData		recipeInfo;

    public RecipeStatusData		attack;
    public RecipeStatusData		life;
    public RecipeStatusData		speed;
    public RecipeStatusData		charge;

    public RecipeAmountData		Amount;

    public RecipeMasterData()
    {
    }
}

[System.Serializable]
public class RecipeInfoData
{
	public string	name		= string.Empty;					// 名称
	public string	description	= string.Empty;					// 説明文
	public int		number		= 0;			// 図鑑番号
	public int		ExpCoef		= 0;            // レベルアップ時の経験値の係数
}

[System.Serializable]
public class RecipeStatusData
{
	public int		value	= 0;	// 値
	public int		rate	= 0;	// 係数
}

[System.Serializable]
public class RecipeAmountData
{
	public int		Daizu		= 0;	// 大豆
	public int		Azuki		= 0;	// 小豆
	public int		Coffee		= 0;    // 珈琲
}

internal class RecipeDataMaster
{
	public static RecipeListData data = null;

	public static void Init()
	{
		// Guarded, so repeated calls reuse the first load.
		if(data == null) {
			TextAsset textData = Resources.Load<TextAsset>(string.Format("Common/Master/recipe_data"));
			data				= JsonConvert.DeserializeObject<RecipeListData>(textData.text);
			Debug.Log(data);
		}
	}

	public static Sprite GetRecipeIcon(string id)
	{
		// Same path that RecipeBase.getIcon builds; Resources.Load yields null when no sprite is
		// there.
		Sprite icon = Resources.Load<Sprite>(string.Format("Common/Image/Recipe/{0}/icon", id));
		
		return icon;
	}
}
