/*
 * Holds a string array field on a scene object, starting empty rather than null.
 */
using UnityEngine;

public class SceneItemInfo : MonoBehaviour {

	public string[] GameRules = new string[] { }; 
}
