/*
 * Writes default values into every save-data section and saves once, and offers click handlers
 * that edit spirit, item and field-line data directly. Each section is reached through
 * LocalSaveManager.GetData, which returns the stored instance (creating it if missing), so
 * assignments here change the in-memory save data. Nothing reaches disk until
 * LocalSaveManager.Save runs, which every method here calls at its end.
 */
using UnityEngine;
using System;

public class DefaulSaveDataGenerator : MonoBehaviour
{

    public DefaulSaveDataGenerator()
    {
    }

    // デフォルトのセーブデータを生成する
    public static void GenerateSaveData()
    {
        // ユーザーのセーブデータ　生成
        LocalSaveManager.GetData<LocalSaveUser>().Login_date = new DateTime(1, 1, 1, 1, 1, 1);
        LocalSaveManager.GetData<LocalSaveUser>().IconId = "PXX00001";
        LocalSaveManager.GetData<LocalSaveUser>().StageId = "AST01001";
        LocalSaveManager.GetData<LocalSaveUser>().TotalPoint = 0;
        LocalSaveManager.GetData<LocalSaveUser>().NowPoint = 0;
        LocalSaveManager.GetData<LocalSaveUser>().LastPoint = 0;
        LocalSaveManager.GetData<LocalSaveUser>().NowRank = 0;
        LocalSaveManager.GetData<LocalSaveUser>().LastRank = 0;
        // Assigning a new dictionary drops any item keys not listed here; OnClickAddBeanButton
        // reads the three IBE keys with +=, which throws KeyNotFoundException when a key is
        // missing.
        LocalSaveManager.GetData<LocalSaveUser>().ItemAmount = new System.Collections.Generic.Dictionary<string, int> {
            {"IBE00001",10300},
            {"IBE00002",2000},
            {"IBE00003",2000},
            {"ISE00010",8},
            {"ISE00011",0},
            {"ISE00012",0},
            {"IGU00001",0},
            {"IGU00002",2},
            {"IPU00001",0},
            {"IPU00002",0},
            {"IPU00003",0},
            {"IFU00001",0}
        };


        // 購入商品情報セーブデータ
        LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban = 0;
        LocalSaveManager.GetData<LocalSaveUser>().FreeKoban = 0;
        LocalSaveManager.GetData<LocalSaveUser>().ReleaseFieldLine = 0;
        // 初期状態は Farm_Explain_Opening
        LocalSaveManager.GetData<LocalSaveUser>().tutorialStep = TutorialStep.Farm_Explain_Opening;

        // ステージセーブデータ生成
        LocalSaveManager.GetData<LocalSaveStage>().ScoreData = new System.Collections.Generic.Dictionary<string, int>();

        // 精霊セーブデータ　生成
        LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.Clear();

        // 課金セーブデータ 生成
        LocalSaveManager.GetData<LocalSavePurchase>().purchaseData = string.Empty;
        LocalSaveManager.GetData<LocalSavePurchase>().dataSignature = string.Empty;
        LocalSaveManager.GetData<LocalSavePurchase>().purchaseToken = string.Empty;
        LocalSaveManager.GetData<LocalSavePurchase>().purchasedProductId = -1;


        // 畑セーブデータ 生成
        LocalSaveManager.GetData<LocalSaveField>().baseFarmList.Clear();
        LocalSaveManager.GetData<LocalSaveField>().farmDataList.Clear();

        // プレゼントセーブデータ生成
        LocalSaveManager.GetData<LocalSavePresent>().localPresentList.Clear();

        // メッセージセーブデータ生成
        LocalSaveManager.GetData<LocalSaveMessage>().readedIdList.Clear();

        // チームセーブデータ生成
        LocalSaveManager.GetData<LocalSaveTeam>().TeamList = new LocalSaveTeam.Team[5];
        // A new array holds only nulls, so every one of the five slots is filled with an empty
        // Team.
        for(int i = 0; i < 5; i ++)
        {
            LocalSaveManager.GetData<LocalSaveTeam>().TeamList[i] = new LocalSaveTeam.Team();
        }

        // レシピセーブデータ生成
        LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList = new System.Collections.Generic.Dictionary<string, LocalSaveRecipe.RecipeStatus>();
        // Add throws on a duplicate key; the dictionary was just created, so each of these three
        // recipes starts at level 1 with 0 experience.
        LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList.Add("CFR00101", new LocalSaveRecipe.RecipeStatus(1,0));
        LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList.Add("CFR00201", new LocalSaveRecipe.RecipeStatus(1,0));
        LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList.Add("CFR00301", new LocalSaveRecipe.RecipeStatus(1,0));

        // チュートリアル系セーブデータ生成
        TutorialManager.ChangeTutorialStep(TutorialStep.Farm_Explain_Opening);

        // エンディング見たフラグ
        LocalSaveManager.GetData<LocalSaveUser>().endingFlg = 0;

        // One Save at the end writes every section changed above together.
        LocalSaveManager.Save();
    }


