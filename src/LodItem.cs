/*
 * Plain holder pairing a GameObject with a mesh and model name.
 */
using UnityEngine;

class LodItem
{
    public GameObject gameObject;
    public Mesh mesh;
    public string modelName;
}
