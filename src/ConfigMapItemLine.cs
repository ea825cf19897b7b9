/*
 * Serializable row for ConfigMapItem: arrays of DMMItem ids, positions, rotations and scales, game
 * rules, and Vector2 bounds and size.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigMapItemLine
{
    public int MapId;
    public int[] DMMItemID;
    public Vector3[] DMMItemPos;
    public Vector3[] DMMItemRot;
    public Vector3[] DMMItemScale;
    public string[] GameRules;
    public Vector2 posMax;
    public Vector2 posMin;
    public Vector2 size;
}
