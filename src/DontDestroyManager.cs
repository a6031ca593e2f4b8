using UnityEngine;

public class DontDestroyManager : MonoBehaviour
{
    /// <summary>
    /// Header and footer references set in the Inspector; this component has no behaviour.
    /// </summary>
    public GameObject HeaderObject;
    public GameObject FooterObject;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
