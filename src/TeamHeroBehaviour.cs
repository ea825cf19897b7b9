using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The team-hero mode's battle component: the level of each team hero by player id. A new round
/// starts every hero from nothing; a player who leaves takes his entry along.
/// </summary>
public class TeamHeroBehaviour : MonoBehaviour
{
    public static TeamHeroBehaviour singleton;

    private readonly Dictionary<int, TeamHeroInfo> m_dicHeroInfo = new Dictionary<int, TeamHeroInfo>();

    private void Awake()
    {
        singleton = this;
        GameDispatcher.AddEventListener<SBattleState>(GameEvent.PROXY_PLAYER_FIGHT_STATE, OnUpdateBattleState);
        GameDispatcher.AddEventListener<BasePlayer>("player_leave", OnPlayerLeave);
    }

    private void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<SBattleState>(GameEvent.PROXY_PLAYER_FIGHT_STATE, OnUpdateBattleState);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_leave", OnPlayerLeave);
        m_dicHeroInfo.Clear();
        if (singleton == this)
        {
            singleton = null;
        }
    }

    public TeamHeroInfo GetTeamHeroInfo(int playerId)
    {
        TeamHeroInfo info;
        return m_dicHeroInfo.TryGetValue(playerId, out info) ? info : null;
    }

    private void OnUpdateBattleState(SBattleState data)
    {
        if (data != null && data.state == (int)BattleState.Prepare)
        {
            m_dicHeroInfo.Clear();
        }
    }

    private void OnPlayerLeave(BasePlayer player)
    {
        if (player != null)
        {
            m_dicHeroInfo.Remove(player.PlayerId);
        }
    }
}
