/*
 * Bobs the object up and down without end. A coroutine started in Start moves it 0.05 units per
 * frame and reverses direction once it drifts more than 3 units above or below its starting
 * height.
 */
using UnityEngine;
using System.Collections;

public class InstantAnimation : MonoBehaviour
{
    private Coroutine cor;
    private bool keepCor = true;

	private void Start(){
		Starter ();
	}

	private void Starter(){
		cor = StartCoroutine(KeepMoving());
	}

    private IEnumerator KeepMoving()
    {
        Vector3 initPos = new Vector3();
        Vector3 newPos = new Vector3();
        float minPos = -3;
        float maxPos = 3;
        float upDownValue = 0.05f;

        initPos = this.gameObject.transform.position;
        newPos = initPos;

        while (keepCor)
        {
            // The step is per frame, not per second, so the speed follows the frame rate. The
            // bound is checked after the move, so y passes the limit by one step before it turns.
            newPos.y += upDownValue;
            this.gameObject.transform.position = newPos;

            if(newPos.y - initPos.y > maxPos || newPos.y - initPos.y < minPos)
            {
                upDownValue *= -1;
            }
            yield return null;
        }
    }
    ~InstantAnimation()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
        }
        keepCor = false;
    }
}
