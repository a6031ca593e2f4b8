/*
 * Serializable present entry holding a kind, an item id and count, a user name, and a receive
 * limit and creation time, both kept as strings.
 */
using System;
using UnityEngine;

[Serializable]
public class PresentClassAPIData 
{
	public int present_id;
	public int present_kind;
    public string item_id;
    public int item_count;
    public string user_name;
    public string receive_limit;
    public string create_datetime;
}
