/*
 * Animates one harvested bean as a world-space sprite. HarvestMotion places it at the given
 * position, shrinks it to 0.7 scale and swaps in the sprite for its bean kind. It then drifts the
 * bean slightly at random and homes it toward the EndPosition object found in Start, re-reading
 * the target every frame so the bean follows it if it moves. When the bean's centre overlaps a
 * collider named EndPosition, the bean shrinks away, plays the flying-bean sound through the
 * scene's SceneCommon and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BeanFly2 : MonoBehaviour
{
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

    private float m_nearFarmMin = -0.1f;
    private float m_nearFarmMax = 0.1f;

    private int m_takeFrameDrop = 40;

    private float beanSize = 0.7f;
    private float speed = 0.1f;
    private float m_waitSeconds = 0.2f;

    void Start()
    {
        endPositionObject = GameObject.Find("SceneObjects/Hut/EndPosition");
    }

    // 豆収穫時の移動アニメーション（豆1個毎に呼び出される）
    public IEnumerator HarvestMotion(Beans_Define.SEED_KIND seedKind, Vector3 originalPos)
    {
        Beans_Define.BEAN_KIND beanKind = Beans_Define.seedToBean[seedKind];
        transform.position = originalPos;
        // Multiplies the current scale, so x at 1 becomes 0.7. The arrival shrink below removes
        // 0.1 per frame for seven frames, which takes 0.7 to roughly zero.
        transform.localScale = new Vector3(transform.localScale.x * beanSize, transform.localScale.y * beanSize, transform.localScale.z);
        Sprite beanSprite = gameObject.GetComponent<SpriteRenderer>().sprite;

        yield return 0;
        switch (beanKind)
        {
            case Beans_Define.BEAN_KIND.DAIZU:
                if (sprDaizu != null)
                {
                    this.GetComponent<SpriteRenderer>().sprite = sprDaizu;
                }
                break;
            case Beans_Define.BEAN_KIND.AZUKI:
                if (sprAzuki != null)
                {
                    this.GetComponent<SpriteRenderer>().sprite = sprAzuki;
                }
                break;
            case Beans_Define.BEAN_KIND.COFFEE:
                if (sprCoffee != null)
                {
                    this.GetComponent<SpriteRenderer>().sprite = sprCoffee;
                }
                break;
            case Beans_Define.BEAN_KIND.BRONZE:
                if (sprBronze != null)
                {
                    this.GetComponent<SpriteRenderer>().sprite = sprBronze;
                }
                break;
            case Beans_Define.BEAN_KIND.SILVER:
                if (sprSilver != null)
                {
                    this.GetComponent<SpriteRenderer>().sprite = sprSilver;
                }
                break;
            case Beans_Define.BEAN_KIND.GOLD:
                if (sprGold != null)
                {
                    this.GetComponent<SpriteRenderer>().sprite = sprGold;
                }
                break;
            default:
                Destroy(gameObject, 0.1f);
                yield break;
        }

        yield return 0;

        // Random total drift of up to 0.1 world units per axis, spread over 40 frames.
        float deltaX = Random.Range(m_nearFarmMin, m_nearFarmMax) / m_takeFrameDrop;
        float deltaY = Random.Range(m_nearFarmMin, m_nearFarmMax) / m_takeFrameDrop;

        yield return 0;

        for (int i = 0; i < m_takeFrameDrop; i++)
        {
            transform.position = new Vector3(transform.position.x + deltaX, transform.position.y + deltaY, transform.position.z);

            yield return 0;
        }

        yield return new WaitForSeconds(m_waitSeconds);

        BeanEndPoint = new Vector2(endPositionObject.transform.position.x, endPositionObject.transform.position.y);

        yield return 0;

        // 目的地にたどり着くまで進む
        while (true)
        {
            BeanEndPoint = new Vector2(endPositionObject.transform.position.x, endPositionObject.transform.position.y);
            // Atan2 of the remaining offset gives the heading, and cos and sin turn it into a
            // fixed 0.1-unit step per frame, so the flight takes longer the farther away the
            // target is.
            float rad = Mathf.Atan2(BeanEndPoint.y - transform.position.y, BeanEndPoint.x - transform.position.x);

            Vector2 pos = transform.position;
            pos.x += Mathf.Cos(rad) * speed;
            pos.y += Mathf.Sin(rad) * speed;
            transform.position = pos;

            // Only colliders under the bean's centre point are found, not ones touching the edges
            // of its sprite.
            Collider2D[] col = Physics2D.OverlapPointAll(new Vector2(transform.position.x, transform.position.y));
            foreach (var endCol in col)
            {
                if (endCol.gameObject.name == "EndPosition")
                {
                    // beanSize * 10 is 7, so i runs from 0 to 6 and each of those seven frames
                    // takes 0.1 off x and y.
                    for (int i = 0; i < beanSize * 10; i++)
                    {
                        Vector3 beanLocalScale = new Vector3(gameObject.transform.localScale.x - 0.1f, gameObject.transform.localScale.y - 0.1f, gameObject.transform.localScale.z);
                        gameObject.transform.localScale = beanLocalScale;

                        yield return null;
                    }

                    SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
                    sceneCommon.PlaySE("se_farm_flying_bean");

                    Destroy(gameObject);
                    yield break;
                }
            }

            yield return null;
        }


    }
}
