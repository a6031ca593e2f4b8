using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class Script_SpriteStudio_ControlPrefab : MonoBehaviour
{
	#region Variables
	/*!
	@brief	Instance of "Script_SpriteStudio_ManagerDraw" class. (Overriding in the instance creation)
	*/
	public Script_SpriteStudio_ManagerDraw InstanceManagerDraw;

	/*!
	@brief	Slot for "SpriteStudioRootPrefab" asset.
	*/
	public Object PrefabUnderControl;
	#endregion Variables

	#region MonoBehaviour-Functions
	/// <summary>
	/// With ExecuteInEditMode this also runs in the editor, adding the controlled prefab as a child
	/// there too.
	/// </summary>
	void Start()
	{
		if(null != PrefabUnderControl)
		{
			/* Instantiate the controlled prefab as child */
			GameObject InstanceGameObject = Library_SpriteStudio.Miscellaneousness.Asset.PrefabInstantiateChild(gameObject, (GameObject)PrefabUnderControl, null, false);
			if(null != InstanceGameObject)
			{
				Script_SpriteStudio_Root ScriptRoot = InstanceGameObject.GetComponent<Script_SpriteStudio_Root>();
				if(null != ScriptRoot)
				{
					// The spawned root keeps a reference back to this controlling object.
					ScriptRoot.InstanceGameObjectControl = gameObject;
					// A draw manager already set on the prefab's root is kept. This object's
					// manager is used only when the root has none.
					if(null == ScriptRoot.InstanceManagerDraw)
					{
						ScriptRoot.InstanceManagerDraw = InstanceManagerDraw;
					}
				}
			}
		}
	}
	#endregion MonoBehaviour-Functions
}
