/// <summary>
/// Keeps the main player's auto-battle aim (AutoAim.AutoBattleTarget): while the target is still a
/// valid enemy in sight the view is turned onto it each frame; a target gone bad is dropped, and any
/// turn the player makes by hand takes the view back from it.
/// </summary>
public class AutoBattleManager
{
    private MainPlayer m_kPlayer;

    public AutoBattleManager(MainPlayer player)
    {
        m_kPlayer = player;
    }

    public void Update()
    {
        if (AutoAim.AutoBattleTarget == null)
        {
            return;
        }
        if (m_kPlayer == null || !m_kPlayer.isAlive || !AutoAim.IsAutoAimTarget(AutoAim.AutoBattleTarget))
        {
            AutoAim.AutoBattleTarget = null;
            return;
        }
        AutoAim.AutoBattleAim();
    }

    public void OnPlayerRotate()
    {
        AutoAim.AutoBattleTarget = null;
    }

    public void Release()
    {
        AutoAim.AutoBattleTarget = null;
        m_kPlayer = null;
    }
}
