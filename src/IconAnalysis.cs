/*
 * Decides an icon kind from a code string and holds one lookup table per kind, with only the enemy
 * boss table filled. GetPath reads the two characters after the first as the kind. For "EB" it
 * sets a local path under IconPath; for the other listed kinds, or an unknown one, it writes a log
 * line. It then returns string.Empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 文字列からリソースパスを取得する
/// </summary>
public class IconAnalysis
{//フードレシピ FR
    private static readonly Dictionary<string, string> FoodRecipe = new Dictionary<string, string>();

    //強敵ボス EB
    private static readonly Dictionary<string, string> EnemyBoss = new Dictionary<string, string>
    {
        { "00001", "fuji" },
        { "00002", "clione"}
    };
    //強敵中ボス EM
    private static readonly Dictionary<string, string> EnemyMedium = new Dictionary<string, string>();
    //強敵雑魚 ES
    private static readonly Dictionary<string, string> EnemySmall = new Dictionary<string, string>();

    //SP精霊
    private static readonly Dictionary<string, string> Spilit = new Dictionary<string, string>();
    //RE地域
    private static readonly Dictionary<string, string> Region = new Dictionary<string, string>();
    //その他
    private static readonly Dictionary<string, string> Other = new Dictionary<string, string>();
    //General Path
    private static readonly string IconPath = @"Resources\Common\Image\Icon\";

    /// <summary>
    /// 指定した文字列から画像ファイルのPathを取得する
    /// </summary>
    /// <param name="iconString"></param>
    /// <returns></returns>
    public static string GetPath(string iconString)
    {
        string iconPath = "初期値パス";

        // Needs at least three characters, or Substring throws ArgumentOutOfRangeException; for
        // "AEB01" the kind is "EB".
        string kind = iconString.Substring(1, 2);

        //料理レシピ
        if ( kind == "FR" )
        {
            Debug.Log("まだ未設定FR");


         }
        //強敵BOSS
        else if( kind == "EB" )
        {
            // The verbatim IconPath uses backslashes, so this reads like
            // "Resources\Common\Image\Icon\EnemyBoss".
            iconPath = IconPath + "EnemyBoss";
        }
        //強敵中BOSS
        else if ( kind =="EM")
        {
            Debug.Log("まだ未設定EM");
        }
        //強敵雑魚
        else if ( kind =="ES" )
        {
            Debug.Log("まだ未設定ES");
        }
        //素材
        else if( kind =="SP" )
        {
            Debug.Log("まだ未設定SP");
        }
        //地域情勢
        else if( kind =="RE")
        {
            Debug.Log("まだ未設定RE");
        }
        //　Other
        else if( kind =="XX" )
        {
            Debug.Log("まだ未設定XX");
        }
        else
        {
            Debug.Log("その種類のアイコンは設定できません！！");
        }
        



        return string.Empty;
    }
}
