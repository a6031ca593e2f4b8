/*
 * Loads the UI text master JSON into one TextData object and hands it out through GetText. Each
 * string field receives the JSON value whose key matches its name. Keys with no field are ignored,
 * and fields with no key stay null. Init replaces the object on every call, and GetText returns
 * null until Init has run.
 */
using UnityEngine;

using Newtonsoft.Json;

public class TextDataMaster {
	/// <summary>
	/// Fields are filled purely by name, so renaming one detaches it from its JSON key and leaves
	/// it null without any error.
	/// </summary>
	public class TextData {
		public string character_levelUp;

		public string farm_growUpItemSelect;
		public string farm_growUpItemSinglePopUp;
		public string farm_growUpItemAllPopUp;
		public string farm_growUpKobanSinglePopUP;
		public string farm_growUpKobanAllPopUp;
		public string farm_growUpNoKoban;

		public string farm_present_warning;
		public string farm_present_noPresent;

		public string farm_friendRequest_Cancel;
		public string farm_friendRequest_Canceled;
		public string farm_friendRequest_Approval;
		public string farm_friendRequest_Approvaled;
		public string farm_friendRequest_Denial;
		public string farm_friendRequest_Denialed;

		public string farm_noSeed;
		public string farm_maxItem;
		public string farm_useKuwa;
		public string farm_usedKuwa;
		public string farm_noKuwa;
		public string farm_friendRequest_NoRequest;
		public string farm_friendRequest_NoNotice;

		public string menu_termsOfUser_PrivacyPolicy;
		public string menu_termsOfUser_TradingLaw;
		public string menu_termsOfUser_FundSettlementLaw;
		public string menu_termsOfUser_License;
		/// <summary>
		/// Json.NET falls back to a case-insensitive name match, so a JSON key differing from a
		/// field only in letter case still fills that field.
		/// </summary>
		public string menu_termsOFUser_TermsOfUser;

		public string menu_help_Farm;
		public string menu_help_Battle;
		public string menu_help_StageSelect;
		public string menu_help_Spirit;
		public string menu_help_Recipe;
		public string menu_help_Friend;
		public string menu_help_Ranking;
		public string menu_help_Shop;

		public string menu_about_Credit;

		public string other_notification_title;
		public string other_notification_text;
		public string other_notification_ticker;

		public string farm_sns_twitter_text;
		public string farm_sns_twitter_url;

		public string farm_sns_facebook_title;
		public string farm_sns_facebook_caption;
		public string farm_sns_facebook_description;
		public string farm_sns_facebook_imagePath;
		public string farm_sns_facebook_url;

		public string menu_sns_line_text01;
		public string menu_sns_line_text02;
		public string menu_sns_line_url;

		public string tutorial_farm_explain_opening;

		public string tutorial_farm_explain_plantBean_title;
		public string tutorial_farm_explain_plantBean_text;

		public string tutorial_farm_explain_timeGrowUp_title;
		public string tutorial_farm_explain_timeGrowUp_text;

		public string tutorial_farm_explain_useGrowUpItemAll_popUp_title;
		public string tutorial_farm_explain_useGrowUpItemAll_popUp_text;
		public string tutorial_farm_explain_useGrowUpItemAll_popUp_fukidashi;

		public string tutorial_farm_explain_harvest_title;
		public string tutorial_farm_explain_harvest_text;

		public string tutorial_farm_explain_harvestBeanSummary;

		public string tutorial_recipe_exolain_pushFormationButton;
		public string tutorial_recipe_explain_formation_3Team;
		public string tutorial_recipe_explain_formation_select3Team;
		public string tutorial_recipe_explain_pushActionButton;

		public string tutorial_stageselect_explain_selectHokkaido;
		public string tutorial_stageselect_explain_partySelect;
		public string tutorial_stageselect_explain_teamEdit;
		public string tutorial_stageselect_explain_spiritSelect;

		public string tutorial_stageSelect_explain_Choose_TeamAndSpirit;

		public string tutorial_battle_explain_clearCondition_opening;
		public string tutorial_battle_explain_clearCondition_explain;
		public string tutorial_battle_explain_battle_opening;
		public string tutorial_battle_explain_battle_root;
		public string tutorial_battle_explain_battle_start;
		public string tutorial_battle_explain_load_start;
		public string tutorial_battle_explain_load_tap;
		public string tutorial_battle_selection_load_check;
		public string tutorial_battle_selection_load_recipe;
		public string tutorial_battle_selection_recipe_check;
		public string tutorial_battle_selection_recipe_spirit;
		public string tutorial_battle_action_ssespiritskill_start;
		public string tutorial_battle_explain_clearScreen_clear;
		public string tutorial_battle_explain_clearScreen_get;

		public string tutorial_battle_timeout_check;
		public string tutorial_battle_timeout_continue;

		public string tutorial_farm_explain_strengthSeed_title;
		public string tutorial_farm_explain_strengthSeed_text;
		public string tutorial_farm_explain_strengthSeed_fukidashi;

		public string tutorial_farm_explain_useGrowUpItemAll_strengthSeed;

		public string tutorial_farm_explain_harvestStrengthBean;

		public string tutorial_farm_explain_harvestStrengthBeanSummary;

		public string tutorial_recipe_explain_pushPowerUpButton;
		public string tutorial_recipe_explain_recipeStrength;
		public string tutorial_recipe_explain_selectStrengthBean;
		public string tutorial_recipe_explain_useStrengthBean;

		public string tutorial_recipe_explain_pushCharacterButton;
		public string tutorial_character_explain_powerUp;
		public string tutorial_character_explain_effectSpiritPowerUp_action_title;
		public string tutorial_character_explain_effectSpiritPowerUp_action_text;
		public string tutorial_character_explain_effectSpiritPowerUp_farm_title;
		public string tutorial_character_explain_effectSpiritPowerUp_farm_text;
		public string tutorial_character_explain_powerUpSummary;

		public string tutorial_farm_explain_farmObject;
		public string tutorial_farm_explain_hut;
		public string tutorial_farm_explain_cat;
		public string tutorial_farm_explain_yatai;
		public string tutorial_farm_explain_snsCharacter;
		public string tutorial_farm_explain_rankingBoard;
		public string tutorial_farm_explain_spirit;
		public string tutorial_farm_explain_finish_fukidashi;
	}

	/// <summary>
	/// Private, so other code reaches it only through GetText.
	/// </summary>
	static TextData data;
	
	public static void Init()
    {
        TextAsset textData = Resources.Load<TextAsset>(string.Format("Common/Master/text_data"));
		// If the asset is missing, Resources.Load returns null and the .text access throws.
		// Invalid JSON makes Json.NET throw before the assignment, so data keeps its previous
		// value.
		data = JsonConvert.DeserializeObject<TextData>(textData.text);
	}
	
    public static TextData GetText() {
        // Returns the shared object itself, not a copy, so a field changed by one caller is seen
        // by every caller until the next Init.
        return data;
    }
}
