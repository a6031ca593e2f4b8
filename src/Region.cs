/*
 * Region marker: Update always keeps the boss breathing, but it wobbles miasma only after
 * SetNotClear has copied the array length into miasmaSize, which is zero before that.
 */
using UnityEngine;

public class Region : MonoBehaviour {

    bool notClearFlag = false;

    [SerializeField]
    Boss boss;

    [SerializeField]
    Miasma[] miasma;
    int miasmaSize;

    private void Update()
    {
        boss.Breathing();
        for(int i = 0; i < miasmaSize; i++)
        {
            miasma[i].Wobbling();
        }
    }

    /// <summary>
    /// Shows the boss and every miasma, then enables their wobble in Update by setting miasmaSize.
    /// </summary>
    public void SetNotClear()
    {
        boss.Display();

        for(int i = 0,size = miasma.Length; i < size; i++)
        {
            miasma[i].Display();
        }

        miasmaSize = miasma.Length;
    }
}
