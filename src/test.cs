using UnityEngine;





/// <summary>
/// Empty component whose Start does nothing.
/// </summary>
public partial class test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
}
