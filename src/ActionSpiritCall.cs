/*
 * Plays a spirit skill cut-in. SetSpirit fills in the image and skill name. StartEffect shows the
 * object, plays the animation and particles, and stores a callback. EndEffect hides the object and
 * invokes that callback, so StartEffect must come first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionSpiritCall : MonoBehaviour {

    public Image spiritImage;
    public Text spiritSkillName;
    public Animation anime;

    public ParticleSystem particle;

    private System.Action endCallback;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetSpirit(SpiritBase spiritInfo)
    {
        spiritImage.sprite = SpiritDataMaster.GetSpiritImage(spiritInfo.seireiID);
        spiritSkillName.text = spiritInfo.skillName;
    }

    public void StartEffect(System.Action callback)
    {
        gameObject.SetActive(true);
        anime.Play();
        particle.Play();
        endCallback = callback;
    }

    public void EndEffect()
    {
        gameObject.SetActive(false);
        endCallback();
    }
}
