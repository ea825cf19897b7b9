/*
 * Shows two image-number counters: living zombies, meaning players in camp 3, and living heroes,
 * meaning non-zombie players with actor_type 100. RefreshView recounts from WorldManager's
 * players, and RefreshData recounts from PlayerBattleModel's battle info; both overwrite the
 * counters. OnPlayerDie and OnPlayerLeave adjust the counters by one.
 */
using UnityEngine;
using UnityEngine.UI;

internal class ZombieHeroInfo : MonoBehaviour
{
    private UIImgNumText m_kHeroCount;
    private UIImgNumText m_kZombieCount;

    void Awake()
    {
        Transform trans = gameObject.transform;
        // Both counters are built on named child transforms with the same settings.
        m_kHeroCount = new UIImgNumText(trans.Find("herocount"), "mode", "Battle", 0, -8, new Vector2(), 0);
        m_kZombieCount = new UIImgNumText(trans.Find("zombiecount"), "mode", "Battle", 0, -8, new Vector2(), 0);
    }

    public void RefreshView()
    {
        int heroCount = 0;
        int zombieCount = 0;
        foreach (var p in WorldManager.singleton.allPlayer.Values)
        {
            if (!p.isAlive)
            {
                continue;
            }
            // Camp 3 counts as zombie; every other camp counts as the human side.
            if (p.Camp == 3)
            {
                //僵尸
                zombieCount++;
            }
            else
            {
                //人类阵营
                if (p.serverData.actor_type == 100)
                {
                    heroCount++;
                }
            }
        }
        m_kHeroCount.value = heroCount;
        m_kZombieCount.value = zombieCount;
    }

    void Update()
    {

    }

    void OnDestroy()
    {
    }

    void OnPlayerDie(BasePlayer killer, BasePlayer dier, int iLastHitPart, int weapon)
    {
        // Any death outside camp 3 lowers the hero counter by one, whatever the player's
        // actor_type.
        if (dier.Camp == 3)
            m_kZombieCount.value -= 1;
        else
            m_kHeroCount.value -= 1;
    }

    void OnPlayerLeave(BasePlayer player)
    {
        // Only a player who leaves while alive changes a counter, because dead players were
        // already excluded from the counts.
        if (player.isAlive)
        {
            if (player.Camp == 3)
                m_kZombieCount.value -= 1;
            else
                m_kHeroCount.value -= 1;
        }
    }

    public void RefreshData()
    {
        SBattleInfo binfo = Singleton<PlayerBattleModel>.Instance.battle_info;
        int heroCount = 0;
        int zombieCount = 0;
        // Uses the same rules as RefreshView, but reads the alive, camp and actor_type fields from
        // the battle info entries.
        foreach (var p in binfo.m_allPlayers.Values)
        {
            if (!p.alive)
            {
                continue;
            }
            if (p.camp == 3)
            {
                //僵尸
                zombieCount++;
            }
            else
            {
                //人类阵营
                if (p.actor_type == 100)
                {
                    heroCount++;
                }
            }
        }
        m_kHeroCount.value = heroCount;
        m_kZombieCount.value = zombieCount;
    }
}
