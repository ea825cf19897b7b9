/// <summary>
/// Material of what a shot hit: the line of ConfigMaterial. 0 is none; the body materials are the ids
/// WeaponBase.PlayerHitSound uses for head, chest, limbs and a break part.
/// </summary>
public enum EMat
{
    EMat_Default = 0,
    EMat_Head = 7,
    EMat_Chest = 8,
    EMat_Limb = 9,
    EMat_Break = 11,
}
