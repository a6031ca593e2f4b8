/// <summary>
/// 共通の定数を格納するクラス
/// </summary>
public class CommonConstants
{
	public const string AppVersion										= "1.0.0";

	/// <summary>
	/// The same three item IDs as IdItemDaizu, IdItemAzuki and IdItemCoffee and as the eBEANS_ID
	/// member names, stored as a separate array, so a change to one list does not reach the others.
	/// </summary>
	public static readonly string[] GameConstantsIdItemBonusAdMovie		= { "IBE00001", "IBE00002", "IBE00003", };
	/// <summary>
	/// This and the next three spirit bonus arrays each hold ten entries, matching
	/// GameConstantsSpiritMaxLevel.
	/// </summary>
	public static readonly int[] GameConstantsRateHarvesSpiritBonus_NomalBean	= { 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, };
	/// <summary>
	/// Rises by 0.1 per entry, from 1.1 at index 0 to 2.0 at index 9.
	/// </summary>
	public static readonly float[] GameConstantsAmountHarvestSpiritBonus_NomalBean		= { 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f, 2.0f, };
	public static readonly int[] GameConstantsRateHarvesSpiritBonus_StrengthBean	= { 1, 2, 3, 3, 4, 5, 5, 6, 7, 7, };
	public static readonly float[] GameConstantsAmountHarvestSpiritBonus_StrengthBean		= { 2.0f, 2.0f, 2.0f, 3.0f, 3.0f, 3.0f, 4.0f, 4.0f, 4.0f, 5.0f, };
	/// <summary>
	/// Eleven entries, one more than the ten of the other spirit bonus arrays, rising by 2 from 10
	/// at index 0 to 30 at index 10.
	/// </summary>
	public static readonly int[] GameConstantsGrowUpSecondWateringSpiritBonus			= { 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30,};
	public static readonly string[] GameConstantsIdItemSNSShareBonus					= { "IBE00001", "IBE00002", "IBE00003",};

	/// <summary>
	/// Image folders end in a slash, so an ID appends directly, e.g. PathFolderImageItem +
	/// IdItemBronze gives "Common/Image/Item/IPU00001".
	/// </summary>
	public const string PathFolderImageRecipe							= "Common/Image/Recipe/";
	public const string PathFolderImageSpirit							= "Common/Image/Spirit/";
	public const string PathFolderImageIcon								= "Common/Image/Icon/";
	public const string PathFolderImageOgre								= "Common/Image/Ogre/";
	public const string PathFolderImageItem								= "Common/Image/Item/";

	public const string IdItemDaizu										= "IBE00001";
	public const string IdItemAzuki										= "IBE00002";
	public const string IdItemCoffee									= "IBE00003";
	/// <summary>
	/// Seed items use the ISE prefix while IdItemBronze, IdItemSilver and IdItemGold below use IPU,
	/// so the seed and the item of one metal are distinct IDs.
	/// </summary>
	public const string IdItemBronzeSeed								= "ISE00010";
	public const string IdItemSilverSeed								= "ISE00011";
	public const string IdItemGoldSeed									= "ISE00012";
	public const string IdItemGrowUpSingle								= "IGU00001";
	public const string IdItemGrowUpAll									= "IGU00002";
	public const string IdItemBronze									= "IPU00001";
	public const string IdItemSilver									= "IPU00002";
	public const string IdItemGold										= "IPU00003";
	public const string IdItemKuwa										= "IFU00001";


	/// <summary>
	/// Unlike the image folders, these audio paths lack a trailing slash, so joining one with an
	/// audio ID needs a separator.
	/// </summary>
	public const string PathFolderAudioBGM								= "Common/Audio/BGM";    
	public const string PathFolderAudioSE								= "Common/Audio/SE";

	public const string AudioIdSeFarmBeanSelectButton					= "se_farm_bean_select_button";
	public const string AudioIdSeFarmCharaTap							= "se_farm_chara_tap";
	public const string AudioIdSeFarmElapseTime							= "se_farm_elapse_time";
	public const string AudioIdSeFarmFlyingBean							= "se_farm_flying_bean";
	public const string AudioIdSeFarmHarvest							= "se_farm_harvest";
	public const string AudioIdSeFarmSowing								= "se_farm_sowing";
	public const string AudioIdSeFarmSowingStart						= "se_farm_sowing_start";
	public const string AudioIdSeFarmWatering							= "se_farm_watering";
	public const string AudioIdSeFarmRelease							= "se_farm_release";
	public const string AudioIdSeFarmHutAnimation						= "se_farm_hutAnimation";
	public const string AudioIdSeFarmYateiAnimation						= "se_farm_yataiAction";

	public const string AudioIdSeCharacterExp							= "se_character_exp";
	public const string AudioIdSeCharacterRotation						= "se_character_rotation";

	public const string AudioIdSeStageSelectCardOpen					= "se_stageselect_cardopen";

