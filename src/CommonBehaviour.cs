/*
 * Gives MonoBehaviour subclasses three ways to run a callback later. CallProcessForSeconds starts
 * an iTween tween that runs a float linearly from one value to another over a set time, handing
 * each step's value to the callback. CallWaitForSeconds and CallWaitForOneFrame start coroutines
 * on this component that invoke an Action after a delay or after one frame.
 */
using System;
using System.Collections;
using UnityEngine;

public class CommonBehaviour : MonoBehaviour
{
    /// <summary>
    /// Holds only the callback of the most recent CallProcessForSeconds call, and
    /// OnProcessForSeconds forwards every tween update to it.
    /// </summary>
    private Action<float> ProcessForSecondsAction;

    public void CallProcessForSeconds(float seconds, float from, float to, Action<float> act)
    {
        ProcessForSecondsAction = act; // コールバック用

        iTween.ValueTo(gameObject, iTween.Hash(
             "from", from,
             "to", to,
             "time", seconds,
             "islocal", true,
             "easeType", iTween.EaseType.linear,
             "onupdatetarget", gameObject, "onupdate", "OnProcessForSeconds"));
    }

    public void OnProcessForSeconds(float value)
    {
        ProcessForSecondsAction(value);
    }

    public void CallWaitForSeconds(float seconds, Action act)
    {
        StartCoroutine(DoCallWaitForSeconds(seconds, act));
    }

    private IEnumerator DoCallWaitForSeconds(float seconds, Action act)
    {
        Debug.Log("DoCallWaitForSeconds start " + seconds);
        yield return new WaitForSeconds(seconds);
        Debug.Log("DoCallWaitForSeconds act " + seconds);
        act();
        Debug.Log("DoCallWaitForSeconds end " + seconds);
    }

    public void CallWaitForOneFrame(Action act)
    {
        StartCoroutine(DoCallWaitForOneFrame(act));
    }

    private IEnumerator DoCallWaitForOneFrame(Action act)
    {
        // Yielding 0 makes Unity resume the coroutine on the next frame, so act runs one frame
        // after the call.
        yield return 0;
        act();
    }

}
