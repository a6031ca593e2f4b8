using UnityEngine;
using UnityEngine.EventSystems;

public class ActionFotter : MonoBehaviour, IPointerClickHandler {
	private ActionGameManager gameManager;

    public void OnPointerClick (PointerEventData eventData)
    {
		Debug.Log ("bottom click");
		Vector3 downPos = Camera.main.ScreenToWorldPoint(eventData.pressPosition);
		var end = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		// The press position in world space, split into thirds. Left, middle and right map to
		// start indices 0, 2 and 4.
		if (downPos.x < end.x / 3) {
			gameManager.stageField.selectedStart = 0;
		} else if (downPos.x < end.x / 3 *2) {
			gameManager.stageField.selectedStart = 2;
		} else {
			gameManager.stageField.selectedStart = 4;
		}
    }

	// Use this for initialization
	void Start () {
		// Found by bare name, unlike the other classes, which use the full scene path.
		gameManager = GameObject.Find("SceneManager").GetComponent<ActionGameManager>();
	}
}
