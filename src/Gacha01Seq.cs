using UnityEngine;
using UnityEngine.EventSystems;

// モード切替用
public enum Mode
{
    /// <summary>
    /// Values follow declaration order from 0, so adding a mode in the middle renumbers the modes
    /// after it.
    /// </summary>
    REGION,                 // 地域選択
    CHANGE_CHILD,           // 地域選択の子シーン変更待ち
    STAGE,                  // ステージ選択
    CHANGE_DIFFICULTY,      // 難易度変更

    PARTY_SELECT,           // パーティー選択

    CHANGE_REGION,          // 都道府県選択への遷移
}

/// <summary>
/// Deriving from IEventSystemHandler lets Unity's ExecuteEvents deliver this callback to a
/// GameObject's components.
/// </summary>
public interface IEventReciever : IEventSystemHandler
{
    void OnRecieve(PopupDefine.POPUP_BUTTON popButton);
}

public interface IEventReciever_ChangeState : IEventSystemHandler
{
    /// <summary>
    /// The meaning of stateNum is set by the receiver; this interface does not define it.
    /// </summary>
    void ChangeState(int stateNum);
}

public interface IEventReciever_CreatedSpPopResult : IEventSystemHandler
{
    void CreateResult(int stateNum, GameObject resultObject);
}

public interface IEventReciever_PopupButton : IEventSystemHandler
{
    void PopupButtonResult(PopupDefine.POPUP_BUTTON popButton);
}

// ボタンのタイプ
public enum ButtonSeKind
{
    None,
    Yes,
    No,
    Close,
    RecipeTeamRemove,
}

/// <summary>
/// 絵柄カードのタイプ
/// </summary>
public enum CardType
{
    NOT_CLEAR,  // 未クリア(表絵柄)
    CLEAR,      // クリア(クリア絵柄)
    UNOPEN,     // 未開放
}
/// <summary>
/// 難易度種類
/// </summary>
public enum Difficulty
{
    /// <summary>
    /// Implicit values run 0 to 2 in this order.
    /// </summary>
    EASY,
    NORMAL,
    HARD,
}

/// <summary>
/// リージョン
/// </summary>
public enum Country
{
    /// <summary>
    /// JAPAN is pinned to 0, so its value holds even if regions are added before it.
    /// </summary>
    JAPAN = 0,
}

public enum FingerDirection
{
    /// <summary>
    /// None is -1, so Right starts at 0 and the four directions take 0 to 3.
    /// </summary>
    None = -1,
    Right,
    Left,
    Top,
    Down,
}

/// <summary>
/// Each step's number comes from its position, so inserting, removing or reordering a step changes
/// the value of every later step; any stored or compared step number shifts with it.
/// </summary>
public enum TutorialStep
{

    None,  // なし

    Farm_Explain_Opening,  // 畑説明（全体）
    Farm_Explain_PlantBean,  // Beanを植えましょう説明
    Farm_Action_PlantBean,  // Beanを植えさせる
    Farm_Explain_TimeGrowUp,  // 一定時間ふとると全員が成長します
    Farm_Explain_UseGrowUpItemAll_PopUp, // 親方指示所　説明
    Farm_Explain_UseGrowUpItemAll_Fukidashi, // 親方指示所　ボタン
    Farm_Action_UseGrowUpItemAll, // 親方の指示！
    Farm_Explain_HarvestBean, // 収穫説明
    Farm_Action_HarvestBean, // 収穫させる
    Farm_Explain_HarvestBeanSummary, // 農場チュートリアル完了
    Farm_Action_PushRecipeButton_Formation, // レシピボタンへ案内

    Recipe_Action_PushFormationButton, // 編成ボタン
    Recipe_Explain_Formation_3Team, // チームと凸について
    Recipe_Action_Formation_3Team, // 編成
    Recipe_Action_PushActionButton, // 出陣に進む

    StageSelect_Action_SelectHokkaido, // 北海道を選ぶ
    StageSelect_Action_Choose_TeamAndSpirit, // 第一部隊が選択されてる 凸も
    StageSelect_Action_PushSortieButton, // 出陣ボタン

    Battle_Explain_ClearCondition, // 戦闘開始
    Battle_Explain_BATTLE, // 戦闘の説明
    Battle_Explain_Load, // カート説明
    Battle_Selection_Load, // カート選択
    Battle_Selection_Recipe, // メインレシピ選択
    Battle_Action_UseSpiritSkill,  // スピリット凸

    Battle_Explain_ClearScreen,  // クリア画面

    Farm_Explain_StrengthSeed, // 強い種の説明
    Farm_Explain_StrengthSeed_Fukidashi, // 収穫時手おきスポットの案内
    Farm_Action_PlantStrengthSeed, // 強い種を植える

    Farm_Explain_UseGrowUpItemAll_StrengthSeed, // 親方の指示
    Farm_Action_UseGrowUpItemAll_StrengthSeed, // 親方の指示！

    Farm_Explain_HarvestStrengthBean, // 強い種を獲る説明
    Farm_Action_HarvestStrengthBean, // 強い種を獲る
    Farm_Explain_HarvestStrengthBeanSummary, // 強い種の獲得完了

    Farm_Action_PushRecipeButton_Strength, // Strengthつくる

    Recipe_Action_PushPowerUpButton, // レシピボタンを案内

    Recipe_Explain_RecipeStrength, // パワーアップレシピ

    Recipe_Action_SelectStrengthBean,
    Recipe_Action_UseStrengthBean, // 合成

    Recipe_Action_PushCharacterButton, // キャラボタン

    Character_Explain_PowerUp,
    Character_Action_PowerUp,
    Character_Explain_EffectSpiritPowerUp_Action, // 出陣で使うと効果が増える
    Character_Explain_EffectSpiritPowerUp_Farm,
    Character_Explain_PowerUpSummary,
    Character_PushFarmButton, // 畑に戻る

    Farm_Explain_FarmObject, // お得な情報

    /// <summary>
    /// Finish is last, so it holds the highest step value.
    /// </summary>
    Finish,  // オワリ
}
