/*
 * Wraps a list of RankingDataBase rows that starts empty, never null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SRankingData {
    public List<RankingDataBase> sRankingDataList = new List<RankingDataBase>();
}
