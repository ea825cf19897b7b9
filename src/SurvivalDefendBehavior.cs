/*
 * Extends the survival behavior for a defend mode that has a base. It tracks the player whose
 * configData.SubType is "BASE" through attach and leave events and binds it to the defend score
 * panel. Before base Init it places gun, buff and ammo buy points. On state 2 it shows round
 * notices, and the cure button spends revive coins on the base, with a confirmation prompt. The
 * box counts report -1.
 */
using UnityEngine;
class SurvivalDefendBehavior : SurvivalBehavior
{
	/// <summary>
	/// In challenge mode the confirmation is asked only once, until state 2 of round 8 turns it
	/// back on.
	/// </summary>
	private bool m_isShowTips = true;
	protected override void Awake()
	{
		base.Awake();
        GameDispatcher.AddEventListener<BasePlayer>("player_attach", this.TryAttachBase);
        GameDispatcher.AddEventListener<BasePlayer>("player_leave", this.TryDetachBase);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
        GameDispatcher.RemoveEventListener<BasePlayer>("player_attach", this.TryAttachBase);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_leave", this.TryDetachBase);
	}

    /// <summary>
    /// The defend score panel is popped before base.Init so that Init keeps it rather than creating
    /// the plain one. The buy points rely on m_sceneGO, which OnSceneLoaded sets before Init.
    /// </summary>
    protected override void Init()
    {
        if (null == m_panelScore)
        {
            m_panelScore = UIManager.PopPanel<PanelBattleSurvivalDefendScore>(null, false, null, LayerType.POP, 0.75f);
        }
        this.GenerateMapBuyPoints("Config/BuyPoint/GunPoint", "Survival", "gun1", "DefendGun");
        this.GenerateMapBuyPoints("Config/BuyPoint/BuffPoint", "Survival", "buff1", "DefendBuff");
        this.GenerateMapBuyPoints("Config/BuyPoint/BulletPoint", "Battle", "logo_ammo_box", "DefendBullet");
        base.Init();
		// Binds a base that attached before Init.
		if (this.m_basePlayer != null)
		{
			m_panelScore.BindBasePlayer (this.m_basePlayer);
		}
    }
    protected override void OnUpdateBattleState(SBattleState data)
    {
        base.OnUpdateBattleState(data);
        // The base call may return before Init has run, which is why m_panelScore is checked again
        // below.
        if (this.m_sceneGO == null || m_bs == null)
        {
            return;
        }
        switch (m_bs.state)
        {
            case 2:
                if (this.m_basePlayer != null && m_panelScore != null)
                {
                    m_panelScore.BindBasePlayer(this.m_basePlayer);
                }
                if (this.m_bs.round == 8)
                {
                    this.m_isShowTips = true;
                }
                // Notices use the raw server round. PlayNoticePanel's default duration of 0 gives
                // a 10 s countdown minus elapsed round time.
                this.PlaySelfNoticePanel(m_bs.round);
                this.PlayNoticePanel();
                break;
        }
    }
	protected BasePlayer m_basePlayer;

	#region 大本营
    /// <summary>
    /// 大本营 上场
    /// </summary>
	public void TryAttachBase(BasePlayer basePlayer)
	{
		// Only a player whose config SubType is "BASE" becomes the tracked base.
		if(basePlayer != null && basePlayer.configData != null && basePlayer.configData.SubType == "BASE")
		{
			this.m_basePlayer = basePlayer;
            if (m_panelScore != null && m_panelScore != null)
            {
                m_panelScore.BindBasePlayer(this.m_basePlayer);
            }
		}
	}

    /// <summary>
    /// 大本营 下场
    /// </summary>
	public void TryDetachBase(BasePlayer basePlayer)
	{
		// Clears the base only when the leaving player is the tracked one.
		if(this.m_basePlayer == basePlayer)
		{
			this.m_basePlayer = null;
            if (m_panelScore != null && m_panelScore != null)
            {
                m_panelScore.BindBasePlayer(null);
            }
		}
	}
	#endregion

	public override void OnClickCuteBtn()
	{
		if (this.m_basePlayer == null) {
			return;
		}
        // The base must map to a robot config with a non-zero ReviveCoinCure; otherwise the tap is
        // ignored.
        int cureValue = this.GetReviveCoinCure(this.m_basePlayer.Pid);
        if (cureValue < 0)
        {
            return;
        }

        if (this.revivecoin > 0)
        {
            #region 是都打过监狱
            if (WorldManager.singleton.isChallengeModeOpen)
            {
                if (m_isShowTips)
                {
                    string showText = string.Format("Воскресить цель с {0} ед. здоровья за монеты воск.?", cureValue);
                    UIManager.ShowTipPanel(showText, delegate()
                    {
                        NetLayer.Send(new tos_fight_survival_use_revivecoin() { actor = this.m_basePlayer.PlayerId });
                        
                    });
                    this.m_isShowTips = false;
                }
                else
                {
                    NetLayer.Send(new tos_fight_survival_use_revivecoin() { actor = this.m_basePlayer.PlayerId });//大本营 治疗
                }
            }
            else
            {
                
                string showText = string.Format("Воскресить цель с {0} ед. здоровья за монеты воск.?", cureValue);
                UIManager.ShowTipPanel(showText, delegate()
                {
                    NetLayer.Send(new tos_fight_survival_use_revivecoin() { actor = this.m_basePlayer.PlayerId });
                    
                });
                
            }
            #endregion
        }
        else
        {
            ConfigMallLine malLine=  ConfigManager.GetConfig<ConfigMall>().GetMallLine(5007);
            UIManager.PopPanel<PanelBuy>(new object[] { malLine}, false, null, LayerType.POP, 0.75f);
        }
	}

    /// <summary>
    /// Base Init and state updates pass data.total_box and data.remain_box directly, so these -1
    /// overrides apply only to code that reads the properties.
    /// </summary>
    public override int total_box
    { 
		get { 
				return -1;
		}
	}

	public override int remain_box
	{ 
		get { 
			return -1;
		}
	}
}
