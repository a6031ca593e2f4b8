/*
 * Ranking request: fixes the action identifier and declares a response with three entry arrays.
 */
using UnityEngine;

public class RankingAPIData : APIData{

	[System.Serializable]
	public class Response : BaseResponse
	{
		public RankingClassAPIData[] ranking_higher;
		public RankingClassAPIData[] ranking_friend;
		public RankingClassAPIData[] ranking_user_around;
	}

	protected override string actionId(){
		return "16";
	}
}
