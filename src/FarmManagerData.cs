/*
 * Plain data object that FarmManager keeps in one instance: chosen seed and plant length, item id,
 * field manager and camera, emulated touch phase and position, current and last grid cells with -1
 * meaning none, and the two mode flags.
 */
using UnityEngine;

/**
* 畑画面管理に関する変数を一まとめにしたクラス
**/
public class FarmManagerData {

	public Beans_Define.SEED_KIND seedKind;
   	public Beans_Define.PLANT_LONG plantLong;
	public FieldManager fieldManagerCls;
    public Camera mainCam;
    public TouchPhase touchPhase;
    public string itemId = string.Empty;
    public Vector2[] touchPos = new Vector2[2];
    public int[] touchFieldPos = new int[2]{-1, -1},
                      lastTouchFieldPos = new int[2]{-1, -1};
	
	// 植える行動をしているかどうか
	public bool isPlanting;
	// 収穫行動をしているかどうか
	public bool isHarvesting;
}
