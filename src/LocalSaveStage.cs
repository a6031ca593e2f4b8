/*
 * Records a score per stage ID; isComplete counts a stage as cleared only when it has a score
 * above 0, so a missing ID or a score of 0 returns false.
 */
using UnityEngine;

public class LocalSaveStage  {
    public System.Collections.Generic.Dictionary<string, int> ScoreData = new System.Collections.Generic.Dictionary<string, int>();

    /// <summary>
    /// stageIdで指定されたステージがクリアされているかを返す
    /// </summary>
    /// <param name="stageId">クリア判定したいステージのID</param>
    /// <returns>クリアされていたらTrue,されていないならFalseを返す</returns>
    public bool isComplete(string stageId)
    {
        bool clearFlg = false;
        foreach(var pair in ScoreData)
        {
            if(pair.Key == stageId && pair.Value > 0)
            {
                clearFlg = true;
            }
        }
        return clearFlg;
    }
}
