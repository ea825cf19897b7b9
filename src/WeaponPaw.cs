/*
 * Knife that always loads its resources under the name "Paw", ignoring the caller's name.
 */
using UnityEngine;
using System;

public class WeaponPaw : WeaponKnife
{
    public override void LoadRes(Action<WeaponBase, bool> funLoaded, string emptyGOName = null)
    {
        base.LoadRes(funLoaded, "Paw");
    }
}
