/*
 * HUD panel for a watched player, either the local player or a partner, showing HP as a grid of up
 * to 16 cells plus a power bar. Awake finds child widgets and subscribes to dispatcher events.
 * SetupPlayerData, run on init and on camera switch, picks _player. Damage, actor-state and kill
 * events, and a once-per-second tick, call refreshPlayerData. That method writes the HP text,
 * cells and ammo fill and toggles the low-HP effect on PanelBattleGundam. Update also covers the
 * view-battle mode and refreshes HP once recovery can start; OnDestroy removes the listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class GundamBattleSubInfo : MonoBehaviour
{
    private BasePlayer _player;
    private DataGrid m_hpGrid;
    private Image ammobar;
    private Text m_hptxt;
    private Text m_ammotxt;
    private CircleRotator cr;
    /// <summary>
    /// Seconds accumulated by OnUpdate toward the next once-per-second refresh.
    /// </summary>
    private float m_tick;

    private PanelBattleGundam pbg;

    void Awake()
    {
        var tt = transform;
        m_hpGrid = tt.Find("HP/bar").gameObject.AddComponent<DataGrid>();
        m_hpGrid.SetItemRender(tt.Find("HP/bar/item").gameObject, typeof(Itemhpbar));
        ammobar = tt.Find("ammo/bar").GetComponent<Image>();
        m_hptxt = tt.Find("HP/hp_txt").GetComponent<Text>();
        m_ammotxt = tt.Find("ammo/ammo_txt").GetComponent<Text>();
        // 这边因为场景在老代码中有hp最大为16的假设，我这边目前没有找到修改的方法，所以这边先强制填16个进去
        string[] _item = new string[16];
        // SetHpBar also divides maxhp by 16, so this starting fill matches the grid's full state.
        for (int i = 0; i < 16; i++)
        {
            _item[i] = "1";
        }

        m_hpGrid.Data = _item;
        cr = tt.Find("InfoCenter/center").gameObject.AddMissingComponent<CircleRotator>();
        tt.Find("InfoCenter/circle1").gameObject.AddMissingComponent<CircleRotator>();
        tt.Find("InfoCenter/circle2").gameObject.AddMissingComponent<CircleRotator>();

        // Every listener added here has a matching removal in OnDestroy.
        GameDispatcher.AddEventListener("mainplayer_init_done", initData);
        GameDispatcher.AddEventListener<int>("game_switch_camera_to_partner", SetupPlayerData);
        GameDispatcher.AddEventListener<DamageData>("player_be_damage", OnPlayerBeDamaged);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDead);
        GameDispatcher.AddEventListener<BasePlayer>("proxy_player_actor_state", OnActorStateUpdated);
        GameDispatcher.AddEventListener("ui_hide_chage_view", SwitchFreeView);

        pbg = UIManager.GetPanel<PanelBattleGundam>();
    }

    void ShowGo()
    {
        gameObject.TrySetActive(true);
    }

    public void OnDestroy()
    {
        GameDispatcher.RemoveEventListener("mainplayer_init_done", initData);
        GameDispatcher.RemoveEventListener<int >("game_switch_camera_to_partner", SetupPlayerData);
        GameDispatcher.RemoveEventListener<DamageData>("player_be_damage", OnPlayerBeDamaged);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDead);
        GameDispatcher.RemoveEventListener<BasePlayer>("proxy_player_actor_state", OnActorStateUpdated);
        GameDispatcher.RemoveEventListener("ui_hide_chage_view", SwitchFreeView);
        GameDispatcher.RemoveEventListener("mainplayer_changed_gundam", ShowGo);
    }

    private void SetupPlayerData(int id)
    {
        // The local id maps straight to MainPlayer.singleton; any other id is looked up in the
        // world.
        _player = id == WorldManager.singleton.myid ? MainPlayer.singleton : WorldManager.singleton.GetPlayerById(id);

        if (_player != null)
        {
            // Players flagged with isCancelDisplayWatchInfo hide this panel instead of being
            // shown.
            if (_player.isCancelDisplayWatchInfo)
            {
                this.gameObject.TrySetActive(false);
            }
            else
            {
                refreshPlayerData();
            }
        }
    }

    private void refreshPlayerData()
    {
        if (m_hptxt == null || _player == null)
        {
            return;
        }

        if (_player != null && _player.serverData != null && _player.serverData.alive)
        {
            m_hptxt.text = _player.serverData.life.ToString();
            // maxhp is read with argument 18, the same as at every other call site in this class.
            int maxhp = _player.serverData.maxhp(18);
            SetHpBar(maxhp, _player.serverData.life);
            if (_player.skillMgr.flm != null)
            {
                m_ammotxt.text = ((int) _player.skillMgr.flm.nowPower).ToString();
                float max = _player.skillMgr.flm.maxPower;
                // Fill is power over maximum power, e.g. 30 of 120 gives 0.25.
                ammobar.fillAmount = _player.skillMgr.flm.nowPower / max;
            }

            bool isZombieTypeMode = WorldManager.singleton.isZombieTypeModeOpen;
            // At or below 5% HP the effect is shown only if the main player is a Gundam, e.g. life
            // 4 of 100 is 0.04; otherwise it is removed.
            float percent = (float) _player.serverData.life / (float) maxhp;
            if (percent <= 0.05f && MainPlayer.singleton != null && MainPlayer.singleton.isGunDam)
            {
                pbg.ShowSunHui();
            }
            else
            {
                pbg.DestorySunHui();
            }
        }
        else
        {
            // A dead or unknown-state player shows 0 HP, an empty grid and an empty power bar.
            m_hptxt.text = "0";
            int maxhp = _player.serverData.maxhp(18);
            SetHpBar(maxhp, 0);
            m_ammotxt.text = "0";
            ammobar.fillAmount = 0;
        }
    }

    /// <summary>
    /// Worked example with maxhp 200: each cell is 12.5. nowhp 75 gives 6 exactly, so six "1"
    /// entries. nowhp 80 gives 6.4, so six "1" entries and a seventh of about 0.4 that Itemhpbar
    /// draws as a partial fill.
    /// </summary>
    private void SetHpBar(int maxhp, int nowhp)
    {
        //每个格子的值
        float vl = maxhp / 16.0f;
        //多少个格子
        float tt = nowhp / vl;
        // The cast binds before the division, so this truncates tt toward zero.
        int count = (int) tt / 1;
        float endVl = tt - count;
        string[] item;
        // When HP lands exactly on a cell boundary, no partial cell is added.
        if (endVl == 0)
            item = new string[count];
        else
        {
            item = new string[count + 1];
            item[count] = endVl.ToString();
        }

        for (int i = 0; i < count; i++)
        {
            item[i] = "1";
        }

        m_hpGrid.Data = item;
    }


    private void OnPlayerBeDamaged(DamageData damageData)
    {
        // Refreshes only when the damaged victim is the player this panel watches.
        if (_player == null || damageData.victim == null || _player.serverData == null ||
            damageData.victim.serverData == null || _player.PlayerId != damageData.victim.PlayerId)
        {
            return;
        }

        refreshPlayerData();
    }

    private void OnActorStateUpdated(BasePlayer target)
    {
        if (_player == null || target == null || target.serverData == null || _player.serverData == null ||
            target.PlayerId != _player.PlayerId)
        {
            return;
        }

        refreshPlayerData();
    }

    /// <summary>
    /// 玩家死亡
    /// </summary>
    /// <param name="killer">杀人者</param>
    /// <param name="dier">死者</param>
    private void OnPlayerDead(BasePlayer killer, BasePlayer dier, int hitPart, int weapon)
    {
        // Reuses the damage path with a DamageData holding only the victim, so the panel refreshes
        // when the dead player is the watched one.
        OnPlayerBeDamaged(new DamageData() {victim = dier});
        // Own death hides the panel and clears the low-HP effect.
        if (dier.PlayerId == WorldManager.singleton.myid)
        {
            this.gameObject.SetActive(false);
            pbg.DestorySunHui();
        }
    }

    void Update()
    {
        // When the world is in view-battle mode, stats come from the player at
        // ChangeTeamView.watchedPlayerID instead of _player.
        bool isDead = WorldManager.singleton != null && WorldManager.singleton.isViewBattleModel;
        if (isDead == false)
        {
            if (_player == null || _player.serverData == null)
            {
                return;
            }
        }

        PlayerServerData playerServerData;
        BasePlayer player;

        if (isDead)
        {
            player = WorldManager.singleton.GetPlayerById(ChangeTeamView.watchedPlayerID);
            if (player == null || player.serverData == null) return;
            playerServerData = player.serverData;
        }
        else
        {
            playerServerData = _player.serverData;
        }

        if (playerServerData.alive)
        {
            // Client time in milliseconds since WorldManager.StartTime, compared with the server's
            // last damage and last action times.
            int clientServerOffsetTime = (int) ((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
            // The power bar is always read from _player, even in view-battle mode.
            if (_player != null && _player.skillMgr.flm != null)
            {
                m_ammotxt.text = ((int) _player.skillMgr.flm.nowPower).ToString();
                float max = _player.skillMgr.flm.maxPower;
                ammobar.fillAmount = _player.skillMgr.flm.nowPower / max;
            }


            int _mxhp = playerServerData.maxhp(18);
            // HP is rewritten only when the shown HP is below max and more than hPRecoverWait(18)
            // has passed since the later of last damage and last action; int.Parse depends on
            // m_hptxt always holding an integer, which every writer here ensures.
            if (int.Parse(m_hptxt.text) < _mxhp && ((clientServerOffsetTime) -
                                                    Mathf.Max(playerServerData.last_damage_time,
                                                        playerServerData.last_act_time) >
                                                    playerServerData.hPRecoverWait(18)))
            {
                //服务器的血量变了，需要刷新血量
                m_hptxt.text = playerServerData.life.ToString();
                int maxhp = playerServerData.maxhp(18);
                SetHpBar(maxhp, playerServerData.life);
            }
        }
        else
        {
            m_hptxt.text = "0";
            int maxhp = playerServerData.maxhp(18);
            SetHpBar(maxhp, 0);
        }

        // Runs only when the early returns above did not fire.
        OnUpdate();
    }

    void OnUpdate()
    {
        m_tick += Time.deltaTime;
        // The counter resets to 0 rather than subtracting, so any overshoot is dropped and at most
        // one refresh happens per frame.
        if (m_tick >= 1f)
        {
            m_tick = 0f;
            refreshPlayerData();
        }
    }

    public void initData()
    {
        SetupPlayerData(WorldManager.singleton.myid);
    }

    void SwitchFreeView()
    {
        this.gameObject.TrySetActive(false);
    }

    public void SetUIshow(bool show)
    {
        this.gameObject.TrySetActive(show);
    }

    /// <summary>
    /// 血条Item
    /// </summary>
    private class Itemhpbar : ItemRender
    {
        private Image bar;

        public override void Awake()
        {
            bar = transform.Find("Image").GetComponent<Image>();
        }

        protected override void OnSetData(object data)
        {
            // Data is the string SetHpBar produced, "1" or a fraction, parsed into the cell's fill
            // amount.
            string _con = data as string;
            setBar(float.Parse(_con));
        }

        public void setBar(float per)
        {
            bar.fillAmount = per;
        }
    }
}
