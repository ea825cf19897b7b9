/*
 * Runs the zombie-mode battle effects for the local client: a countdown notice while zombies wait
 * to spawn, melee-kill notices, a tip once the ammo refresh time is reached, pickup messages for
 * zombie drops and an animated maul tip. Awake loads config and registers the network handler and
 * dispatcher listeners, and OnDestroy removes them. If PanelBattle is not initialized by Start,
 * notices wait for the ui_create_panel_battle event, and the countdown is replayed then. Update
 * runs each frame once the battle scene is loaded, driving the refresh tip and the maul tip
 * timeline from _maul_time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

class ZombieBehaviour : MonoBehaviour
{
    /// <summary>
    /// Time.time of the last heavy maul, or 0 when no maul tip is running; Update treats any
    /// positive value as active.
    /// </summary>
    protected float _maul_time;
    protected Image _maul_tip;
    protected int m_dropItemConfigId = 1020;
    protected TDGameDrop _drop_info;
    /// <summary>
    /// Records whether round_time has reached the drop time, so the refresh tip fires once per
    /// upward crossing.
    /// </summary>
    protected bool _show_round_refresh_tip;
    protected bool m_bIsPanelBattleInited;
    /// <summary>
    /// Set in Start only when the battle panel was not ready, so RePlayNotice replays the countdown
    /// only in that case.
    /// </summary>
    protected bool m_bReNotice = false;
    protected float m_beginTime;
    protected int m_bornTime;

    protected virtual void Awake()
    {
        // The drop info depends on the current game rule and m_dropItemConfigId; when it is null,
        // Update skips the refresh tip.
        _drop_info = ConfigManager.GetConfig<ConfigGameDrop>().GetGameDropInfo(WorldManager.singleton.gameRule, m_dropItemConfigId);

        NetLayer.AddHandler(this);
        GameDispatcher.AddEventListener<DropItem>("dropsys_pre_pickup", OnDelDropItemInScene);
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, toc_fight_actor_die>("player_killed_ex", OnPlayerDie);

        ConfigGameRuleLine gameRuleConfig = ConfigManager.GetConfig<ConfigGameRule>().GetLine(WorldManager.singleton.gameRule);
        // m_beginTime and m_bornTime together define the spawn countdown that PlayNotice computes.
        m_beginTime = gameRuleConfig.Time_begin;
        m_bornTime = ConfigMisc.GetInt("zombie_born_time");
    }

    protected virtual void Start()
    {
        //面板
        if (UIManager.IsOpen<PanelBattle>())
        {
            PanelBattle panelBattle = UIManager.GetPanel<PanelBattle>();
            if (panelBattle.IsInited())
            {
                m_bIsPanelBattleInited = true;
            }
        }

        // Without an initialized PanelBattle, PlayNotice returns early; this listener marks the
        // panel ready and replays the notice once the panel is created.
        if (!m_bIsPanelBattleInited)
        {
            m_bReNotice = true;
            GameDispatcher.AddEventListener("ui_create_panel_battle", OnCreateBattleNoticePanel);
        }
    }

    protected virtual void OnPlayerDie(BasePlayer killer, BasePlayer dier, toc_fight_actor_die proto)
    {
        ConfigItemWeaponLine cwl = ItemDataManager.GetItemWeapon(proto.weapon);
        // For a sub-weapon attack type the weapon's SubWeapon entry is used instead, so the kill
        // is judged by that weapon's class.
        if (cwl != null && cwl.SubWeapon > 0 && WeaponAtkTypeUtil.IsSubWeaponType(proto.atk_type))
        {
            cwl = ItemDataManager.GetItemWeapon(cwl.SubWeapon);
        }

        // A notice appears only for kills by weapon class 7 whose victim has actor type 2 or 3. If
        // the victim is the main player it gets the aliveable image; any other victim gets a
        // queued text notice with their name.
        if (killer != null && killer.curWeapon != null && cwl != null && cwl.Class == 7)
        {
            if (dier.serverData.actor_type == 2 || dier.serverData.actor_type == 3)
            {
                if (dier is MainPlayer)
                {
                    UIManager.GetPanel<PanelBattle>().PlayNoticePanel("Battle", "aliveable", 2, new Vector2(0, 80));
                }
                else
                {
                    NoticePanelProp prop = new NoticePanelProp();
                    prop.bgAltas = "BattleNew";
                    prop.bgName = "black_bg";
                    prop.bgSize = new Vector2(382, 60);
                    prop.imgPos = new Vector2(-142, 224);
                    prop.msg = dier.PlayerName + "Убит холодным оружием";
                    prop.txtPos = new Vector2(10, 219);
                    prop.textProp = new TextProp()
                    {
                        fontSize = 18,
                    };
                    UIManager.GetPanel<PanelBattle>().PlayNoticePanelQueue("BattleNew", "", 2, false, new Vector2(-56, 222f), prop, new Vector2(19, -81));
                }
            } 
        }
    }

    protected virtual void OnDestroy()
    {
        NetLayer.RemoveHandler(this);
        GameDispatcher.RemoveEventListener<DropItem>("dropsys_pre_pickup", OnDelDropItemInScene);
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnCreateBattleNoticePanel);
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, toc_fight_actor_die>("player_killed_ex", OnPlayerDie);

        // The maul tip is parented under TipsManager rather than this object, so it has to be
        // destroyed explicitly here.
        if (this._maul_tip != null)
        {
            UnityEngine.Object.Destroy(this._maul_tip.gameObject);
            _maul_tip = null;
        }
    }

    protected virtual void Update()
    {
        if (!SceneManager.singleton.battleSceneLoaded)
        {
            return;
        }

        if (_drop_info != null)
        {
            // The flag drops when round_time falls below the drop time and rises when round_time
            // reaches it, and the tip shows only on the rise. For example, with Time 60 the tip
            // shows when round_time first reaches 60, and again only after round_time has gone
            // below 60.
            if ((_show_round_refresh_tip == true) && (Singleton<PlayerBattleModel>.Instance.battle_info.round_time < _drop_info.Time))
            {
                _show_round_refresh_tip = false;
            }
            else if ((_show_round_refresh_tip == false) && (Singleton<PlayerBattleModel>.Instance.battle_info.round_time >= _drop_info.Time))
            {
                _show_round_refresh_tip = true;
                TipsManager.Instance.showTips("Боезапас скоро обновится");
            }
        }

        if (this._maul_time > 0f)
        {
            // The tip is created on the first frame after a maul. Its sprite arrives through a
            // callback, which checks _maul_tip because the tip may already be destroyed by then.
            if (this._maul_tip == null)
            {
                this._maul_tip = new GameObject("zombie_maul_tip").AddComponent<Image>();
                this._maul_tip.gameObject.layer = LayerMask.NameToLayer("UI");
                this._maul_tip.rectTransform.SetParent(TipsManager.Instance.transform);
                this._maul_tip.rectTransform.localScale = Vector3.one;
                this._maul_tip.rectTransform.localPosition = new Vector3(0f, -100f);
                ResourceManager.LoadSprite("Battle", "hurt_zombie_good", delegate(Sprite obj) 
                {
                    if (_maul_tip == null)
                    {
                        return;
                    }

                    _maul_tip.SetSprite(obj);
                    _maul_tip.SetNativeSize();
                });
            }

            // Timeline relative to _maul_time: the scale eases for 2 seconds, then the alpha eases
            // for 0.5 seconds. For example, a maul at 10.0 scales until 12.0, fades until 12.5 and
            // is removed at 12.5.
            if (Time.time <= _maul_time + 2)
            {
                float scale = EaseMethod.UpdateByEaseOut(Time.time - _maul_time, 2, 1, 0, 3.14f);
                _maul_tip.rectTransform.localScale = new Vector3(scale, scale, 1);
            }
            else if (Time.time <= _maul_time + 2.5)
            {
                float alpha = EaseMethod.UpdateByEaseOut(Time.time - _maul_time - 2, 0.5f, -1, 1, 3.14f);
                _maul_tip.color = new Color(1f, 1f, 1f, alpha);
            }

            // Zeroing _maul_time stops the timeline, and the next maul then creates a fresh tip.
            if (Time.time >= _maul_time + 2.5)
            {
                _maul_time = 0;
                UnityEngine.Object.Destroy(this._maul_tip.gameObject);
                _maul_tip = null;
            }
        }
    }

    protected virtual void OnUpdateBattleState(SBattleState data)
    {
        if (data == null)
        {
            return;
        }
        // Only state 2 triggers the countdown notice; other states are ignored.
        switch (data.state)
        {
            case 2:
                {
                    PlayNotice();
                }
                break;
            default: break;
        }
    }

    protected virtual void PlayNotice()
    {
        if (!m_bIsPanelBattleInited)
        {
            return;
        }

        // Elapsed time since the configured begin, clamped at 0. For example, round_time 8, begin
        // 5 and born time 20 give second 3 and a countdown of 17.
        float second = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time - m_beginTime, 0f);
        if (Singleton<PlayerBattleModel>.Instance.battle_state.state == 2 && second < m_bornTime)
        {
            //结束倒计时tips
            float uTime = m_bornTime - second;
            NoticePanelProp prop = new NoticePanelProp();
            prop.bgAltas = "";
            prop.symbolIconList.Add(new SpriteProp() { atlas = "Battle", sprite = "num_o_second", pos = new Vector2(230f, -5f) });
            prop.numIconList.Add(new ImgNumProp() { preName = "num_o", atlas = "Battle", align = 2, gap = -7, pos = new Vector2(210f, 0f) });
            UIManager.GetPanel<PanelBattle>().PlayNoticePanel("Battle", "zombie_cd_tips", uTime, Vector2.zero, prop);
        }
    }

    protected void OnDelDropItemInScene(DropItem dropItem)
    {
        ConfigDropItemLine cd = ConfigManager.GetConfig<ConfigDropItem>().GetLine(dropItem.dropID);
        // Only zombie-type drops produce a message; item lines are joined with newlines, with none
        // after the last.
        if (cd != null && cd.DropType == GameConst.DROP_ITEM_ZOMBIE)
        {
            string msg = "";
            var list = cd.GetItemList();
            for (int i = 0; i < list.Length; i++)
            {
                var kv = list[i];
                if (kv.key == 1)
                {
                    msg += "Взят ящик патронов";
                }
                else if (kv.key == 2)
                {
                    msg += "Взять ящик патронов";
                }
                else if (kv.key == 3)
                {
                    TDBuffInfo binfo = ConfigManager.GetConfig<ConfigBuff>().GetLine(kv.value);
                    // A buff item shows its damage rate as a percentage when that rate is positive
                    // (0.25 becomes +25%); otherwise it shows the max HP bonus.
                    msg += binfo.Desc + (binfo.DamageRate > 0 ? "+" + (binfo.DamageRate * 100) + "%" : "+" + binfo.MaxHP);
                }

                if (i + 1 < list.Length)
                {
                    msg += "\n";
                }
            }

            TipsManager.Instance.showTips(msg);
        }
    }

    protected void Toc_fight_maul_heavily(toc_fight_maul_heavily data)
    {
        // Update sees the positive value on its next frame and restarts the timeline from this
        // time, reusing the tip if one is already showing.
        this._maul_time = Time.time;
    }

    protected void OnCreateBattleNoticePanel()
    {
        m_bIsPanelBattleInited = true;
        // Unsubscribes at once, so the panel-created event triggers only one replay.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnCreateBattleNoticePanel);
        RePlayNotice();
    }

    protected virtual void RePlayNotice() 
    {
        if (m_bReNotice)
        {
            PlayNotice();
        }
    }
}
