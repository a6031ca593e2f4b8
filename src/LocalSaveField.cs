using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A new instance starts with empty lists, default times and a default plantEndTime string.
/// </summary>
public class LocalSaveField {

	/// <summary>
	/// 畑の情報。
	/// </summary>
    public Dictionary<string, BaseFarmObject_Data> baseFarmList;

    /// <summary>
    /// 特殊データ以下。
    /// </summary>
    public Dictionary<string, Farm_Data> farmDataList;

	/// <summary>
	/// 栽培が終わる最長時間、終わっていなければ現在時間。
	/// </summary>
	public string plantEndTime;

	/// <summary>
	/// 最後にプレゼントメニューを開いた時間。
	/// </summary>
	public DateTime lastPresentTime;

	/// <summary>
	/// 最後に動画広告を見始めた時間。
	/// </summary>
	public DateTime lastWatchMovieTime;

    /// <summary>
    /// 最後にSNSを経由して豆を受け取った時間。
    /// </summary>
    public DateTime lastSNSShareTime;

    public LocalSaveField()
	{
		baseFarmList = new Dictionary<string, BaseFarmObject_Data> ();
        farmDataList = new Dictionary<string, Farm_Data>();

		// default(DateTime) is year 1, so any real end time compares later and replaces it in
		// Save_PlantEndTime.
		DateTime defPlantTime = new DateTime ();
		plantEndTime = defPlantTime.ToString ();
	}
}
