/*
 * Moves an object up and down forever: the completion callback of each local move starts the
 * opposite move, and the downward leg lasts 0.2 seconds longer.
 */
using UnityEngine;

public class MiasmaView : MonoBehaviour {

    //位置
    [SerializeField]
    private float moveY;

    [SerializeField]
    private float time;

    private bool flag;
    private bool down = true;

	void Start () {

        UpStart();	
	}
	void Update () {
    }

    private void UpStart(){
        // The callbacks are named by string, so renaming UpStart or DownStart breaks the loop.
        iTween.MoveBy(gameObject, iTween.Hash("y", moveY, "time", time, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad, "oncompletetarget", gameObject, "oncomplete", "DownStart"));
    }

    private void DownStart(){
        iTween.MoveBy(gameObject, iTween.Hash("y", -moveY, "time", time + 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad, "oncompletetarget", gameObject, "oncomplete", "UpStart"));
    }
}
