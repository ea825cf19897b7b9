/// <summary>
/// What a player is doing now: pose, movement, jump, fire, reload and weapon switch, as the player and
/// its controllers set them; freeze follows the main player's freeze.
/// </summary>
public class PlayerStatus
{
    /// <summary>The moveState of a move message: on the ground, or in a jump.</summary>
    public const int MoveState_Land = 1;
    public const int MoveState_Jump = 2;

    private BasePlayer m_kPlayer;

    public bool stand;
    public bool crouch;
    public bool move;
    public bool jump;
    public bool jump2;
    public bool fly;
    public bool climb;
    public bool fire;
    public bool reload;
    public bool switchWeapon;
    public bool poweron;
    public bool god;

    public PlayerStatus(BasePlayer player)
    {
        m_kPlayer = player;
    }

    public bool freeze
    {
        get
        {
            MainPlayer mainPlayer = m_kPlayer as MainPlayer;
            return mainPlayer != null && mainPlayer.IsFrezee;
        }
    }

    /// <summary>
    /// Back to a fresh player's state: standing, doing nothing.
    /// </summary>
    public void ClearAllStatus()
    {
        stand = true;
        crouch = false;
        move = false;
        jump = false;
        jump2 = false;
        fly = false;
        climb = false;
        fire = false;
        reload = false;
        switchWeapon = false;
        poweron = false;
        god = false;
    }

    public void Release()
    {
        ClearAllStatus();
        m_kPlayer = null;
    }
}
