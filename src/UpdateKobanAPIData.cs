/*
 * Request for action "15"; KEY_PRODUCT_ID names the "effect_id" field, and the response returns
 * free_gold and gold.
 */
using System;
using UnityEngine;

public class UpdateKobanAPIData : APIData
{
	public const string KEY_PRODUCT_ID = "effect_id";

	protected override string actionId()
	{
		return "15";
	}

	[Serializable]
	public class Response : BaseResponse
	{
		public int free_gold;
		public int gold;
	}
}
