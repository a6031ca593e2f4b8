/*
 * Shows a bobbing arrow over the current start tile. Start scales the arrow, finds
 * ActionGameManager, moves to the start position, and begins an endless up/down tween. The loop
 * works because Up and Down each name the other as their iTween oncomplete. Update watches the
 * start position; when it changes, Update stops the tween, moves the arrow, highlights the new
 * start tile through loadPickup, and restarts the bob.
 */
using UnityEngine;

public class ActionStartArrow : MonoBehaviour {
	
    ActionGameManager gameManager;
    Vector3 beforePos;

    public GameObject arrowObject;
	private float initPosY;

	void Start () {

		// SpriteRendererを取り出して幅と高さを取得する
		SpriteRenderer sr = arrowObject.GetComponent<SpriteRenderer>();
		float width= sr.bounds.size.x;
		float height = sr.bounds.size.y;

		// 1辺が1[Unit]の正方形になるようなスケールを求めて、スケールを更新する。
		float xScale = 1 / width;
		float yScale = 1/ height;

		Debug.Log("ActionStartArrow Start");
        // xScale is used for both axes, so the arrow keeps its aspect ratio and becomes 1 unit
        // wide.
        arrowObject.transform.localScale = new Vector3(xScale, xScale, 0);

        GameObject gm = GameObject.Find("SceneObjects/Managers/SceneManager");
        gameManager = gm.GetComponent<ActionGameManager>();
        Debug.Log("arrow Start()");
        Vector3 startPosition = gameManager.getStartPosition();
        // A zero vector, so the first Update after the field exists runs the move branch unless
        // the start position is exactly the origin.
        beforePos = new Vector3();
        startPosition.z = transform.position.z;
        transform.position = startPosition;

		// Base height for the bob, recorded after moving to the start position.
		initPosY = arrowObject.transform.position.y;

		Up ();
    }

    public void Show()
    {
        Debug.Log("ActionStartArrow Show");
    }

	void Up(){
		// Rises 1 unit in 0.5 s, then calls Down on this object. Down returns to initPosY and
		// calls Up, and this repeats until iTween.Stop.
		iTween.MoveTo(arrowObject.gameObject, iTween.Hash("y", initPosY + 1, "time", 0.5, "delay", 0.01f, "oncomplete", "Down", "oncompletetarget", gameObject, "easeType", iTween.EaseType.easeInQuad));
	}

	void Down(){
		iTween.MoveTo(arrowObject.gameObject, iTween.Hash("y", initPosY, "time", 0.5, "oncomplete", "Up", "oncompletetarget", gameObject, "easeType", iTween.EaseType.easeOutQuad));
	}

	void Update () {
        // Nothing to track until the manager has a stage field.
        if (gameManager.stageField == null)
        {
            return;
        }

        Vector3 pos = gameManager.getStartPosition();
        if(beforePos != pos)
        {
            beforePos = pos;
            pos.z = transform.position.z;
			// The running tween is stopped before moving, so it cannot keep pulling the arrow
			// toward its old target. The arrow's y is then reset to the stored base.
			iTween.Stop(arrowObject.gameObject);
			transform.position = pos;
			Vector3 arrowPos = arrowObject.transform.position;
			arrowPos.y = initPosY;
			arrowObject.transform.position = arrowPos;
            gameManager.getStartTile().loadPickup(gameManager.stageField.loadTiles);
			Up ();
        }
	}
}
