/*
 * Request for action "13"; its response carries an array of effect product entries.
 */
using System;
using UnityEngine;

public class GetEffectListAPIData : APIData
{
	protected override string actionId()
	{
		return "13";
	}

	[Serializable]
	public class Response : BaseResponse
	{
		public EffectClassAPIData[] effect_list;
	}
}
