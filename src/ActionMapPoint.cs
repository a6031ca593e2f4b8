using UnityEngine;
using UnityEngine.UI;

public class ActionMapPoint : MonoBehaviour {

    Slider wakuSlider;

    // Use this for initialization
    void Start () {
        this.wakuSlider = this.GetComponent<Slider>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Expects per in the slider's range; Start must have run first or wakuSlider is still null.
    /// </summary>
    public void OnMovePoint(float per) {
        this.wakuSlider.value = per;
    }
}
