/*
 * A MonoBehaviour component that holds an item id and an item count as public fields.
 */
using UnityEngine;


public class ItemClassAPIData : MonoBehaviour
{
	public string item_id;
	public int item_count;
}
