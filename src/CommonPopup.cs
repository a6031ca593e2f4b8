/*
 * Whenever the popup is enabled, it loads a gray backdrop prefab and creates it as the popup's
 * first child. On disable it destroys that backdrop, so each enable builds a fresh one.
 */
using UnityEngine;

public class CommonPopup : CommonBehaviour
{
    private GameObject GrayBackView;

    // Use this for initialization
    void Start()
    {

    }

    private void OnEnable()
    {
        GameObject grayBackPrefab = Resources.Load<GameObject>("Common/Popup/PopupGrayBack");

        this.GrayBackView = Instantiate(grayBackPrefab, this.transform, false) as GameObject;

        // Sibling index 0 puts the backdrop before the popup's other children, so it draws behind
        // them.
        GrayBackView.transform.SetSiblingIndex(0);
    }

    private void OnDisable()
    {
        Destroy(this.GrayBackView);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
