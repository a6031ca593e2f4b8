/*
 * Animates one harvested bean sprite from wherever it already stands. HarvestMotion sets the
 * sprite for the bean kind its seed maps to, drifts the bean randomly, waits, then arcs it toward
 * the EndPosition object found in Start and destroys it. Only three kinds are handled here; any
 * other kind ends the coroutine without destroying the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BeanMotion : MonoBehaviour
{
    private const int moveLong = 40;
    private const float moveValue = 10000;
    public Sprite sprDaizu;
    public Sprite sprAzuki;
    public Sprite sprCoffee;

    private GameObject              endPointObject;

    private float deltaX;
    private float deltaY;
    private Vector2 BeanEndPoint    = new Vector2(0, 0);
    private Vector2 BeanStartPoint  = new Vector2(0, 0);

    private float m_nearFarmMin     = -0.3f;
    private float m_nearFarmMax     =  0.3f;

    private int m_takeFrameDrop     = 40;
    private float m_waitSeconds     = 0.2f;

    void Start()
    {
        endPointObject = GameObject.Find("Canvas/HarvestBeans/EndPosition");
    }

    // 豆収穫時の移動アニメーション（豆1個毎に呼び出される）
    public IEnumerator HarvestMotion(Beans_Define.SEED_KIND seedKind)
    {
        Beans_Define.BEAN_KIND beanKind = Beans_Define.seedToBean[ seedKind ];
        SpriteRenderer beanImage = transform.GetComponent<SpriteRenderer>();

        switch ( beanKind )
        {
            case Beans_Define.BEAN_KIND.DAIZU :
                // The field is assigned even when it is null, which clears the sprite.
                beanImage.sprite = sprDaizu;
                break;
            case Beans_Define.BEAN_KIND.AZUKI :
                beanImage.sprite = sprAzuki;
                break;
            case Beans_Define.BEAN_KIND.COFFEE :
                beanImage.sprite = sprCoffee;
                break;
            default :
                yield break;
        }

        // Up to 0.3 world units of drift per axis, applied in 40 equal steps.
        float deltaX = Random.Range( m_nearFarmMin , m_nearFarmMax ) / m_takeFrameDrop;
        float deltaY = Random.Range( m_nearFarmMin , m_nearFarmMax ) / m_takeFrameDrop;

        yield return 0;

        for ( int i = 0 ; i < m_takeFrameDrop ; i++ )
        {
            transform.position = new Vector3( transform.position.x + deltaX , transform.position.y + deltaY , transform.position.z );

            yield return 0;
        }

        yield return new WaitForSeconds( m_waitSeconds );

        BeanStartPoint  = new Vector2( transform.position.x , transform.position.y );
        BeanEndPoint    = new Vector2( endPointObject.transform.position.x , endPointObject.transform.position.y );

        float cameraChangePos = 0;
        Vector2 realPos         = BeanStartPoint;
        Vector2 preEndPos       = new Vector2( BeanEndPoint.x - BeanStartPoint.x , BeanEndPoint.y - BeanStartPoint.y );
        // Uses the same curve as the screen-space version. x takes 41 steps of a fortieth of the
        // gap. y steps start at the vertical gap over 400000 and grow by 500 times that each
        // frame, summing to about 1.025 of the gap.
        Vector2 deltaVelocity   = new Vector2( preEndPos.x / moveLong , preEndPos.y / ( moveLong * moveValue ) );
        float yMoveSpeed        = deltaVelocity.y;

        for ( int i = 0 ; i <= moveLong ; i++ )
        {
            // The gap between the current and last-read end point x is added each frame so the
            // flight shifts along with horizontal camera movement.
            cameraChangePos     = endPointObject.transform.position.x - BeanEndPoint.x;
            BeanEndPoint.x      = endPointObject.transform.position.x;
            transform.position  = new Vector3( transform.position.x + deltaVelocity.x + cameraChangePos , transform.position.y + yMoveSpeed , transform.position.z );
            yMoveSpeed          = yMoveSpeed + deltaVelocity.y * 500;

            yield return 0;
        }

        Destroy( gameObject , 0.1f );
    }
}
