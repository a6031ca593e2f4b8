/*
 * Pairs an icon path with an unlocked flag; plain data only.
 */
using UnityEngine;

internal class Spirit {
	public string icon_path;
	public bool unlock;
}
