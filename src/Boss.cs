/*
 * A boss sprite that stays transparent until Display is called, then pulses in size once per
 * Breathing call. Each pulse grows to the configured scale, shrinks back, and only then accepts
 * the next pulse.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{

    private bool moveFlag;

    private bool displayFlag;

    private float initialScaleX;
    private float initialScaleY;

    [SerializeField]
    private float scaleX;
    [SerializeField]
    private float scaleY;

    [SerializeField]
    private float scaleTime;

    void Awake()
    {
        //iscaleXを大きくするとうまく動かないっぽいので、初期化して、初期値入れておく
        this.initialScaleX = this.transform.localScale.x;
        this.initialScaleY = this.transform.localScale.y;
        // The serialized values are increments that become absolute targets here; for example,
        // initial 1 and scaleX 0.3 give 1.3.
        this.scaleX += this.initialScaleX;
        this.scaleY += this.initialScaleY;
         //　透明化 
        this.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0);
    }

    public void Breathing()
    {
        // Breathing does nothing before Display, and moveFlag blocks a new pulse while one is
        // running.
        if (this.displayFlag == true&&this.moveFlag == false)
        {
            this.moveFlag = true;
            iTween.ScaleTo(this.gameObject, iTween.Hash("x",this.scaleX,"y",this.scaleY, "time", this.scaleTime, "islocal", true, "easetype", "easeInSine"));

            // The second tween waits scaleTime, so it starts as the growth ends. Its completion
            // calls Stop to allow the next pulse.
            iTween.ScaleTo(this.gameObject, iTween.Hash("x", this.initialScaleX, "y", this.initialScaleY, "time", this.scaleTime, "delay", this.scaleTime, "islocal", true, "easetype", "easeInSine","oncompletetarget",this.gameObject,"oncomplete", "Stop"));
        }
    }

    void Stop()
    {
        this.moveFlag = false;
    }

    public void Display()
    {
         //　Bossちゃん登場 
        this.displayFlag = true;
        //　Bossちゃんを可視化 
        this.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }


}
