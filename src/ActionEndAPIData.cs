/*
 * Request for server action "11", with key names for clear flag, stage id and new-clear flag; the
 * response adds total, weekly and stage scores.
 */
using System;
using UnityEngine;

public class ActionEndAPIData : APIData
{
	protected override string actionId()
	{
		return "11";
	}

	public const string KEY_CLEAR_FLG = "clear_flg";
	public const string KEY_STAGE_ID = "stage_id";
	public const string KEY_NEW_CLEAR_FLG = "new_clear_flg";

	[Serializable]
	public class Response : BaseResponse
	{
		public int total_score;
		public int weekly_score;
		public int stage_score;
	}
}
