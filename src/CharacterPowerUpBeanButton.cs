/*
 * Drives one bean button that spends a bean type to power up the selected character, repeating the
 * feed while the button is held. A press claims the shared CharactersManager.pushButton lock,
 * starts the button, exp-bar and bean animations, and calls powerUp at once. Update then repeats
 * powerUp on a shrinking interval until the button is released, manager.CanEffect fails or a
 * sub-window opens. Each of these three exits turns off whatever is still on, stops the sound and
 * resets decreaseAmount. Start must finish its setup chain before any press, because the handlers
 * use the looked-up objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterPowerUpBeanButton : EventBase 
{
    /// <summary>
    /// Only the image and effect pair matching type is looked up in SetEachBeanObject; the other
    /// four stay null, which is why every method switches on type before touching them.
    /// </summary>
    private GameObject daizuImageObject;
    private GameObject azukiImageObject;
    private GameObject coffeeImageObject;
    private GameObject daizuButtonEffect;
    private GameObject azukiButtonEffect;
    private GameObject coffeeButtonEffect;

    /// <summary>
    /// Absolute hierarchy paths handed to GameObject.Find, so these objects must exist and be
    /// active when Start runs.
    /// </summary>
    private string daizuImagePath = "Canvas/PowerUp/BeanButtons/DaizuButton/DaizuImage";
    private string azukiImagePath = "Canvas/PowerUp/BeanButtons/AzukiButton/AzukiImage";
    private string coffeeImagePath = "Canvas/PowerUp/BeanButtons/CoffeeButton/CoffeeImage";
    private string daizuButtonEffectPath = "ButtonEffect/DaizuButtonEffect";
    private string azukiButtonEffectPath = "ButtonEffect/AzukiButtonEffect";
    private string coffeeButtonEffectPath = "ButtonEffect/CoffeeButtonEffect";

    private CharactersManager manager;
    private SceneCommon sceneCommon;
    private CharacterPowerUpBeanAnimation animationClass;
    private Text countText;
    /// <summary>
    /// Owned count of this bean's item, read once in setMaxNum; powerUp does nothing while it is 0.
    /// </summary>
    private int maxNum;
    /// <summary>
    /// startTime and waitTime together form the repeat timer that Update checks while push is set.
    /// </summary>
    private float startTime;
    
    public bool push;
    /// <summary>
    /// Amount sent to manager.poworUp on each tick; it grows by expBarSpeedUpRate per tick and goes
    /// back to 1 whenever a hold ends.
    /// </summary>
    public float decreaseAmount = 1;
    private float waitTime;
    private float expBarSpeedUpRate = 1.02f;
    /// <summary>
    /// These three flags record what the press turned on, so each teardown path only switches off
    /// what is actually active.
    /// </summary>
    private bool isAnimation;
    private bool isExpBarEffect;
    private bool isBeanAnimation;

    private CharacterTutorialManager characterTutorialManager;

    public BeanType type;
    public enum BeanType
    {
        NONE = 0,
        /// <summary>
        /// DEFAULT is an alias of NONE, so both names compare equal.
        /// </summary>
        DEFAULT = NONE,
        DAIZU = 1,
        AZUKI = 2,
        COFFEE = 3
    }

    // Use this for initialization
    void Start()
    {
        // setObjects must run before setMaxNum, which writes countText. SetEachBeanObject must
        // also run first, because ChangeButtonState colors the image it finds.
        Initialize();
        setObjects();
        SetEachBeanObject();
        setMaxNum();
        characterTutorialManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<CharacterTutorialManager>();
    }

    void Update()
    {
        if (!sceneCommon.GetSubWindowActiveFlag())
        {
            // Losing the ability to apply this bean cancels an active hold the same way a release
            // does, but it leaves the pushButton lock and cantTapButton as they are.
            if (!manager.CanEffect(type))
            {
                if (isAnimation) ChangeButtonAnimation(false);
                if (isExpBarEffect) {
                    CharactersManager.ChageExpBarEffect(false);
                    isExpBarEffect = false;
                }
                if (isBeanAnimation)
                {
                    // createBeanType is static and shared by all bean buttons; NONE tells the bean
                    // animation to stop producing beans.
                    CharacterPowerUpBeanAnimation.createBeanType = CharacterPowerUpBeanButton.BeanType.NONE;
                    isBeanAnimation = false;

                }

                if (decreaseAmount >= manager.choosingSpirit.maxExp / 1000 && isExpBarEffect) {
                    CharactersManager.ChageExpBarEffect(false);
                    isExpBarEffect = false;
                }
                ChangeButtonEffect(false);
                push = false;
                decreaseAmount = 1;
            }

            // The interval shrinks to 70% after each tick: ticks come about 0.3s, 0.21s, 0.147s
            // and 0.103s after the previous one, so holding speeds up the feed.
            if (push && (Time.time - startTime > waitTime))
            {
                startTime = Time.time;
                waitTime *= 0.7f;
                powerUp();
            }
        }
        else {

            if (isAnimation) ChangeButtonAnimation(false);
            ChangeButtonEffect(false);
            if (isExpBarEffect) {
                CharactersManager.ChageExpBarEffect(false);
                isExpBarEffect = false;
            }
            if (isBeanAnimation) {
                CharacterPowerUpBeanAnimation.createBeanType = CharacterPowerUpBeanButton.BeanType.NONE;
                isBeanAnimation = false;

            }
            push = false;
            decreaseAmount = 1;

        }
    }

    override public void pointerDown()
    {
        // Only one bean button may be active at a time: if another type holds the lock, this press
        // is ignored.
        if(CharactersManager.pushButton != BeanType.NONE && CharactersManager.pushButton != type)
        {
            return;
        }

        if(sceneCommon.m_playingData.cantTapButton)
        {
            return;
        }

        // The lock is claimed before the CanEffect check, so a press that cannot feed still holds
        // it until pointerUp releases it.
        if(CharactersManager.pushButton == BeanType.NONE) CharactersManager.pushButton = type;

        if (!manager.CanEffect(type)) return;

        // Blocks further taps until pointerUp clears the flag.
        sceneCommon.m_playingData.cantTapButton = true;

        characterTutorialManager.CheckTutorialEvent(CharacterTutorialManager.TapKind.Enter);

        ChangeButtonAnimation(true);
        ChangeButtonEffect(true);
        CharactersManager.ChageExpBarEffect(true);
        isExpBarEffect = true;

        CharacterPowerUpBeanAnimation.createBeanType = type;

        sceneCommon.PlaySE("se_character_exp");
        isBeanAnimation = true;
        push = true;

        // The first tick happens immediately on press; waitTime is set after it, so Update's first
        // repeat waits 0.3s from startTime.
        startTime = Time.time;
        powerUp();
        waitTime = 0.3f;
    }

    override public void pointerUp()
    {
        // Saving runs on every release, even from a button that never held the lock.
        LocalSaveManager.Save();

        // Releases from a button that does not own the lock stop here and leave the other button's
        // hold untouched.
        if (CharactersManager.pushButton != type) return;
        if (CharactersManager.pushButton == type) CharactersManager.pushButton = BeanType.NONE;
        

        if (isAnimation) ChangeButtonAnimation(false);
        ChangeButtonEffect(false);
        if (isExpBarEffect) {
            CharactersManager.ChageExpBarEffect(false);
            isExpBarEffect = false;
        }
        if (isBeanAnimation) {
            CharacterPowerUpBeanAnimation.createBeanType = CharacterPowerUpBeanButton.BeanType.NONE;
            isBeanAnimation = false;
        }

        characterTutorialManager.CheckTutorialEvent(CharacterTutorialManager.TapKind.Exit);

        sceneCommon.StopSE("se_character_exp");
        sceneCommon.m_playingData.cantTapButton = false;
        push = false;
        decreaseAmount = 1;
    }

    public void setObjects()
    {
        // The count label is a child of this button; the managers and the bean animation are found
        // by scene path.
        countText = gameObject.transform.FindChild("BeanAmount/Value").gameObject.GetComponent<Text>();
        manager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<CharactersManager>();
        sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        animationClass = GameObject.Find("SceneObjects/BeanAnimation").GetComponent<CharacterPowerUpBeanAnimation>();
    }

    public void SetEachBeanObject()
    {
        switch (type)
        {
            case BeanType.DAIZU:
                daizuImageObject = GameObject.Find(daizuImagePath);
                daizuButtonEffect = GameObject.Find(daizuButtonEffectPath);
                daizuButtonEffect.SetActive(false);
                break;
            case BeanType.AZUKI:
                azukiImageObject = GameObject.Find(azukiImagePath);
                azukiButtonEffect = GameObject.Find(azukiButtonEffectPath);
                azukiButtonEffect.SetActive(false);
                break;
            case BeanType.COFFEE:
                coffeeImageObject = GameObject.Find(coffeeImagePath);
                coffeeButtonEffect = GameObject.Find(coffeeButtonEffectPath);
                coffeeButtonEffect.SetActive(false);
                break;
            default:
                break;
        }
    }

    public void setMaxNum() {

        // Each bean type maps to a fixed item ID; NONE leaves maxNum at its previous value, which
        // is 0 unless set before.
        switch (type) {
            case BeanType.DAIZU:
                maxNum = ItemManager.GetItemAmount("IBE00001");
                break;
            case BeanType.AZUKI:
                maxNum = ItemManager.GetItemAmount("IBE00002");
                break;
            case BeanType.COFFEE:
                maxNum = ItemManager.GetItemAmount("IBE00003");
                break;
            case BeanType.NONE:
                break;
        }   

        // With no beans the button becomes non-interactable and its image is dimmed.
        if(maxNum == 0)
        {
            ChangeButtonState(false);
        }
        else
        {
            ChangeButtonState(true);
        }
        countText.text = maxNum.ToString();
    }

    private void powerUp()
    {
        if (maxNum > 0)
        {
            // Growth stops once the amount passes a fraction of the spirit's maxExp. For example,
            // with maxExp 1500 the limit is 10, and starting from 1 at 1.02 per tick it takes
            // about 117 ticks to pass it.
            if (decreaseAmount <= manager.choosingSpirit.maxExp / 150)
            {
                decreaseAmount *= expBarSpeedUpRate;
            }

            // A true result from poworUp ends the hold, so the player must press again to keep
            // feeding.
            if (manager.poworUp(type, decreaseAmount))
            {
                push = false;
                decreaseAmount = 1;
            }
        }
    }
    
    private void ChangeButtonAnimation(bool isPush)
    {
        // Recorded before the switch so teardown code knows an ON trigger is pending its matching
        // OFF.
        isAnimation = isPush;
        switch (type)
        {
            case CharacterPowerUpBeanButton.BeanType.DAIZU:
                if (isPush) {
                    daizuImageObject.GetComponent<Animator>().SetTrigger("DaizuButton_ON");
                } else {
                    // All three bean types share one OFF trigger name, while each has its own ON
                    // trigger.
                    daizuImageObject.GetComponent<Animator> ().SetTrigger ("BeanButton_OFF");
                }
                break;
            case CharacterPowerUpBeanButton.BeanType.AZUKI:
                if (isPush) {
                    azukiImageObject.GetComponent<Animator>().SetTrigger("AzukiButton_ON");
                } else {
                    azukiImageObject.GetComponent<Animator> ().SetTrigger ("BeanButton_OFF");
                }
                break;
            case CharacterPowerUpBeanButton.BeanType.COFFEE:
                if (isPush) {
                    coffeeImageObject.GetComponent<Animator>().SetTrigger("CoffeeButton_ON");
                } else {
                    coffeeImageObject.GetComponent<Animator> ().SetTrigger ("BeanButton_OFF");
                }
                break;
            default:
                break;
        }
    }

    private void ChangeButtonEffect(bool isActive) {
        switch (type)
        {
            case CharacterPowerUpBeanButton.BeanType.DAIZU:
                daizuButtonEffect.SetActive(isActive);
                break;
            case CharacterPowerUpBeanButton.BeanType.AZUKI:
                azukiButtonEffect.SetActive(isActive);
                break;
            case CharacterPowerUpBeanButton.BeanType.COFFEE:
                coffeeButtonEffect.SetActive(isActive);
                break;
            default:
                break;
        }
    }

    private void ChangeButtonState(bool isActive)
    {
        gameObject.GetComponent<Button>().interactable = isActive;

        Color tmpColor;
        if (isActive)
        {
            // Full opacity when usable and half alpha when disabled; only the alpha differs.
            tmpColor = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            tmpColor = new Color(1f, 1f, 1f, 0.5f);
        }
        switch (type)
        {
            case BeanType.DAIZU:
                daizuImageObject.GetComponent<Image>().color = tmpColor;
                break;
            case BeanType.AZUKI:
                azukiImageObject.GetComponent<Image>().color = tmpColor;
                break;
            case BeanType.COFFEE:
                coffeeImageObject.GetComponent<Image>().color = tmpColor;
                break;
            default:
                break;
        }
    }
}
