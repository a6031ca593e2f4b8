using UnityEngine;

public class ActionOpeningAnimation : MonoBehaviour {
    private System.Action callback;
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void StartAnimation(System.Action endCallBack)
    {
        callback = endCallBack;
    }

    public void EndAnimation()
    {
        // Throws if StartAnimation was not called first.
        callback();
    }
}
