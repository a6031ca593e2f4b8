/*
 * Turns drags inside this area into rotation of the axis object through NewFun.AxisRotate, with
 * inertia after a fast release. Enter and Exit gate whether a touch began here may start or
 * continue a drag. While the touch moves, the rotation is the change in the touch's angle around
 * the axis since the previous frame. On release, a fast enough last-frame angular speed sets
 * autoFlag, and with no touch active the angle decays by resistance each frame until it falls
 * below autoStopThreshold.
 */
using UnityEngine;

public class Swipe : MonoBehaviour {

    bool dragFlag = false;

    [SerializeField]
    GameObject axisGameObject;
    Transform axisTransform;

    NewFun axisScript;

    float angle;

    /// <summary>
    /// Touch offset from the axis in world space; Vector3.zero marks that no previous position is
    /// recorded.
    /// </summary>
    Vector3 beforePos = Vector3.zero;

    bool autoFlag = false;

    //フリック時の発動閾値。
    [SerializeField]
    float autoThreshold;

    [SerializeField]
    float resistance;

    [SerializeField]
    float autoStopThreshold;

    /// <summary>
    /// Viewport Y where the swipe began; -1 marks that no swipe is being tracked.
    /// </summary>
    float startSwipeY = -1;
    float swipeAreaHeight;

    [SerializeField]
    float HeightPercentage;

    void Start()
    {
        axisTransform = axisGameObject.transform;
        axisScript = axisGameObject.GetComponent<NewFun>();


        RectTransform rt = GetComponent<RectTransform>();
        // Height of this rect's anchor span times HeightPercentage.
        swipeAreaHeight = ((rt.anchorMax.y - rt.anchorMin.y) * HeightPercentage);
    }

    public void Enter()
    {
        dragFlag = true;
    }

    public void Exit()
    {
        dragFlag = false;
    }


    // Update is called once per frame
    void Update () {

        GodPhase phase = GodTouch.GetPhase();
        Vector3 position = GodTouch.GetPosition();

        switch (phase)
        {
            case GodPhase.Began:
                if (!dragFlag)
                {
                    return;
                }
                beforePos = Camera.main.ScreenToWorldPoint(position) - axisTransform.position;

                //マウスのクリックされた時のscreenPositionを格納
                startSwipeY = Camera.main.ScreenToViewportPoint(position).y;

                break;
            case GodPhase.Moved:

                if (!dragFlag)
                {
                    return;
                }

                //前回のポジションを記録
                
                if (beforePos == Vector3.zero)
                {
                    beforePos = Camera.main.ScreenToWorldPoint(position) - axisTransform.position;
                }

                //現在の座標-軸の座標＝度を出す。
                Vector3 newPos = Camera.main.ScreenToWorldPoint(position) - axisTransform.position;

                // Signed change in degrees from the previous angle to the current one; if the
                // previous was 30° and the current is 40°, DeltaAngle gives -10 and the rotation
                // applied is +10 around Z, so the axis follows the finger.
                angle = Mathf.DeltaAngle(Mathf.Atan2(newPos.y, newPos.x) * Mathf.Rad2Deg, Mathf.Atan2(beforePos.y, beforePos.x) * Mathf.Rad2Deg);
                axisScript.AxisRotate(new Vector3(0, 0, -angle));

                beforePos = newPos;
                break;
            case GodPhase.Ended:
                float angleSpeed = angle / Time.deltaTime;
                // Speed is taken from the last frame only: an angle of 2° over 0.016 s is 125°/s,
                // which must exceed autoThreshold.
                if (Mathf.Abs(angle / Time.deltaTime) > autoThreshold)
                {
                    autoFlag = true;
                }

                beforePos = Vector3.zero;

                if(startSwipeY == -1)
                {
                    return;
                }

                float nowSwipeY = Camera.main.ScreenToViewportPoint(position).y;

                float swipeDist = nowSwipeY - startSwipeY;

                startSwipeY = -1;
                break;

            case GodPhase.None:
                //オートフラグがたっていたら、動かせてやる
                if (autoFlag)
                {
                    // Decays geometrically: with resistance 0.9 an angle of 5 becomes 4.5, then
                    // 4.05, and so on, until it is within autoStopThreshold.
                    angle *= resistance;
                    axisScript.AxisRotate(new Vector3(0, 0, -angle));
                    if (Mathf.Abs(angle) <= autoStopThreshold)
                    {
                        angle = 0;
                        autoFlag = false;
                    }
                }
                break;
        }
    }
}
