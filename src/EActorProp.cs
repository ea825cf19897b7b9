/// <summary>Keys of a fighter's property list (PlayerServerData.propWeapon): 18 holds the current weapon id.</summary>
public static class EActorProp
{
    public const int cur_weapon_id = 18;
}
