/*
 * Holds one owned recipe's level, experience and derived stats. SetRecipeStatus stores id, level
 * and exp, then UpdateRecipeStatus recomputes name, text, stats, bean amounts and ExpCoef from
 * RecipeDataMaster, so that master must be loaded first. GetPowerUpLevel turns added experience
 * into levels using ExpCoef but does not recompute stats; calling UpdateRecipeStatus afterwards
 * gives the new values.
 */
using UnityEngine;

// レシピの基礎となる情報
public class RecipeBase {

	public string	id			= "";
	public int		level		= 0;
	public int		exp			= 0;

	public int		number		= 0;		// 図鑑番号
	public int		ExpCoef		= 0;		// 係数

	public string	name		= string.Empty;
	public string	text		= string.Empty;

	public int		life		= 0;		// ライフ
	public int		attack		= 0;		// アタック
	public int		speed		= 0;		// スピード
	public int		charge		= 0;		// チャージ時間(ms単位)

	public int		daizuAmount = 0;		// 大豆量
	public int		azukiAmount = 0;		// 小豆量
	public int		coffeeAmount= 0;        // 珈琲量

	public int		rId			= 0;		// レシピID
	public int		amount		= 0;		// レシピ所有量

	public int      weight      = 0;        // 重み値
	public int      cookTime    = 0;        // 調理時間

	/// <summary>
	/// 経験値からレベルに変換
	/// </summary>
	public int GetPowerUpLevel(int exp)
	{
		int upLevel = 0;

		this.exp += exp;

		// ExpCoef must be above zero here; it starts at 0 and only UpdateRecipeStatus sets it.
		// E.g. exp 30 with ExpCoef 50 plus 80 gives 110, then 60, then 10: two levels up, and the
		// remainder 10 is kept.
		while (this.exp >= this.ExpCoef) {
			this.exp -= this.ExpCoef;
			upLevel++;
			this.level++;
		}

		return upLevel;
	}

	
	/// <summary>
	/// ステータスをまとめて設定
	/// </summary>
	public void SetRecipeStatus(string id, int level, int exp)
	{
        this.id		= id;
        this.level	= level;
        this.exp	= exp;

		this.UpdateRecipeStatus();
	}

	/// <summary>
	/// ステータスを最新に更新
	/// </summary>
	public void UpdateRecipeStatus()
	{
		// Throws if id is not a key in the loaded recipe list.
		RecipeMasterData master = RecipeDataMaster.data.recipeList[this.id];
		
		this.name		= master.recipeInfo.name;
		this.text		= master.recipeInfo.description;

		// Each stat grows linearly with level: value 100 and rate 5 at level 3 give 115. Charge
		// below takes the base value only.
		this.attack		= master.attack.value		+ (master.attack.rate * this.level);
		this.life		= master.life.value			+ (master.life.rate * this.level);
		this.speed		= master.speed.value		+ (master.speed.rate * this.level);

		this.charge		= master.charge.value;
		
        this.daizuAmount = master.Amount.Daizu;
        this.azukiAmount = master.Amount.Azuki;
        this.coffeeAmount = master.Amount.Coffee;

		this.ExpCoef    = master.recipeInfo.ExpCoef;
	}

	public Sprite getIcon() {
		Sprite icon = Resources.Load<Sprite>(string.Format("Common/Image/Recipe/{0}/icon", this.id));

		return icon;
	}
}
