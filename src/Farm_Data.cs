/*
 * Holds the saved state of one plot: its seed kind, grow length, update flag, remaining harvest
 * count and timestamp string.
 */
using UnityEngine;

public class Farm_Data : BaseFarmObject_Data {
	public Beans_Define.SEED_KIND	seedKind;
	public Beans_Define.PLANT_LONG	plantLong;

	// 時刻同期とかにも使えます.
	public bool	doUpdatePhase;

	// 残り収穫量
	public int lastHarvest = -1;

	// 時間を記録
	public string	timeStampString = string.Empty;

	public Farm_Data ( ) {
		seedKind		= Beans_Define.SEED_KIND.NONE;
		doUpdatePhase	= false;
	}
}
