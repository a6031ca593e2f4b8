/*
 * Represents one cell of a grid course map in which some cells are road; the grid passed around is
 * indexed [row, column], with row 0 at the bottom. setPosition places a tile and caches its
 * SpriteRenderer. drawSprite then picks a road sprite from the tile's row and its left and right
 * road neighbours, and resizes it to tileSize. loadPickup is called on a tile of a vertical
 * stretch: it resets every tile's colour, walks the road up and down from that tile through nextUp
 * and nextDown, and tints the tiles it reaches. It then hands the column of the lowest reached
 * tile to the game manager as the start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionMapTile : MonoBehaviour
{

    	/// <summary>
    	/// Set by drawSprite to "load", "load_side", "load_right" or "load_left"; getPosition and
    	/// loadPickup branch on the value "load".
    	/// </summary>
    	public string loadType = string.Empty;

    	/// <summary>
    	/// Cached only in setPosition, so setPosition must run before drawSprite, loadPickup, the
    	/// path walks or Hide.
    	/// </summary>
    	private SpriteRenderer spRenderer;
    
    	/// <summary>
    	/// True for road cells. drawSprite, the neighbour searches and the colour reset all read
    	/// it, so every tile's flag must be set before any tile is drawn.
    	/// </summary>
    	public bool loadFlg;
    	public ActionMapTile[] nextTiles;
    	/// <summary>
    	/// Row index, 0 at the bottom; nextUp moves to y+1 and nextDown to y-1.
    	/// </summary>
    	public int y;
    	/// <summary>
    	/// Column index into the second dimension of the grid.
    	/// </summary>
    	public int x;

    	private ActionGameManager gameManager;

        

        // Use this for initialization
        void Start () {
                // The manager is looked up by scene path; loadPickup still checks gameManager for
                // null before using it.
                GameObject found = GameObject.Find("SceneObjects/Managers/SceneManager");
                this.gameManager = found.GetComponent<ActionGameManager>();

        }
    
    	// Update is called once per frame
    	void Update(){
        }
    
    //配置のセット（移動様）
    public void setIndex(int height, int width){
            y = height;
            x = width;
        }
    
    	// 配置のセット (設置様) 
    	public void setPosition(Vector3 vec3){
            GameObject parentObj = GameObject.Find("field");
            // Passing false keeps local values relative to the new parent; the world position is
            // then set explicitly below.
            this.transform.SetParent(parentObj.transform, false);
            this.spRenderer = this.gameObject.GetComponent<SpriteRenderer>();
            this.gameObject.transform.position = vec3;
        }
    
    //位置情報を返す
    public Vector3 getPosition(){
        // Tiles with a left or right road neighbour are returned 0.2 units higher than plain
        // vertical road tiles.
        if (this.loadType == "load") {
                return this.gameObject.transform.position;
            }else{
                Vector3 vec3 = this.gameObject.transform.position;
                vec3.y = vec3.y + 0.2f;//道はすこし底上げする
                return vec3;
            }
        }

        //一つ目は今から配置するタイルのスプライトをロードマップに当てはめた数でセット
    	public void drawSprite(string selectStageId, int tileSize, ActionMapTile[,] loadTiles){
    		// Non-road tiles keep their sprite, scale and lack of collider.
    		if (this.loadFlg) {
	    		bool rightFlg = false;
	    		bool leftFlg = false;
	
	    		float scale = 1f;
				string regionId = ActionDataMaster.getRegionId(selectStageId);

                this.spRenderer.sprite = Resources.Load<Sprite>("Scenes/Action/Texture/Field/" + regionId + "/load");//真ん中の側面側面道端
                if (this.y == 0){
                this.spRenderer.sprite = Resources.Load<Sprite>("Scenes/Action/Texture/Field/" + regionId + "/load_bottom");//一番したの道端
                }

                // This check runs after the bottom one, so on a map with a single row the top
                // sprite wins.
                if(this.y == loadTiles.GetLength(0)-1){
                    this.spRenderer.sprite = Resources.Load<Sprite>("Scenes/Action/Texture/Field/" + regionId + "/load_top");//一番うえの道端
                }
                // Top and bottom sprites still count as type "load"; only a horizontal road
                // neighbour, checked below, changes the type.
                this.loadType = "load";//通常
	    		
	    		if (this.x > 0) {
	    			leftFlg = loadTiles[y, x-1].loadFlg;
	    		}
	    		if (this.x < loadTiles.GetLength(1) - 1) {
	    			rightFlg = loadTiles[y, x+1].loadFlg;
	    		}
	    		// Road on both sides selects the side piece, and road on one side selects the
	    		// right or left piece; either way this replaces any top or bottom sprite chosen
	    		// above.
	    		if (rightFlg == true && leftFlg == true) {
					this.spRenderer.sprite = Resources.Load<Sprite>("Scenes/Action/Texture/Field/" + regionId + "/load_side");//もう一つスプライトを設定し直して、状態を設定する。
					this.loadType = "load_side";
                    scale = 1f;
				}else if(rightFlg == true){
					this.spRenderer.sprite = Resources.Load<Sprite>("Scenes/Action/Texture/Field/" + regionId + "/load_right");
					this.loadType = "load_right";
				}else if(leftFlg == true){
					this.spRenderer.sprite = Resources.Load<Sprite>("Scenes/Action/Texture/Field/" + regionId + "/load_left");
					this.loadType = "load_left";
				}
	    		
	    		// Dividing by the current localScale recovers the sprite's unscaled size, so the
	    		// result does not depend on any scale already applied.
	    		float sizeX = this.spRenderer.bounds.size.x / this.transform.localScale.x;					//xの大きさ
	    		float sizeY = this.spRenderer.bounds.size.y / this.transform.localScale.y;					//yの大きさ
	    		// Dividing by the sprite's unscaled bounds makes the tile tileSize world units
	    		// wide, e.g. bounds 2.5 and tileSize 2 gives scale 0.8.
	    		float normalizeX = scale / sizeX;						//size = 1に正規化
	    		float normalizeY = scale / sizeY;						//size = 1に正規化
	    		this.transform.localScale = new Vector3(normalizeX * tileSize, normalizeY * tileSize, 1f);				//指定サイズをかける。
	    		// Only road tiles get this trigger collider, added after the resize.
	    		this.gameObject.AddComponent<BoxCollider2D>();
	    		this.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
    		}//end if
    	}
    	
    	// 次に配置された道タイルを探索するメソッド
    	public NextTileInfo nextUp(ActionMapTile[,] loadTiles, ActionMapTile beforeTile){
    		// Neighbours are tried in the order left, right, up, skipping the tile just come from.
    		// The first road tile wins, so a horizontal turn is preferred over continuing up; null
    		// means the road ends here.
    		if (this.x > 0) {
    			ActionMapTile leftTile = loadTiles[y, x-1];
    			if (leftTile != beforeTile) {
    				if (leftTile.loadFlg == true) {
    					return new NextTileInfo(leftTile, "left");
    				}
    			}
    		}
    		if (this.x < loadTiles.GetLength(1) - 1) {
    			ActionMapTile rightTile = loadTiles[y, x+1];
    			if (rightTile != beforeTile) {
    				if (rightTile.loadFlg == true) {
    					return new NextTileInfo(rightTile, "right");
    				}
    			}
    		}
    		if (this.y < loadTiles.GetLength(0) - 1) {
    			ActionMapTile upTile = loadTiles[y+1, x];
    			if (upTile != beforeTile) {
    				if (upTile.loadFlg == true) {
    					return new NextTileInfo(upTile, "up");
    				}
    			}
    		}
    		return null;
    	}
    
    /// <summary>
    /// Same search as nextUp, but the third direction is down (y-1).
    /// </summary>
    public NextTileInfo nextDown(ActionMapTile[,] loadTiles, ActionMapTile beforeTile){
        if (this.x > 0) {
            ActionMapTile leftTile = loadTiles[y, x-1];
            if (leftTile != beforeTile) {
                if (leftTile.loadFlg == true) {
                    return new NextTileInfo(leftTile, "left");
                }
            }
        }
        if (this.x < loadTiles.GetLength(1) - 1) {
            ActionMapTile rightTile = loadTiles[y, x+1];
            if (rightTile != beforeTile) {
                if (rightTile.loadFlg == true) {
                    return new NextTileInfo(rightTile, "right");
                }
            }
        }
        if (this.y > 0) {
            ActionMapTile downTile = loadTiles[y-1, x];
            if (downTile != beforeTile) {
                if (downTile.loadFlg == true) {
                    return new NextTileInfo(downTile, "down");
                }
            }
        }
        return null;
    }

    //上に進む時に使うやつ
    public void pickUpNestUp(ActionMapTile[,] loadTiles, ActionMapTile beforeTile, ref List<ActionMapTile> rootList){
        // Appending while walking up keeps the list ordered from lower to higher tiles.
        this.spRenderer.color = new Color(0.5f, 1f, 1f, 1f);
        rootList.Add(this);
		NextTileInfo nextInfo = this.nextUp(loadTiles, beforeTile);
                if(nextInfo != null){
                    nextInfo.tile.pickUpNestUp(loadTiles, this, ref rootList);
                }
    }

    //下に進む時に使うやつ
    public void pickUpNestDown(ActionMapTile[,] loadTiles, ActionMapTile beforeTile, ref List<ActionMapTile> rootList){
        this.spRenderer.color = new Color(0.5f, 1f, 1f, 1f);
        NextTileInfo nextInfo = this.nextDown(loadTiles, beforeTile);
        // Inserting at the front while walking down puts the last tile reached at index 0.
        rootList.Insert(0,this);
        if (nextInfo != null) {//next を探してまだある場合は発動継続
            nextInfo.tile.pickUpNestDown(loadTiles, this, ref rootList);
        }
    }

    public void loadPickup(ActionMapTile[,] loadTiles){
		// Only a tile whose type stayed "load", meaning one with no road beside it, starts a
		// selection.
		if (this.loadType == "load") {
			//同じコースを再度選択した際は描画しない（色の初期化）
			foreach(ActionMapTile tile in loadTiles){
				if(tile.loadFlg){
					tile.spRenderer.color = new Color(1f, 1f, 1f, 1f);
				}else{
					tile.spRenderer.color = new Color(1f, 1f, 1f, 0f);
				}
			}

			this.spRenderer.color = new Color(0.5f, 1f, 1f, 1f);
            //復活地点の設定
            List<ActionMapTile> rootList = new  List<ActionMapTile>();
            rootList.Add(this);
            // These first calls only test whether the road continues; the recursive walks repeat
            // the search themselves.
            NextTileInfo nextInfoUp = this.nextUp(loadTiles, this);
            if (nextInfoUp != null) {//next を探してまだある場合は発動継続
                this.pickUpNestUp(loadTiles, this, ref rootList);
            }
            NextTileInfo nextInfoDown = this.nextDown(loadTiles, this);
            if (nextInfoDown != null) {
                this.pickUpNestDown(loadTiles, this, ref rootList);
            }
            //一番下のステージ末端にあるタイルをスタート地点とする
            if(this.gameManager != null && this.gameManager.stageField != null){
                // Example: selecting a tile in column 3 whose road runs straight down to row 0
                // puts the row-0 tile first, so selectedStart becomes 3. With no road below, the
                // selected tile itself stays first.
                this.gameManager.stageField.selectedStart = rootList[0].x;
            }
		}
	}


    //見えなくする
    public void Hide()
    {
        this.loadFlg = false;
        this.spRenderer.color = new Color(1f, 1f, 1f, 0f);
    }

    //見えるようにする
    public void Show()
    {
        // Only the flag changes. The tile stays transparent after Hide until loadPickup's reset
        // makes road tiles opaque again.
        this.loadFlg = true;
    }
}
    	
    //NextTileInfoクラス
    public class NextTileInfo {
        public ActionMapTile tile;
        /// <summary>
        /// One of "left", "right", "up" or "down": the direction from the current tile to tile.
        /// </summary>
        public string course;
        public NextTileInfo(ActionMapTile nextTile, string nextCourse) {
            this.tile = nextTile;
            this.course = nextCourse;
        }
    }
