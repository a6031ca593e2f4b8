/*
 * Keeps one shared set of selections (stage ID, recipe array, spirit). The static setters
 * overwrite them and GetData returns them; the private constructor makes the static instance the
 * only one.
 */
using UnityEngine;

public sealed class SelectToActionData
{
    private SelectToActionData ()
    {

    }

    private static SelectToActionData Instance = new SelectToActionData ();

    //選択した時の値
    public string StageID;
    public RecipeBase[] RecipeList;
    public SpiritBase Spirit;

    public static void SetStageID( string id )
    {
        Instance.StageID = id;
    }

    public static void SetRecipe( RecipeBase[] recipeList )
    {
        Instance.RecipeList = recipeList;
    }

    public static void SetSpirit( SpiritBase spi )
    {
        Instance.Spirit = spi;
    }

    public static SelectToActionData GetData()
    {
        return Instance;
    }

}
