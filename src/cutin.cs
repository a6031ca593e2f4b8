/*
 * Plays a stage-name cut-in. Start fades the CanvasGroup from alpha 0 to 1 over 1 s using
 * iTween.ValueTo, which calls SetValue on each update and FadeOut when done. FadeOut then runs the
 * same fade from 1 back to 0. setStageName sets the displayed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class cutin : MonoBehaviour {

    public GameObject stageName;

	// Use this for initialization
	void Start () {
        FadeIn();
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void setStageName(string name)
    {
        stageName.GetComponent<Text>().text = name;
    }

    // アルファの変化アニメ
    private void FadeIn()
    {
        // アルファ値が0→1に変化する、のを1秒でやる
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 1.0f, "onupdate", "SetValue", "onupdatetarget", gameObject, "oncomplete","FadeOut"));
    }

    // アルファの変化アニメ
    private void FadeOut()
    {
        // アルファ値が1→0に変化する、のを1秒でやる
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 1.0f, "onupdate", "SetValue"));
    }

    private void SetValue(float alpha)
    {
        // Setting alpha on the CanvasGroup fades every child under it together.
        gameObject.GetComponent<CanvasGroup>().alpha = alpha;
    }
}
