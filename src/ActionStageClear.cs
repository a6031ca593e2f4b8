/*
 * Fills the stage clear result screen with score labels, one row per rewarded item or recipe, and
 * a spirit panel. Each reward row is a new instance of the ItemGroup prefab whose ItemName text
 * and bg/Image icon are set before it is parented under itemListView. Rows therefore appear in the
 * order the add methods are called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionStageClear : MonoBehaviour {
    public Text scoreTextView;
    public Text weeklyScoreView;
    public GameObject itemListView;
    public GameObject spiritView;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void setScore(int score, int weeklyScore){
        this.scoreTextView.text = score.ToString();
        this.weeklyScoreView.text = weeklyScore.ToString();
    }

    /// <summary>
    /// Writes to the same label as setScore, overwriting whatever score text it showed.
    /// </summary>
    public void setMaxScore(int score){
        this.scoreTextView.GetComponent<Text>().text = score.ToString();
    }

    public void addItem(string itemID, int num){

        GameObject prefab = Resources.Load<GameObject>("Scenes/Action/ItemGroup");
        GameObject itemInstance = Instantiate(prefab) as GameObject;
        // The item name is followed by × and the count; for example, a count of 3 ends in ×3.
        itemInstance.transform.Find("ItemName").GetComponent<Text>().text = ItemDataMaster.SearchItem(itemID).ItemName + "×" + num.ToString();
        itemInstance.transform.Find("bg/Image").GetComponent<Image>().sprite = ItemDataMaster.SearchItem(itemID).getIcon();
        // Passing false keeps the prefab's local transform values under the list object.
        itemInstance.transform.SetParent(this.itemListView.transform, false);
    }

    //Recipeの場合は確率を考慮した処理を別に必要とする
    public void addRecipe(string recipeId){
        GameObject prefab = Resources.Load<GameObject>("Scenes/Action/ItemGroup");
        GameObject itemInstance = Instantiate(prefab) as GameObject;
        itemInstance.transform.Find("bg/Image").GetComponent<Image>().sprite = RecipeDataMaster.GetRecipeIcon(recipeId);
        itemInstance.transform.Find("ItemName").GetComponent<Text>().text = RecipeDataMaster.data.recipeList[recipeId].recipeInfo.name;
        itemInstance.transform.SetParent(this.itemListView.transform, false);
    }

    public void setSpirit(string spiritId)
    {
        spiritView.transform.FindChild("Image").GetComponent<Image>().sprite = SpiritDataMaster.GetSpiritImage(spiritId);
        spiritView.transform.FindChild("Name").GetComponent<Text>().text = SpiritDataMaster.SearchSpirit(spiritId).spiritName;
    }

    public void hiddenSpirit()
    {
        // The Image child is deactivated here, and setSpirit only assigns its sprite, so it stays
        // hidden after this call.
        spiritView.transform.FindChild("Image").gameObject.SetActive(false);//精霊が見えなくなる
        spiritView.transform.FindChild("Name").GetComponent<Text>().text = "なし";//精霊の名前が消えてしまう
    }
}
