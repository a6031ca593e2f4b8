/*
 * Runs the character screen, where the player browses saved spirits and spends bean items to give
 * the selected one experience. Start loads every saved spirit into m_seireiList, builds the
 * rotating character models from that list, caches the UI objects, and draws the first spirit;
 * later selections come in through SetSelectCharaNum. poworUp takes beans from the item store,
 * feeds them to the selected spirit, and copies level and exp back into the save data. On a
 * level-up it shows a popup, which closePopUp dismisses. The level cap is 10, and the text unlock
 * thresholds are 5, 8 and 10.
 */
using Facebook.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharactersManager : SceneCommon {

    //キャラクターリスト
    private List<SpiritBase> m_seireiList = new List<SpiritBase>();
    private Dictionary<string, LocalSaveSpirit.SpiritStatus> spiritList = new Dictionary<string, LocalSaveSpirit.SpiritStatus>();

    //現在選択している精霊の番号
    private int m_selectCharaNum;
    //豆のボタン
    private CharacterPowerUpBeanButton daizuButton;
    /// <summary>
    /// Start fetches these three buttons before the first UpdateCharaData, which reads their push
    /// state.
    /// </summary>
    private CharacterPowerUpBeanButton azukiButton;
    private CharacterPowerUpBeanButton coffeeButton;
    //画像
    public Sprite farmTypeIcon;
    public Sprite battleTypeIcon;
    public Sprite baseSprite;
    public Sprite baseSprite_Dark;

    //文章
    private Text charaNameText;     //    CharacterName
    private Text captionText;       //    Caption
    private Text skillNameText;     // Skill/SkillName
    private Text[] descriptionText;     //    Description1/Description2/Description3
    private GameObject[] descriptionLockIcon;   //    Description1/Description2/Description3
    private Text levelText;         // Level/Value
    private Text remainText;        // RemainingExp
    private Image expBar;
    private Image typeIcon;         // TypeIcon
    private GameObject expBarStartPos;
    private GameObject expBarEndPos;
    private GameObject expBarEffectPos;
    /// <summary>
    /// Static so that the static ChageExpBarEffect can reach it, which only works after
    /// GetComponent has filled it during Start.
    /// </summary>
    static public GameObject[] expBarEffectObject = null;


    /// <summary>
    /// One model per spirit, in m_seireiList order, so that one index serves the list, the models
    /// and their Base renderers.
    /// </summary>
    private GameObject[] characterObjects;
    private SpriteRenderer[] characterBaseSpriteRenderer;

    //プロパティ
    public SpiritBase choosingSpirit;
    /// <summary>
    /// Static and never assigned in this class.
    /// </summary>
    static public CharacterPowerUpBeanButton.BeanType pushButton;

    /// <summary>
    /// World-space distance from the bar's start marker to its end marker, used to place the effect
    /// along the bar.
    /// </summary>
    private float expBarWidth;

    private CharacterTutorialManager characterTutorialManager;

    //スキルの詳細ポップアップ
    private GameObject skillDescriptionPopUpObject;

    // Use this for initialization
    void Start() {

        //Initialize
        Initialize(Scene_Define.SCENE_NAME.CHARACTERS);

        //精霊データの読み込み
        LoadSpirit();

        //キャラクター生成
        characterObjects = GameObject.Find("SceneObjects/Characters/Cylinder").GetComponent<CharacterSlider>().setCharacters(m_seireiList);
        // Each model's child "Base" renderer is cached here so that ChangeBaseSprite can dim or
        // light it without searching again.
        characterBaseSpriteRenderer = new SpriteRenderer[characterObjects.Length];
        for (int i = 0; i < characterObjects.Length; i++)
        {
            characterBaseSpriteRenderer[i] = characterObjects[i].transform.FindChild("Base").GetComponent<SpriteRenderer>();
        }

        //ボタン取得
        daizuButton = GameObject.Find("Canvas/PowerUp/BeanButtons/DaizuButton").GetComponent<CharacterPowerUpBeanButton>();
        azukiButton = GameObject.Find("Canvas/PowerUp/BeanButtons/AzukiButton").GetComponent<CharacterPowerUpBeanButton>();
        coffeeButton = GameObject.Find("Canvas/PowerUp/BeanButtons/CoffeeButton").GetComponent<CharacterPowerUpBeanButton>();

        //UIのオブジェクト取得
        GetComponent();

        //キャラクター選択番号
        UpdateCharaData(m_selectCharaNum);

        //SE読み込み
        string[] SE = { "se_character_exp" , "se_common_fanfare" , "se_character_rotation" };
        // The rotation sound loaded here is the one UpdateCharaData plays, so this load comes
        // before the tutorial and LoadEnd.
        LoadSE(SE);

        //スキルの説明ポップアップボタン
        Button skillDescButton = GameObject.Find("Canvas/Skill/DescriptionButton").GetComponent<Button>();
        skillDescButton.onClick.AddListener(ShowSkillDescriptionPopup);

        //チュートリアル(説明)をプレイ
        characterTutorialManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<CharacterTutorialManager>();
        // This runs after the first spirit has been drawn, so the tutorial opens over a filled
        // screen.
        characterTutorialManager.TutorialAction();

        //処理終了
        LoadEnd();



    }

    /// <summary>
    /// Resolves every UI element once by its scene path, so the later updates only assign values.
    /// </summary>
    private void GetComponent()
    {
        //文章
        charaNameText = GameObject.Find("Canvas/CharacterDescription/CharacterName").GetComponent<Text>();
        captionText = GameObject.Find("Canvas/CharacterDescription/Caption").GetComponent<Text>();
        skillNameText = GameObject.Find("Canvas/Skill/SkillName").GetComponent<Text>();

        descriptionText = new Text[3];
        descriptionText[0] = GameObject.Find("Canvas/CharacterDescription/Description1").GetComponent<Text>();
        descriptionText[1] = GameObject.Find("Canvas/CharacterDescription/Description2").GetComponent<Text>();
        descriptionText[2] = GameObject.Find("Canvas/CharacterDescription/Description3").GetComponent<Text>();

        descriptionLockIcon = new GameObject[3];
        descriptionLockIcon[0] = GameObject.Find("Canvas/CharacterDescription/Description1/LockIcon");
        descriptionLockIcon[1] = GameObject.Find("Canvas/CharacterDescription/Description2/LockIcon");
        descriptionLockIcon[2] = GameObject.Find("Canvas/CharacterDescription/Description3/LockIcon");

        levelText = GameObject.Find("Canvas/Status/Level/Value").GetComponent<Text>();

        remainText = GameObject.Find("Canvas/Status/RemainingExp").GetComponent<Text>();

        expBar = GameObject.Find("Canvas/Status/ExpBar/NowExp/image").GetComponent<Image>();

        typeIcon = GameObject.Find("Canvas/CharacterDescription/TypeIcon").GetComponent<Image>();

        expBarStartPos = GameObject.Find("Canvas/Status/ExpBar/StartPos");
        expBarEndPos = GameObject.Find("Canvas/Status/ExpBar/EndPos");
        expBarEffectPos = GameObject.Find("Canvas/Status/ExpBar/Effect");

        // The start marker's x plus this width times a 0 to 1 ratio gives the effect position on
        // the bar.
        expBarWidth = expBarEndPos.transform.position.x - expBarStartPos.transform.position.x;

        expBarEffectObject = new GameObject[2];
        expBarEffectObject[0] = GameObject.Find("Canvas/Status/ExpBar/Effect/ExpBarEffect1");
        expBarEffectObject[1] = GameObject.Find("Canvas/Status/ExpBar/Effect/ExpBarEffect2");
        // Both particle effects start paused until ChageExpBarEffect turns them on.
        expBarEffectObject[0].GetComponent<ParticleSystem>().Pause();
        expBarEffectObject[1].GetComponent<ParticleSystem>().Pause();
    }

    /// <summary>
    /// 精霊データ読み込み
    /// </summary>
    private void LoadSpirit()
    {
        // Clearing first keeps a repeat load from adding the spirits twice.
        m_seireiList.Clear();

        //データの読み込み
        SpiritBase[] sl = LocalSaveManager.GetData<LocalSaveSpirit>().GetSpiritBaseList();

        ////個別の精霊データ
        foreach (SpiritBase spirit in sl)
        {
            Debug.Log("精霊ID:" + spirit.seireiID);
            // setStatus runs on each spirit before it joins the list, so the list only holds
            // spirits that have gone through it.
            spirit.setStatus();
            m_seireiList.Add(spirit);
        }
    }

    /// <summary>
    /// 精霊マスターを保存
    /// </summary>
    private void SaveCharacterList()
    {
        foreach(SpiritBase character in m_seireiList)
        {
            // Only level and exp are written back, keyed by spirit ID; nothing is written to disk
            // until LocalSaveManager.Save is called.
            LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[character.seireiID].SpiritLevel = character.level;
            LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[character.seireiID].SpiritExp = character.exp;
        }
    }

    /// <summary>
    /// 精霊選択番号の設定
    /// </summary>
    public void SetSelectCharaNum(int seireiNum)
    {
        // Picking the spirit that is already selected does nothing, so it doesn't redraw or replay
        // the rotation sound.
        if(m_selectCharaNum != seireiNum)
        {
            m_selectCharaNum = seireiNum;
            UpdateCharaData(m_selectCharaNum);
        }
    }
    
    /// <summary>
    /// 精霊のデータ更新
    /// </summary>
    /// <param name="num"></param>
    private void UpdateCharaData(int num)
    {
        // Takes the spirit from m_selectCharaNum, while the rest of the method uses num; every
        // call in this class passes m_selectCharaNum.
        choosingSpirit = m_seireiList[m_selectCharaNum];

        //ベース画像切り替え
        ChangeBaseSprite(num);

        //Exp表示
        //必要経験値表示
        if (choosingSpirit.level < 10)
        {
            
            // Below the cap, the fill is the share of exp gained; for example, exp 30 of maxExp
            // 120 gives 0.25 and the text "あと90".
            expBar.fillAmount = (float)choosingSpirit.exp / (float)choosingSpirit.maxExp;
            remainText.text = "あと" + (choosingSpirit.maxExp - choosingSpirit.exp).ToString();
            float pos;
            if (GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().GetSubWindowActiveFlag())
            {
                // While a sub window is open, the effect is set 100 bar widths right of the start,
                // well past the end marker.
                pos = expBarStartPos.transform.position.x + expBarWidth * 100;
            }else
            {
                // With exp 30 of maxExp 120, the effect sits a quarter of expBarWidth to the right
                // of the start marker.
                pos = expBarStartPos.transform.position.x + expBarWidth * ((float)choosingSpirit.exp / (float)choosingSpirit.maxExp);
            }
            expBarEffectPos.transform.position = new Vector3(pos, expBarEffectPos.transform.position.y, expBarEffectPos.transform.position.z);
        }else
        {
            expBar.fillAmount = 1;
            remainText.text = "レベルマックス";
        }

        //タイプアイコン設置
        bool combatFlag = SpiritDataMaster.SearchSpirit(m_seireiList[num].seireiID).combatSkill;
        // The type icon comes from the master data's combatSkill flag: battle when it is true,
        // farm when it is false.
        if(combatFlag)
        {
            typeIcon.sprite = battleTypeIcon;
        }else
        {
            typeIcon.sprite = farmTypeIcon;
        }

        charaNameText.text = SpiritDataMaster.SearchSpirit(m_seireiList[num].seireiID).spiritName;
        captionText.text = SpiritDataMaster.SearchSpirit(m_seireiList[num].seireiID).spiritCaption;

        //descriptionが解放される条件
        if (m_seireiList[num].level < 5)
        {
            descriptionText[0].text = "Lv5 で解放";
            descriptionText[1].text = "Lv8 で解放";
            descriptionText[2].text = "Lv10 で解放";
            descriptionLockIcon[0].SetActive(true);
            descriptionLockIcon[1].SetActive(true);
            descriptionLockIcon[2].SetActive(true);
        }
        else if (m_seireiList[num].level < 8)
        {
            descriptionText[0].text = SpiritDataMaster.SearchSpirit(m_seireiList[num].seireiID).spiritDescription[0];
            descriptionText[1].text = "Lv8 で解放";
            descriptionText[2].text = "Lv10 で解放";
            descriptionLockIcon[0].SetActive(false);
            descriptionLockIcon[1].SetActive(true);
            descriptionLockIcon[2].SetActive(true);
        }
        else if(m_seireiList[num].level < 10)
        {
            descriptionText[0].text = SpiritDataMaster.SearchSpirit(m_seireiList[num].seireiID).spiritDescription[0];
            descriptionText[1].text = SpiritDataMaster.SearchSpirit(m_seireiList[num].seireiID).spiritDescription[1];
            descriptionText[2].text = "Lv10 で解放";
            descriptionLockIcon[0].SetActive(false);
            descriptionLockIcon[1].SetActive(false);
            descriptionLockIcon[2].SetActive(true);
        }else if(m_seireiList[num].level == 10)
        {
            descriptionText[0].text = SpiritDataMaster.SearchSpirit(m_seireiList[num].seireiID).spiritDescription[0];
            descriptionText[1].text = SpiritDataMaster.SearchSpirit(m_seireiList[num].seireiID).spiritDescription[1];
            descriptionText[2].text = SpiritDataMaster.SearchSpirit(m_seireiList[num].seireiID).spiritDescription[2];
            descriptionLockIcon[0].SetActive(false);
            descriptionLockIcon[1].SetActive(false);
            descriptionLockIcon[2].SetActive(false);
        }

        //スキル
        skillNameText.text = SpiritDataMaster.SearchSpirit(m_seireiList[num].seireiID).skillName;

        //レベル
        levelText.text = choosingSpirit.level.ToString();

        // The rotation sound plays only when no bean button reports push, so a refresh that
        // follows feeding beans stays quiet.
        if(!daizuButton.push && !azukiButton.push && !coffeeButton.push)
        {
            PlaySE("se_character_rotation");
        }

    }

    /// <summary>
    /// 豆を消費してレベルアップ（戻り値：レベルアップしたかどうか)
    /// </summary>
    public bool poworUp(CharacterPowerUpBeanButton.BeanType type, float amount)
    {
        // Spirits at level 10 or higher take no beans and report no level-up.
        if(m_seireiList[m_selectCharaNum].level >= 10)
        {
            return false;
        }
        string itemID = string.Empty;
        int usedAmount = 0;
        int decreasedAmount = (int)amount;

        switch (type)
        {
            case CharacterPowerUpBeanButton.BeanType.DAIZU:
                itemID = "IBE00001";
                break;
            case CharacterPowerUpBeanButton.BeanType.AZUKI:
                itemID = "IBE00002";
                break;
            case CharacterPowerUpBeanButton.BeanType.COFFEE:
                itemID = "IBE00003";
                break;
        }

        // CheckBeanDecrease returns -1 when enough beans are held, and otherwise removes every
        // bean held and returns that count.
        usedAmount = CheckBeanDecrease(itemID, decreasedAmount);

        // In both branches, the beans used equal the smaller of the request and the stock. Holding
        // 8 with 5 requested removes 5 here; holding 3 with 5 requested has already removed 3, and
        // 3 is fed.
        if(usedAmount ==-1)
        {
            ItemManager.ItemControll(itemID, -decreasedAmount);
        }else
        {
            decreasedAmount = usedAmount;
        }
        // The button maximums are refreshed right after the beans are removed, so they match the
        // new stock.
        daizuButton.setMaxNum();
        azukiButton.setMaxNum();
        coffeeButton.setMaxNum();
        //レベルアップ
        bool levelUpFlag = false;

        if (itemID != string.Empty)
        {
            // powerUp returns a negative value when there was no level-up. A value of 0 or more
            // marks a level-up, and that many beans are credited back to the same item.
            int exp = m_seireiList[m_selectCharaNum].powerUp(decreasedAmount);
            if (exp >=0)
            {
                ItemManager.ItemControll(itemID, exp);
                daizuButton.setMaxNum();
                azukiButton.setMaxNum();
                coffeeButton.setMaxNum();
                // The level-up path saves to disk before the popup, once the returned beans have
                // been credited.
                LocalSaveManager.Save();

                //レベルアップ時にポップアップ表示
                PopUpConfig popupConfig = new PopUpConfig(TextDataMaster.GetText().character_levelUp, closePopUp);
                popupConfig.addButton(new PopupButtonConfig("OK", closePopUp, ButtonSeKind.Yes));
                PopUpMenu.ShowPopUp(popupConfig);
                // Setting the sub-window flag holds back the exp bar effect and pauses the music
                // until closePopUp clears it.
                GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
                bgmManager.PauseBGM();

                PlaySE("se_common_fanfare");

                //チュートリアル更新用flag
                levelUpFlag = true;

            }
        }

        // The new level and exp are copied into the save structure whether or not a level-up
        // happened, and the screen is then redrawn.
        SaveCharacterList();

        UpdateCharaData(m_selectCharaNum);

        return levelUpFlag;
    }

    /// <summary>
    /// Undoes what the level-up path set up: it clears the sub-window flag, resumes the music,
    /// stops the fanfare, and lets the tutorial react to the level-up.
    /// </summary>
    public void closePopUp()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
        bgmManager.ReplayBGM();
        seManager.Stop("se_common_fanfare");
        //チュートリアル実行
        characterTutorialManager.CheckTutorialEvent(CharacterTutorialManager.TapKind.levelUp, null);
    }

    /// <summary>
    /// Returns -1 without changing anything when the stock covers the request. Otherwise it takes
    /// the whole stock, saves, and returns how much was taken.
    /// </summary>
    private int CheckBeanDecrease(string itemId,int decreaseAmount)
    {
        int haveItemAmount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[itemId];
        
        if (haveItemAmount >= decreaseAmount) {
            return -1;
        }

        ItemManager.ItemControll(itemId, -haveItemAmount);
        LocalSaveManager.Save();
        return haveItemAmount;
    }

    /// <summary>
    /// ベースの画像変更
    /// num = 選択中のキャラ
    /// </summary>
    private void ChangeBaseSprite(int num)
    {
        // Only the selected index gets the bright base; the others are set dark only when they
        // aren't dark already.
        for (int i = 0; i < characterBaseSpriteRenderer.Length; i++)
        {
            if (i == num)
            {
                characterBaseSpriteRenderer[i].sprite = baseSprite;
            }
            else if (characterBaseSpriteRenderer[i].sprite != baseSprite_Dark)
            {
                characterBaseSpriteRenderer[i].sprite = baseSprite_Dark;
            }
        }

    }

    /// <summary>
    /// ExpBarのエフェクトの設定
    /// </summary>
    /// <param name="isActive"></param>
    static public void ChageExpBarEffect(bool isActive)
    {
        //ステータスタブが選択中なら設定
        if (isActive)
        {
            expBarEffectObject[0].GetComponent<ParticleSystem>().Play();
            expBarEffectObject[1].GetComponent<ParticleSystem>().Play();
            expBarEffectObject[0].GetComponent<ParticleSystem>().loop = true;
            expBarEffectObject[1].GetComponent<ParticleSystem>().loop = true;
        }
        else
        {
            expBarEffectObject[0].GetComponent<ParticleSystem>().loop = false;
            expBarEffectObject[1].GetComponent<ParticleSystem>().loop = false;
        }
    }

    /// <summary>
    /// Tells whether feeding this bean type can do anything: it can't when the selected spirit is
    /// at level 10 or that bean's stock is 0 or less.
    /// </summary>
    public bool CanEffect(CharacterPowerUpBeanButton.BeanType beanType)
    {
        //リミット突破済み
        int level = m_seireiList[m_selectCharaNum].level;
        if (level == 10)
        {
            return false;
        }

        int amount = 0;
        switch (beanType)
        {
            case CharacterPowerUpBeanButton.BeanType.DAIZU:
                amount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00001"];
                break;
            case CharacterPowerUpBeanButton.BeanType.AZUKI:
                amount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00002"];
                break;
            case CharacterPowerUpBeanButton.BeanType.COFFEE:
                amount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00003"];
                break;
        }

        //豆の所有数が０ならfalse
        if(amount <= 0)
        {
            return false;
        }

        return true;
    }

    public void ShowSkillDescriptionPopup()
    {
        // The sub-window flag is set before the popup is built, and CloseSkillDescriptionPopUp
        // clears it again.
        SetSubWindowActiveFlag(true);

        //Resources/Scenes/Characters/SkillDescriptionPopUpからプレハブを探す
        string path = "Scenes/Characters/SkillDescriptionPopUp";

        //プレハブを取得(ヒエラルキーには存在しないけどゲーム自体が入っている)
        GameObject prefab = (GameObject)Resources.Load(path);

        // Only the most recent instance is kept in this field, and that is the one
        // CloseSkillDescriptionPopUp destroys.
        skillDescriptionPopUpObject = Instantiate(prefab);

        //バツボタンのイベント登録
        Button closeButton = skillDescriptionPopUpObject.transform.FindChild("CloseButton").GetComponent<Button>();
        closeButton.onClick.AddListener(CloseSkillDescriptionPopUp);

        //スキルの名前とか説明文を埋め込む
        Text skillName = skillDescriptionPopUpObject.transform.FindChild("BackImage/SkillName").GetComponent<Text>();
        Text skillDescription = skillDescriptionPopUpObject.transform.FindChild("BackImage/SkillDescription").GetComponent<Text>();

        // The text comes from the master data entry of choosingSpirit, the spirit UpdateCharaData
        // last set.
        skillName.text = SpiritDataMaster.SearchSpirit(choosingSpirit.seireiID).skillName;
        skillDescription.text = SpiritDataMaster.SearchSpirit(choosingSpirit.seireiID).skillDescription;
    }


    public void CloseSkillDescriptionPopUp()
    {
        SetSubWindowActiveFlag(false);
        Destroy(skillDescriptionPopUpObject);
    }
}
