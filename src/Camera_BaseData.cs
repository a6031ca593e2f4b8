/*
 * Holds CamController's touch state and cached scene references; only index 0 of each two-slot
 * array is used.
 */
using UnityEngine;

class Camera_BaseData {

    public GameObject farmManagerObj;//マネージャー格納用
    public FarmManager farmManagerCls;//マネージャークラス格納用
    public Camera mainCam;//カメラ格納用

    public int touchCount; //タッチしている指の数

    public bool isTouching;
    public bool isDragged;
    public TouchPhase[] touchPhase = new TouchPhase[2];
    public Vector2[] touchPos = new Vector2[2];//タッチ座標(指1つで二つ分)
    public Vector2[] lastTouchPos = new Vector2[2];//最後のタッチ位置
}
