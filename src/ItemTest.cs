/*
 * Debug harness polled every frame: each of the keys A to G runs one fixed query or change against
 * ItemManager or the locally saved recipe and team data, then writes the result to the console.
 * The keys are tested in an else-if chain, so at most one of them acts per frame, with A checked
 * first. The C and D blocks index five teams directly, and D also reads four recipe slots per
 * team, so they assume the saved team data has at least that many entries.
 */
using UnityEngine;

public class ItemTest : MonoBehaviour {
    
	void Update () {

        //A押したら、
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.Log("★A★");
            // Prints the bean amounts before and after AllBeanControll(100, 20, 30), so the
            // console shows both states and the change can be compared.
            ItemManager.ViewAllBeanAmount();
            ItemManager.AllBeanControll(100, 20, 30);
            ItemManager.ViewAllBeanAmount();
        }
        //B押したら、ローカルに保存されているレシピの確認
        else if (Input.GetKeyDown(KeyCode.B))
        {
            Debug.Log("★B★");
            // Each GetRecipeBase result is dereferenced at once, so an ID missing from the local
            // save fails here rather than logging an empty entry.
            RecipeBase rBase = LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase("CFR00101");
            Debug.Log("【冷奴】：ID = " + rBase.id + ", レベル = " + rBase.level + ", 経験値 = " + rBase.exp);
            rBase = LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase("CFR00203");
            Debug.Log("【桜餅】：ID = " + rBase.id + ", レベル = " + rBase.level + ", 経験値 = " + rBase.exp);
            rBase = LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase("CFR00401");
            Debug.Log("【串団子】：ID = " + rBase.id + ", レベル = " + rBase.level + ", 経験値 = " + rBase.exp);
        }
        //「C」押したら、ローカルに保存されている各チームを確認するよー
        else if (Input.GetKeyDown(KeyCode.C))
        {
            Debug.Log("★C★");
            LocalSaveTeam lTeamManager = LocalSaveManager.GetData<LocalSaveTeam>();
            Debug.Log("---各チームデータ---");
            // Logs each Team object itself, so the text comes from its ToString rather than from
            // its recipe slots; key D prints the slots.
            Debug.Log("チーム壱：" + lTeamManager.TeamList[0]);
            Debug.Log("チーム弐：" + lTeamManager.TeamList[1]);
            Debug.Log("チーム参：" + lTeamManager.TeamList[2]);
            Debug.Log("チーム四：" + lTeamManager.TeamList[3]);
            Debug.Log("チーム伍：" + lTeamManager.TeamList[4]);

        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            Debug.Log("★D★");
            LocalSaveTeam lTeamManager = LocalSaveManager.GetData<LocalSaveTeam>();
            LocalSaveTeam.Team[] lTeam = lTeamManager.TeamList;

            LocalSaveTeam.Team team = lTeam[0];
            // Joins recipe slots 0 to 3 with colons; a null slot concatenates as empty text, so an
            // unfilled slot appears as nothing between two colons.
            Debug.Log("【チーム壱】" + team.RecipeIDList[0] + ":" + team.RecipeIDList[1] + ":" + team.RecipeIDList[2] + ":" + team.RecipeIDList[3]);
            team = lTeam[1];
            Debug.Log("【チーム弐】" + team.RecipeIDList[0] + ":" + team.RecipeIDList[1] + ":" + team.RecipeIDList[2] + ":" + team.RecipeIDList[3]);
            team = lTeam[2];
            Debug.Log("【チーム参】" + team.RecipeIDList[0] + ":" + team.RecipeIDList[1] + ":" + team.RecipeIDList[2] + ":" + team.RecipeIDList[3]);
            team = lTeam[3];
            Debug.Log("【チーム四】" + team.RecipeIDList[0] + ":" + team.RecipeIDList[1] + ":" + team.RecipeIDList[2] + ":" + team.RecipeIDList[3]);
            team = lTeam[4];
            Debug.Log("【チーム伍】" + team.RecipeIDList[0] + ":" + team.RecipeIDList[1] + ":" + team.RecipeIDList[2] + ":" + team.RecipeIDList[3]);


        }
        //E押したら、指定されたレシピの、攻撃力と大豆消費量を表示する
        else if (Input.GetKeyDown(KeyCode.E))
        {
            Debug.Log("★E★");
            RecipeBase rBase = LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase("CFR00401");
            Debug.Log("【" + rBase.name + "】\u3000攻撃力 = " + rBase.attack + ",大豆消費量 = " + rBase.daizuAmount + ",経験値係数 = " + rBase.ExpCoef);
            // Exp needed for the next level is level times ExpCoef; for example, level 3 with
            // ExpCoef 200 prints 600.
            Debug.Log(rBase.name + "のレベルアップに必要な経験値 = " + rBase.level * rBase.ExpCoef);
        }
        //F押したら、指定されたレシピのレベルを経験値１６００あげます。
        else if (Input.GetKeyDown(KeyCode.F))
        {
            Debug.Log("★F★");
            // Adds 1600 exp to the recipe, then fetches it again so the log shows the level and
            // attack after LevelUp.
            LocalSaveManager.GetData<LocalSaveRecipe>().LevelUp("CFR00401", 1600);
            RecipeBase rBase = LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase("CFR00401");
            Debug.Log("【" + rBase.name + "】\u3000攻撃力 = " + rBase.attack + ",現在のレベル = " + rBase.level + ",経験値係数 = " + rBase.ExpCoef);
            Debug.Log(rBase.name + "のレベルアップに必要な経験値 = " + rBase.level * rBase.ExpCoef);
        }
        //「G」押したら、ローカルに保存してあるすべてのレシピを何個もってるか把握できます。
        else if (Input.GetKeyDown(KeyCode.G))
        {
            Debug.Log("★G★");
            RecipeBase[] rTest = LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBaseList();
            Debug.Log("----------以下、ローカルに存在するレシピ一覧----------");
            foreach (RecipeBase rBase in rTest)
            {
                Debug.Log("【" + rBase.name + "】");
            }
            // The closing line repeats the array length, so the count matches the number of names
            // printed above it.
            Debug.Log("----------全" + rTest.Length + "レシピ----------");
        }
    }
}
