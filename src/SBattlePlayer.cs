/// <summary>
/// A fighter in the battle tally. It keeps the p_fight_role that the fighter's PlayerServerData also holds,
/// so state, camp and actor type follow the live data; the counters are kept here.
/// </summary>
public class SBattlePlayer
{
    private readonly p_fight_role m_role;

    public int start_camp;
    public int kill;
    public int round_kill;
    public int death_num;
    public int score;
    public int king_weapon_seq;
    public int fight_energy;

    public SBattlePlayer(p_fight_role role)
    {
        m_role = role ?? new p_fight_role();
        start_camp = m_role.start_camp;
        kill = m_role.kill;
        round_kill = m_role.round_kill;
        death_num = m_role.death;
        score = m_role.score;
        king_weapon_seq = m_role.king_cur_seq;
    }

    public int actor_id { get { return m_role.id; } }
    public long player_id { get { return m_role.pid; } }
    public string name { get { return m_role.name; } }
    public int icon { get { return m_role.icon; } }
    public int level { get { return m_role.level; } }
    public int vip_level { get { return m_role.vip_level; } }
    public int camp { get { return m_role.camp; } }
    public int actor_type { get { return m_role.actor_type; } }
    public int state { get { return m_role.state; } }
    public bool alive { get { return m_role.state == (int)EPlayerState.PS_Live; } }
}
