/// <summary>A fighter's state (p_fight_role.state): 1 normal, 2 dead, 3 revived, 4 left; 0 before it acts.</summary>
public enum EPlayerState
{
    PS_Live = 1,
    PS_Die = 2,
    PS_Revive = 3,
    PS_Quit = 4,
}
