/*
 * Describes a reward API call: Response carries top and friend ranking data plus current and next
 * reward lists, and actionId returns a fixed identifier.
 */
using UnityEngine;

public class RewardAPIData : APIData {

	[System.Serializable]
	public class Response : BaseResponse{
		public RankingClassAPIData ranking_top;
		public RankingClassAPIData ranking_friend;
		public RewardClassAPIData[] reward_user;
		public RewardClassAPIData[] reward_next;
	}

	protected override string actionId(){ return "17"; }
}
