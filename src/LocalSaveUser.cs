/*
 * Holds the player's profile, points, ranks, currencies, item counts and progress flags.
 */
using UnityEngine;

public class LocalSaveUser  {
    public string UserName = string.Empty;
    public long UserId = -1;
    public string AuthCode = string.Empty;

    public string UserCode = string.Empty;
    public string IconId = string.Empty;
    public string StageId = "0";

    /// <summary>
    /// Login_date, ItemAmount and the fields with no initializer keep their type defaults until
    /// set. ItemAmount stays null until something, such as GenerateSaveData, assigns a dictionary.
    /// </summary>
    public System.DateTime Login_date;
    public int TotalPoint = 0;
    public int NowPoint = 0;
    public int LastPoint = 0;
    public int NowRank = 0;
    public int LastRank = 0;
    public System.Collections.Generic.Dictionary<string, int> ItemAmount;

    // 課金系

    // 所持のコバン数
    public long ChargedKoban;
    public long FreeKoban;

    // 開拓
    public int ReleaseFieldLine; // 現在のフィールドの開拓済み行数

    /// <summary>
    /// チュートリアルのステップ
    /// </summary>
    public TutorialStep tutorialStep;

    /// <summary>
    /// エンディングを視聴したかのフラグ(ステージが1まわった判定)
    /// </summary>
    public int endingFlg;

}
