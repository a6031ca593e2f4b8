/*
 * Makes an arrow bob up and down forever with an iTween ping-pong move, and restarts that move
 * from the position recorded at Start whenever no iTween component remains on the object.
 */
using UnityEngine;

public class ArrowView : MonoBehaviour {

    [SerializeField]
    private ActionSelectManager manager;

    private Vector3 initPosition;

    [SerializeField]
    private float movePosition_y;

    [SerializeField]
    private float moveTime;

    private bool moveFlag;

    private int SelectedRegion;

	void Start () {

        initPosition = gameObject.transform.position;
		
	}
	
	void Update () {

        if (!moveFlag) {

            moveFlag = true;
            iTween.MoveBy(gameObject, iTween.Hash("y", movePosition_y, "time", moveTime, "delay", 0.01f, "loopType", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutBack));
        }

        // Once the tween component is gone, the arrow is snapped back to its Start position before
        // a new loop begins, so drift from an interrupted tween does not build up.
        if (moveFlag && gameObject.GetComponent<iTween>() == null) {

            gameObject.transform.position = initPosition;
            iTween.MoveBy(gameObject, iTween.Hash("y", movePosition_y, "time", moveTime, "delay", 0.01f, "loopType", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutBack));
        }
	}
}
