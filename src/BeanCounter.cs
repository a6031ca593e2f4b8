/*
 * Shows, for three bean types, the amount held, the amount a set of recipes would use, and what
 * would remain, reading holdings from local save data once in Awake. SetCost sums the costs of
 * every non-null recipe and writes the difference and after texts. When any bean would go below
 * zero, it shows an error object and a guard that blocks the start button; otherwise it hides
 * both.
 */
using UnityEngine;
using UnityEngine.UI;

//調合をしたときの豆の消費数
public class BeanCounter : MonoBehaviour {

    private int daizuAmount;
    private int azukiAmount;
    private int coffeeAmount;

    [SerializeField]
    private Text daizuCurrentAmount;
    [SerializeField]
    private Text azukiCurrentAmount;
    [SerializeField]
    private Text coffeeCurrentAmount;

    [SerializeField]
    private Text daizuDifferenceAmount;
    [SerializeField]
    private Text azukiDifferenceAmount;
    [SerializeField]
    private Text coffeeDifferenceAmount;

    [SerializeField]
    private Text daizuAfterAmount;
    [SerializeField]
    private Text azukiAfterAmount;
    [SerializeField]
    private Text coffeeAfterAmount;

    [SerializeField]
    private GameObject Error;

    //調合スタートボタンを押下不可にする
    [SerializeField]
    private GameObject startGuard;

    private void Awake() {

        // Indexing ItemAmount by bean ID expects an entry for each ID; holdings are read only
        // here, so saved amounts that change later are not shown until the component wakes again.
        daizuAmount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[eBEANS_ID.IBE00001.ToString()];
        azukiAmount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[eBEANS_ID.IBE00002.ToString()];
        coffeeAmount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[eBEANS_ID.IBE00003.ToString()];

        //再利用しやすくするためにで初めに入力しておく
        daizuCurrentAmount.text = daizuAmount.ToString();
        azukiCurrentAmount.text = azukiAmount.ToString();
        coffeeCurrentAmount.text = coffeeAmount.ToString();
    }

    //使用する豆数の反映
    public void SetCost(RecipeBase[] recipeList) {

        int daizuCost = 0;
        int azukiCost = 0;
        int coffeeCost = 0;

        //料理がセットされているものの豆の消費数を加算する
        foreach (RecipeBase item in recipeList) {

            if (item != null) {

                daizuCost += item.daizuAmount;
                azukiCost += item.azukiAmount;
                coffeeCost += item.coffeeAmount;
            }
        }

        // Costs are displayed negated, so a cost of 3 shows as -3.
        daizuDifferenceAmount.text = (-daizuCost).ToString();
        azukiDifferenceAmount.text = (-azukiCost).ToString();
        coffeeDifferenceAmount.text = (-coffeeCost).ToString();

        daizuAfterAmount.text = (daizuAmount - daizuCost).ToString();
        azukiAfterAmount.text = (azukiAmount - azukiCost).ToString();
        coffeeAfterAmount.text = (coffeeAmount - coffeeCost).ToString();

        // Example: 5 held and 7 needed gives an after value of -2 and shows the error; holding
        // exactly the needed amount passes.
        if (daizuAmount < daizuCost || azukiAmount < azukiCost || coffeeAmount < coffeeCost) {

            startGuard.SetActive(true);

            Error.SetActive(true);

        } else {

            startGuard.SetActive(false);

            Error.SetActive(false);
        }
    }

}
