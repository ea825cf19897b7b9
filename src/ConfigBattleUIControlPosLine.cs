/*
 * Layout of one battle UI control, named by key: its anchor point, minimum and maximum anchors,
 * width and height, and local scale with its bounds.
 */
using System;

[Serializable]
public class ConfigBattleUIControlPosLine
{
    public string key;
    public float anchorX;
    public float anchorY;
    public float fAnchorMaxX;
    public float fAnchorMaxY;
    public float fAnchorMinX;
    public float fAnchorMinY;
    public float fHeight;
    public float fLocalScale;
    public float fWidth;
    public float maxLocalScale;
    public float minLocalScale;
}
