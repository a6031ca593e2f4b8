/*
 * Holds static lookup data for beans and seeds: the seed, bean, harvest and growth-phase kinds,
 * each seed's display name, bean kind and harvest kind, and the growth and yield figures for each
 * planting length. Other code reads these public enums and dictionaries, so a dictionary indexer
 * given a key with no entry throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public class Beans_Define {
	#region enum member
	/// <summary>
	/// 豆の種類
	/// </summary>
	public enum BEAN_KIND {
		NONE			= 0,

		DAIZU			= 1,
		AZUKI			= 2,
		COFFEE			= 3,
		KYOUKA			= 4,

		BRONZE			= 5,
		SILVER			= 6,
		GOLD			= 7,
	}

	/// <summary>
	/// 種の種類
	/// </summary>
	public enum SEED_KIND {
		NONE = 0,

		// 大豆
		DAIZU_FIVE_MIN = 101,
		/// <summary>
		/// Grown seeds pack two values into one number: value / 100 is the BEAN_KIND and value %
		/// 100 is the PLANT_LONG, e.g. COFFEE_THIRTY_MIN 302 gives 3 (COFFEE) and 2 (THIRTY_MIN).
		/// </summary>
		DAIZU_THIRTY_MIN = 102,
		DAIZU_ONE_HOUR = 103,

		// 小豆
		AZUKI_FIVE_MIN = 201,
		AZUKI_THIRTY_MIN = 202,
		AZUKI_ONE_HOUR = 203,

		// ｺｰﾋｰ
		COFFEE_FIVE_MIN = 301,
		COFFEE_THIRTY_MIN = 302,
		COFFEE_ONE_HOUR = 303,

		// トッピング
		BRONZE = 401,
		/// <summary>
		/// The topping seeds break that pattern: SILVER 501 / 100 = 5 is BEAN_KIND.BRONZE, so they
		/// map only through the dictionaries.
		/// </summary>
		SILVER = 501,
		GOLD = 601,
	}

	// 種の数
	public const int SEED_KIND_MAX = 13;
	/// <summary>
	/// Has an entry for all thirteen SEED_KIND members, the count SEED_KIND_MAX holds, with NONE
	/// mapped to an empty name; a new seed needs an entry here and in seedToBean and seedToHarvest.
	/// </summary>
	public static Dictionary<SEED_KIND, string> seedToSeedName = new Dictionary<SEED_KIND, string>(){
		{ SEED_KIND.NONE, string.Empty },

		{ SEED_KIND.DAIZU_FIVE_MIN		, "５分の大豆の種"		}, 
		{ SEED_KIND.AZUKI_FIVE_MIN		, "５分の小豆の種"		},
		{ SEED_KIND.COFFEE_FIVE_MIN		, "５分ののコーヒー豆の種"} ,
		{ SEED_KIND.DAIZU_THIRTY_MIN    , "３０分の大豆の種"	},
		{ SEED_KIND.AZUKI_THIRTY_MIN	, "３０分の小豆の種"	},
		{ SEED_KIND.COFFEE_THIRTY_MIN   , "３０分のコーヒー豆の種"	},
		{ SEED_KIND.DAIZU_ONE_HOUR      , "１時間の大豆の種"	},
		{ SEED_KIND.AZUKI_ONE_HOUR      , "１時間の小豆の種"	},
		{ SEED_KIND.COFFEE_ONE_HOUR     , "１時間のコーヒー豆の種"	},

		{ SEED_KIND.BRONZE				, "銅の強化種"			},
		{ SEED_KIND.SILVER				, "銀の強化種"			},
		{ SEED_KIND.GOLD				, "金の強化種"			},
	};

	// 種と豆の対応
	public static Dictionary<SEED_KIND, BEAN_KIND> seedToBean = new Dictionary<SEED_KIND, BEAN_KIND>() {
		{ SEED_KIND.NONE				,	BEAN_KIND.NONE		},

		{ SEED_KIND.DAIZU_FIVE_MIN		,	BEAN_KIND.DAIZU		},
		{ SEED_KIND.AZUKI_FIVE_MIN		,	BEAN_KIND.AZUKI		},
		{ SEED_KIND.COFFEE_FIVE_MIN		,	BEAN_KIND.COFFEE	},
		{ SEED_KIND.DAIZU_THIRTY_MIN	,	BEAN_KIND.DAIZU		},
		{ SEED_KIND.AZUKI_THIRTY_MIN	,	BEAN_KIND.AZUKI		},
		{ SEED_KIND.COFFEE_THIRTY_MIN	,	BEAN_KIND.COFFEE	},
		{ SEED_KIND.DAIZU_ONE_HOUR		,	BEAN_KIND.DAIZU		},
		{ SEED_KIND.AZUKI_ONE_HOUR		,	BEAN_KIND.AZUKI		},
		{ SEED_KIND.COFFEE_ONE_HOUR		,	BEAN_KIND.COFFEE	},

		{ SEED_KIND.BRONZE				,	BEAN_KIND.BRONZE	},
		{ SEED_KIND.SILVER				,	BEAN_KIND.SILVER	},
		{ SEED_KIND.GOLD				,	BEAN_KIND.GOLD		},
	};


	/// <summary>
	/// 豆の生長段階
	/// </summary>
	public enum GROW_PHASE {
		/// <summary>
		/// GROW_START to GROW_FINISH are 0 to 4 and can index GROW_PERCENT, e.g. GROW_MIDDLE 2
		/// reads 0.5; GROW_NONE is -1, outside that array.
		/// </summary>
		GROW_NONE		= -1,

		GROW_START		= 0,
		GROW_LITTLE		= 1,
		GROW_MIDDLE		= 2,
		GROW_BIG		= 3,

		GROW_FINISH		= 4,
	}

	// 生長段階の割合
	public static readonly float[] GROW_PERCENT = new float[]{
		0.0f,
		0.2f,
		0.5f,
		0.7f,
		1.0f,
		1.0f,
	};

	// 豆が育つまでの時間
	public static readonly float[] GROW_TIME = new float[]{
		0.0f,
		  5 * 60.0f,
		 30 * 60.0f,
		 60 * 60.0f,
		 60 * 60.0f,
	};
	
	/// <summary>
	/// 植える時間基本単位
	/// </summary>
	public enum PLANT_LONG {
		/// <summary>
		/// Values 0 to 4 line up with GROW_TIME: FIVE_MIN 1 reads 5 * 60 = 300 and ONE_HOUR 3 reads
		/// 3600. The two harvest tables have no MAX key, so looking MAX up in them throws.
		/// </summary>
		NONE		= 0,

		FIVE_MIN	= 1,
		THIRTY_MIN	= 2,
		ONE_HOUR	= 3,

		MAX			= 4,
	}

	/// <summary>
	/// 何分植えていれば、ずっと収穫できるかを示すテーブル
	/// </summary>
	public static Dictionary<PLANT_LONG, int> plantLongToHarvestCount = new Dictionary<PLANT_LONG, int>() {
		{	PLANT_LONG.NONE			, 0},
		{	PLANT_LONG.FIVE_MIN		, 1},
		{	PLANT_LONG.THIRTY_MIN	, 1},
		{	PLANT_LONG.ONE_HOUR	 	, 1},
	};

	/// <summary>
	/// 何粒収穫できるかを示すテーブル
	/// </summary>
	public static Dictionary<PLANT_LONG, int> plantLongToHarvestAmount = new Dictionary<PLANT_LONG,int> () {
		{ PLANT_LONG.NONE		, 0},
		{ PLANT_LONG.FIVE_MIN	, 10},
		{ PLANT_LONG.THIRTY_MIN	, 60},
		{ PLANT_LONG.ONE_HOUR	, 120},
	};

	// 収穫の種類数
	public static int HARVEST_KIND_MAX = 7;

	/// <summary>
	/// 収穫物の種類
	/// </summary>
	public enum HARVEST_KIND {
		/// <summary>
		/// DAIZU to GOLD are 0 to 5, contiguous from zero; for the three grown beans this is
		/// BEAN_KIND minus one, but BRONZE is 5 there and 3 here.
		/// </summary>
		NONE		= -1,

		DAIZU		= 0,
		AZUKI		= 1,
		COFFEE		= 2,
		BRONZE		= 3,
		SILVER		= 4,
		GOLD		= 5,
	}

	// 種と豆の対応表
	public static Dictionary<SEED_KIND, HARVEST_KIND> seedToHarvest = new Dictionary<SEED_KIND, HARVEST_KIND>() {
		{ SEED_KIND.NONE				,	HARVEST_KIND.NONE	},

		{ SEED_KIND.DAIZU_FIVE_MIN		,	HARVEST_KIND.DAIZU	},
		{ SEED_KIND.AZUKI_FIVE_MIN		,	HARVEST_KIND.AZUKI	},
		{ SEED_KIND.COFFEE_FIVE_MIN		,	HARVEST_KIND.COFFEE	},
		{ SEED_KIND.DAIZU_THIRTY_MIN	,	HARVEST_KIND.DAIZU	},
		{ SEED_KIND.AZUKI_THIRTY_MIN	,	HARVEST_KIND.AZUKI	},
		{ SEED_KIND.COFFEE_THIRTY_MIN	,	HARVEST_KIND.COFFEE	},
		{ SEED_KIND.DAIZU_ONE_HOUR		,	HARVEST_KIND.DAIZU	},
		{ SEED_KIND.AZUKI_ONE_HOUR		,	HARVEST_KIND.AZUKI	},
		{ SEED_KIND.COFFEE_ONE_HOUR		,	HARVEST_KIND.COFFEE	},

		{ SEED_KIND.BRONZE				,	HARVEST_KIND.BRONZE	},
		{ SEED_KIND.SILVER				,	HARVEST_KIND.SILVER	},
		{ SEED_KIND.GOLD				,	HARVEST_KIND.GOLD	},
	};
	#endregion
}

/// <summary>
/// 豆のアイテムID
/// </summary>
public enum eBEANS_ID {
	/// <summary>
	/// Implicit values 0 to 2; ToString() yields the member name, e.g. "IBE00002", the same text as
	/// CommonConstants.IdItemAzuki.
	/// </summary>
	IBE00001,
	IBE00002,
	IBE00003,
}
