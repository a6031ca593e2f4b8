/*
 * Empty plain class with no fields or methods.
 */
using UnityEngine;

public class Chara_Data {

}
