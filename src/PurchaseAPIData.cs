/*
 * Builds the purchase request with action id "14" from the OS kind, receipt, signature and product
 * id, each added through SetRequest. The gold amount is read back in Response.
 */
using System;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PurchaseAPIData : APIData {

	public PurchaseAPIData() : base() {}

	protected override string actionId() {
		return "14";
	}

	public void setOsKind( int os_kind ) {
		SetRequest("os_kind", os_kind);
	}

	public void setReceipt( string receipt ) {
		SetRequest("receipt", receipt);
	}

	public void setSignature( string signature) {
		SetRequest("signature", signature);
	}

	public void setProductId( int productId) {
		SetRequest("product_id", productId);
	}

	[Serializable]
	public class Response : APIData.BaseResponse {
		public long gold;
	}
}
