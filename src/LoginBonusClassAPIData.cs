/*
 * Serializable login bonus entry: the login day count plus the item id and count it carries.
 */
using System;
using UnityEngine;

[Serializable]
public class LoginBonusClassAPIData
{
	public int login_days;
	public string item_id;
	public int item_count;
}
