/*
 * Logs the names of the child objects control and control/spirit at start, then raises this object
 * 0.01 units every frame.
 */
using UnityEngine;

public class TestSpiritMove : MonoBehaviour {

	void Start () {
		Debug.Log ("control:" + transform.FindChild ("control").gameObject.name);
		Debug.Log ("spirit:" + transform.FindChild ("control/spirit").gameObject.name);
	}
	
	void Update () {
		Vector3 v = new Vector3 (transform.position.x, transform.position.y + 0.01f,transform.position.z);
		transform.position = v;
	}
}
