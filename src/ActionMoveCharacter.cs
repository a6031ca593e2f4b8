/*
 * Moves a character across the stage grid one tile at a time with iTween, and each finished move
 * calls MonsterMove again to plan the next step. A slider point on the map tracks the character's
 * vertical progress. setIndex must run first, because it stores the grid, the starting tile and
 * direction, and creates the point. When no next tile is returned, the phase becomes GOAL and the
 * point is destroyed.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ActionMoveCharacter : ActionCharacter
{

	public enum WAY {
		UP,
		DOWN
	}

	//public
	public float moveSpeed = 1f;
	public bool boost;
	public bool onePunch;
	private	ActionMapTile nowTile;
	private ActionMapTile beforeTile;
	//画像
	public Sprite[] Image_UP = new Sprite[2];
	public Sprite[] Image_DOWN = new Sprite[2];
	public Sprite[] Image_RIGHT = new Sprite[2];
	public Sprite[] Image_LEFT = new Sprite[2];
	public SpriteRenderer[] Images = new SpriteRenderer [2];
	private ActionMapTile[,] loadTiles;
	private GameObject point;
	private float startY;
	private float endY;
	private ActionMap mapObject;
	private WAY way;

	/// <summary>
	/// 外部モンスター用動き
	/// </summary>
	public void MonsterMove() {
		NextTileInfo info = null;
		//前触れなく"spRenderer=null"が発生したため,
		//対策として"spRenderer==null"でnullチェック
		if( spRenderer == null ) {
			spRenderer = GetComponent<SpriteRenderer> ();
		}
		//向かう向きによって次のタイル指定
		switch (way) {
		case WAY.UP:
			info = nowTile.nextUp (loadTiles, beforeTile);
			break;
		case WAY.DOWN:
			info = nowTile.nextDown (loadTiles, beforeTile);
			break;
		}
		
		if (info != null) {
		//前回の移動先を保存
		beforeTile = nowTile;
			Vector3 scale = gameObject.transform.localScale;
			var course = info.course;
			switch(course){
			case "up":
				Images[0].sprite = this.Image_UP[0];
				Images[1].sprite = this.Image_UP[1];
				break;
			case "right":
				Images[0].sprite = this.Image_RIGHT[0];
				Images[1].sprite = this.Image_RIGHT[1];
				if (scale.x > 0) {
					scale.x *= -1;
				}
				break;
			case "down":
				Images[0].sprite = this.Image_DOWN[0];
				Images[1].sprite = this.Image_DOWN[1];
				break;
			case "left":
				Images[0].sprite = this.Image_LEFT[0];
				Images[1].sprite = this.Image_LEFT[1];
				if (scale.x < 0) {
					scale.x *= -1;
				}
				break;
			}
			Vector3 position;
			// Depth changes by 0.01 per unit of the tile's grid y, starting from -5.
			position.z = -5 + 0.01f * info.tile.getPosition ().y;
			float x = info.tile.getPosition().x;
			float y = info.tile.getPosition().y;
			// Math.Log(e, moveSpeed) equals 1 / ln(moveSpeed), so time = 2.607 - 0.481 *
			// ln(moveSpeed). Speed 2 gives about 2.27 s, and boost then divides that by 3, giving
			// about 0.76 s.
			float time = (float)(2.60730936 + -0.480898347 / System.Math.Log(Math.E, moveSpeed));
            if (boost) {
				time = time / 3;
			}
			// perY is the target's y measured from the first row's y, as a fraction of the
			// distance to the last row; it drives the map slider.
			float all = endY - startY;
			float newY = y - startY;
			float perY = newY / all;

		//IPHONEとエディタで挙動が違うのを修正
		if(info.tile.getPosition().y != nowTile.getPosition().y)
		{
			float gy = info.tile.gameObject.transform.position.y - nowTile.gameObject.transform.position.y;
			float chy = info.tile.getPosition().y - nowTile.getPosition().y;
			// Rescales the duration by the ratio of the grid-y step to the world-y step between
			// the two tiles.
			time *= chy / gy;
		}
		iTween.MoveTo(gameObject, iTween.Hash("y", y, "z", position.z, "x",x, "time",time,  "oncomplete", "MonsterMove", "oncompletetarget", this.gameObject,"easeType", iTween.EaseType.linear));
		iTween.ValueTo(point, iTween.Hash("from", point.GetComponent<Slider>().value, "to", perY, "time", time, "islocal", true, "easeType", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "OnMovePoint"));

			// Advanced only after the tweens are scheduled, because the time correction above
			// still reads the current tile.
			nowTile = info.tile;
		}
		else
		{
			phase = PHASE.GOAL;
			Destroy (point);
		}
	}

	public override void Death()
	{
		Destroy (point);
		base.Death ();
	}


	public void OnMovePoint(float per)
	{
		if (point != null) {
			point.GetComponent<Slider> ().value = per;
		}
	}

	public void setMapPointColor(Color color)
	{
		if (point != null) {
			point.transform.FindChild ("Handle Slide Area/Handle").GetComponent<Image> ().color = color;
		}
	}

	public void setIndex(ActionMapTile tile, WAY setWay, Color color)
	{
		this.way = setWay;
		var gm = GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<ActionGameManager>();
		this.loadTiles = gm.stageField.loadTiles;
		nowTile = tile;
		//タイルの前に食事を表示
		transform.position += new Vector3(0, 0, -3);
		// Column 0 of the first and last rows bounds the progress scale that perY uses.
		this.startY = this.loadTiles [0, 0].transform.position.y;
		this.endY = this.loadTiles [this.loadTiles.GetLength (0) - 1, 0].transform.position.y;
		mapObject = gm.map;
		point = (GameObject)Instantiate (Resources.Load<GameObject> ("Scenes/Action/point"));
		var percent = 0f;
		// The initial percent is 1 for upward walkers and 0 otherwise, and OnMovePoint overwrites
		// it at once with the tile's own fraction. Example: startY 0, endY 10 and a tile at y 4
		// give 0.4.
		if (setWay == WAY.UP) {
			percent = 1;
		}
		mapObject.addPoint (point,percent);
		var y = nowTile.gameObject.transform.position.y;
		var all = endY - startY;
		var newY = y - startY;
		var perY = newY / all;
		OnMovePoint (perY);
		setMapPointColor(color);
	}
}
