/*
 * Turns pointer input on the field into lane choices and camera scrolling. A click on FieldBottom
 * picks lane 0, 2 or 4 by which third of the screen width was hit. A drag that begins on the
 * object named home moves that object with the pointer; on release, its x picks the lane the same
 * way and it snaps back. Any other drag scrolls the camera vertically through its Rigidbody2D, and
 * a horizontal movement over 5 pixels steps the lane with moveStartTile. yatai marks which drag
 * mode is active, and _startPos and _endPos carry the pointer positions between the drag
 * callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionSwipe : MonoBehaviour, IEventSystemHandler, IPointerClickHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    ActionGameManager gameManager;

    private Vector2 _startPos;
    private Vector2 _endPos;

    [SerializeField]
    private GameObject targetCamera;
    public GameObject map;
    public GameObject waku;

    private GameObject yatai;
    private Vector3 yataiPos;

    public float UpDownSpeed = 0.01f;

    public void OnPointerClick(PointerEventData eventData){

        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

        Debug.Log ("OnPointerClick" + Input.mousePosition);

        // A 2D raycast along the camera ray returns the first collider under the pointer.
        RaycastHit2D hit2d = Physics2D.Raycast (ray.origin, ray.direction);

        ///<summary>
        ///マウスの位置のRayを飛ばして、ヒットしたオブジェクトを取得する
        ///</summary>
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (hit2d.collider) {
            string hitName = hit2d.collider.gameObject.name;
            if(hitName == "FieldBottom"){
                // max is the world position of the screen's top-right corner. The thirds of max.x
                // line up with the screen only if world x is 0 at the left edge, which is where
                // ActionGameField.setCamera places the view. For example, with max.x = 7, x below
                // 2.33 picks 0, below 4.67 picks 2, and anything else picks 4.
                Vector3 max = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

                if(mousePosition.x < max.x / 3) {  
                    gameManager.stageField.selectedStart = 0;
                } else if(mousePosition.x < ((max.x / 3)*2)) {  
                    gameManager.stageField.selectedStart = 2;
                } else {
                    gameManager.stageField.selectedStart = 4;
                }
            }
            Debug.Log (hit2d.collider.gameObject.name);
        } else {
            Debug.Log ("no hit");
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _startPos = eventData.position;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit2d = Physics2D.Raycast(ray.origin, ray.direction);

        if (hit2d.collider)
        {
            string hitName = hit2d.collider.gameObject.name;
            if (hitName == "home")
            {
                // yatai is only set when the drag starts on home; otherwise it stays null and the
                // drag scrolls the camera.
                yatai = hit2d.collider.gameObject;
                yataiPos = yatai.transform.localPosition;
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        _endPos = eventData.position;

        if (yatai != null)
        {
            Vector3 objToScreenPoint = Camera.main.WorldToScreenPoint(yatai.transform.position);
            // Uses the object's own screen depth so the converted point lands in the object's
            // plane; z is restored afterwards.
            Vector3 screenToWorldPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, objToScreenPoint.z);
            Vector3 secondScreenToWorldPoint = Camera.main.ScreenToWorldPoint(screenToWorldPoint);

            secondScreenToWorldPoint.z = yatai.transform.position.z;
            yatai.transform.position = secondScreenToWorldPoint;
        }
        else
        {
            // Vertical movements of 5 pixels or less are ignored. For example, a start y of 300
            // and an end y of 280 give 20 × 0.01 = 0.2, so dragging down moves the camera up.
            if (Mathf.Abs(_startPos.y - _endPos.y) > 5.0f)
            {
                float distanceY = (_startPos.y - _endPos.y) * UpDownSpeed;

                // Dividing by deltaTime sets a velocity that covers distanceY in one frame.
                targetCamera.GetComponent<Rigidbody2D>().velocity = new Vector2(0, distanceY / Time.deltaTime);

                // Resetting the start makes each step measure from the last applied position
                // rather than from the drag's origin.
                _startPos = _endPos;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (yatai != null)
        {
            Vector3 yataiPoint = yatai.transform.position;
            Vector3 max = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

            if (yataiPoint.x < max.x / 3)
            {
                gameManager.stageField.selectedStart = 0;
            }
            else if (yataiPoint.x < ((max.x / 3) * 2))
            {
                gameManager.stageField.selectedStart = 2;
            }
            else
            {
                gameManager.stageField.selectedStart = 4;
            }
            Debug.Log(yataiPos);
            // The object returns to the position recorded at drag start once the lane is chosen.
            yatai.transform.localPosition = yataiPos;
            yatai = null;
        }
        else
        {
            // A pointer that ends more than 5 pixels to the right moves one lane right; more than
            // 5 to the left moves one lane left. Because vertical scrolling resets _startPos, this
            // difference covers only the part of the drag since the last scroll step.
            if (_startPos.x - _endPos.x < -5)
            {
                gameManager.stageField.moveStartTile(1);
            }

            if (_startPos.x - _endPos.x > 5)
            {
                gameManager.stageField.moveStartTile(-1);
            }
        }
    }

    // Use this for initialization
	void Start () {
        gameManager = GameObject.Find("SceneManager").GetComponent<ActionGameManager>();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
