/*
 * A stage selection card that shows a region name image, a difficulty pattern, a stage image and
 * an unopened overlay. The region and pattern sprites are loaded from Resources by path, and the
 * stage sprite is passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
    [SerializeField]
    private Image Pattern;
    [SerializeField]
    private Image Region;
    [SerializeField]
    private Image Stage;
    [SerializeField]
    private Image Unopen;

    public string stageID;

    [SerializeField]
    private BoxCollider2D collider;

    private string cardPattern = "Scenes/Action_Select/Image/CardPattern/";
    private string regionPath = "Scenes/Action_Select/Image/RegionName/";

    public void SetRegion(string id)
    {
        Sprite image = Resources.Load<Sprite>(regionPath + id);
        this.Region.sprite = image;
    }

    public void SetPattern(Difficulty diff, CardType type)
    {
        if (type != CardType.UNOPEN)
        {
            this.Unopen.gameObject.SetActive(false);
        }
        else
        {
            this.Unopen.gameObject.SetActive(true);
            // Unopened cards show the overlay and reuse the not-cleared pattern, so the path
            // becomes CardPattern/ plus the difficulty name plus _NOT_CLEAR.
            type = CardType.NOT_CLEAR;
        }
        this.Pattern.sprite = Resources.Load<Sprite>(cardPattern + diff.ToString() + "_" + type.ToString());
    }

    public void SetStage(Sprite sprite) { this.Stage.sprite = sprite; }

    public void SetStageID(string sID) { this.stageID = sID; }

    public void SetAlpha(float alpha)
    {
        // The Stage image is not touched and keeps its own alpha.
        this.Pattern.color = new Color(1f, 1f, 1f, alpha);
        this.Region.color = new Color(1f, 1f, 1f, alpha);
        this.Unopen.color = new Color(1f, 1f, 1f, alpha);
    }
    void Awake()
    {
        // The serialized reference is replaced with the BoxCollider2D on this object.
        this.collider = GetComponent<BoxCollider2D>();
        Vector3 size = collider.bounds.size;
        Debug.Log (size);
    }

}
