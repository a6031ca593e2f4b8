/*
 * Stores a level and experience value for each owned recipe ID, and builds RecipeBase objects from
 * them using RecipeDataMaster. IDs missing from the master data become null, and the list method
 * filters those out. LevelUp adds experience and raises the level while the carried experience
 * covers each step, up to level 10.
 */
using UnityEngine;

// 所持しているレシピのセーブデータ

public class LocalSaveRecipe  {
    public System.Collections.Generic.Dictionary<string, RecipeStatus> ResipeStatusList = new System.Collections.Generic.Dictionary<string, RecipeStatus>();

    public class RecipeStatus
    {
        public int RecipeLevel; // 現在のレベル
        public int RecipeExp; // 現在の経験値

        public RecipeStatus(int lv, int exp)
        {
            this.RecipeLevel = lv;
            this.RecipeExp = exp;
        }
    }

    /// <summary>
    /// 指定したIDに対応するRecipeBase型のレシピを取得する
    /// </summary>
    /// <param name="id">対象のレシピ"ID"</param>
    /// <returns>指定したIDにレシピがあればRecipeBase、なければnullを返す</returns>
    public RecipeBase GetRecipeBase(string id)
    {
        RecipeBase recipeBase = null;

        // This check is needed because Dictionary.ContainsKey throws ArgumentNullException on a
        // null key.
        if (id == null)
        {
            recipeBase = null;
        }
        else if (ResipeStatusList.ContainsKey(id))
        {
            // This can still be null when the master data has no entry for the ID.
            recipeBase = ConvertRecipeBase(id);
        }

        return recipeBase;
    }

    /// <summary>
    /// RecipeBase型のレシピ配列を取得する
    /// </summary>
    /// <returns>RecipeBase型のレシピ配列</returns>
    public RecipeBase[] GetRecipeBaseList()
    {
        int count = ResipeStatusList.Count;
        RecipeBase[] recipes = new RecipeBase[count];

        int i = 0;
        foreach (var pair in ResipeStatusList)
        {
            recipes[i++] = ConvertRecipeBase(pair.Key);
        }

        var reciList = new System.Collections.Generic.List<RecipeBase>(recipes);

        // The backward loop lets RemoveAt drop nulls without shifting entries that have not been
        // checked yet.
        for (int j = reciList.Count - 1; j > -1; j--)
        {
            if (reciList[j] == null)
            {
                reciList.RemoveAt(j);
            }
        }

        return reciList.ToArray();
    }

    /// <summary>
    /// LocalSaveRecipeをRecipeBaseに変換する
    /// </summary>
    /// <param name="id">変換するレシピのID</param>
    private RecipeBase ConvertRecipeBase(string id)
    {
        RecipeBase recipeBase = null;

        // Returns null for a saved ID that the master data lacks.
        if (RecipeDataMaster.data.recipeList.ContainsKey(id))
        {
            LocalSaveRecipe.RecipeStatus LS_recipeS = ResipeStatusList[id];

            recipeBase = new RecipeBase();

            recipeBase.SetRecipeStatus(id, LS_recipeS.RecipeLevel, LS_recipeS.RecipeExp);
        }

        return recipeBase;

    }

    /// <summary>
    /// 対象のレシピのレベルを上げる
    /// </summary>
    /// <param name="id">対象のレシピID</param>
    /// <param name="exp">加算する経験値</param>
    public void LevelUp(string id, int exp)
    {
        LocalSaveRecipe.RecipeStatus LS_recipeS = null;

        foreach (var pair in ResipeStatusList)
        {
            if (id == pair.Key)
            {
                LS_recipeS = pair.Value;
                break;
            }
        }

        // An unknown ID changes nothing.
        if (LS_recipeS == null) return;


        LS_recipeS.RecipeExp += exp;

        // Leaving level L costs L times ExpCoef, and leftover experience carries over. With
        // ExpCoef 10, level 1 and 35 experience: 35 ≥ 10 gives level 2 with 25; 25 ≥ 20 gives
        // level 3 with 5; 5 < 30 stops. At level 10 experience keeps growing.
        while (true)
        {
            if (LS_recipeS.RecipeLevel >= 10) break;

            int nextLvMinExp = LS_recipeS.RecipeLevel * RecipeDataMaster.data.recipeList[id].recipeInfo.ExpCoef;

            if (LS_recipeS.RecipeExp >= nextLvMinExp)
            {
                LS_recipeS.RecipeLevel += 1;
                LS_recipeS.RecipeExp -= nextLvMinExp;
            }
            else break;

        }

    }

    // 静的メソッド
    public static Sprite GetRecipeIcon(string id)
    {
        // Loads from Resources at Common/Image/Recipe/<id>/icon.
        return Resources.Load<Sprite>("Common/Image/Recipe/" + id + "/icon");
    }
}
