/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class FarmChara_Action : MonoBehaviour {
}
