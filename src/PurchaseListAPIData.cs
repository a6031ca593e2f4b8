/*
 * An empty MonoBehaviour that declares no fields or behaviour of its own.
 */
using UnityEngine;

public class PurchaseListAPIData : MonoBehaviour
{
}
