/*
 * Empty component whose Update does nothing each frame.
 */
using UnityEngine;

public class CharacterDataTest : MonoBehaviour {

	void Update () {
	}
}
