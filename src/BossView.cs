/*
 * Pulses an object's scale while it is active: it grows to the serialized target scale over time,
 * then shrinks back to its Start scale after the same delay. The completion callback Stop clears
 * the flag, so the next Update starts another pulse.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossView : MonoBehaviour {

    //cardscaleを適用させる子ども
    [SerializeField]
    private List<GameObject> boss;

    //目標適正スケール
    private float initX;
    private float initY;

    //目標最大スケール
    [SerializeField]
    private float scaleX;
    [SerializeField]
    private float scaleY;

    [SerializeField]
    private float time;

    private string regionID;

    private bool flag;

	void Start () {

        initX = transform.localScale.x;
        initY = transform.localScale.y;
		
	}
	
	void Update () {

        if (gameObject.activeInHierarchy && !flag) {

            flag = true;

            iTween.ScaleTo(gameObject, iTween.Hash("x", scaleX, "y", scaleY, "time", time, "islocal", true, "easetype", "easeInSine"));
            iTween.ScaleTo(gameObject, iTween.Hash("x", initX, "y", initY, "time", time, "delay", time, "islocal", true, "easetype", "easeInSine", "oncompletetarget", gameObject, "oncomplete", "Stop"));
        }
	}

    private void Stop() {

        flag = false;
    }

    //リージョン設定
    public void SetRegionID(string reg) {

        regionID = reg;
    }

    //リージョンが選択されたとき呼ばれる
    public void SetIsActive(GameObject selectRegion) {

        // Hides every boss view except the one whose object was passed in; the selected one keeps
        // its current active state.
        if (selectRegion != gameObject) {

            gameObject.SetActive(false);
        }
    }
}
