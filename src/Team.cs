/*
 * One team row of four recipe slots: SetRecipe looks up a saved recipe by ID, shows its icon and
 * level, and records it in recipeBaseList, which TeamList reads to compute bean cost and whether
 * the team can sortie.
 */
using UnityEngine;
using UnityEngine.UI;

public class Team : MonoBehaviour{

    [SerializeField]
    private Image[] images;
    [SerializeField]
    private Text[] levels;

    public RecipeBase[] recipeBaseList = new RecipeBase[4];

    public void SetImage(int idx, Sprite sprite)
    {
        images[idx].sprite = sprite;
    }

    public void SetLevel(int idx, int lv)
    {
        levels[idx].text = lv.ToString();
    }
   
    /// <summary>
    /// A null ID or an unknown recipe returns early and leaves the slot as it was, so its parent
    /// stays inactive and its recipeBaseList entry stays null.
    /// </summary>
    public void SetRecipe(int idx, string id)
    {
        if (id == null) {
            return;
        }
        RecipeBase recipeBase = LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase(id);

        if(recipeBase == null)
        {
            return;
        }
        images[idx].transform.parent.gameObject.SetActive(true);

        images[idx].sprite = LocalSaveRecipe.GetRecipeIcon(recipeBase.id);

        levels[idx].text = recipeBase.level.ToString();

        recipeBaseList[idx] = recipeBase;
    }
}
