/*
 * Animates one harvested bean as a UI image in screen space. HarvestMotion converts the bean's
 * world position to screen coordinates and picks the sprite for the bean kind that its seed maps
 * to. It then drifts the bean a short random distance, pauses, arcs it toward the EndPosition
 * object found in Start, and destroys it. An unknown kind or a missing Image destroys the object
 * after 0.1 seconds instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BeanFly : MonoBehaviour
{
    private const int moveLong = 40;
    private const float moveValue = 10000;
    public Sprite sprDaizu;
    public Sprite sprAzuki;
    public Sprite sprCoffee;
    public Sprite sprBronze;
    public Sprite sprSilver;
    public Sprite sprGold;

    private GameObject endPositionObject;

    private float deltaX;
    private float deltaY;
    private Vector2 BeanEndPoint = new Vector2(0, 0);
    private Vector2 BeanStartPoint = new Vector2(0, 0);

    private float m_nearFarmMin = -30;
    private float m_nearFarmMax = 30;

    private int m_takeFrameDrop = 40;
    private float m_waitSeconds = 0.2f;

    void Start()
    {
        endPositionObject = GameObject.Find("Canvas/HarvestBeans/EndPosition");
    }

    // 豆収穫時の移動アニメーション（豆1個毎に呼び出される）
    public IEnumerator HarvestMotion(Beans_Define.SEED_KIND seedKind, Vector3 originalPos)
    {
        Beans_Define.BEAN_KIND beanKind = Beans_Define.seedToBean[seedKind];
        // UI elements are placed in screen pixels, so the world point is converted before anything
        // else happens.
        transform.position = Camera.main.WorldToScreenPoint(originalPos);

        Image beanImage = transform.GetComponent<Image>();

        if (beanImage == null)
        {
            Destroy(gameObject, 0.1f);
            yield break;
        }

        yield return 0;
        switch (beanKind)
        {
            case Beans_Define.BEAN_KIND.DAIZU:
                // A null sprite field leaves the image's current sprite in place instead of
                // clearing it.
                if (sprDaizu != null)
                {
                    beanImage.sprite = sprDaizu;
                }
                break;
            case Beans_Define.BEAN_KIND.AZUKI:
                if (sprAzuki != null)
                {
                    beanImage.sprite = sprAzuki;
                }
                break;
            case Beans_Define.BEAN_KIND.COFFEE:
                if (sprCoffee != null)
                {
                    beanImage.sprite = sprCoffee;
                }
                break;
            case Beans_Define.BEAN_KIND.BRONZE:
                if (sprBronze != null)
                {
                    beanImage.sprite = sprBronze;
                }
                break;
            case Beans_Define.BEAN_KIND.SILVER:
                if (sprSilver != null)
                {
                    beanImage.sprite = sprSilver;
                }
                break;
            case Beans_Define.BEAN_KIND.GOLD:
                if (sprGold != null)
                {
                    beanImage.sprite = sprGold;
                }
                break;
            default:
                Destroy(gameObject, 0.1f);
                yield break;
        }

        beanImage.color = new Color(255, 255, 255, 255);

        yield return 0;

        // Each axis gets a random total drift of -30 to 30 pixels, split into 40 equal per-frame
        // steps.
        float deltaX = Random.Range(m_nearFarmMin, m_nearFarmMax) / m_takeFrameDrop;
        float deltaY = Random.Range(m_nearFarmMin, m_nearFarmMax) / m_takeFrameDrop;

        yield return 0;

        for (int i = 0; i < m_takeFrameDrop; i++)
        {
            transform.position = new Vector3(transform.position.x + deltaX, transform.position.y + deltaY, transform.position.z);

            yield return 0;
        }

        yield return new WaitForSeconds(m_waitSeconds);

        BeanStartPoint  = new Vector2(transform.position.x, transform.position.y);
        // The target is read once here, so the arc does not follow the end object if it moves
        // during the flight.
        BeanEndPoint    = new Vector2(endPositionObject.transform.position.x, endPositionObject.transform.position.y);

        Vector2 realPos = BeanStartPoint;
        Vector2 preEndPos = new Vector2(BeanEndPoint.x - BeanStartPoint.x, BeanEndPoint.y - BeanStartPoint.y);
        Vector2 deltaVelocity = new Vector2(preEndPos.x / moveLong, preEndPos.y / (moveLong*moveValue));
        float yMoveSpeed = deltaVelocity.y;

        yield return 0;

        // The loop runs 41 frames, i from 0 to 40, so x ends 41/40 of the way across the gap. Let
        // d be the vertical gap divided by 400000. y starts with a step of d that grows by 500d
        // each frame (d, 501d, 1001d and so on), for a total of 410041d, about 1.025 of the gap.
        // Vertical motion therefore accelerates while horizontal motion stays even.
        for (int i = 0; i <= moveLong; i++)
        {
            transform.position  = new Vector3(transform.position.x + deltaVelocity.x, transform.position.y + yMoveSpeed, transform.position.z);
            yMoveSpeed          = yMoveSpeed + deltaVelocity.y * 500;

            yield return 0;
        }

        Destroy(gameObject, 0.1f);
    }
}