	public const string AudioIdSeRecipeAddTeam							= "se_recipe_teamadd";
	public const string AudioIdSeRecipeRemoveTeam						= "se_recipe_teamremove";

	public const string AudioIdSeActionBattle							= "se_action_battle";
	public const string AudioIdSeActionPurify							= "se_action_purify";
	public const string AudioIdSeActionEscape							= "se_action_escape";
	public const string AudioIdSeActionWalking							= "se_action_walking";
	public const string AudioIdSeActionHpDamage							= "se_action_hpdamage";
	public const string AudioIdSeActionSpirit							= "se_action_spirit";
	public const string AudioIdSeActionGameover							= "se_action_gameover";
	public const string AudioIdSeActionGameclear						= "se_action_gameclear";
	public const string AudioIdSeActionPurifyBoss						= "se_action_purify_boss";

	public const string AudioIdSeMakimono								= "se_common_makimono";
	public const string AudioIdSeNoButton								= "se_common_no_button";
	public const string AudioIdSeYesButton								= "se_common_yes_button";
	public const string AudioIdSeFusumaOpen								= "se_common_fusuma_open";
	public const string AudioIdSeFusumaClose							= "se_common_fusuma_close";
	public const string AudioIdSeFanfare								= "se_common_fanfare";
	public const string AudioIdSePageChange								= "se_common_pageChange";
	public const string PathObjectSceneManager							= "SceneObjects/Managers/SceneManager";
	public const string PathObjectSoundManager							= "PreCommon/Managers/SoundManager";
	/// <summary>
	/// The BGM and SE manager paths extend PathObjectSoundManager, so moving that object changes
	/// all three strings.
	/// </summary>
	public const string PathObjectBGMManager							= "PreCommon/Managers/SoundManager/BGMManager";
	public const string PathObjectSEManager								= "PreCommon/Managers/SoundManager/SEManager";	

	/// <summary>
	/// 100,000,000 fits in int, well below its maximum of 2,147,483,647.
	/// </summary>
	public const int GameConstantsMaxBean								= 100000000;
	public const int GameConstantsPresentMax							= 20;
	/// <summary>
	/// Effect IDs 5, 6 and 7 (effectIdContinue below) are plain ints; the grow-up costs are 1 koban
	/// for one and 8 for all.
	/// </summary>
	public const int effectIdGrowUpSingle								= 5;
	public const int effectIdGrowUpAll									= 6;
	public const int costKobanAmountGrowUpSingle						= 1;
	public const int costKobanAmountGrowUpAll							= 8;
	/// <summary>
	/// Unlike the other item IDs, these two strings are their own constant names rather than a
	/// prefix plus a number.
	/// </summary>
	public const string IdItemGrowUpSingleKoban							= "IdItemGrowUpSingleKoban";
	public const string IdItemGrowUpAllKoban							= "IdItemGrowUpAllKoban";

	public const int effectIdContinue									= 7;

	public const int GameConstantsSpiritMaxLevel						= 10;
	public const int GameConstantsNeedExpSpiritLevelUp					= 5000;
	public const float GameConstantsIntervalSpiritPresent				= 10.0f;
	public const float GameConstantsReceiveLimitSpiritPresent			= 7.0f;
	/// <summary>
	/// Written as 3 * 60, which evaluates to 180.0f.
	/// </summary>
	public const float GameConstantsIntervalSpiritMovie					= 3 * 60;
	public const int GameConstantsAmountBonusAdMovie					= 500;
	public const int GameConstantsPowerUpHarvest						= 1;
	/// <summary>
	/// Spirit IDs share the CSP prefix; the normal and strength harvest power-up spirits have
	/// separate constants, matching the _NomalBean and _StrengthBean bonus arrays above by suffix.
	/// </summary>
	public const string GameConstantsIdSpiritWatering					= "CSP00004";
	public const string GameConstantsIdSpiritPresent					= "CSP00006";
	public const string GameConstantsIdSpiritPowerUpHarvest_Nomal		= "CSP00002";
	public const string GameConstantsIdSpiritPowerupHarvest_Strength	= "CSP00010";
	public const string GameConstantsIdSpiritRecipePowerUp				= "CSP00008";

	/// <summary>
	/// Recipe levels top out at 10, the same cap as GameConstantsSpiritMaxLevel.
	/// </summary>
	public const int GameConstantsRecipeMaxLevel						= 10;
	public const int GameConstantsMaxTeamListSize						= 5;
	public const int GameConstantsMaxTeamRecipeSize						= 4;

	public const string GameConstantsMailAddress						= "support@studio.example";
	public const string GameConstantsMailSubject						= "まめまめ大行進 お問い合わせ";
	public const int GameConstantsIntervalSNSCharacterShare				= 1440;
	public const int GameConstantsAmountItemSNSShareBonus				= 1000;

	/// <summary>
	/// Declared float and initialized from the integer literal 10, which converts implicitly to
	/// 10.0f.
	/// </summary>
	public const float ServerRequestWaitSecond							= 10;
}
