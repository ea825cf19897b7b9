/*
 * Serializable row for ConfigItemDecoration: ConfigItemLine plus Boy and Girl models, each with a
 * Vector3 position and rotation, and effect, part and slot strings.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigItemDecorationLine : ConfigItemLine
{
    public string BoyModel;
    public Vector3 BoyPos;
    public Vector3 BoyRot;
    public string DecorationEffect;
    public string DecorationType;
    public string GirlModel;
    public Vector3 GirlPos;
    public Vector3 GirlRot;
    public string Part;
    public string SlotPath;
}
