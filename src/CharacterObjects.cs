using UnityEngine;

public class CharacterObjects : MonoBehaviour {
    




	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Scale shrinks as z grows: z = 0 gives 0.45 and z = 2.4 gives about 0.258; near z = 5.625
        // it reaches zero and goes negative beyond.
        float newScale=(4.5f-transform.position.z*0.8f)*0.1f;
        transform.localScale = new Vector3(newScale, newScale, newScale);

	}

}
