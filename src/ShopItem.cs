/*
 * One item slot in the shop. SetMasterData stores the shop and effect data and fills the icon,
 * name, price and sold-out state according to the category. It also wires the button to call back
 * with this slot, which ShopManager uses to open its buy popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Debug = UnityEngine.Debug;	// ログクラスの使用禁止
using Application = UnityEngine.Application; // ロードクラスの使用禁止

public class ShopItem : MonoBehaviour {

    //ShopItemスクリプトの持ち物
    public Image    itemImage;
    public Text     itemName;
    public Text     itemPrice;
    public Button    itemButton;
    public Text    itemSoldOut;
    
    public ShopMasterData   masterData;
    public EffectClassAPIData effectData;

    void Start () {
	
	}
	
	void Update () {
	    
	}

    //データ格納用関数
    public void SetMasterData(ShopMasterData data, EffectClassAPIData effect ,UnityEngine.Events.UnityAction<ShopItem> callback){
        masterData = data;
        effectData = effect;
        // Sold-out is reset first; only an already-owned recipe turns it back on below.
        itemSoldOut.gameObject.SetActive(false);

	    //カテゴリによって、データの取り方を変える。
        switch (data.categolyId){
            // Category "1" is an item: its icon comes from the item master and its name carries
            // the amount, so amount 3 gives "Herb×3". An unknown id leaves icon and name
            // unchanged.
            case "1":
                // アイテム
                ItemData item = ItemDataMaster.SearchItem(data.id);
                if (item != null)
                {
                    itemImage.sprite = item.getIcon();
                    itemName.text = item.ItemName + "×" + data.amount.ToString();
                    break;
                }
                break;
            case "2":
                // レシピ
                string recipeId = data.id;
                if (!string.IsNullOrEmpty(recipeId))
                {
                    // A recipe the player already has in the local save is shown sold out, and its
                    // button is disabled.
                    if (LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase(recipeId) != null)
                    {
                        itemSoldOut.gameObject.SetActive(true);
                        itemButton.interactable = false;
                    }
                }
                if (RecipeDataMaster.data.recipeList.ContainsKey(data.id))
                {
                    RecipeMasterData recipe = RecipeDataMaster.data.recipeList[data.id];
                    itemName.text = recipe.recipeInfo.name;
                }
                // All recipes share one icon loaded from Resources. The name comes from the recipe
                // master only when the id exists there.
                itemImage.sprite = Resources.Load<Sprite>("Scenes/Shop/Image/RecipeIcon");
                break;
            default:
                // 未設定の場合、アイテム扱いとする。
                var defultItem = ItemDataMaster.SearchItem(data.id);
                if (defultItem != null)
                {
                    itemImage.sprite = defultItem.getIcon();
                    itemName.text = defultItem.ItemName + "×" + data.amount.ToString();
                }
                break;
        }    

        // With no matching effect, the price text keeps whatever the prefab had.
        if (effect != null){
            itemPrice.text      = effect.cost;

        }

        // Each call adds another listener without removing earlier ones.
        itemButton.onClick.AddListener(() =>{callback(this);});

    }
}
