/*
 * Request for action "2", with key names for user name, greeting message and icon image; its
 * Response adds nothing to BaseResponse.
 */
using UnityEngine;

public class ProfileSet : APIData
{
	public const string KEY_USER_NAME = "user_name";
	public const string KEY_GREETING_MESSAGE = "greeting_message";
	public const string KEY_USER_ICON = "icon_image";

	protected override string actionId()
	{
		return "2";
	}

	public class Response : BaseResponse
	{
		public Response()
		{
		}
	}
}
