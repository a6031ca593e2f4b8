/*
 * Builds the stage grid of ActionMapTile objects and the three-part background, and tracks the
 * selected start column. makeTiles must run first: it fills loadTiles, widthTile, heightTile and
 * tileSize, and loads the region's sprites. makeField then scales and stacks the bottom, middle
 * and top backgrounds, sizes the camera, and places and draws every tile. getFieldHeight reads
 * fieldSprite, which only makeField sets. selectedStart holds a column index of 0, 2 or 4;
 * moveStartTile changes it, and the input scripts can also write it directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionGameField : MonoBehaviour {

    public int selectedStart;

    public int widthTile;
    public int heightTile;

    /// <summary>
    /// Heights of the bottom and top background strips, in tiles; the tile grid's first row sits at
    /// y = bottomSpace.
    /// </summary>
    private int bottomSpace = 4;
    private int topSpace = 4;

    private int tileSize;

    public ActionMapTile[,] loadTiles;
    private GameObject fieldSprite;
    private SpriteRenderer fieldSpriteRenderer;
    public GameObject fieldBottom;
    public GameObject fieldTop;
    private Sprite BackMiddleSprite;
    private Sprite BackBottomSprite;
    private Sprite BackTopSprite;
    private string StageId;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// ステージに関する情報初期化
	/// </summary>
	public void makeTiles(string selectStageId, int loadNum, int size)
    {
        StageId = selectStageId;
		ActionStageData actionStageData = ActionDataMaster.data.stageList[selectStageId];
        // Lane columns are interleaved with gap columns. For loadNum 3, there are 5 columns: 0, 2
        // and 4 are lanes and 1 and 3 are gaps, so widthTile is 7.
        int loadNumWithNoLoad = loadNum + (loadNum - 1); // 読み込めないマスも考慮した数に変更
        widthTile = loadNumWithNoLoad + 2; // 横マスはタイルの数 + 両端用で2マス
        heightTile = actionStageData.stageInfo.length;

        // Indexed [row, column], with row 0 at the bottom.
        loadTiles = new ActionMapTile[actionStageData.stageInfo.length, loadNumWithNoLoad];

        // Row indexes still free for a sideways link; a row is removed once it gets one.
        List<int> listPlace = new List<int>();

        for (int i = 0; i < actionStageData.stageInfo.length; i++)
        {
            listPlace.Add(i);
            for (int j = 0; j < loadNumWithNoLoad; j++)
            {
                GameObject go_res = Resources.Load<GameObject>("Scenes/Action/TileSprite");
                GameObject go = (GameObject)Instantiate(go_res, new Vector3(0, 0, 0), Quaternion.identity);
                loadTiles[i, j] = go.GetComponent<ActionMapTile>();
                // Only even columns start as passable lanes.
                loadTiles[i, j].loadFlg = j % 2 == 0;
            }
        }
        // Runs stageInfo.side times. Each pass opens one gap tile, linking two neighbouring lanes
        // in a random row.
        for (int i = 0; i < actionStageData.stageInfo.side; i++)
        {
            // Random.Range with ints excludes the maximum, so randomIndex + 1 falls in [1,
            // Count-2]. This means the first and last remaining rows are never chosen.
            int randomIndex = Random.Range(0, listPlace.Count - 2);
            int randomRow = Random.Range(0, loadNum - 1);
            // This maps n to 2n+1, so the result is always an odd gap column. For loadNum 3,
            // randomRow is 0 or 1, giving column 1 or 3.
            randomRow += randomRow + 1;
            loadTiles[listPlace[randomIndex + 1], randomRow].loadFlg = true;
            // Removing the row stops a second link from landing in the same row.
            listPlace.RemoveAt(randomIndex + 1);
        }

        tileSize = size;

        string regionId = ActionDataMaster.getRegionId(selectStageId);
        BackTopSprite = Resources.Load<Sprite>("Scenes/Action/Texture/Field/" + regionId + "/back_top");
        BackMiddleSprite = Resources.Load<Sprite>("Scenes/Action/Texture/Field/" + regionId + "/back_middle");
        BackBottomSprite = Resources.Load<Sprite>("Scenes/Action/Texture/Field/" + regionId + "/back_bottom");
    }

    /// <summary>
    /// Scale is the target size divided by the renderer's current world bounds. For example, bounds
    /// of 2×1 and a target of 7×10 give a localScale of 3.5×10.
    /// </summary>
    private void zoomObject(GameObject target, float x, float y){
        SpriteRenderer spr = target.GetComponent<SpriteRenderer>();

		Vector2 size = getSize (target);
        float newx = x / (size.x); //scaling of the x axis
        float newy = y / (size.y); //scaling of the y axis
        target.transform.localScale = new Vector3(newx, newy, 1);
    }

    private Vector2 getSize(GameObject target)
    {
		Vector2 ans;

		ans = new Vector2 ();
        SpriteRenderer spr = target.GetComponent<SpriteRenderer>();
        ans.x = spr.bounds.size.x;
        ans.y = spr.bounds.size.y;

        return ans;
    }

	/// <summary>
	/// 左下の座標を設定する
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	void setLeftBottom(GameObject target, float x, float y){
        // Sets localPosition as given. Callers pass half the sprite size plus an offset.
        target.transform.localPosition = new Vector3(x,y);
    }

    /// <summary>
    /// フィールドの総高さを取得する
    /// </summary>
    /// <returns></returns>
    public float getFieldHeight()
    {
        // Requires makeField to have run first, because fieldSprite is null until then.
        return topSpace + getSize(fieldSprite).y + bottomSpace;
    }

    /// <summary>
    /// ステージに対応する背景画像とタイル画像の初期化
    /// </summary>
    public void makeField(string selectStageId, GameObject field)
    {
        fieldSprite = field;
        fieldSpriteRenderer = field.GetComponent<SpriteRenderer>(); 
        fieldSpriteRenderer.sprite = BackMiddleSprite;
        // The middle background spans heightTile - 1 rows of tiles.
        zoomObject(field, widthTile * tileSize, (heightTile - 1) * tileSize);

        SpriteRenderer fieldBottomSpr = fieldBottom.GetComponent<SpriteRenderer>();
        fieldBottomSpr.sprite = BackBottomSprite;
        zoomObject(fieldBottom, widthTile * tileSize, bottomSpace * tileSize);

        SpriteRenderer fieldTopSpr = fieldTop.GetComponent<SpriteRenderer>();
        fieldTopSpr.sprite = BackTopSprite;
        zoomObject(fieldTop, widthTile * tileSize, topSpace * tileSize);

        Camera cm = GameObject.Find("Main Camera").GetComponent<Camera>();

        // Must follow the zoomObject call on field, because setCamera reads the middle sprite's
        // scaled bounds.
        setCamera(cm);

		Vector2 fieldSpriteSize = getSize (field);
		Vector2 fieldBottomSize = getSize (fieldBottom);
		Vector2 fieldTopSize = getSize (fieldTop);
		// Stacks the strips upward from y=0: bottom, then middle above it, then top above both,
		// all with their left edge at x=0.
		setLeftBottom (fieldBottom, fieldBottomSize.x / 2, fieldBottomSize.y / 2);
		setLeftBottom (field, fieldSpriteSize.x / 2, fieldSpriteSize.y / 2 + fieldBottomSize.y);
		setLeftBottom (fieldTop, fieldTopSize.x / 2, fieldTopSize.y / 2 + fieldBottomSize.y + fieldSpriteSize.y);

        Vector3[] fourCornersArray = new Vector3[4];
        GameObject.Find("FooterMenu").GetComponent<RectTransform>().GetLocalCorners(fourCornersArray);

        Vector3 bottomLeft = cm.ScreenToWorldPoint(fourCornersArray[2]);
        Vector3 bottomRight = cm.ScreenToWorldPoint(fourCornersArray[0]);

        for (int i = 0; i < loadTiles.GetLength(0); i++)
        {
            for (int j = 0; j < loadTiles.GetLength(1); j++)
            {
                // x = j + 1.5 skips the one border column and centres the tile, so column 0 sits
                // at x=1.5. The y value puts row 0 just above the bottom strip.
                loadTiles[i, j].setPosition(new Vector3(j + 1.5f, i + bottomSpace, -1));
                loadTiles[i, j].setIndex(i, j);
                // Passes the whole grid along with this tile's index, which setIndex stored just
                // before.
                loadTiles[i, j].drawSprite(selectStageId, tileSize, loadTiles);
            }
        }
    }

    /// <summary>
    /// orthographicSize is half the visible height. Setting it to width × (height/width) / 2 makes
    /// the visible width equal the field width. Placing the camera at (width/2, orthosize) puts the
    /// view's bottom-left corner at the origin. For example, width 7 at a 16:9 portrait ratio gives
    /// a size of about 6.22.
    /// </summary>
    public void setCamera(Camera camera){
        float screenRatio = (float)Screen.height / (float)Screen.width;

        float wakuWidth = fieldSpriteRenderer.bounds.size.x;
        float wakuHeight = fieldSpriteRenderer.bounds.size.y;

        float orthosize = wakuWidth * screenRatio / 2;

        camera.orthographicSize = orthosize;

        camera.transform.localPosition = new Vector3(wakuWidth / 2, orthosize, camera.transform.localPosition.z);
    }

    /// <summary>
    /// スワイプに応じての開始タイル移動
    /// </summary>
    /// <param name="move">スワイプによる移動量</param>
    public void moveStartTile(int move)
    {
        // Each swipe step moves two columns, from lane to lane, and wraps around. From 4 with +1,
        // next is 6, which becomes 0. From 0 with -1, next is -2, which becomes 4.
        int next = selectedStart + move * 2;
        if (next > 4)
        {
            next = 0;
        }

        if (next < 0)
        {
            next = 4;
        }

        selectedStart = next;
    }
}
