using System;

/// <summary>
/// One price of a mall line and the time it buys.
/// </summary>
[Serializable]
public class ItemMallPrice
{
    public int price;
    public float time;
}
