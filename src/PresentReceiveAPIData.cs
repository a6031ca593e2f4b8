/*
 * Request for the present-receive action "19"; present_id holds one id or a comma-joined list, and
 * the response adds no fields to its base.
 */
using System;


/// <summary>
///プレゼント受取API
/// </summary>
public class PresentReceiveAPIData : APIData {
	
	
	public PresentReceiveAPIData(){
		
	}
	
	
	protected override string actionId() {
		return "19";
	}
	
	// プレゼントID --present_idの取得--
	public void setPresentId(string presentId){
		SetRequest("present_id", presentId);
	}
	
	
	// レスポンス定義
	[Serializable]
	public class Response : BaseResponse {
		public RetData retData;
	}
	
	[Serializable]
	public class RetData {

	}
	
}
