using UnityEngine;
using GameDefine;

/// <summary>
/// Empty behaviour; it does nothing each frame.
/// </summary>
public partial class test : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}
}
