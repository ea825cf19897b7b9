/*
 * Serializable data row: public fields only, with no behaviour.
 */
using System;

[Serializable]
public class TDGameDrop
{
    public int ID;
    public string GameRule;
    public float Time;
}
