/*
 * Keeps the camera's vertical position inside the stage field and reports how far along the field
 * it is. Each frame, Update measures the visible world height and clamps the camera's y so the
 * view never leaves the field. It then converts that y to a 0–1 fraction and passes it to
 * ActionMap.setWakuPosition. GetMinYPos and GetMaxYPos compute the same clamp bounds for callers,
 * and MoveCamera sets y directly; the next Update re-clamps it.
 */
using UnityEngine;

public class ActionCamera : MonoBehaviour {

    public ActionMap map;
    public ActionGameField agf;


    // Use this for initialization
    void Start () {
		GameObject field = GameObject.Find ("field");
    }

    void Update () {
        Vector3 boundMax = agf.GetComponent<Renderer>().bounds.max;
        Vector3 boundMin = agf.GetComponent<Renderer>().bounds.min;

        // Screen point (0,0) is the bottom-left corner and (Screen.width, Screen.height) the
        // top-right, so cameraMin.y - cameraMax.y is the visible world height.
        Vector3 cameraMax = this.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0));
        Vector3 cameraMin = this.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));


        float cameraHalfHeight = (cameraMin.y - cameraMax.y) / 2;

        // 開始地点とゴール地点が画面中央となるように調整
        Vector3 myPos = transform.position;
        // With a field 20 tall and a view 10 tall, y is clamped to the range 5 to 15.
        myPos.y = Mathf.Clamp(myPos.y, 0 + cameraHalfHeight, agf.getFieldHeight() - cameraHalfHeight);
        transform.position = myPos;

        float wakuWidth = agf.getFieldHeight();
        float cameraHeight = cameraMin.y - cameraMax.y;
        float displayHeight = cameraHeight / wakuWidth;

        float fieldUpdateHeight = wakuWidth - cameraHalfHeight - (0 + cameraHalfHeight);
        // With those numbers, fieldUpdateHeight is 10, so y=5 gives 0, y=10 gives 0.5 and y=15
        // gives 1.
        float positionPer = (myPos.y - cameraHalfHeight) / fieldUpdateHeight;

        map.setWakuPosition(positionPer);
    }

    /// <summary>
    /// カメラ位置を変更するための座標（Y）取得
    /// </summary>
    /// <returns></returns>
    public float GetMaxYPos()
    {
        Vector3 cameraMax = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0));
        Vector3 cameraMin = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        float cameraMaxHeight = (cameraMin.y - cameraMax.y) / 2;

        return agf.getFieldHeight() - cameraMaxHeight;
    }

    public float GetMinYPos()
    {
        Vector3 cameraMax = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0));
        Vector3 cameraMin = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        float cameraMaxHeight = (cameraMin.y - cameraMax.y) / 2;

        return 0 + cameraMaxHeight;
    }

    public void MoveCamera(float yPos)
    {
        Vector3 myPos = transform.position;
        myPos.y = yPos;
        transform.position = myPos;
    }
}
