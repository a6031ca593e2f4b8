/*
 * Describes the gift API call: actionId returns its fixed id to APIData, and the response carries
 * an empty RetData.
 */
using UnityEngine;

// ギフトAPI
public class GiftAPIData : APIData 
{

	public GiftAPIData()
		: base() 
	{
        

	}

	// actionId
	protected override string actionId() {
		return "18";
	}



	[System.Serializable]
	public class Response : BaseResponse
	{
		// Property : retData
		public RetData retData;

	}

	[System.Serializable]
	public class RetData
	{

    }

}
