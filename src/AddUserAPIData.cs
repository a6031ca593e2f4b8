/*
 * Request for action "1", the only action whose base constructor adds no user id, auth code,
 * version or OS fields; its response returns the user id, user code and auth code.
 */
using System;
using UnityEngine;

public class AddUserAPIData : APIData
{
	protected override string actionId()
	{
		return "1";
	}

	public const string KEY_USER_NAME = "user_name";
	public const string KEY_USER_CODE = "user_code";
	public const string KEY_AUTH_CODE = "auth_code";
	public const string KEY_GREETING_MSG = "greeting_message";
	public const string KEY_OS_KIND = "os_kind";
	public const string KEY_ICON_IMAGE = "icon_image";

	[Serializable]
	public class Response : BaseResponse
	{
		public long user_id;
		public string user_code;
		public string auth_code;
	}

	[Serializable]
	public class RetData
	{
	}
}
