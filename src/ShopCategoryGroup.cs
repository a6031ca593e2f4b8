/*
 * One page of the shop: a panel that places itself inside the scroll view's content and holds
 * shelves of item views. Init must run first to parent and size the panel. addShopData then
 * instantiates an item prefab onto a chosen shelf, fills it through ShopItem.SetMasterData and
 * records it in that shelf's list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Debug = UnityEngine.Debug;	// ログクラスの使用禁止
using Application = UnityEngine.Application; // ロードクラスの使用禁止

/// <summary>
/// ショップの棚が表示される棚を管理
/// </summary>
public class ShopCategoryGroup : MonoBehaviour {

	
    public GameObject itemPrefab;
    
    //棚の棚たちの情報
    public GameObject[] tanaObjects;
    
    //棚に並ぶ俺たち
    private List<ShopItem>[] itemList = new List<ShopItem>[2];

    // Use this for initialization
    void Start () {
        // Creates one list per shelf. addShopData needs Start to have run, since the lists are
        // null until then, and it accepts only shelf index 0 or 1.
        for (int i = 0; i < itemList.Length; ++i)
        {
            itemList[i] = new List<ShopItem>();
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    
    public void Init(){
        //まずはスクロールビュー内に頭だけ移動して位置を調整し、
        this.transform.SetParent(GameObject.Find("Canvas/ShopScroll/Viewport").transform,false);
        //コンテンツの下に来て
        var content = this.transform.parent.Find("Content").gameObject;
        // worldPositionStays is true here, so the position gained under Viewport is kept when the
        // panel moves under Content.
        this.transform.SetParent(content.transform,true);
        
        // The panel's own width becomes the LayoutElement minimum, so the content layout cannot
        // shrink the page below it.
        float prefabWidth = this.GetComponent<RectTransform>().sizeDelta.x;
        //最後にコンテンツ以下にきて伸びてくる感じ　思ったより面倒くさいんだよこれ
        //lyaoutELement差とは金に物を言わせて伸ばすように命令してる
        this.GetComponent<LayoutElement>().minWidth = prefabWidth;
    }
    
    //シーンマネージャから呼ばれる　外部からデータを持ってくるように変更したので他も変更するまではここにはお前が来るな
    //シーンマネージャではマスターデータをたどって行ってサーバから持ってきた各アイテムのデータを照合してから渡さねばならない
    public void addShopData(int tanaIndex ,ShopMasterData master, EffectClassAPIData effect,UnityEngine.Events.UnityAction<ShopItem> callback){
        var sobj = Instantiate(itemPrefab);//本体
        
        //親を指定された棚に代入
        sobj.transform.SetParent(tanaObjects[tanaIndex].transform, false);
        
        var si = sobj.GetComponent<ShopItem>();
        
        //masterリストに指定されたデータを追加
        si.SetMasterData(master, effect, callback);
        si.gameObject.SetActive(true);
        itemList[tanaIndex].Add(si);
    }
}
