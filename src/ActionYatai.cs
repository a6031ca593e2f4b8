using UnityEngine;
using UnityEngine.EventSystems;

public class ActionYatai : MonoBehaviour, IEventSystemHandler, IPointerClickHandler  {
    ActionGameManager gameManager;

    public void OnPointerClick(PointerEventData eventData){
        Debug.Log ("bottom click");
        Vector3 clickPosition = Camera.main.ScreenToWorldPoint(eventData.pressPosition);
        Vector3 max = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        // The press position in world space; the lane indexes 0/2/4 follow the same thirds as
        // ActionSwipe.
        if(clickPosition.x < max.x / 3) { 
            gameManager.stageField.selectedStart = 0;
        } else if(clickPosition.x < ((max.x / 3)*2)) { 
            gameManager.stageField.selectedStart = 2;
        } else {
            gameManager.stageField.selectedStart = 4;
        }
    }

	// Use this for initialization
	void Start () {
        gameManager = GameObject.Find("SceneManager").GetComponent<ActionGameManager>();
    }
}
