/*
 * Tracks the buffs the server reports for one player and applies their effects. AddBuff with an
 * array sorts the entries by start time, adds or refreshes each one, then deactivates every stored
 * buff missing from the list. Each single add computes the remaining time from end_time and the
 * world clock, and registers icons and text for the main player. It then applies an effect,
 * stealth, scale or big-head change, with a timeout that marks the buff inactive. When several
 * active buffs set the same property, the GetLast/SetLast pairs restore the value of the active
 * buff with the latest start time, or a default when none remains.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Per-buff record keyed by id. A value of -1 in fov, scale, bigHead or visableDegree means the
/// buff does not set that property, and timer is -1 when no timeout is pending.
/// </summary>
public class BuffData
{
	public int id;
	public int startTime;
	/// <summary>
	/// Read as milliseconds since WorldManager's start time; AddBuff divides it by 1000 to get
	/// seconds.
	/// </summary>
	public int endTime;
	/// <summary>
	/// Seconds left when the buff was last applied. It is used as the duration of the effect and of
	/// the timeout.
	/// </summary>
	public float buffTime;

	public BuffType buffType;
	
	public int timer;
	
	public string effectName;
	public BuffEffect effect;

	/// <summary>
	/// Becomes false on expiry or removal. An inactive entry stays in the dictionary until
	/// RemoveAllBuff clears it.
	/// </summary>
	public bool active;

	//buff作用相关
	public float fov;
	public float scale;
	public float bigHead;
	public float visableDegree;
	public bool isCancelHitBack;
	/// <summary>
	/// Bit mask from config, tested against the LIMIT_STATE flags in UpdateMainPlayerStatus.
	/// </summary>
	public int limitState;
}

/// <summary>
/// Orders buff messages by ascending start_time using subtraction. For example, x at 100 and y at
/// 250 gives -150, so x sorts first.
/// </summary>
public class BuffComparer : IComparer
{
	public int Compare (object x, object y)
	{
		return ((p_actor_buff_toc)x).start_time - ((p_actor_buff_toc)y).start_time;
	}
}

public class BuffManager
{
	/// <summary>
	/// Bit flags tested against the OR of the limitState of all active buffs. For example, a state
	/// of 5 forbids attacking and moving.
	/// </summary>
	private const int LIMIT_STATE_ATTACK = 1;
	private const int LIMIT_STATE_USE_SKILL = 2;
	private const int LIMIT_STATE_MOVE = 4;
	private const int LIMIT_STATE_HURT = 8;

	private BasePlayer m_player;
	/// <summary>
	/// Effect objects keyed by effect name concatenated with buff id.
	/// </summary>
	private Dictionary<string, BuffEffect> m_dicEffectBuff;
	private bool m_bIsMainPlayer;
	/// <summary>
	/// True for MainPlayer and FPWatchPlayer. It selects the MP effect argument and attaches
	/// effects to the battle panel instead of the player.
	/// </summary>
	private bool m_bIsFPV;
	private Dictionary<int, BuffData> m_dicBuffData;

	public BuffManager(BasePlayer player)
	{
		m_player = player;
		m_bIsFPV = player is MainPlayer || player is FPWatchPlayer;
		m_bIsMainPlayer = player is MainPlayer;
		m_dicEffectBuff = new Dictionary<string, BuffEffect>();
		m_dicBuffData = new Dictionary<int, BuffData>();
	}
	
	/// <summary>
	/// Undoes a buff's applied state. With removeData false, as AddBuff uses before reapplying, the
	/// entry stays active: only its timer is cancelled, its property is restored from the latest
	/// active buffs, and its icons are removed.
	/// </summary>
	public void RemoveBuff(int id, bool removeData)
	{
		BuffData bd = null;
		if(!m_dicBuffData.TryGetValue(id, out bd))
		{
			return;
		}
		
		if (removeData)
		{
			bd.active = false;
		}
		// Cancels the pending expiry so it cannot later mark a refreshed buff inactive.
		if (bd.timer != -1)
		{
			TimerManager.RemoveTimeOut(bd.timer);
			bd.timer = -1;
		}

		if(removeData && m_bIsMainPlayer)
		{
			m_player.isCancelHitBack = ExistCancelHitBackEffect();
			if(bd.fov != -1)
			{
				SetLastFov();
			}
		}

		
		switch(bd.buffType)
		{
		case BuffType.Effect:
			{
				if (bd.effect != null)
				{
					m_dicEffectBuff.Remove(bd.effect.name + id);
				}
				break;
			}
		case BuffType.Stealth:
			{
				SetLastVisableDegree();
				break;
			}
		case BuffType.Scale:
			{
				SetLastScale();
				break;
			}
		case BuffType.BigHead:
			{
				SetLastBigHead();
				break;
			}
		}

		if(m_bIsMainPlayer)
		{
			PassiveSkillManager.singleton.RemovePassiveSkill(id);
			PassiveSkillTextManager.singleton.RemovePassiveSkill(id.ToString());
		}
	}
	
	public void AddBuff(p_actor_buff_toc[] buffList)
	{
		//如果buffList为空, 则移除所有buff
		if(buffList == null || buffList.Length == 0)
		{
			RemoveAllBuff();
			return;
		}
		
		//添加新的buff
		HashSet<int> newBuffIds = new HashSet<int>();
		// Sorting by start time makes buffs apply oldest first, so refreshes happen in server
		// order.
		Array.Sort(buffList, 0, buffList.Length, new BuffComparer());
		for(int i =0; i < buffList.Length; i++)
		{
			newBuffIds.Add(buffList[i].buff_id);

			AddBuff(buffList[i]);
		}
		
		//移除旧的buff
		List<int> removeList = new List<int>();
		// Stored buffs absent from the new list are deactivated. removeList keeps their ids for
		// the effect pass below.
		foreach(int buffId in m_dicBuffData.Keys)
		{
			if(newBuffIds.Contains(buffId) == false)
			{
				RemoveBuff(buffId, true);
				removeList.Add(buffId);
			}
		}
		
		// An effect object is destroyed only when no still-active Effect buff uses the same effect
		// name.
		HashSet<string > activeBuffEffectSet = GetBuffEffectSet();
		BuffData bd = default(BuffData);
		for (int i = 0, imax = removeList.Count; i < imax; ++i)
		{
			if(m_dicBuffData.TryGetValue(removeList[i], out bd))
			{
				switch(bd.buffType)
				{
				case BuffType.Effect:
					{
						if(!activeBuffEffectSet.Contains(bd.effectName) && 
						   bd.effect != null)
						{
							bd.effect.RemoveEffect();
						}
						break;
					}
				}
			}
		}
	}
	
	public void AddBuff(p_actor_buff_toc buff)
	{
		//玩家销毁
		if(m_player == null || m_player.gameObject == null)
		{
			return;
		}

		int buffId = buff.buff_id;
		//BUFF配置错误
		TDBuffInfo buffInfo = null;
		buffInfo = ConfigManager.GetConfig<ConfigBuff> ().GetLine (buffId);
		if (buffInfo == null)
		{
			Logger.Error("Buff Config id = " + buffId + " is null!!");
			return;
		}

		BuffType buffType = (BuffType)buffInfo.EffectType;

		// A known id whose entry is active with the same start time is a duplicate and is ignored.
		// Otherwise the entry is refreshed in place and its old state undone before reapplying.
		if(m_dicBuffData.ContainsKey(buffId))
		{
			if(m_dicBuffData[buffId].active && m_dicBuffData[buffId].startTime == buff.start_time)
			{
				return;
			}

			m_dicBuffData[buffId].active = true;
			m_dicBuffData[buffId].startTime = buff.start_time;
			m_dicBuffData[buffId].endTime = buff.end_time;
			RemoveBuff(buffId, false);
		}
		else
		{
			// The -1 values mark properties this buff has not set yet.
			BuffData newBI = new BuffData();
			newBI.id = buffId;
			newBI.buffType = buffType;
			newBI.startTime = buff.start_time;
			newBI.endTime = buff.end_time;
			newBI.timer = -1;
			newBI.effect = null;

			newBI.active = true;
			newBI.scale = -1;
			newBI.visableDegree = -1;
			newBI.fov = -1;
			newBI.bigHead = -1;
			newBI.effectName = "";
			newBI.isCancelHitBack = false;
			newBI.limitState = buffInfo.LimitState;
			
			m_dicBuffData.Add(buffId, newBI);
		}

		// Remaining seconds are end_time converted to seconds minus the seconds elapsed since the
		// world start. For example, end_time 30000 at 12 s elapsed leaves 18 s. A buff already
		// expired stays in the dictionary marked active but applies nothing.
		float buffTime = (float)buff.end_time / 1000.0f - (Time.realtimeSinceStartup - WorldManager.singleton.StartTime);
		if(buffTime <= 0.0f)
		{
			return;
		}

		BuffData realBi = m_dicBuffData[buffId];
		realBi.buffTime = buffTime;

		if (m_bIsMainPlayer)
		{
			if(!string.IsNullOrEmpty(buffInfo.BuffIcon))
			{
				PassiveSkillManager.singleton.AddPassiveSkill(buffInfo, realBi.buffTime);
			}

			if(!string.IsNullOrEmpty(buffInfo.BuffText))
			{
				PassiveSkillTextManager.singleton.AddPassiveSkill(buffInfo, realBi.buffTime);
			}
		}

		// First-person views use the MP argument. For Stealth, Scale and BigHead the argument is
		// parsed with float.Parse, which throws on text that is not a number.
		string effect = m_bIsFPV ? buffInfo.MPEffectArg : buffInfo.OPEffectArg;
		bool isCancelHitBack = buffInfo.IsCancelHitBack != 0;


		//该BUFF持续时间内, 设置自己视野
		if (buffInfo.Fov > 0)
		{
			// Recorded on the entry so that removing it later lets SetLastFov fall back to another
			// active buff's fov.
			realBi.fov = buffInfo.Fov;
			m_player.playerEffectMgr.SetFov(buffInfo.Fov);
		}
		
		switch(buffType)
		{
		case BuffType.Effect:
			{
				realBi.effectName = effect;
				realBi.isCancelHitBack = isCancelHitBack;
				AddEffectBuff(realBi);
				break;
			}

		case BuffType.Stealth:
			{
				float degree = float.Parse(effect);
				realBi.visableDegree = degree;
				AddStealthBuff(realBi);

				break;
			}
			
		case BuffType.Scale:
			{
				float scale = float.Parse(effect);
				realBi.scale = scale;
				AddScaleBuff(realBi);

				break;
			}
			
		case BuffType.BigHead:
			{
				float scale = float.Parse(effect);
				realBi.bigHead = scale;
				AddBigHeadBuff(realBi);

				break;
			}
		}

		// Both run after every single add, so the locks and the progress bar reflect the refreshed
		// set.
		UpdateMainPlayerStatus();
		HandleTransformBuff(realBi);
	}

	/// <summary>
	/// ORs the limitState of every active buff and sets or clears the three "buff"-keyed locks. For
	/// example, active masks 1 and 8 give 9: firing is forbidden, moving and skills stay allowed,
	/// and the hurt bit shows a bar lasting mp.GodTime.
	/// </summary>
	public void UpdateMainPlayerStatus()
	{
		if(!m_bIsMainPlayer)
			return;

		int state = 0;
		foreach(KeyValuePair<int, BuffData> pair in m_dicBuffData)
		{
			if(pair.Value.active)
			{
				state |= pair.Value.limitState;
			}
		}

		MainPlayer mp = m_player as MainPlayer;
		mp.SetForbidFire("buff", (state & LIMIT_STATE_ATTACK) > 0);
		mp.SetForbidMove ("buff", (state & LIMIT_STATE_MOVE) > 0);
		mp.SetForbidUseSkill ("buff", (state & LIMIT_STATE_USE_SKILL) > 0);
		if((state & LIMIT_STATE_HURT) > 0 && UIManager.IsOpen<PanelBattle>())
		{
			// prop is created only when null. HandleTransformBuff also assigns it, and its layout
			// is then reused here.
			if(prop == null)
			{
				Vector2 v = new Vector2(0, -100);
				prop = new ProgressBarProp()
				{
					bgPos = v,
					progressPos = v,
					txtPos = v,
					textProp = new TextProp()
					{
						fontSize = 18,
						rect = new RectTransformProp()
						{
							size = new Vector2(200, 30),
						},
					},
				};
			}
			
			UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle", "battle_pb_bg", "Battle", "battle_pb_value", "Режим бога",
			                                                  mp.GodTime, prop, "GodTime");
		}
	}

	/// <summary>
	/// Main player only: while the battle panel is open, an active buff with id 806001 shows a
	/// progress bar lasting buffData.buffTime seconds.
	/// </summary>
	void HandleTransformBuff(BuffData buffData)
	{
		if(!m_bIsMainPlayer)
			return;

		//变形相关
		if(buffData.id == 806001 && buffData.active)
		{
			if(UIManager.IsOpen<PanelBattle>())
			{
				Vector2 v = new Vector2(0, -115);
				prop = new ProgressBarProp()
				{
					bgPos = v,
					progressPos = v,
					txtPos = new Vector2(0, -85),
					textProp = new TextProp()
					{
						fontSize = 22,
						rect = new RectTransformProp()
						{
							size = new Vector2(200, 40),
						},
					},
				};
				
				UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle", "battle_pb_bg", "Battle", "battle_pb_value", "Время",
				                                                  buffData.buffTime, prop, "Transform");
			}
		}
	}
	
	/// <summary>
	/// With an effect name, reuses or creates a BuffEffect keyed by name plus id, whose completion
	/// callback deactivates the buff. Without a name, a plain timeout deactivates it instead.
	/// </summary>
	void AddEffectBuff(BuffData bi)
	{
		string effect = bi.effectName;
		float time = bi.buffTime;
		bool isCancelHitBack = bi.isCancelHitBack;

		Logger.Log("AddEffectBuff effect:" + effect +  "  time:" + time);

		// This only sets the flag. Clearing it is left to ExistCancelHitBackEffect on removal or
		// expiry.
		if(isCancelHitBack)
		{
			m_player.isCancelHitBack = isCancelHitBack;
		}

		if (!string.IsNullOrEmpty(effect))
		{
			BuffEffect be = null;
			if(!m_dicEffectBuff.TryGetValue(effect + bi.id, out be))
			{
				be = new BuffEffect();
				m_dicEffectBuff.Add(effect + bi.id, be);
			}
			
			Transform attachPos = null;
			Vector3 pos = Vector3.zero;
			// First-person effects go on the battle panel at its origin. Others attach to the
			// player at half its height.
			if (m_bIsFPV)
			{
				attachPos = UIManager.GetPanel<PanelBattle>().transform;
				pos = Vector3.zero;
			}
			else
			{
				attachPos = m_player.transform;
				pos =new Vector3(0, m_player.height*0.5f, 0);
			}
			
			// The buff id is passed as the callback parameter and cast back. A missing entry, as
			// after RemoveAllBuff, makes the callback return without acting.
			be.AttachEffect(bi.id, effect, isCancelHitBack, attachPos, pos, m_bIsFPV, time, delegate(object o)
			                {
				int buffId = (int)o;
				if(m_dicBuffData.ContainsKey(buffId) == false)
				{
					return;
				}

				m_dicEffectBuff.Remove(effect + buffId);
				m_dicBuffData[buffId].active = false;

				if(m_bIsMainPlayer)
				{
					if(m_dicBuffData[buffId].fov != -1)
					{
						SetLastFov();
					}

					m_player.isCancelHitBack = ExistCancelHitBackEffect();
					UpdateMainPlayerStatus();
				}
			}, bi.id);

			bi.effect = be;
		}
		else
		{
			// bi is captured by the closure, so expiry updates this same BuffData object.
			bi.timer = TimerManager.SetTimeOut (time, delegate()
			                                    {
				bi.timer = -1;
				bi.active = false;
				
				if(m_bIsMainPlayer && bi.fov != -1)
				{
					SetLastFov();
				}

				UpdateMainPlayerStatus();
			}, false);
		}
	}

	/// <summary>
	/// Fades visibility to visableDegree over PLAYER_SET_ALPHA_TIME. On expiry it resets the main
	/// player's fov to the config value if this buff set one, restores the latest remaining degree
	/// (or 1), and refreshes the locks.
	/// </summary>
	void AddStealthBuff(BuffData bi)
	{
		if(m_player == null || m_player.gameObject == null)
		{
			return;
		}

		float visableDegree = bi.visableDegree;
		float time = bi.buffTime;

		Logger.Log("AddStealthBuff visableDegree:" + visableDegree +  "  time:" + time);

		m_player.SetVisableDegree(visableDegree, GameSetting.PLAYER_SET_ALPHA_TIME);
		
		bi.timer = TimerManager.SetTimeOut (time, delegate()
		                         {
			bi.timer = -1;
			bi.active = false;

			if(bi.fov != -1 && m_bIsMainPlayer)
			{
				MainPlayer.singleton.playerEffectMgr.SetFov(MainPlayer.singleton.configData.RealFov, true);
			}

			SetLastVisableDegree();
			UpdateMainPlayerStatus();
		}, false);
	}
	
	/// <summary>
	/// Applies the scale through playerEffectMgr. On expiry it marks the buff inactive, resets fov
	/// when this buff set one, and restores the latest remaining scale or m_player.lastScale.
	/// </summary>
	void AddScaleBuff(BuffData bi)
	{
		if(m_player == null || m_player.gameObject == null)
		{
			return;
		}

		float scale = bi.scale;
		float time = bi.buffTime;

		Logger.Log("AddScaleBuff scale:" + scale + "  time:" + time);
		
		m_player.playerEffectMgr.SetScale(scale, true);
		
		bi.timer = TimerManager.SetTimeOut (time, delegate()
		                                    {
			bi.timer = -1;
			bi.active = false;
			
			if(bi.fov != -1 && m_bIsMainPlayer)
			{
				MainPlayer.singleton.playerEffectMgr.SetFov(MainPlayer.singleton.configData.RealFov, true);
			}

			SetLastScale();
		}, false);

	}

	/// <summary>
	/// Same pattern as AddScaleBuff for head size, falling back to lastBigHeadScale when no active
	/// big-head buff remains.
	/// </summary>
	void AddBigHeadBuff(BuffData bi)
	{
		if(m_player == null || m_player.gameObject == null)
		{
			return;
		}

		float scale = bi.bigHead;
		float time = bi.buffTime;
		
		Logger.Log("AddBigHeadBuff bigHead:" + scale + "  time:" + time);
		
		m_player.playerEffectMgr.SetBigHead(scale);
		
		bi.timer = TimerManager.SetTimeOut (time, delegate()
		                                    {
			bi.timer = -1;
			bi.active = false;
			
			if(bi.fov != -1 && m_bIsMainPlayer)
			{
				MainPlayer.singleton.playerEffectMgr.SetFov(MainPlayer.singleton.configData.RealFov, true);
			}

			SetLastBigHead();
		}, false);

	}

	/// <summary>
	/// True if any stored BuffEffect cancels hit-back; an empty dictionary gives false.
	/// </summary>
	private bool ExistCancelHitBackEffect()
	{
		foreach(BuffEffect be in m_dicEffectBuff.Values)
		{
			if(be.isCancelHitBack)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Collects the effect names still used by active Effect buffs, so AddBuff can keep shared
	/// effects alive.
	/// </summary>
	private HashSet<string> GetBuffEffectSet()
	{
		HashSet<string > activeBuffEffectSet = new HashSet<string>();
		foreach(BuffData b in m_dicBuffData.Values)
		{
			if(b.active == false)
			{
				continue;
			}
			switch(b.buffType)
			{
			case BuffType.Effect:
			{
				activeBuffEffectSet.Add(b.effectName);
				break;
			}
			default:
			{
				break;
			}
			}
		}

		return activeBuffEffectSet;
	}

	/// <summary>
	/// Applies the fov to MainPlayer.singleton rather than m_player. When no active buff sets a
	/// fov, it uses the configured RealFov.
	/// </summary>
	private void SetLastFov()
	{
		if(m_player == null)
		{
			return;
		}

		float fov = GetLastFov();
		// The value -1 means GetLastFov found no active buff that sets a fov.
		if(fov != -1)
		{
			MainPlayer.singleton.playerEffectMgr.SetFov(fov);
		}
		else
		{
			MainPlayer.singleton.playerEffectMgr.SetFov(MainPlayer.singleton.configData.RealFov);
		}
	}

	private void SetLastVisableDegree()
	{
		if(m_player == null)
		{
			return;
		}
		
		float fov = GetLastVisableDegree();
		// The value -1 means no active stealth buff remains, so full visibility (1) is restored.
		if(fov != -1)
		{
			m_player.SetVisableDegree(fov, GameSetting.PLAYER_SET_ALPHA_TIME);
		}
		else
		{
			m_player.SetVisableDegree(1, GameSetting.PLAYER_SET_ALPHA_TIME);
		}
	}

	private void SetLastScale()
	{
		if(m_player == null)
		{
			return;
		}
		
		float scale = GetLastScale();
		if(scale != -1)
		{
			m_player.playerEffectMgr.SetScale(scale, true);
		}
		else
		{
			m_player.playerEffectMgr.SetScale(m_player.lastScale, true);
		}
	}

	private void SetLastBigHead()
	{
		if(m_player == null)
		{
			return;
		}
		
		float bigHead = GetLastBigHead();
		if(bigHead != -1)
		{
			m_player.playerEffectMgr.SetBigHead(bigHead);
		}
		else
		{
			m_player.playerEffectMgr.SetBigHead(m_player.lastBigHeadScale);
		}
	}

	/// <summary>
	/// Returns the fov of the active buff with the greatest startTime among those that set one, or
	/// -1. For example, active starts 100 (fov 60) and 200 (fov 90) give 90. The strict &gt; keeps
	/// whichever tied entry the enumeration reaches first.
	/// </summary>
	private float GetLastFov()
	{
		float fov = -1.0f;
		float time = -1;
		foreach(BuffData b in m_dicBuffData.Values)
		{
			if(!b.active)
				continue;
			
			if(b.fov != -1 && b.startTime > time)
			{
				time = b.startTime;
				fov = b.fov;
			}
		}
		
		return fov;
	}
	
	/// <summary>
	/// Same latest-start rule as GetLastFov, applied to scale.
	/// </summary>
	private float GetLastScale()
	{
		float scale = -1.0f;
		float time = -1;
		foreach(BuffData b in m_dicBuffData.Values)
		{
			if(!b.active)
				continue;
			
			if(b.scale != -1 && b.startTime > time)
			{
				time = b.startTime;
				scale = b.scale;
			}
		}
		
		return scale;
	}
	
	/// <summary>
	/// Same latest-start rule, applied to visibility degree.
	/// </summary>
	private float GetLastVisableDegree()
	{
		float degree = -1.0f;
		float time = -1;
		foreach(BuffData b in m_dicBuffData.Values)
		{
			if(!b.active)
				continue;
			
			if(b.visableDegree != -1 && b.startTime > time)
			{
				time = b.startTime;
				degree = b.visableDegree;
			}
		}
		
		return degree;
	}

	/// <summary>
	/// Same latest-start rule, applied to head scale.
	/// </summary>
	private float GetLastBigHead()
	{
		float bigHead = -1;
		float time = -1;
		foreach(BuffData b in m_dicBuffData.Values)
		{
			if(!b.active)
				continue;
			
			if(b.bigHead != -1 && b.startTime > time)
			{
				time = b.startTime;
				bigHead = b.bigHead;
			}
		}
		
		return bigHead;
	}
	
	/// <summary>
	/// Destroys every effect, cancels every timer and clears both dictionaries. It then resets
	/// visibility to 1, and scale and head scale to the player's last values, only for types that
	/// had a buff. For the main player it also resets fov, icons and locks.
	/// </summary>
	public void RemoveAllBuff()
	{
		foreach(BuffEffect be in m_dicEffectBuff.Values)
		{
			be.RemoveEffect();
		}
		
		m_dicEffectBuff.Clear();
		m_player.isCancelHitBack = false;
		
		bool removeStealHtBuff = false;
		bool removeScaleBuff = false;
		bool removeBigHeadBuff = false;
		foreach(BuffData b in m_dicBuffData.Values)
		{
			switch(b.buffType)
			{
			case BuffType.Stealth:
			{
				removeStealHtBuff = true;
				break;
			}
			case BuffType.Scale:
			{
				removeScaleBuff = true;
				break;
			}
			case BuffType.BigHead:
			{
				removeBigHeadBuff = true;
				break;
			}
			}
			
			if(b.timer != -1)
			{
				TimerManager.RemoveTimeOut(b.timer);
			}
		}
		
		m_dicBuffData.Clear();
		
		if(removeStealHtBuff)
		{
			m_player.SetVisableDegree(1, GameSetting.PLAYER_SET_ALPHA_TIME);
		}
		
		if(removeScaleBuff)
		{
			m_player.SetScale(m_player.lastScale);
		}

		if(removeBigHeadBuff)
		{
			m_player.SetHeadScale(m_player.lastBigHeadScale);
		}

		if(m_bIsMainPlayer)
		{
			// The null checks let this run even when these singletons or their config are not set
			// up.
			if(MainPlayer.singleton.configData != null)
				MainPlayer.singleton.playerEffectMgr.SetFov(MainPlayer.singleton.configData.RealFov, false);

			if(PassiveSkillManager.singleton != null)
				PassiveSkillManager.singleton.RemoveAllPassiveSkill();

			if(PassiveSkillTextManager.singleton != null)
				PassiveSkillTextManager.singleton.RemoveAllPassiveSkill();
			
			UpdateMainPlayerStatus();
		}
	}

	/// <summary>
	/// A stored id alone is not enough, because expired or removed entries remain with active
	/// false.
	/// </summary>
	public bool HasBuff(int buffId)
	{
		return m_dicBuffData.ContainsKey(buffId) && m_dicBuffData[buffId].active;
	}

	/// <summary>
	/// Progress-bar layout shared by UpdateMainPlayerStatus and HandleTransformBuff.
	/// </summary>
	private ProgressBarProp prop;
}
