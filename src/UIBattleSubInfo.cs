/*
 * Displays a battle HUD panel with HP and armor bars, a head icon, a zombie-mode buff summary, two
 * attachment markers and MVP/ACE badges, for either the local player or a watched partner. Awake
 * caches the child widgets by path, subscribes to dispatcher events and binds to the local player
 * through initData. Damage, death and actor-state events refresh the panel only when their player
 * matches _player. Update redraws recovering HP and armor every frame and, once a second, runs a
 * full refresh and the badge check. OnDestroy removes the same listeners that Awake adds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattleSubInfo : MonoBehaviour
{
    /// <summary>
    /// Last actor_type seen for _player; it is written and compared only in OnActorStateUpdated.
    /// </summary>
    int _zombie_type = 0;
    /// <summary>
    /// Player whose stats are displayed, set by SetupPlayerData; every refresh path checks it for
    /// null first.
    /// </summary>
    BasePlayer _player;

    private Image                   m_kHpControl;       //血条
    private Image                   _info_bg;
    private Image                   m_imgHead;
    private Text                    m_txtHpValue;

    private Image                   m_kArmorControl;    //护甲条
    private Text                    m_txtArmorValue;

    private Image                   _status_ico;    //状态图标

    public Transform add_info_canvas;
    public Transform desc_txt;
    public Transform info_trans;
    public GameObject m_goShengHuaFu;
    public GameObject m_goShengHuaRen;

    private void Awake()
    {
        var t = transform;
        _info_bg = t.GetComponent<Image>();
        // Transform.Find returns null for a missing path, so these child paths must match the
        // prefab hierarchy or GetComponent throws here.
        m_kHpControl                = t.Find("HpProcessBar/processfore").GetComponent<Image>();
        m_txtHpValue               = t.Find("HpProcessBar/Text").GetComponent<Text>();

        m_kArmorControl             = t.Find("ArmorProcessBar/processfore").GetComponent<Image>();
        m_txtArmorValue             = t.Find("ArmorProcessBar/Text").GetComponent<Text>();
        _status_ico = t.Find("status_ico").GetComponent<Image>();

        m_imgHead                   = t.Find("head").GetComponent<Image>();

        add_info_canvas = t.Find("add_info_canvas");
        desc_txt = t.Find("add_info_canvas/desc_txt");
        info_trans = t.Find("add_info_canvas/info");

        // 圣化附属
        m_goShengHuaFu              = t.Find("shenghua/shenghuafu").gameObject;
        // Both markers start hidden; refreshPlayerData turns them on when their conditions hold.
        ExtendFuncHelper.TrySetActive(m_goShengHuaFu, false);
        m_goShengHuaRen             = t.Find("shenghua/shenghuaren").gameObject;
        ExtendFuncHelper.TrySetActive(m_goShengHuaRen, false);

        // Each registration here has a matching removal in OnDestroy with the same event name,
        // type arguments and handler.
        GameDispatcher.AddEventListener("mainplayer_init_done", initData);
        GameDispatcher.AddEventListener<int>("game_switch_camera_to_partner", SetupPlayerData);
        GameDispatcher.AddEventListener<DamageData>("player_be_damage", OnPlayerBeDamaged);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDead);
        GameDispatcher.AddEventListener<BasePlayer>("proxy_player_actor_state", OnActorStateUpdated);

        GameDispatcher.AddEventListener("ui_hide_chage_view", SwitchFreeView);

        // Called directly as well, so the panel binds to the local player at once instead of only
        // when mainplayer_init_done is raised.
        initData();
    }

    /// <summary>
    /// Under the gundam rule, a dead actor type 301 hides the panel and any other actor type shows
    /// it; outside that rule the first two branches do nothing.
    /// </summary>
    public void onPlayerRevive(bool isdie)
    {
        if (MainPlayer.singleton.serverData.actor_type == 301 && WorldManager.singleton.gameRule == "gundam" &&
            isdie == true)
        {
            ExtendFuncHelper.TrySetActive(gameObject, false);
        }
        else if (MainPlayer.singleton.serverData.actor_type != 301 && WorldManager.singleton.gameRule == "gundam")
        {
            ExtendFuncHelper.TrySetActive(gameObject, true);
        }
        // A revive (isdie false) always shows the panel, overriding the branch above; for example
        // type 301 under gundam with isdie false ends visible.
        if (isdie == false)
        {
            ExtendFuncHelper.TrySetActive(gameObject, true);
        }
    }

    public void OnDestroy()
    {
        GameDispatcher.RemoveEventListener("mainplayer_init_done", initData);
        GameDispatcher.RemoveEventListener<int>("game_switch_camera_to_partner", SetupPlayerData);

        GameDispatcher.RemoveEventListener<DamageData>("player_be_damage", OnPlayerBeDamaged);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDead);
        GameDispatcher.RemoveEventListener<BasePlayer>("proxy_player_actor_state", OnActorStateUpdated);

        GameDispatcher.RemoveEventListener("ui_hide_chage_view", SwitchFreeView);
    }

    public void initData()
    {
        // Under the gundam rule visibility is not forced here, though SetupPlayerData below can
        // still show the panel.
        if (WorldManager.singleton.gameRule != "gundam")
            ExtendFuncHelper.TrySetActive(gameObject, true);

        SetupPlayerData(WorldManager.singleton.myid);
    }

    private void SetupPlayerData(int id)
    {
        // The local id maps to MainPlayer.singleton and other ids are looked up; a failed lookup
        // leaves _player null and the panel keeps its last state.
        _player = id == WorldManager.singleton.myid ? MainPlayer.singleton : WorldManager.singleton.GetPlayerById(id);
        if (_player != null)
        {
            // Watch info is turned off for this player, so the panel hides and skips the icon and
            // refresh.
            if (_player.isCancelDisplayWatchInfo)
            {
                ExtendFuncHelper.TrySetActive(gameObject, false);
                return;
            }
            else
            {
                ExtendFuncHelper.TrySetActive(gameObject, true);
            }

            if (_player.serverData != null)
            {
                m_imgHead.SetSprite(ResourceManager.LoadRoleIconBig(_player.serverData.icon, _player.Camp), "");
            }

            refreshPlayerData();
        }
    }

    private void SwitchFreeView()
    {
        ExtendFuncHelper.TrySetActive(gameObject, false);
    }

    /// <summary>
    /// Seconds accumulated by OnUpdate. With frames of 0.4, 0.4 and 0.3 s it reaches 1.1 on the
    /// third frame and is reset to 0, discarding the extra 0.1.
    /// </summary>
    float m_tick = 0;
    void OnUpdate()
    {
        m_tick += Time.deltaTime;
        if (m_tick >= 1f)
        {
            m_tick = 0;
            refreshPlayerData();
            ShowMVPAndACE();
        }
    }
    
    void Update()
    {
        // In view mode the bars follow the player at ChangeTeamView.watchedPlayerID, even with no
        // _player; otherwise a missing _player or serverData skips the whole frame, OnUpdate
        // included.
        bool isViewMode = WorldManager.singleton != null && WorldManager.singleton.isViewBattleModel;
        if (!isViewMode)
        {
            if (_player == null || _player.serverData == null)
            {
                return;
            }
        }
        
        PlayerServerData data;
        if (isViewMode)
        {
            var partner = WorldManager.singleton.GetPlayerById(ChangeTeamView.watchedPlayerID);
            if (partner == null || partner.serverData == null)
                return;

            data = partner.serverData;
        }
        else
        {
            data = _player.serverData;
        }

        if (data.alive)
        {
            // Milliseconds since WorldManager.StartTime; the checks below compare it directly with
            // last_damage_time, last_act_time and the recover waits.
            var cur_server_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
            // Armor is redrawn only while the shown value is below max and the wait since the last
            // damage has passed. Example: shown 50, max 100, damage at 3000, now 9000, wait 5000
            // gives 6000 > 5000, so it redraws.
            if (int.Parse(m_txtArmorValue.text) < data.maxArmor(18) && cur_server_time - data.last_damage_time > data.armorRecoverWait(18))
            {
                m_txtArmorValue.text = data.last_armor.ToString();
                var maxArmor = data.maxArmor(18);
                m_kArmorControl.fillAmount = maxArmor > 0 ? data.last_armor*1f/maxArmor : 0;
            }

            // HP waits from the later of the last damage and the last action, so either one delays
            // the HP redraw.
            if (int.Parse(m_txtHpValue.text) < data.maxhp(18) && cur_server_time - Mathf.Max(data.last_damage_time, data.last_act_time) > data.hPRecoverWait(18))
            {
                m_txtHpValue.text = data.life.ToString();
                var maxhp = data.maxhp(18);
                m_kHpControl.fillAmount = maxhp > 0 ? data.life * 1f / maxhp : 0;
            }
        }
        else
        {
            // A dead player has HP zeroed every frame; the armor bar is left as it was.
            m_txtHpValue.text = "0";
            m_kHpControl.fillAmount = 0;
        }
        OnUpdate();
    }

    private void refreshPlayerData()
    {
        // The data comes from _player even in view mode, unlike Update, which reads the watched
        // partner.
        if (_player != null && _player.serverData != null && _player.serverData.alive)
        {
            m_txtHpValue.text = _player.serverData.life.ToString();
            var maxhp = _player.serverData.maxhp(18);
            m_kHpControl.fillAmount = maxhp > 0 ? (float)_player.serverData.life / maxhp : 0;

            m_txtArmorValue.text = _player.serverData.last_armor.ToString();
            var maxArmor = _player.serverData.maxArmor(18);
            m_kArmorControl.fillAmount = maxArmor > 0 ? (float)_player.serverData.last_armor / maxArmor : 0;

            var isZombieShow = WorldManager.singleton.isZombieTypeModeOpen;
            // The canvas is toggled only when the mode flag differs from its current state.
            if (isZombieShow != add_info_canvas.gameObject.activeSelf)
            {
                ExtendFuncHelper.TrySetActive(add_info_canvas.gameObject, isZombieShow);
            }
            if (add_info_canvas.gameObject.activeSelf)
            {
                var buffConfig = ConfigManager.GetConfig<ConfigBuff>();
                int hp = 0;
                float atkRate = 0f;
                // Sums MaxHP and DamageRate across all buffs that have a config line; unknown buff
                // ids are skipped and a null buff_list leaves both sums at zero.
                for (int i = 0; _player.serverData.buff_list != null && i < _player.serverData.buff_list.Length; i++)
                {
                    var line = buffConfig.GetLine(_player.serverData.buff_list[i].buff_id);
                    if (line != null)
                    {
                        hp += line.MaxHP;
                        atkRate += line.DamageRate;
                    }
                }

                // 血厚怪物
                if (_player.serverData.camp == 3)
                {
                    ExtendFuncHelper.TrySetActive(desc_txt.gameObject, false);
                    ExtendFuncHelper.TrySetActive(info_trans.gameObject, true);
                    info_trans.Find("Text").GetComponent<Text>().text = string.Format("Здоровье\n+{0}", hp);
                    var pb = info_trans.Find("PB");
                    for (int i = 0; i < pb.childCount; ++i)
                    {
                        // Lights the first fight_level pips under PB. Example: fight_level 2 with
                        // five children enables children 0 and 1.
                        pb.GetChild(i).GetComponent<Image>().enabled = i < _player.serverData.fight_level;
                    }
                }
                // 攻击力提高怪物
                else
                {
                    // The attack text appears only when the summed rate is positive and is shown
                    // scaled by 100, so a rate of 0.5 reads as 50.
                    ExtendFuncHelper.TrySetActive(desc_txt.gameObject, atkRate > 0f);
                    ExtendFuncHelper.TrySetActive(info_trans.gameObject, false);
                    if (desc_txt.gameObject.activeSelf)
                    {
                        desc_txt.Find("Text").GetComponent<Text>().text = string.Format("Текущий бонус атаки {0}%", atkRate*100f);
                    }
                }
            }

            // The first marker shows for a human with immune above zero or a zombie while
            // hasZombieCloth is set; the second shows only for a zombie while hasZombieBlade is
            // set.
            ExtendFuncHelper.TrySetActive(m_goShengHuaFu, ((_player.isHuman && _player.serverData.immune > 0) || (_player.isZombie && WorldManager.hasZombieCloth)));
            ExtendFuncHelper.TrySetActive(m_goShengHuaRen, (_player.isZombie && WorldManager.hasZombieBlade));
        }
        else
        {
            // Missing or dead player: both bars read zero and the zombie-mode canvas is hidden.
            m_txtHpValue.text = "0";
            m_kHpControl.fillAmount = 0;
            m_txtArmorValue.text = "0";
            m_kArmorControl.fillAmount = 0;

            if (add_info_canvas.gameObject.activeSelf)
            {
                ExtendFuncHelper.TrySetActive(add_info_canvas.gameObject, false);
            }
        }
    }

    //=========================================================================
    private void OnPlayerDead(BasePlayer killer, BasePlayer dier, int hitPart, int weapon)
    {
        // Sends the death through the damage handler with a DamageData that carries only the
        // victim, so the same player-id filter applies.
        OnPlayerBeDamaged(new DamageData{ victim=dier});
    }

    //=========================================================================
    private void OnPlayerBeDamaged(DamageData damageData)
    {
        //判断单位
        if (_player == null || damageData.victim == null
            || _player.serverData == null || damageData.victim.serverData == null
            || _player.PlayerId != damageData.victim.PlayerId)
        {
            return;
        }

        // Reached only when the victim is the displayed player, matched by PlayerId.
        refreshPlayerData();
    }
    //=========================================================================
    private void OnActorStateUpdated(BasePlayer target)
    {
        if (_player == null || target == null || target.serverData == null 
            || _player.serverData == null || target.PlayerId != _player.PlayerId)
        {
            return;
        }

        // The stored type is updated, but the refresh below runs whether or not it changed.
        if (target.serverData.actor_type != _zombie_type)
        {
            _zombie_type = target.serverData.actor_type;
        }

        refreshPlayerData();
    }

    private void ShowMVPAndACE()
    {
        // With the global flag off, all three badges are hidden whoever is displayed.
        if (!Singleton<PlayerBattleModel>.Instance.isShowMVPAndACE)
        {
            ExtendFuncHelper.TrySetActive(transform.Find("MVP").gameObject, false);
            ExtendFuncHelper.TrySetActive(transform.Find("GoldACE").gameObject, false);
            ExtendFuncHelper.TrySetActive(transform.Find("SilverACE").gameObject, false);
            return;
        }

        var isViewMode = WorldManager.singleton.isViewBattleModel;
        // Badges show only in view mode or when the displayed player is the local one; a watched
        // partner shown by SetupPlayerData outside view mode gets none.
        if (isViewMode || (_player != null && _player.serverData != null && _player.PlayerId == WorldManager.singleton.myid))
        {
            
            BasePlayer mainPlayer;
            //剧院视角则ID取剧院的id
            if (isViewMode)
            {
                mainPlayer = WorldManager.singleton.GetPlayerById(ChangeTeamView.watchedPlayerID);
            }
            else
            {
                mainPlayer = MainPlayer.singleton;
            }

            if (mainPlayer == null)
                return;

            if (mainPlayer.isMVP)
            {
                ExtendFuncHelper.TrySetActive(transform.Find("MVP").gameObject, true);
            }
            else
            {
                ExtendFuncHelper.TrySetActive(transform.Find("MVP").gameObject, false);
            }

            if (mainPlayer.isGoldACE)
            {
                ExtendFuncHelper.TrySetActive(transform.Find("GoldACE").gameObject, true);
            }
            else
            {
                ExtendFuncHelper.TrySetActive(transform.Find("GoldACE").gameObject, false);
            }

            // Gold takes precedence: when both ACE flags are set, only GoldACE is shown.
            if (mainPlayer.isSilverACE && !mainPlayer.isGoldACE)
            {
                ExtendFuncHelper.TrySetActive(transform.Find("SilverACE").gameObject, true);
            }
            else
            {
                ExtendFuncHelper.TrySetActive(transform.Find("SilverACE").gameObject, false);
            }
        }
        else
        {
            ExtendFuncHelper.TrySetActive(transform.Find("MVP").gameObject, false);
            ExtendFuncHelper.TrySetActive(transform.Find("GoldACE").gameObject, false);
            ExtendFuncHelper.TrySetActive(transform.Find("SilverACE").gameObject, false);
        }
    }
}
