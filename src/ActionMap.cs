/*
 * Draws the stage mini-map and the frame that shows the camera's place on it. Start caches the
 * Slider on waku and measures this RectTransform's height into mapFull. setWakuPosition receives
 * the camera's 0–1 fraction from ActionCamera each frame and writes it to the slider value.
 * addPoint parents marker objects under mask.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionMap : MonoBehaviour {
    // 地図全体（最大）の高さ。（枠が一番下にある状態の高さ）
    private float mapFull;
    private float wakuFull;

    public GameObject mask;

    public GameObject waku; 
    private Slider wakuSlider;
	// Use this for initialization
	void Start () {
        wakuSlider = waku.GetComponent<Slider>();

        Vector3[] fourCornersArray = new Vector3[4];
        GetComponent<RectTransform>().GetLocalCorners(fourCornersArray);
        // GetLocalCorners fills the corners as bottom-left, top-left, top-right, bottom-right, so
        // index 2 is top and index 0 is bottom.
        float yUpper = fourCornersArray[2].y; // 右上のidxを指定
        float yBottom = fourCornersArray[0].y; // 左下のidxを指定

        mapFull = yUpper - yBottom;
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void setWakuHeight(float per)
    {
    }

    /// <summary>
    /// 枠の座標を割合から設定する
    /// </summary>
    /// <param name="per">カメラから求めた座標割合</param>
    public void setWakuPosition(float per)
    {
        float distance = mapFull - wakuFull;
        float y = mapFull * per;

        // The slider value is what moves the frame.
        wakuSlider.value = per;
        Vector3 wakuPosition = waku.transform.localPosition;
        wakuPosition.y = y;
    }

    public void addPoint(GameObject point, float start){
        // Passing false keeps the point's local position and scale relative to mask.
        point.transform.SetParent(mask.transform, false);
    }



}
