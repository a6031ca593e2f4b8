/*
 * Opens the menu popup unless a tutorial is running, and hides it again. The sub-window flag is
 * cleared only when the menu was actually visible.
 */
using UnityEngine;


public class NewMenuManager : MonoBehaviour
{
    [SerializeField] private GameObject     menuPopup;
    [SerializeField] private NewRankingManager  rankingPopup;

    public void MenuPopup()
    {
        if( TutorialManager.GetIsTutorial() )
        {
            return;
        }

        MenuPopUp.ShowPopUp();
    }
    
    public void CloseMenuPopup()
    {
        if( menuPopup.activeInHierarchy )
        {
            menuPopup.SetActive( false );

            GameObject.Find( "SceneObjects/Managers/SceneManager" ).GetComponent<SceneCommon>().SetSubWindowActiveFlag( false );
        }
    }
}
