/*
 * Field-only user record; counts and status use long, timestamps stay strings.
 */
using UnityEngine;

internal class UserClass 
{
	public string icon;	
	public string user_code;
	public string user_name;
	public string greeting_message;
	public long gold;
	public long continuous_login_days;
	public long total_login_days;
	public string last_login_datetime;
	public long status;
	public long os_kind;
}
