/*
 * Serializable row showing each field kind a config row can carry: bool, float, string, float
 * array, and Vector2 and Vector3 arrays.
 */
using UnityEngine;
using System;
[Serializable]
public class ConfigTemplateLine
{
    public string key;
	public bool boolField;
	public float floatField;
	public string stringField;
	public float[] floatArrayField;
	public Vector2[] vector2Field;
	public Vector3[] vector3Field;
}
