using UnityEngine;

/// <summary>
/// The material of a scene item's collider, set when the item is placed (SceneManager.AddMatInfo).
/// </summary>
public class MatInfo : MonoBehaviour
{
    public EMat matValue;
}
