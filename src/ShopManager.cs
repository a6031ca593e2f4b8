/*
 * Runs the shop scene. Start creates one ShopCategoryGroup page per shop page in the master data
 * and requests the effect list from the server; ShowShopItem then matches each shelf entry to its
 * effect and adds it to its page. Update turns horizontal swipes into page moves and eases the
 * scroll view toward the position chosen by MovePage. Tapping an item opens BuyPopup, whose
 * purchase button leads to Confirm. Confirm checks the coin balance, asks the server to spend
 * coins and grants the item or recipe locally.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Debug = UnityEngine.Debug;	// ログクラスの使用禁止
using Application = UnityEngine.Application; // ロードクラスの使用禁止

/// <summary>
/// ショップの表示
/// </summary>
public class ShopManager : SceneCommon
{

    const int                   VIEW_ITEM_NUM = 10;//一度に表示するアイテム数

    public GameObject           CategoryObjectPrefab;
    public GameObject           buyPopupPrefab;
    public int                  itemPageNum = 0;
    public ScrollRect           scrollView;
    public Text                 NekoText;
    public GameObject           ArrowLeft;
    public GameObject           ArrowRight;

    /// <summary>
    /// Normalised horizontal scroll position of the current page; MovePage sets it and Update moves
    /// the scroll view toward it.
    /// </summary>
    private float               targetPosition;

    /// <summary>
    /// Pages are kept in the same order as ShopDataMaster.data.ShopPageList; ShowShopItem relies on
    /// that order to index pages by tanaKind.
    /// </summary>
    private List<ShopCategoryGroup>     categoryObjectList;

    //Use this for initialization
    void Start()
    {
        Initialize(Scene_Define.SCENE_NAME.SHOP);

        //リストを作る。
        categoryObjectList = new List<ShopCategoryGroup>();
        foreach (ShopPageData page in ShopDataMaster.data.ShopPageList)
        {
            var o = Instantiate(CategoryObjectPrefab);//本体
            ShopCategoryGroup sg = o.GetComponent<ShopCategoryGroup>();
            sg.Init();
            categoryObjectList.Add(sg);
            
        }

        GetEffectListAPIData data = new GetEffectListAPIData();
        // Items are added only in ShowShopItem when the response arrives, onto the pages created
        // above.
        PostWebRequest<GetEffectListAPIData.Response>(data, ShowShopItem);

        // 一番左のページから初めにする。
        scrollView.horizontalNormalizedPosition = 0f;
        // MovePage(0) sets the first page's description, target position and arrows.
        MovePage(0);

        // SE追加
        LoadSE(new string[] { "se_common_pageChange" });

        // 最後にロード完了通知
        LoadEnd();
    }

    //シーンマネージャ内で使用する棚の所全部を作る。棚の数が変わるとこにも対応できる
    public void ShowShopItem(GetEffectListAPIData.Response response)
    {
        // tanaKind counts pages and tanaIndex counts shelves within a page, so the second page's
        // first shelf goes to categoryObjectList[1] with tanaIndex 0.
        int tanaKind = 0;
        foreach(ShopPageData pageData in ShopDataMaster.data.ShopPageList){
            int tanaIndex = 0;
            foreach(ShopMasterData[] tanaData in pageData.tanaList){
                foreach(ShopMasterData listData in tanaData){


                    // Linear search for the effect whose id matches the entry's effectId. effect
                    // stays null when none matches, and the slot then shows no server price.
                    EffectClassAPIData effect = null;
                    foreach (EffectClassAPIData eData in response.effect_list){
                        if (eData.effect_id == listData.effectId){
                            effect = eData;
                            break;
                        }
                    }

                    
                    categoryObjectList[tanaKind].addShopData(tanaIndex, listData , effect,BuyPopup);  
                    
                }
                tanaIndex ++;
            }
            tanaKind ++;
        }
    }

    void Update()
    {
        // No swipes or scrolling are handled while a sub window is flagged active.
        if (GetSubWindowActiveFlag()){
            return;
        }

        GodPhase phase = GodTouch.GetPhase ();
        if (phase == GodPhase.Began) {
            Debug.Log ("GodPhase.Began");
            startPos = GodTouch.GetPosition ();
        }else if (phase == GodPhase.Moved) {
            Debug.Log ("GodPhase.Moved");
            Debug.Log (move);
        } else if (phase == GodPhase.Ended) {
            Debug.Log ("GodPhase.Ended");
            move = 0;
            // A swipe with x = -1 moves to the next page and x = 1 to the previous one. Any other
            // swipe, or none, calls MovePage(0), which only refreshes the current page.
            Vector3 effect = GodTouch.GetSwipeVector ();
            bool hold = GodTouch.GetLongPress ();
            if (effect != Vector3.zero) {
                if (effect.x == -1) {
                    move = 1;
                }else if(effect.x == 1) {
                    move = -1;
                }
            }

            MovePage (move);

        }else if(phase == GodPhase.None){
            // While untouched, the scroll view covers 16% of the remaining distance each frame;
            // from 0 toward 0.5 it goes to 0.08, then about 0.147.
            if( scrollView.horizontalNormalizedPosition != targetPosition) {
                scrollView.horizontalNormalizedPosition = Mathf.Lerp ( scrollView.horizontalNormalizedPosition, targetPosition, 0.16f);
            } 
        }
    }

    private Vector3 startPos;
    private int move;

    public void MovePage(int move){
        //もし次の移動があるなら、移動する
        int nextPage = itemPageNum + move;
        if(categoryObjectList!=null){
            // Out-of-range moves change nothing, but the arrows are still updated below.
            if ((0 <= nextPage) &&  (nextPage  < categoryObjectList.Count)) {
                //効果音
                Debug.Log (itemPageNum+" -> "+nextPage);
                if (itemPageNum != nextPage) {
                    PlaySE("se_common_pageChange");
                }
                int all = categoryObjectList.Count ;
                // Pages are spread evenly over 0 to 1: with 3 pages, page 0 is at 0, page 1 at 0.5
                // and page 2 at 1.
                targetPosition = 1.0f / (all-1) * (nextPage);
                
                itemPageNum = nextPage;
                // ShopCategoryList is indexed by page number, so it needs at least as many entries
                // as there are pages.
                NekoText.text =  ShopDataMaster.data.ShopCategoryList[itemPageNum].description;
            }
            // The left arrow is hidden on the first page and the right arrow on the last.
            ArrowLeft.SetActive(itemPageNum != 0);
            ArrowRight.SetActive(!(itemPageNum == categoryObjectList.Count - 1));
        }
    }

    public void BuyPopup(ShopItem item){

        // The shared popup prefab is filled with this item's name, icon and description before it
        // is shown.
        buyPopupPrefab.transform.FindChild ("Name").GetComponent<Text> ().text = item.itemName.text;
        buyPopupPrefab.transform.FindChild ("Image").GetComponent<Image> ().sprite = item.itemImage.sprite;
        buyPopupPrefab.transform.FindChild ("Description").GetComponent<Text> ().text = item.masterData.description;

        // SE再生
        PlaySE("se_common_yes_button");

        PopUpConfig conf = new PopUpConfig (buyPopupPrefab ,()=>{ ResetCantTapSubWindow(); } );
        conf.addButton (new PopupButtonConfig("購入",()=>{
            Confirm(item);
        }, ButtonSeKind.Yes ));
        PopUpMenu.ShowPopUp(conf);
        // Taps elsewhere stay blocked until one of the popup's close actions lifts the block.
        SetCantTapSubWindow();
    }

    public void Confirm(ShopItem item ) {

        //購入金額
        string n = item.itemName.text;
        string h = item.itemPrice.text;
        PopUpConfig conf = new PopUpConfig ( n + "を小判"+ h +"枚で購入します。" ,()=>{ ResetCantTapSubWindow(); } );
        conf.addButton (new PopupButtonConfig("はい",()=>{
            
            // Free and charged coins are added as long, so 50 free and 30 charged give 80. That is
            // short of a cost of "100", so the top-up popup is shown instead of calling the
            // server. This step needs item.effectData, which ShowShopItem leaves null when no
            // effect matched.
            long now = LocalSaveManager.GetData<LocalSaveUser> ().FreeKoban + LocalSaveManager.GetData<LocalSaveUser> ().ChargedKoban;
            
            if (now < long.Parse(item.effectData.cost)) {
                PopUpConfig conf1 = new PopUpConfig ("小判が足りません。" ,()=>{ ResetCantTapSubWindow(); } );
                conf1.addButton (new PopupButtonConfig("小判ショップ",()=>{
                    ResetCantTapSubWindow();
                    NewPurchaseShopPopUp.ShowPopUp                (); }));
                PopUpMenu.ShowPopUp (conf1);
                return;
            }
            
            // 実行
            UpdateKobanAPIData data = new UpdateKobanAPIData ();
            data.SetRequest ("effect_id", item.effectData.effect_id);
            // Balances are overwritten with the server's values only when bl_result is true; the
            // item is then granted by category and everything is saved once.
            PostWebRequest<UpdateKobanAPIData.Response> (data , (UpdateKobanAPIData.Response res)=>{
                // 成功可否を確認して処理を加える
                if (res.bl_result)
                {
                    LocalSaveManager.GetData<LocalSaveUser>().FreeKoban = res.free_gold;
                    LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban = res.gold;
                    string id = item.masterData.id;
                    switch (item.masterData.categolyId)
                    {
                        // Category "1" and unknown categories go through ItemManager.ItemControll
                        // with the master amount.
                        case "1":
                            ItemManager.ItemControll(item.masterData.id, item.masterData.amount);
                            break;
                        case "2":
                            // A recipe is added with status (1, 0) only if it is not yet owned,
                            // and its slot is then marked sold out.
                            if (LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase(id) == null)
                            {
                                LocalSaveRecipe.RecipeStatus status = new LocalSaveRecipe.RecipeStatus(1, 0);
                                LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList.Add(id, status);
                                item.itemSoldOut.gameObject.SetActive(true);
                                item.itemButton.interactable = false;
                            }
                            break;
                        default:
                            ItemManager.ItemControll(item.masterData.id, item.masterData.amount);
                            break;
                    }

                    LocalSaveManager.Save();
                    HeaderController.UpdateKobanAmount();


                    PopUpConfig conf4 = new PopUpConfig ("購入しました。" ,()=>{ ResetCantTapSubWindow(); } );
                    conf4.addButton (new PopupButtonConfig("持ち物",()=>{
                        ResetCantTapSubWindow();
                        BelongPopupView.ShowPopUp                ();}));
                    PopUpMenu.ShowPopUp (conf4);
                }
                else
                {
                    PopUpConfig conf5 = new PopUpConfig ("購入に失敗しました。" ,()=>{ ResetCantTapSubWindow(); } );
                    conf5.addButton (new PopupButtonConfig("閉じる",()=>{ ResetCantTapSubWindow(); }));
                    PopUpMenu.ShowPopUp (conf5);
                }
            });
        },ButtonSeKind.Yes));
        // Every close path, including "No", lifts the tap block set in BuyPopup.
        conf.addButton (new PopupButtonConfig("いいえ",()=>{ ResetCantTapSubWindow();}, ButtonSeKind.No ));
        PopUpMenu.ShowPopUp(conf);

    }

}
