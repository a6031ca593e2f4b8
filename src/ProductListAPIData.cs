/*
 * Request for action "12"; its response carries an array of ProductListClassAPIData entries.
 */
using System;
using UnityEngine;

public class ProductListAPIData : APIData
{
	protected override string actionId()
	{
		return "12";
	}

	[Serializable]
	public class Response : BaseResponse
	{
		public ProductListClassAPIData[] product_list;
	}
}
