/*
 * Holds five teams, and the constructor fills every slot so none is null. Each team has four
 * recipe-ID slots that start out null.
 */
using UnityEngine;

public class LocalSaveTeam  {
    public Team[] TeamList; // チームのリスト
    
    public LocalSaveTeam()
    {
        TeamList = new Team[5];

        for(int i = 0; i < 5; i++)
        {
            TeamList[i] = new Team();
        }
    }
    public class Team
    {
        public string[] RecipeIDList = new string[4]; // チームのレシピID

        public Team()
        {

        }
    }

}
