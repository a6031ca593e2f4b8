/*
 * Drives a plant's animation through the attached animation root component. ChangeAnimation with
 * -1 shrinks the object away and then deactivates it, and any other value plays the animation with
 * that number. If the component is missing, the object is deactivated instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bean_Action : BaseAnimation
{
    protected Script_SpriteStudio_Root m_sprStdRoot;

    void Start()
    {
        setName("PlantState");
    }

    void Update()
    {
    }

	override public void ChangeAnimation( int param )
	{
        // The object must be active for StartCoroutine below to work, and an earlier removal may
        // have deactivated it.
        gameObject.SetActive(true);
        m_sprStdRoot	= gameObject.GetComponent<Script_SpriteStudio_Root>();

        if( m_sprStdRoot == null )
        {
			Debug.Log ("null");
			gameObject.SetActive(false);

            return;
        }
        else
        {
            if (param == -1)
            {
                StartCoroutine(RemoveBeanWait());
            }
            else
            {
                gameObject.SetActive(true);
                m_sprStdRoot.AnimationPlay(param, 0, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
            }
        }
	}

    /// <summary>
    /// 収穫された豆の消去処理
    /// </summary>
    IEnumerator RemoveBeanWait()
    {
        float speed = 0.0008f;
        Vector3 defaultSize = transform.localScale;

        while (true)
        {
            // y shrinks 1.5 times faster than x, 0.0012 against 0.0008 per frame. From scale 1, y
            // runs out first after about 833 frames, and the object is deactivated before either
            // axis would go negative.
            if (transform.localScale.x - speed < 0 || transform.localScale.y - (speed * 1.5f) < 0)
            {
                gameObject.SetActive(false);
                yield break;
            }

            Vector3 vec = new Vector3(transform.localScale.x - speed, transform.localScale.y - (speed * 1.5f), transform.localScale.z);
            transform.localScale = vec;

            yield return null;
        }
    }
}
