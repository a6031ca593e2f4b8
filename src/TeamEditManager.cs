using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Debug = UnityEngine.Debug;

/// <summary>
/// Only starts the team-edit scene; no logic of its own.
/// </summary>
public class TeamEditManager : SceneCommon
{
    //Use this for initialization
    void Start()
    {
        Initialize(Scene_Define.SCENE_NAME.TEAMEDIT);
    }

    // Update is called once per frame
    void Update()
    {

    }



}
