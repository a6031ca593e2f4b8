using UnityEngine;

/// <summary>
/// Component with empty Start and Update; attaching it has no effect.
/// </summary>
public class GameConfig_Data : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
