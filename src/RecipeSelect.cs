/*
 * Runs in Awake, which fills each Team's recipe slots from the locally saved teams; for objects
 * active when the scene loads, this happens before TeamList.Start reads those slots in SetActon.
 */
using UnityEngine;

public class RecipeSelect : MonoBehaviour {

    [SerializeField]
    private TeamList teamListObject;

    void Awake()
    {
        SetTeamData();
    }

    /// <summary>
    /// チーム情報を読み込み
    /// </summary>
    public void SetTeamData()
    {
        LocalSaveTeam.Team[] teamList = LocalSaveManager.GetData<LocalSaveTeam>().TeamList;

        string[] neededList;

        string neededId = null;

        // Fixed bounds of five teams and four slots, so both the saved TeamList and
        // teamListObject.teamList must have at least five entries, each with four recipe IDs.
        for (int teamCounter = 0; teamCounter < 5; teamCounter++)
        {
            neededList = teamList[teamCounter].RecipeIDList;
            for (int recipeCounter = 0; recipeCounter < 4; recipeCounter++)
            {
                neededId = neededList[recipeCounter];
                teamListObject.teamList[teamCounter].SetRecipe(recipeCounter, neededId);
            }
        }
    }
}
