/*
 * Loads the action-stage master JSON once into the static data field and answers stage queries
 * against it. stageTree orders stage ids by mode, then region, then position, while modeList,
 * regionList and stageList map those ids to their details. Every lookup method walks stageTree
 * with linear scans and reads data without a null check, so Init must run before any of them.
 * Several methods resolve mode and region ids through the dictionaries, which throw if the tree
 * names an id the dictionary lacks.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class ActionData {
	public TreeMode[] stageTree; //ステージツリー
	public Dictionary<string,ActionModeData> modeList; //モードリスト
	public Dictionary<string,ActionStageMonster> monsterList; //モンスターリスト
	public Dictionary<string,ActionRegionData> regionList; //ステージ地域リスト
	public Dictionary<string,ActionStageData> stageList; //ステージリスト
}

[System.Serializable]
public class TreeMode {
	public string modeId;
	public TreeRegion[] regionList;
}

[System.Serializable]
public class TreeRegion {
	public string regionId;
	public string[] stageList;
}

[System.Serializable]
public class ActionModeData {
	public string name;
}

[System.Serializable]
public class ActionRegionData {
	public string name;
	public string[] characterList; 
}

[System.Serializable]
public class ActionStageData {
	public ActionStageInfoData stageInfo;
	public ActionStageCharacter boss;
	public ActionStageCharacter smallNest;
	public ActionStageCharacter middleNest;
	public ActionStageRewardInfoData rewardInfo;
	public Dictionary<string, int> rewardItem;
}

[System.Serializable]
public class ActionStageInfoData {
	public int maxCost;
	/// <summary>
	/// Json.NET keeps these initial values when the JSON omits time or length, so such a stage gets
	/// 180 and 9.
	/// </summary>
	public int time = 180;
	public int length = 9;
	public int side;
	public int intervalSecond;
}

[System.Serializable]
public class ActionStageRewardInfoData {
	public string recipe;
	public string spirit;
}

[System.Serializable]
public class ActionStageCharacter {
	public string id;
	public int life;
	public int attack;
	public string item;
}

[System.Serializable]
public class ActionStageMonster {
	public int life;
	public int attack;
	public int speed;
}

internal class ActionDataMaster
{
	public static ActionData data = null;

	public static void Init() {

		// Later calls keep the already loaded data, so reloading needs data reset to null first.
		if(data == null) {
			TextAsset textData = Resources.Load<TextAsset>(string.Format("Common/Master/action_data"));

			data = JsonConvert.DeserializeObject<ActionData>(textData.text);
		}
	}

	public static string getStageName(string stageId) {
        string result = string.Empty;
		// Maps a stage's position in its region to its displayed numeral; in a region with more
		// than ten stages, n[i] throws for the eleventh stage onward.
		string[] n = new string[] { "壱","弐","参","四","伍","六","七","八","九","拾" };

		foreach(TreeMode mode in ActionDataMaster.data.stageTree) {
			foreach(TreeRegion region in mode.regionList) {
				// Stops at the first region containing the id and builds region name, numeral and
				// mode name joined by spaces; e.g. the third id in a region uses n[2]. No match
				// returns the empty string.
				int i = System.Array.IndexOf(region.stageList, stageId);
				if(i >= 0) {
					string modeName = ActionDataMaster.data.modeList[mode.modeId].name;
					string regionName = ActionDataMaster.data.regionList[region.regionId].name;
					string stageName = n[i];

					//ステージ名を設定
					result = regionName + " " + stageName + " " + modeName;

					return result;
				}
			}
		}

        return result;
	}

	public static string getRegionId(string stageId) {
        string result = string.Empty;
		
		// The loop has no early return, so if the id appears in several regions the last one in
		// tree order wins; no match returns the empty string.
		foreach(TreeMode mode in ActionDataMaster.data.stageTree) {
			foreach(TreeRegion region in mode.regionList) {
				int i = System.Array.IndexOf(region.stageList, stageId);
				if(i >= 0) {
                    result = region.regionId;
				}
			}
		}

        return result;
	}

    public static ActionRegionData getRegionData(string stageId)
    {
        ActionRegionData result = null;

        // Same walk as getRegionId, so the last match also wins here; returns null when the id is
        // in no region.
        foreach (TreeMode mode in ActionDataMaster.data.stageTree)
        {
            foreach (TreeRegion region in mode.regionList)
            {
                int i = System.Array.IndexOf(region.stageList, stageId);
                if (i >= 0)
                {
                    result = ActionDataMaster.data.regionList[region.regionId];
                }
            }
        }

        return result;
    }
	
    public static int getModeIndex(string stageId)
    {
        // Counts modes until one holds the id. A missing id also yields 0, so callers cannot tell
        // it apart from the first mode.
        int index = 0;

        foreach (TreeMode mode in ActionDataMaster.data.stageTree)
        {
            foreach (TreeRegion region in mode.regionList)
            {
                int i = System.Array.IndexOf(region.stageList, stageId);
                if (i >= 0)
                {
                    return index;
                }
            }
            index++;
        }

        return 0;
    }

    public static string getNextStageId(string stageId)
    {
        string result = stageId;
        bool flag = false;

        // This id returns itself without searching.
        if(stageId == "AST10010") {
            return stageId;
        }

        // Walks all stages as one flat sequence: once the id is passed, the next stage visited is
        // returned, even across region and mode boundaries. The last stage and an unknown id both
        // return the input unchanged.
        foreach (TreeMode mode in ActionDataMaster.data.stageTree)
        {
            foreach (TreeRegion region in mode.regionList)
            {
                foreach(string stage in region.stageList) {
                    if(flag) {
                        return stage;
                    }

                    if(stage == stageId) {
                        flag = true;
                    }
                }
            }
        }

        return result;
    }

    public static string getNewStageId(string stageIdOne, string stageIdTwo)
    {
        // Returns whichever of the two ids comes later in tree order, because the first one met
        // decides and the other is returned. E.g. with order A, B, C, both (B, C) and (C, A) give
        // C. If neither is found stageIdTwo is returned, and if only one is present the result is
        // the absent id.
        foreach (TreeMode mode in ActionDataMaster.data.stageTree)
        {
            foreach (TreeRegion region in mode.regionList)
            {
                foreach (string stage in region.stageList)
                {
                    if (stage == stageIdOne)
                    {
                        return stageIdTwo;
                    }

                    if (stage == stageIdTwo)
                    {
                        return stageIdOne;
                    }
                }
            }
        }

        return stageIdTwo;
    }
}
