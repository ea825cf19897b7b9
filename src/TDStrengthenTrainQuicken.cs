/*
 * Serializable data row: public fields only, with no validation.
 */
using System;

[Serializable]
public class TDStrengthenTrainQuicken
{
    public int VipLevel;
    public int NeedCard;
    public int Times;
    public int Diamond;
}
