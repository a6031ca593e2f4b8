/*
 * Creates the present box popup from its prefab, titles it and keeps the scene's sub window flag
 * in step: set when the popup starts, cleared when its close button is pressed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PresentBoxPopUpGenerator :VirticalPopUp
{
	
	void Start ()
	{
		GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon> ().SetSubWindowActiveFlag (true);
	}
	
	
	public static GameObject ShowPopUp ()
	{
		// The global popup counter goes up before the instance is made.
		PopUpMenu.POPUP_NUM += 1;
	
		GameObject presentPopUpObj = (GameObject)Instantiate (Resources.Load<GameObject> ("Scenes/Farm/Present/PresentPopUpView"));
		presentPopUpObj.name = "PresentPopUpViewPopUpView";
		PresentBoxPopUpGenerator presentPopUp = presentPopUpObj.GetComponent<PresentBoxPopUpGenerator> ();
	
		var config = new PopUpConfig ("受取箱", (UnityAction)null);
	
		 
		presentPopUp.Init (config);
		   
		return presentPopUpObj;
		   
	} 
	
	
	public void OnClickCloseButton ()
	{
		GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon> ().SetSubWindowActiveFlag (false);
		onClose ();
	}
}
