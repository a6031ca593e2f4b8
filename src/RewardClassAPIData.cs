/*
 * Serializable reward entry: an item id and count for the rank range from rank_from to rank_to.
 */
using UnityEngine;
using System;


[Serializable]
public class RewardClassAPIData
{
	public string item_id;
	public int item_count;
	public int rank_from;
	public int rank_to;
}