    /// <summary>
    /// 精霊セーブデータのリセットを行う
    /// </summary>
    public void OnClickResetSpiritSaveData()
    {
        int kosu = 10;

        // With kosu fixed at 10 this range check passes; it limits the count to 1 through 10.
        if (kosu < 1 || kosu > 10)
        {
            Debug.Log("無効な精霊数です");
            return;
        }

        // Clearing first means only the generated IDs remain afterwards.
        LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.Clear();

        for (int i = 1; i <= kosu; i++)
        {
            LocalSaveSpirit.SpiritStatus spiritStatus = new LocalSaveSpirit.SpiritStatus(1, 0);
            // The ID is "CSP" plus i padded to five digits: i = 1 gives "CSP00001" and i = 10
            // gives "CSP00010". Indexer assignment overwrites rather than throwing on an existing
            // key.
            LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList["CSP" + i.ToString("D5")] = spiritStatus;
        }

        LocalSaveManager.Save();

        Debug.Log("精霊データを保存しました。");

        // Logging comes after Save, so it shows exactly what was written.
        foreach (var pair in LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList)
        {
            Debug.Log("ID:" + pair.Key + "  レベル：" + pair.Value.SpiritLevel + " 経験値：" + pair.Value.SpiritExp);
        }
    }

    /// <summary>
    /// 精霊セーブデータをコンソールに表示する
    /// </summary>
    public void OnClickExportSpiritStatus()
    {
        Debug.Log("保存されている精霊データを表示します。");
        foreach (var pair in LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList)
        {
            Debug.Log("ID:" + pair.Key + "  レベル：" + pair.Value.SpiritLevel + " 経験値：" + pair.Value.SpiritExp);
        }
    }

    /// <summary>
    /// 豆を1000部ずつ追加する
    /// </summary>
    public void OnClickAddBeanButton()
    {
        // Adds 1000 to each bean count, for example 10300 becomes 11300; += throws if the key is
        // absent, which GenerateSaveData prevents by creating all three keys.
        LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00001"] += 1000;
        LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00002"] += 1000;
        LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00003"] += 1000;
        LocalSaveManager.Save();
    }

    /// <summary>
    /// 養成アイテムをセットする
    /// </summary>
    public void OnClickSetGrowUpItem()
    {
        int kozu = 1;
        // These assignments set the count to 1 whatever it was before, and add the key if it is
        // missing.
        LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IGU00001"] = kozu;
        LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IGU00002"] = kozu;
        LocalSaveManager.Save();
    }

    /// <summary>
    /// 開拓を初期化する
    /// </summary>
    public void OnClickResetReleaseLine()
    {
        int line = 0;
        int kozu = 2;
        // Resets the field-line progress to 0 and sets IFU00001 to exactly 2.
        LocalSaveManager.GetData<LocalSaveUser>().ReleaseFieldLine = line;
        LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IFU00001"] = kozu;
        LocalSaveManager.Save();
    }
}
