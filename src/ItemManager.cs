/*
 * Static helpers that read and change item counts in the ItemAmount data of LocalSaveUser. Bean
 * items, whose IDs start with IBE, are capped by MaxBeanCalc, which grows with the released field
 * lines. Other items are capped by the max in their master data. None of the methods that change
 * counts call Save, which is a separate call to LocalSaveManager.Save.
 */
using UnityEngine;

public class ItemManager:MonoBehaviour {

	///---------------------- ローカル数量制御系 ---------------------//

	//アイテムの増減処理
	public static bool ItemControll(string itemId,int amount){
		
		int num;
		num = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[itemId];
		// A negative amount consumes items. Any result below zero rejects the whole change.
		num += amount;
		
		//マイナスを許容しない
		if(num<0){
			Debug.Log("アイテムの所持数が足りません");
			return false;
		}
		//最大数の超過を許容しない
		if(itemId.StartsWith("IBE")){
			// Beans over the cap are clamped, not refused. Holding 99,999,990 with a cap of
			// 100,000,000 and adding 50 stores 100,000,000 and still returns true.
			int max = MaxBeanCalc();
			if(num > max){
				num = max;
			}
		}else{
			ItemData itemData = ItemDataMaster.SearchItem(itemId);
			if(num > itemData.max){
				Debug.Log("最大所持量に達しているため増やせません");
				return false;
			}	
		}
		//これ以外の制御は、配置数とかがあるんで、ここではやらせない
		
		
		LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[itemId] = num;
		// Only bean changes refresh the header's bean display.
		if(itemId.StartsWith("IBE")){
			HeaderController.UpdateBeanAmount();
		}
		return true;
	}
	
	//アイテム数取得
	public static int GetItemAmount(string itemId){
		return LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[itemId];
	}
	
	public static void Save(){
		LocalSaveManager.Save();
	}
	
	
    //大豆の増減
	public static bool DaizuControll(int amount){
		return ItemControll("IBE00001",amount);
	}
	//小豆の増減
	public static bool AzukiControll(int amount){
		return ItemControll("IBE00002",amount);
	}
    //コーヒー豆の増減
	public static bool CoffeeControll(int amount){
		return ItemControll("IBE00003",amount);
	}
	
	//豆一気に減らす（広げる時用）
	public static void AllBeanControll(int daizuAmount,int azukiAmount,int coffeeAmount){
		
		// The amounts are quantities to subtract and must be zero or more. Any negative one ends
		// the call with nothing changed.
		if(daizuAmount < 0 || azukiAmount <0 || coffeeAmount < 0){
			return;
		}
		int daizuN = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00001"];
		int azukiN = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00002"];
		int coffeeN = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00003"];

		daizuN -= daizuAmount;
		azukiN -= azukiAmount;
		coffeeN -= coffeeAmount;
		// The change is all or nothing. Holding 10, 5 and 3 and asking for 2, 6 and 1 would leave
		// azuki at -1, so none of the three values is written.
		if(daizuN < 0 || azukiN < 0 || coffeeN < 0 ){
			Debug.Log("豆所持量が少なかったため、減らせませんでした");
			return;
		}
		LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00001"] = daizuN;
		LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00002"] = azukiN;
		LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00003"] = coffeeN;
	}
	//豆の最大数計算
	public static int MaxBeanCalc(){
		// ReleaseFieldLine 0 gives 100,000,000 and 1 gives 200,000,000. This is int arithmetic, so
		// a value of 21 or more passes int.MaxValue.
		return (LocalSaveManager.GetData<LocalSaveUser>().ReleaseFieldLine + 1)*100000000;
	}
	//豆所持数の表示
	public static void ViewAllBeanAmount(){
		int daizuN = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00001"];
		int azukiN = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00002"];
		int coffeeN = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00003"];
		Debug.Log("現在の大豆量 = " + daizuN + " 現在の小豆量 = " + azukiN + " 現在のコーヒー豆量 = " + coffeeN);

	}

	public void OutputAllItemAmount(){
		Debug.Log("アイテム数表示を開始します。");
		foreach(var data in LocalSaveManager.GetData<LocalSaveUser>().ItemAmount){
			Debug.Log(string.Empty + ItemDataMaster.SearchItem(data.Key).ItemName + "  ：" + data.Value);
		}
		Debug.Log("有料小判 :" + LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban);
		Debug.Log("無料小判 :" + LocalSaveManager.GetData<LocalSaveUser>().FreeKoban);
		Debug.Log("小判合計 :" + (LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban + LocalSaveManager.GetData<LocalSaveUser>().FreeKoban));
	}
	

	public static bool CheckItemAmount(string itemId,int amount){
		Debug.Log("アイテムの確認itemId:" + itemId + " amount:" + amount);
		// Unlike ItemControll, this matches beans by the three exact IDs, and going past the cap
		// returns false instead of clamping. Nothing is written in either case.
		if(itemId == "IBE00001" || itemId == "IBE00002" || itemId == "IBE00003"){
			int num = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[itemId];
			if(num + amount > MaxBeanCalc()){
				Debug.Log("増加後の豆の数:"
				          + "(nowAmount: "
				          + num
				          +"+"
				          + "amount:"
				          + amount
				          + "="
				          + (num + amount));
				return false;
			}
		}else{
			int num = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[itemId];
			ItemData itemData = ItemDataMaster.SearchItem(itemId);
			if(num + amount > itemData.max){
				return false;
			}	
		}
		return true;
	}
}
