/*
 * Request for action "4"; the response adds gold, free_gold, friend request and approval lists,
 * news, presents and a login bonus, each matched to JSON keys by exact field name.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class LoginAPIData : APIData
{
	protected override string actionId()
	{
		return "4";
	}

	[Serializable]
	public class Response : BaseResponse
	{
		public long gold;
		public long free_gold;
		public UserClassAPIData[] friend_request_list;
		public UserClassAPIData[] friend_approval_wating_list;
		public NewsClassAPIData[] news_list;
		public PresentClassAPIData[] present_list;
		public LoginBonusClassAPIData login__bonus;
	}
}
