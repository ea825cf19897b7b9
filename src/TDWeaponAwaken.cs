using System;

[Serializable]
public class TDWeaponAwaken
{
    public int[] Random;
    public int Id;
    public int AwakenLevel;
    public string Desc;
    public int Open;
    public int[] PromoteCon;
    public string PromoteDesc;
    public int WeaponId;

    /// <summary>
    /// Random holds the range of tries, the last entry being the try that always succeeds; 0 when empty.
    /// </summary>
    public int GetMaxRandom()
    {
        return Random != null && Random.Length > 0 ? Random[Random.Length - 1] : 0;
    }
}
