/*
 * Arranges character objects evenly on a circle and lets the player spin the ring by dragging
 * horizontally. A drag rotates the parent about Y by the finger's world-space x delta. After
 * release the spin decays each frame until it is slow, and then a coroutine snaps the ring so a
 * character sits exactly at a slot. Each child is counter-rotated by the same angle so its sprite
 * keeps its facing. rotationSaver tracks the ring angle in [0, 360), and every frame
 * GetCharaNumber turns it into the selected index and pushes that to CharactersManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;

public class CharacterSlider : MonoBehaviour
{
	private bool isTouched;
    private bool corMoving;
    private bool isStop = true;

    private float rotateValue;
    private float inartiaVelocity;
    private float rotationSaver;

    /// <summary>
    /// Static, so the count set by setCharacters is shared by every instance and stays set after
    /// this object goes away.
    /// </summary>
    private static int characterNum = 1;
    private static int characterMax = 10;

    /// <summary>
    /// Touches only start a drag when their y position is between 30% and 60% of the screen height.
    /// </summary>
    private static float m_activePosMin = 0.3f;
    private static float m_activePosMax = 0.6f;

    private Vector3 originalPos;
    /// <summary>
    /// Sized by characterMax; RotateObjects walks all slots and skips empty ones.
    /// </summary>
    private Transform[] charaObjects = new Transform[characterMax];

	private Coroutine m_inartiaCor;

    private SceneCommon sceneCommon;

   

    void Start ()
    {
        sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
    }

    public GameObject[] setCharacters(List<SpiritBase> characters)
    {
		
        characterNum = characters.Count;
        // Slot spacing in radians. For example, 4 characters give π/2, placing them at 0°, 90°,
        // 180° and 270°.
        float angle = (2 * Mathf.PI) / characterNum;

        GameObject[] charObjects = new GameObject[characterNum];
		
        for (int i = 0; i < characterNum; i++)
        {
			
            string convertPrefabPath = "Scenes/Characters/CharaObjects";
            GameObject objectPrefab = Resources.Load<GameObject>(convertPrefabPath);

            GameObject newObject = Instantiate(objectPrefab) as GameObject;
            charaObjects [i] = newObject.transform;
            GameObject parent = this.gameObject.gameObject;
            charaObjects[i].localScale = new Vector3(3,3,3);
            charaObjects[i].parent = parent.transform;
            // Radius 0.45 on the XZ plane; index 0 sits at (0, 0, -0.45), and later indices go
            // around in order.
            charaObjects[i].localPosition = new Vector3(0.45f * (float)Math.Sin(angle * i), 0, -0.45f * (float)Math.Cos(angle * i));

            // スプライトを設定する
            Sprite convertSprite = SpiritDataMaster.GetSpiritImage(characters[i].seireiID);
			newObject.transform.FindChild("CharaSprite").GetComponent<SpriteRenderer>().sprite = convertSprite;
            charObjects[i] = charaObjects[i].gameObject;

        }
		
        return charObjects;
    }

    void Update ()
    {
        // Nothing to rotate or select until setCharacters has supplied at least one character.
        if(characterNum <= 0)
        {
            return;
        }

        if (!sceneCommon.GetSubWindowActiveFlag())
        {
            if (isTouched)
            {
                // When the finger lifts, the drag ends and this frame skips coasting, new touches
                // and the selection update.
                if (!touching())
                {
                    isTouched = false;
                    return;
                }
                UpdateScroll();
                ResetRotationSaver();
            }
            else if (Math.Abs(rotateValue) > 0.1f)
            {
                // Coasting: the speed decays by the frame's deltaTime fraction and is scaled down
                // by the number of characters.
                rotateValue *= (1.0f - Time.deltaTime);
                RotateObjects(rotateValue / ((characterNum * 0.5f)) * 80.0f * Time.deltaTime * 50.0f);
                ResetRotationSaver();
            }
            else
            {
                // Once coasting is slow, the snap coroutine starts once per release; corMoving
                // keeps it from restarting every frame, and isStop stays false until EndRotation.
                if (!corMoving && !isStop)
                {
                    corMoving = true;
                    if (rotateValue > 0)
                    {
                        m_inartiaCor = StartCoroutine(InartiaMoment(true));
                    }
                    else
                    {
                        m_inartiaCor = StartCoroutine(InartiaMoment(false));
                    }
                }
            }

            if (touchDown())
            {
                if (touchPos().y < UnityEngine.Screen.height * m_activePosMax)
                {
                    if (touchPos().y > UnityEngine.Screen.height * m_activePosMin)
                    {
                        isTouched = true;
                        isStop = false;
                        corMoving = false;
                        originalPos = touchPos();

                        // A new touch cancels any snap in progress.
                        if (m_inartiaCor != null) StopCoroutine(m_inartiaCor);
                    }
                }
            }

            GetCharaNumber();
        }
    }

    private void UpdateScroll()
    {
        // Screen positions are turned into world space so the spin follows the finger's world
        // distance; originalPos is then moved forward so each frame uses only that frame's delta.
        rotateValue = Camera.main.ScreenToWorldPoint(originalPos).x - Camera.main.ScreenToWorldPoint(touchPos()).x;

        originalPos = touchPos();

        RotateObjects(rotateValue / ((characterNum * 0.5f)) * 110.0f);

    }

    private IEnumerator InartiaMoment(bool isUp)
    {
        // Coasts while inartiaVelocity is above 0.5, losing 0.3 per frame, and stops early if a
        // touch begins.
        while (inartiaVelocity > 0.5f && !isTouched)
        {
            if (isUp)
            {
                RotateObjects(inartiaVelocity);
            }
            else
            {
                RotateObjects(-inartiaVelocity);
            }
            inartiaVelocity -= 0.3f;
            ResetRotationSaver();
            yield return 0;
        }

        // Finds the signed shortest turn to the nearest slot. For example, with 4 characters and
        // rotationSaver 100: 360-100=260 becomes 80 after the loop, and 80 is more than 45, so the
        // result is -10, turning back to 90.
        float interval = (360.0f / characterNum);

        float toAdjustItemRotation = 360.0f - rotationSaver;

        while (toAdjustItemRotation >= interval)
        {
            toAdjustItemRotation -= interval;
        }
        if (toAdjustItemRotation > interval / 2)
        {
            toAdjustItemRotation -= interval;
        }

        // The correction is spread evenly over 20 frames, so it finishes in the same number of
        // frames however far it has to go.
        float deltaAdjustRotation = toAdjustItemRotation / 20f;

        for (int i = 0; i < 20 && !isTouched; ++i)
        {
            RotateObjects(deltaAdjustRotation);
            yield return 0;
        }

        // EndRotation only resets the state if no touch interrupted the snap.
        ResetRotationSaver();

        EndRotation();
        Debug.Log("CharaNumber = " + GetCharaNumber());


        yield return 0;

    }

    private void EndRotation()
    {
        if (!isTouched)
        {
            m_inartiaCor = null;
            rotateValue = 0.0f;
            inartiaVelocity = 0.0f;
            isStop = true;
        }
    }

    private void ResetRotationSaver()
    {
        // A single add or subtract is enough because each rotation step is assumed to be under
        // 360°.
        if (rotationSaver >= 360.0f)
        {
            rotationSaver -= 360.0f;
        }
        else if (rotationSaver < 0.0f)
        {
            rotationSaver += 360.0f;
        }
    }

    public int GetCharaNumber()
    {
        int round_num = 0;
        for (int num = 0; num < characterNum; ++num)
        {
            // Picks the first slot whose upper half-interval bound is above the angle. With 4
            // characters the bounds are 45, 135, 225 and 315. An angle of 90 gives 1, and an angle
            // of 315 or more matches no bound, so the result stays 0.
            if (rotationSaver < num * 360 / characterNum + (360 / characterNum / 2))
            {
                round_num = num;
                break;
            }
        }
        if(round_num >= 0 && round_num < characterNum)
        {
            var tmpScene = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<CharactersManager>();

            // This runs every call, including the per-frame call in Update, so the manager's
            // selection always follows the ring.
            tmpScene.SetSelectCharaNum(round_num % characterNum);

            
        }
        


        return round_num;

    }

    private void RotateObjects(float rValue)
    {
        // The parent turns by +rValue and each child by -rValue, so the sprites keep their facing
        // while they move around the circle.
        this.transform.Rotate(new Vector3(0, rValue, 0));
        rotationSaver += rValue;

        // 画像回転
        for (int num = 0; num < characterMax; ++num)
        {
            if(charaObjects[num] != null)
            {
                charaObjects[num].Rotate(new Vector3(0, -rValue, 0));
            }
        }
    }

    private bool touchDown()
    {
        if (PopUpMenu.existPopUp())
        {
            return false;
        }
        // Only the first touch counts, and an open pop-up hides all touch input from the slider.
        if (touching() && UnityEngine.Input.touches[0].phase == TouchPhase.Began) return true;
        return false;
    }

    private bool touchUp()
    {
        if (PopUpMenu.existPopUp())
        {
            return false;
        }
        if (touching() && UnityEngine.Input.touches[0].phase == TouchPhase.Ended) return true;
        return false;
    }

    private bool touching()
    {
        if (PopUpMenu.existPopUp())
        {
            return false;
        }
        return Input.touchCount > 0;
    }

    private Vector3 touchPos()
    {
        return Input.touches[0].position;
    }
}
