/*
 * Plain data holder grouping a weapon config line, an object, an attached flag, a callback and a
 * scale.
 */
using UnityEngine;

public class Projectile
{
	public ConfigItemWeaponLine wl;
    public GameObject go;
    public bool attached;
    public System.Action callback;
    public Vector3 defalutScale = Vector3.one;
}
