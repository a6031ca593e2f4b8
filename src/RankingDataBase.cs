/*
 * Plain record of one ranking row, filled and displayed by RankingManager.
 */
using UnityEngine;

public class RankingDataBase {
    public int playerId;
    public string playerName = string.Empty;
    public double rank;
    public int weeklyPoint;
}
