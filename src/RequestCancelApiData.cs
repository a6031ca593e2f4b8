/*
 * Defines API action "9", whose only request field is friend_user_code, set by setUserCode;
 * Response and RetData add no fields.
 */
using System;
using UnityEngine;

public class RequestCancelApiData : APIData {
    override protected string actionId() {
        return "9";
    }

    // リクエストデータのset
    public void setUserCode(string userCode) {
        SetRequest("friend_user_code", userCode);
    }

    [Serializable]
    public class Response : BaseResponse {

    }

    [Serializable]
    public class RetData {

    }
}
