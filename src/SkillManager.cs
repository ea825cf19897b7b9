/*
 * Runs one player's skills. It turns skill config rows into animations, effects, movement and
 * timers, and for AI-driven players it shows alert areas and launches projectiles at computed
 * target points. MPUseSkill handles skills started on this client, adding a ready state and UI
 * refresh; OPUseSkill handles skills observed from other clients. Both look up the row, play the
 * animation for the player's model, then run a dispatch closure at once or after ReadyTime.
 * DoAISkill fills the shared alert fields (m_alertPos, m_radius, m_dis, m_calcTargetsList,
 * m_alertEffect), which DoAIAction, SkillAttack and UpdateCheckAlert read later, so it must run
 * before the actions that depend on it. RemoveAll, Stop and Release cancel the stored timers and
 * effects, and m_released makes late effect callbacks return early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

///
/// 技能管理器
/// 
public class SkillManager
{
    private BasePlayer m_kPlayer;                                 // 要播放技能的目标玩家（使用者）
    private Vector3 m_alertPos;                                   // 警示区域的位置
    /// <summary>
    /// CalcTargetPos appends one point per call, and DoAISkill clears the list first; SkillAttack
    /// fires one projectile per entry and UpdateCheckAlert tests the local player against every
    /// entry.
    /// </summary>
    private List<Vector3> m_calcTargetsList;                      // 真实目标区域的位置
    /// <summary>
    /// Rotations of the alert effects, added only when each effect finishes loading; it can hold
    /// fewer entries than m_calcTargetsList, and UpdateCheckAlert falls back to the caster rotation
    /// for the missing ones.
    /// </summary>
    private List<Quaternion> m_alertEffect;
    public FlyManager flm = new FlyManager();                     // 飞行管理
    private List<Effect> m_listAllEffect = new List<Effect>();    // 所有产生的特效
    private int m_attackTimer = -1;                               // 攻击技能定时器
    private List<int> m_attackTimeList = new List<int>();         // 生成的投掷物计时器ID列表
    private int m_alertTimeout = -1;                              // 警示定时器
    private int m_loopTimeout = -1;                               // 循环播放定时器
    private float m_radius;                                       // 警示区域半径
    /// <summary>
    /// Horizontal (x/z) distance from the caster to the first AI target; it sets the alert
    /// rectangle's depth and its effect scale.
    /// </summary>
    private float m_dis;                                          // 警示区域距离
    private bool isAlertShowing = false;                          // AI是否正在显示警示区域
    private ConfigAISkillLine m_AISkillconfig;                    // AI警示区域配置表
    private string m_preActionType;                               // 动作类型
    /// <summary>
    /// Maps the first field of each AniEffect triple to the child node name it shows; only the
    /// first mapping per key is kept, and RemoveAll hides every stored node.
    /// </summary>
    private Dictionary<string, string> m_aniEffectDic = new Dictionary<string, string>();
    /// <summary>
    /// Set by Release; deferred effect and timer callbacks check it so that nothing is attached or
    /// fired after release.
    /// </summary>
    private bool m_released = false;

    // 构造方法
    public SkillManager(BasePlayer player)
    {
        m_calcTargetsList = new List<Vector3>();
        m_alertEffect = new List<Quaternion>();

        BindPlayer(player);
    }

    // 绑定新玩家
    public void BindPlayer(BasePlayer player)
    {
        m_kPlayer = player;
    }
    #region 出手 

    /// <summary>
    /// The awaken row only gates the call: when it exists, the skill runs through the normal client
    /// path; its fields are not read here.
    /// </summary>
    public void MPUseWeaponAwakenSkill(int awakenId, int skillId, float[] pos, int[] target_ids, string skillParam)
    {
        TDWeaponAwakenProp prop = ConfigManager.GetConfig<ConfigWeaponAwakenProp>().GetLine(awakenId);
        if(prop != null)
        {
            MPUseSkill(skillId, pos, target_ids, skillParam);
        }
    }

    // 客户端发起
    public void MPUseSkill(int skillId, float[] pos, int[] target_ids, string skillParam, long tauntedPlayerId = 0)
    {
        // The player may already be dead, released or without a model; any of these drops the
        // skill before config lookup, animation or UI events.
        if (null == m_kPlayer || m_kPlayer.released || null == m_kPlayer.gameObject || !m_kPlayer.isAlive)
        {
            return;
        }
        

        TDSKillInfo data = ConfigManager.GetConfig<ConfigSkill>().GetLine(skillId);
        if (data == null)
        {
            return;
        }

        // The same checks repeat inside the closure because with a ReadyTime it runs later, and
        // the player may have died or been released meanwhile.
        Action action = () =>
        {
            if (null == m_kPlayer || m_kPlayer.released || null == m_kPlayer.gameObject || !m_kPlayer.isAlive)
            {
                return;
            }

            // Ends the ready state started below; it is also called on the immediate path, where
            // no ready state was started.
            m_kPlayer.SkillReadyEnd();

            // Effect values not listed here run nothing after SkillReadyEnd, but the UI events
            // below are still dispatched.
            if (data.Effect == "use_weapon")
            {
                UseWeaponSkill(data.Param);
            }
            else if (data.Effect == "scout")
            {
                StartScoutSkill(data.Param);
            }
            else if(data.Effect == "rush")
            {
                RushSkill(data.ClientParam);
            }
            else if (data.Effect == "active_skill")
            {
                ActiveSkill(data.Param, pos, target_ids);
            }
            else if(data.Effect == "transform")
            {
                TransformSkill(data.Param);
            }
            else if (data.Effect == "burstfire")
            {
                UseWeaponBurstFire(data.Param);
            }
            else if (data.Effect == "infrasight")
            {
                StartInfraSightSkill(data.Param);
            }
            else if (data.Effect == "big_jump")
            {
                BigJump(data.Param);
            }
        };

        // MPSkillAni holds one animation per model type, indexed by modelSex - 1; e.g. modelSex 2
        // needs at least two entries and plays index 1.
        if (data.MPSkillAni.Length > 0 && data.MPSkillAni.Length >= m_kPlayer.modelSex && m_kPlayer.playerAniController != null)
        {
            m_kPlayer.playerAniController.Play(data.MPSkillAni[m_kPlayer.modelSex - 1], -1, 0.0f);
        }

        // With a positive ReadyTime the player is held in the ready state and the effect closure
        // fires on a timer; otherwise it runs synchronously, before the UI refresh below.
        if(data.ReadyTime>0.0f)
        {
            m_kPlayer.SkillReadyStart();
            TimerManager.SetTimeOut(data.ReadyTime, action);
        }
        else
        {
            action();
        }

        
        // 由于是技能所以需要刷新ui激活冷却
        GameDispatcher.Dispatch<int>("ui_refresh_skill", skillId);

        // A non-empty skillParam sends a second UI event carrying the caster's id and the taunted
        // player's id (0 by default).
        if(!string.IsNullOrEmpty(skillParam))
        {
            GameDispatcher.Dispatch<int, string, int, long>("ui_refresh_skill_withParam", skillId, skillParam, m_kPlayer.PlayerId, tauntedPlayerId);
        }
    }

    public void OPUseWeaponAwakenSkill(int awakenId, int skillId, float[] pos, int[] target_ids, string skillParam = null)
    {
        TDWeaponAwakenProp prop = ConfigManager.GetConfig<ConfigWeaponAwakenProp>().GetLine(awakenId);
        if (prop != null)
        {
            OPUseSkill(skillId, pos, target_ids, skillParam);
        }
    }
    // 不需要上报结果
    public void OPUseSkill(int skillId, float[] pos, int[] target_ids, string skillParam, long tauntedPlayerId = 0)
    {
        if (null == m_kPlayer || m_kPlayer.released || null == m_kPlayer.gameObject || !m_kPlayer.isAlive)
        {
            return;
        }

        TDSKillInfo data = ConfigManager.GetConfig<ConfigSkill>().GetLine(skillId);
        if (data == null)
        {
            return;
        }

        Action action = () =>
        {
            if (null == m_kPlayer || m_kPlayer.released || null == m_kPlayer.gameObject || !m_kPlayer.isAlive)
            {
                return;
            }

            // Rush takes ClientParam, while the other two effects take Param.
            if (data.Effect == "rush")
            {
                RushSkill(data.ClientParam);
            }
            else if (data.Effect == "active_skill")
            {
                ActiveSkill(data.Param, pos, target_ids);
            }
            else if (data.Effect == "big_jump")
            {
                BigJump(data.Param);
            }
        };

        if (data.OPSkillAni.Length > 0 && data.OPSkillAni.Length >= m_kPlayer.modelSex && m_kPlayer.playerAniController != null)
        {
            m_kPlayer.playerAniController.Play(data.OPSkillAni[m_kPlayer.modelSex - 1], -1, 0.0f);
        }

        if (data.ReadyTime > 0.0f)
        {
            TimerManager.SetTimeOut(data.ReadyTime, action);
        }
        else
        {
            action();
        }

        if (!string.IsNullOrEmpty(skillParam))
        {
            GameDispatcher.Dispatch<int, string, int, long>("ui_refresh_skill_withParam", skillId, skillParam, m_kPlayer.PlayerId, tauntedPlayerId);
        }
    }

    /// <summary>
    /// The skill fires only when the equipped weapon matches weaponId and has a model; otherwise
    /// the request is kept on the player, to be used when that weapon is equipped.
    /// </summary>
    public void UseWeaponSkill(string weaponId)
    {
        // Cleared first, so a request left from an earlier skill does not remain once this one
        // either fires or replaces it.
        m_kPlayer.reuseWeaponSkillType = string.Empty;

        // 当前武器与技能武器一致则直接使用，否则等待下一把武器装备时使用
        WeaponBase weapon = m_kPlayer.curWeapon;
        if (weapon.weaponId == weaponId && weapon.gameObject != null)
        {
            // SwitchPreWeapon is passed as the completion callback, so the player switches back to
            // the previous weapon after the skill shot.
            weapon.SkillFire(m_kPlayer.SwitchPreWeapon);
        }
        else
        {
            m_kPlayer.reuseWeaponSkillType = "use_weapon";
            m_kPlayer.reuseWeaponSkillParam = weaponId;
        }
    }

    /// <summary>
    /// Only the local MainPlayer runs scouting. State 1 means active; Param is the duration, and a
    /// non-numeric Param parses to 0, so the stop timer is set with 0.
    /// </summary>
    private void StartScoutSkill(string param)
    {
        if ((m_kPlayer as MainPlayer) != null)
        {
            (m_kPlayer as MainPlayer).ScoutSkillState = 1;
            Logger.Log("start scout skill");

            int time = 0;
            int.TryParse(param, out time);

            TimerManager.SetTimeOut(time, StopScoutSkill);
        }
    }

    private void StopScoutSkill()
    {
        // Acts only from state 1, which lets RemoveAll call it at any time; it moves to state 2
        // and then to 0 after two seconds.
        if ((m_kPlayer as MainPlayer) != null && (m_kPlayer as MainPlayer).ScoutSkillState == 1)
        {
            (m_kPlayer as MainPlayer).ScoutSkillState = 2;
            Logger.Log("end scout skill");

            // 尸侦技能结束，延时时间设为两秒
            TimerManager.SetTimeOut(2.0f, () =>
            {
                (m_kPlayer as MainPlayer).ScoutSkillState = 0;
            });
        }
    }

    /// <summary>
    /// Same pattern as scouting: state 1 while active, and camera occlusion culling stays off until
    /// StopInfraSightSkill restores it.
    /// </summary>
    private void StartInfraSightSkill(string param)
    {
        if ((m_kPlayer as MainPlayer) != null)
        {
            (m_kPlayer as MainPlayer).InfraSightSkillState = 1;

            int time = 0;
            int.TryParse(param, out time);

            // 天眼技能开始的时候关闭裁剪
            SceneCamera.singleton.useOcclusionCulling = false;

            TimerManager.SetTimeOut(time, StopInfraSightSkill);
        }
    }

    private void StopInfraSightSkill()
    {
        // The state check keeps RemoveAll from turning culling back on when the skill was never
        // started.
        if ((m_kPlayer as MainPlayer) != null && (m_kPlayer as MainPlayer).InfraSightSkillState == 1)
        {
            (m_kPlayer as MainPlayer).InfraSightSkillState = 0;

            // 天眼技能结束的时候打开裁剪
            SceneCamera.singleton.useOcclusionCulling = true;
        }
    }

    private void RushSkill(string param)
    {
        // ClientParam must split on ',' or ';' into exactly two fields, time then speed; e.g.
        // "0.5;12" gives Rush(0.5, 12). A field that fails to parse becomes 0, and any other field
        // count does nothing.
        string[] dataList = param.Split(',', ';');
        if (dataList != null && dataList.Length == 2)
        {
            float time = 0;
            float.TryParse(dataList[0], out time);
            float speed = 0;
            float.TryParse(dataList[1], out speed);

            m_kPlayer.Rush(time, speed);
        }
    }

    private void BigJump(string param)
    {
        // Exactly one field is required: "8" jumps with speed 8, while "8;" splits into "8" and ""
        // and is ignored.
        string[] dataList = param.Split(',', ';');
        if (dataList != null && dataList.Length == 1)
        {
            float speed = 0;
            float.TryParse(dataList[0], out speed);

            m_kPlayer.BigJump(speed);
        }
    }

    /// <summary>
    /// The awaken row's Param is read as a skill id; the result is null when the row is missing or
    /// Param is not an integer.
    /// </summary>
    public SkillEffectParam GetWeaponAwakenSkillEffectParam(int awakenId)
    {
        TDWeaponAwakenProp prop = ConfigManager.GetConfig<ConfigWeaponAwakenProp>().GetLine(awakenId);
        if(prop != null)
        {
            int skillId = 0;
            if(int.TryParse(prop.Param, out skillId))
            {
                return GetSkillEffectParam(skillId);
            }
        }

        return null;
    }

    public SkillEffectParam GetSkillEffectParam(int skillId)
    {
        // Skills without an active_skill effect row still get a param, with empty pos and target
        // arrays.
        SkillEffectParam param = new SkillEffectParam();
        ConfigSkillEffectLine skillEffectConfig = GetSkillEffectConfig(skillId);
        if (skillEffectConfig == null)
        {
            param.pos = new float[] { };
            param.target_ids = new int[] { };
            return param;
        }

        Vector3 position = m_kPlayer.position;
        Vector3 forward = m_kPlayer.eulerAngle;
        // Six floats: position x, y, z and then the player's Euler angles in degrees, not a
        // forward vector; ActiveSkill later passes this array to SetPosNow on other clients.
        float[] pos = new float[] { position.x, position.y, position.z, forward.x, forward.y, forward.z };
        param.pos = pos;
        param.target_ids = GetSkillHitPlayers(skillEffectConfig);

        return param;
    }

    public static ConfigSkillEffectLine GetSkillEffectConfig(int skillId)
    {
        ConfigSkillEffectLine skillEffectConfig = null;

        TDSKillInfo skillConfig = ConfigManager.GetConfig<ConfigSkill>().GetLine(skillId);
        if (skillConfig.Effect == "active_skill")
        {
            int skillEffectId = 0;
            if (int.TryParse(skillConfig.Param, out skillEffectId))
            {
                skillEffectConfig = ConfigManager.GetConfig<ConfigSkillEffect>().GetLine(skillEffectId);
            }
        }

        return skillEffectConfig;
    }

    private int[] GetSkillHitPlayers(ConfigSkillEffectLine config)
    {
        // Tests every player in the world against the effect's camp, attackability, occlusion and
        // shape rules, and collects the ids of those hit.
        List<int> list = new List<int>();
        Dictionary<int, BasePlayer> allPlayer = WorldManager.singleton.allPlayer;
        foreach(BasePlayer player in allPlayer.Values)
        {
            if(CheckHitPlayer(player, config))
            {
                list.Add(player.PlayerId);
            }
        }

        return list.ToArray();
    }

    private void TransformSkill(string param)
    {
        // Param is split on ';'. Both of the first two fields go through Parse, so a non-numeric
        // one throws FormatException; the second field is the progress bar duration.
        string[] paramList = param.Split(';');
        int.Parse(paramList[0]);
        float transformTime = float.Parse(paramList[1]);

        // The preparation bar shows only while the battle panel is open; without it the skill has
        // no visible effect.
        if(UIManager.IsOpen<PanelBattle>())
        {
            Vector2 barPos = new Vector2(0, -115);

            ProgressBarProp prop = new ProgressBarProp()
            {
                bgPos = barPos,
                progressPos = barPos,
                txtPos = new Vector2(0, -85),
                textProp = new TextProp() { fontSize = 22, rect = new RectTransformProp() { size = new Vector2(200, 40) } }
            };

            UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle",
                "battle_pb_bg",
                "Battle", 
                "battle_pb_value", 
                "Время для подготовки", 
                transformTime,
                prop,
                "TransfromPrepare");
        }
    }

    /// <summary>
    /// With a weapon model present, the player enters a new ready state for the whole burst; the
    /// completion callback ends it and clears UsingBurstFire. Without a model the request is kept
    /// on the player, as in UseWeaponSkill.
    /// </summary>
    public void UseWeaponBurstFire(string param)
    {
        WeaponBase weapon = m_kPlayer.curWeapon;
        if (weapon.gameObject != null)
        {
            int burstFireNum = 0;
            // A non-numeric Param gives a burst count of 0.
            int.TryParse(param, out burstFireNum);

            m_kPlayer.SkillReadyStart();
            weapon.UsingBurstFire = true;
            weapon.SkillBurstFire(burstFireNum, ()=> {
                m_kPlayer.SkillReadyEnd();
                weapon.UsingBurstFire = false;
            });
        }
        else
        {
            m_kPlayer.reuseWeaponSkillType = "burstfire";
            m_kPlayer.reuseWeaponSkillParam = param;
        }
    }

    private void ActiveSkill(string param, float[] pos, int[] target_ids)
    {
        // int.TryParse writes 0 on failure, so a non-numeric Param looks up effect row 0, not -1.
        int configId = -1;
        int.TryParse(param, out configId);
        ConfigSkillEffectLine line = ConfigManager.GetConfig<ConfigSkillEffect>().GetLine(configId);
        if (line == null)
        {
            return;
        }

        string actionName = string.Empty;
        // First-person views (local player or first-person spectating) use Action[0]; third-person
        // players use Action[1].
        if (m_kPlayer is MainPlayer || m_kPlayer is FPWatchPlayer)
        {
            actionName = line.Action[0];
        }
        else
        {
            actionName = line.Action[1];
        }
        m_kPlayer.playerAniController.Play(actionName);

        Action action = () =>
        {
            // The closure may run after EffectDelay, so release and death are checked again.
            if (m_released || m_kPlayer.alive == false || m_kPlayer.released) return;
            // Remote casters are snapped to the position sent with the skill before the effect
            // plays; the local player keeps its own position.
            if (!(m_kPlayer is MainPlayer) && pos != null && pos.Length > 0)
            {
                m_kPlayer.SetPosNow(pos);
            }
            // Directional 0 plays one area effect, 1 plays one effect per target, and any other
            // value plays nothing.
            if (line.Directional == 0)
            {
                PlayAreaSkill(line, pos, target_ids);
            }
            else if (line.Directional == 1)
            {
                PlayDirectionalSkill(line, pos, target_ids);
            }
        };
        if (line.EffectDelay > 0)
        {
            TimerManager.SetTimeOut(line.EffectDelay, action);
        }
        else
        {
            action();
        }
    }

    private void PlayAreaSkill(ConfigSkillEffectLine config, float[] pos, int[] target_ids)
    {
        // The effect arrives in a callback that may run after release, hence the m_released check.
        // Slot type 1 anchors it at the caster's torso; otherwise rectangle and sector shapes
        // (Type 0 and 2) centre it half of Range[0] ahead, e.g. Range[0] 6 places it 3 units
        // forward, and circles (Type 1) anchor it at the caster's feet.
        EffectManager.singleton.GetEffect<EffectTimeout>(config.Effect, effect =>
        {
            if (m_released) return;
            Vector3 offset = Vector3.zero;
            switch (config.EffectSlotType)
            {
                case 1:
                    offset = m_kPlayer.centerPos;
                    break;
                default:
                    switch (config.Type)
                    {
                        case 0:
                        case 2:
                            offset = m_kPlayer.position + m_kPlayer.transform.forward * config.Range[0] * 0.5f;
                            break;
                        case 1:
                            offset = m_kPlayer.position;
                            break;
                    }
                    break;
            }
            effect.Attach(offset, m_kPlayer.transform.forward);
            effect.SetTimeOut(config.EffectTime);
            effect.Play();
        });
    }

    private void PlayDirectionalSkill(ConfigSkillEffectLine config, float[] pos, int[] target_ids)
    {
        // Target ids whose player cannot be found are dropped, so only present targets get an
        // effect.
        List<BasePlayer> players = new List<BasePlayer>();
        for (int i = 0, count = target_ids.Length; i < count; i++)
        {
            // GetPlayerById may return null for a target that has left; such targets are
            // skipped.
            BasePlayer player = WorldManager.singleton.GetPlayerById(target_ids[i]);
            if (player != null)
            {
                players.Add(player);
            }
        }
        for (int i = 0, cnt = players.Count; i < cnt; i++)
        {
            // Copied into a local for each iteration so each async callback keeps its own target.
            var bp = players[i];
            EffectManager.singleton.GetEffect<EffectTimeout>(config.Effect, effect =>
            {
                if (m_released) return;
                Vector3 offset = Vector3.zero;
                // Start anchor follows the same rules as PlayAreaSkill; the tween below then moves
                // the effect to the target.
                switch (config.EffectSlotType)
                {
                    case 1:
                        offset = m_kPlayer.centerPos;
                        break;
                    default:
                        switch (config.Type)
                        {
                            case 0:
                            case 2:
                                offset = m_kPlayer.position + m_kPlayer.transform.forward * config.Range[0] * 0.5f;
                                break;
                            case 1:
                                offset = m_kPlayer.position;
                                break;
                        }
                        break;
                }
                effect.Attach(offset, m_kPlayer.transform.forward);
                effect.SetTimeOut(config.EffectTime);
                // Only the local caster gets a completion callback, and HitPlayer only logs; a
                // pooled effect from another caster has its callback cleared with null.
                if (m_kPlayer is MainPlayer)
                {
                    SkillHitPlayerParam param = new SkillHitPlayerParam();
                    param.playerId = bp.PlayerId;
                    param.configId = config.ID;
                    effect.SetCompleteCallBack(param, HitPlayer);
                }
                else
                {
                    effect.SetCompleteCallBack(null, null);
                }

                // Pooled effects may already carry a PosTweener, so an existing one is reused
                // instead of adding a second.
                var tweener = effect.gameObject.AddMissingComponent<PosTweener>();
                // The effect follows the target's hips (or root) over EffectTime; if the target
                // has no model, it flies to the target's last position as a fixed point.
                if (bp.gameObject != null)
                {
                    tweener.TweenPos(config.EffectTime, bp.transHips != null ? bp.transHips : bp.transform);
                }
                else
                {
                    tweener.TweenPos(config.EffectTime, bp.position);
                }
                effect.Play();
            });
        }
    }

    private void HitPlayer(object data)
    {
        // Fired by the effect's completion with the param set above; any other payload is ignored.
        SkillHitPlayerParam param = data as SkillHitPlayerParam;
        if(param == null)
        {
            return;
        }

        Logger.Log("HitPlayer:playerId=" + param.playerId + "   configId=" + param.configId);
    }

    private bool CheckHitPlayer(BasePlayer player, ConfigSkillEffectLine config)
    {
        // 判断使用对象类型是否符合
        switch (config.Camp)
        {
            case 0:
                break;
            case 1:
                if (m_kPlayer.IsEnemy(player))
                {
                    return false;
                }
                break;
            case 2:
                if (!m_kPlayer.IsEnemy(player))
                {
                    return false;
                }
                break;
            default:
                return false;
        }
        
        // 判断是否能被攻击
        if (!WeaponBase.CanAttack(player))
        {
            return false;
        }

        // 如果不是穿透墙壁因为遮挡原因无法攻击
        if (config.PenetrateWall == 0 && IsOcclusionCulling(player))
        {
            return false;
        }

        // 判断目标是否在可攻击范围内
        switch (config.Type)
        {
            case 0:
                return IsInRect(m_kPlayer.transform, player.transform, config.Range[0], config.Range[1]);
            case 1:
                return IsInCircle(m_kPlayer.transform, player.transform, config.Range[0]);
            case 2:
                return IsInSector(m_kPlayer.transform, player.transform, config.Range[0], config.Range[1]);
        }

        return false;
    }

    private bool IsInCircle(Transform source, Transform target, float radius)
    {
        // Compares squared lengths to avoid a square root: radius 3 accepts targets whose squared
        // distance is at most 9, using full 3D distance.
        return (source.position - target.position).sqrMagnitude <= radius * radius;
    }

    private bool IsInSector(Transform source, Transform target, float radius, float angle)
    {
        // 如果距离大于半径，返回false
        float distance = Vector3.Distance(source.position, target.position);
        if (distance > radius)
        {
            return false;
        }

        // 计算自己和敌方的距离向量
        Vector3 self2Object = new Vector3(target.position.x, source.position.y, target.position.z) - source.position;
        Vector3 self = source.forward;
        // 计算两个方向的夹角
        float getAngle = Vector3.Angle(self2Object.normalized, self.normalized);

        // 夹角不超过扇形角度的一半，就说明在扇形范围内
        if (getAngle <= angle * 0.5f && getAngle >= -angle * 0.5f)
        {
            return true;
        }

        return false;
    }

    public bool IsInRect(Transform source, Transform target, float length, float width)
    {
        // Builds a rectangle whose near edge is centred on the source: length is the extent across
        // (half to each side) and width is the depth ahead. E.g. length 4 and width 10 span 2
        // units left and right and 10 forward. Corners go to the point test in the order far-left,
        // far-right, near-right, near-left.
        Quaternion q = source.rotation;
        Vector3 a0 = source.position + q * Vector3.left * length * 0.5f;
        Vector3 a1 = source.position + q * Vector3.right * length * 0.5f;
        Vector3 a2 = a0 + q * Vector3.forward * width;
        Vector3 a3 = a1 + q * Vector3.forward * width;
        return IsInRect(target.position, a2, a3, a1, a0);
    }

    public bool IsInRect(Transform source, Transform target, Quaternion rotation, float length, float width)
    {
        // Same rectangle, but turned by the given rotation instead of the source's own, which lets
        // UpdateCheckAlert use the alert effect's recorded rotation.
        Quaternion q = rotation;
        Vector3 a0 = source.position + q * Vector3.left * length * 0.5f;
        Vector3 a1 = source.position + q * Vector3.right * length * 0.5f;
        Vector3 a2 = a0 + q * Vector3.forward * width;
        Vector3 a3 = a1 + q * Vector3.forward * width;
        return IsInRect(target.position, a2, a3, a1, a0);
    }

    public bool IsInRect(Vector3 point, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        // Only x and z are used, so the test is a 2D footprint and height is ignored.
        float Ax = point.x;
        float Ay = point.z;
        float Bx = v0.x;
        float By = v0.z;
        float Cx = v1.x;
        float Cy = v1.z;
        float Dx = v2.x;
        float Dy = v2.z;
        float Ex = v3.x;
        float Ey = v3.z;
        // The first product is non-positive when the point lies between the far edge (v0-v1) and
        // the near edge (v3-v2); the second when it lies between the left edge (v0-v3) and the
        // right edge (v1-v2). Zero counts as inside, so points on an edge hit.
        if (Multiply(Ax, Ay, Bx, By, Cx, Cy) * Multiply(Ax, Ay, Ex, Ey, Dx, Dy) <= 0 && Multiply(Ax, Ay, Ex, Ey, Bx, By) * Multiply(Ax, Ay, Dx, Dy, Cx, Cy) <= 0)
        {
            return true;
        }
        return false;
    }

    private float Multiply(float p1x, float p1y, float p2x, float p2y, float p0x, float p0y)
    {
        // 2D cross product of (p1 - p0) and (p2 - p0); its sign says which side of the line
        // through p0 and p2 the point p1 lies on, and it is zero when they are collinear.
        return ((p1x - p0x) * (p2y - p0y) - (p2x - p0x) * (p1y - p0y));
    }

    private bool IsOcclusionCulling(BasePlayer player)
    {
        // Visibility stands in for a line-of-sight test: a player that is not a valid auto-aim
        // target counts as blocked.
        return !AutoAim.IsAutoAimTarget(player);
    }

    private void PlayLoopAni(bool isLoop)
    {
        // Changes the "loop" animator flag only when the player is alive and has an animator.
        if (m_kPlayer.isAlive && m_kPlayer.playerAniController.animator)
        {
            m_kPlayer.playerAniController.SetBool("loop", isLoop);
        }
    }

    private void PlayAniEffect(string aniName, bool isActive)
    {
        if (m_kPlayer.released || m_kPlayer.gameObject == null)
        {
            return;
        }

        // aniName is a child path under the player's root; an empty name is ignored quietly, while
        // a missing non-empty name is logged.
        if (null != m_kPlayer.gameObject.transform.Find(aniName))
        {
            m_kPlayer.gameObject.transform.Find(aniName).gameObject.TrySetActive(isActive);
        }
        else
        {
            if (!string.IsNullOrEmpty(aniName)) Logger.Error("配置了不存在的绑定在怪物中的技能特效：" + aniName + "   player:" + m_kPlayer.PlayerName);
        }
    }
    #endregion
    #region  AI
    public void DoAIAction(int action, Vector3 pos)
    {
        ConfigAIActionLine actionConfig = ConfigManager.GetConfig<ConfigAIAction>().GetLine(action);
        if (actionConfig == null)
        {
            Logger.Error("StartUseSkill get ConfigAIAction error, id=" + action);
            return;
        }

        // Jump goes to m_alertPos from the last DoAISkill, not to pos; ClientTime[0] is in
        // milliseconds, e.g. 1500 gives a 1.5 s move, and it is 0 when absent.
        if (actionConfig.Type == "jump")
        {
            m_kPlayer.ClientMove(m_alertPos, actionConfig.ClientTime.Length > 0 ? actionConfig.ClientTime[0] / 1000.0f : 0.0f);
        }

        // Jump also falls into the else branch, so its looping animation is turned off; only
        // damage leaves the loop flag as it was.
        if (actionConfig.Type == "move_forward")
        {
            PlayLoopAni(true); 
            m_kPlayer.ClientMove(pos, actionConfig.ClientTime.Length > 0 ? actionConfig.ClientTime[0] / 1000.0f : 0.0f);
        }
        else
        {
            if (actionConfig.Type != "damage")
            {
                PlayLoopAni(false);
            }
        }

        if (!string.IsNullOrEmpty(actionConfig.Effect))
        {
            // Damage-area effects are turned to face away from the caster toward the target point;
            // the others are only positioned.
            System.Action<Vector3> playEffect = target =>
            {
                EffectManager.singleton.GetEffect<EffectTimeout>(actionConfig.Effect, effect =>
                {
                    if (m_released) return;
                    if (actionConfig.Type == "damage_area")
                    {
                        effect.Attach(target, target - m_kPlayer.position);
                    }
                    else
                    {
                        effect.Attach(target);
                    }
                    effect.SetTimeOut(-1);
                    effect.Play();
                });
            };
            // Torso and default attachments play one effect on the caster; ATTACH_TO_TARGET plays
            // one per point computed by the last DoAISkill.
            switch (actionConfig.EffectAttach)
            {
                case (int)SKILL_EFFECT_ATTACH.ATTACH_TO_SELF_TORSO:
                    playEffect(m_kPlayer.centerPos);
                    break;
                case (int)SKILL_EFFECT_ATTACH.ATTACH_TO_TARGET:
                    if (m_calcTargetsList != null)
                    {
                        for (int i = 0; i < m_calcTargetsList.Count; i++)
                        {
                            playEffect(m_calcTargetsList[i]);
                        }
                    }
                    break;

                default:
                    playEffect(m_kPlayer.position);
                    break;
            }
        }

        if (!string.IsNullOrEmpty(actionConfig.AniEffect) && null != m_kPlayer.gameObject)
        {
            // AniEffect is read as triples of key, time in milliseconds and child name, split on
            // ';' or '#' with empty entries removed; e.g. "a;500;fx" shows the child "fx" and
            // hides it again after 0.5 s.
            string[] dataList = actionConfig.AniEffect.Split(new char[] { ';', '#' }, StringSplitOptions.RemoveEmptyEntries);
            if (dataList.Length > 2)
            {
                for (int i = 0; i < dataList.Length; i += 3)
                {
                    int time;
                    if (int.TryParse(dataList[i + 1], out time))
                    {
                        if (!m_aniEffectDic.ContainsKey(dataList[i]))
                        {
                            m_aniEffectDic.Add(dataList[i], dataList[i + 2]);
                        }
                        PlayAniEffect(dataList[i + 2], true);

                        // The child name is passed to RestoreAniEffect as the timer argument;
                        // RemoveAll cancels every such pending timer by method.
                        TimerManager.SetTimeOut(time / 1000.0f, RestoreAniEffect, dataList[i + 2]);
                    }
                }
            }
        }

        if (null != m_kPlayer.gameObject)
        {
            if (!string.IsNullOrEmpty(actionConfig.Animation))
            {
                // Every animation except these two named ones turns the loop flag on before
                // playing.
                if (actionConfig.Animation != "skill_31" && actionConfig.Animation != "skill_32")
                {
                    PlayLoopAni(true);
                }
                m_kPlayer.playerAniController.Play(actionConfig.Animation);
            }

            if (actionConfig.Type == "attack")
            {
                // ClientTime[0] is the hold time before each projectile is released and
                // ClientTime[1] its flight time, both converted from milliseconds to seconds;
                // attacks fire at m_calcTargetsList, so they need a prior DoAISkill.
                SkillAttack(actionConfig.Params, actionConfig.ClientTime.Length > 0 ? actionConfig.ClientTime[0] / 1000.0f : 0.0f, actionConfig.ClientTime.Length > 1 ? actionConfig.ClientTime[1] / 1000.0f : 0.0f);
            }
        }

        if (actionConfig.ActionSound.Length > 0)
        {
            AudioManager.PlayHitSound(m_kPlayer.position, actionConfig.ActionSound[UnityEngine.Random.Range(0, actionConfig.ActionSound.Length)], actionConfig.ActionSoundRange);
        }

        if (actionConfig.ShakeID != 0)
        {
            // MainPlayer.singleton在初次进入游戏后，可能为空。
            if (MainPlayer.singleton != null && MainPlayer.singleton.isAlive)
            {
                ConfigShakeLine shakeLine = ConfigManager.GetConfig<ConfigShake>().GetLine(actionConfig.ShakeID);
                if (shakeLine != null)
                {
                    // The camera shakes only when the local player is within IncidenceRadius of
                    // the caster, compared as squared distances.
                    if ((MainPlayer.singleton.position - m_kPlayer.position).sqrMagnitude <= shakeLine.IncidenceRadius * shakeLine.IncidenceRadius)
                    {
                        if (SceneCamera.singleton != null)
                        {
                            SceneCamera.singleton.StartShake(shakeLine);
                        }
                    }
                }
            }
        }

        m_preActionType = actionConfig.Type;
    }

    public void DoAISkill(int skill, float[][] targets)
    {
        // Cleared before the early returns, so a call without targets or config also leaves no
        // warning showing.
        isAlertShowing = false;
        if (targets == null || targets.Length == 0)
        {
            return;
        }
        // Points and rotations from the previous skill are dropped so that attacks and alert
        // checks use only this one's.
        m_calcTargetsList.Clear();
        m_alertEffect.Clear();
        // Each target row is x, y, z and radius; the first row sets the alert centre (snapped to
        // the ground) and the radius used for every target.
        m_alertPos = new Vector3(targets[0][0], targets[0][1], targets[0][2]);
        m_radius = targets[0][3];
        m_alertPos = SceneManager.GetGroundPoint(m_alertPos);

        Vector2 tagertPos = new Vector2(targets[0][0], targets[0][2]);
        Vector2 curpos = new Vector2(m_kPlayer.position.x, m_kPlayer.position.z);
        // Ignores height: a caster at x 0, z 0 and a target at x 3, z 4 give m_dis 5.
        m_dis = Vector2.Distance(tagertPos, curpos);

        if (null != m_kPlayer.gameObject && m_alertPos != m_kPlayer.position)
        {
            // The caster turns, by yaw only, toward the alert point, and only when
            // standMoveSpeed(18) on its server data is non-zero.
            if(0 != m_kPlayer.serverData.standMoveSpeed(18))
            {
                Vector3 dir = Quaternion.LookRotation(m_alertPos - m_kPlayer.position).eulerAngles;
                m_kPlayer.eulerAngle = new Vector3(0f, dir.y, 0f);
            }
        }

        ConfigAISkillLine skillConfig = ConfigManager.GetConfig<ConfigAISkill>().GetLine(skill);
        if (skillConfig == null)
        {
            Logger.Error("StartUseSkill get ConfigAISkill error, skill_id=" + skill);
            return;
        }

        if (null == m_kPlayer.gameObject)
        {
            return;
        }
        m_kPlayer.ClearPosQueue();
        m_AISkillconfig = skillConfig;
        if (m_kPlayer.isAlive && m_kPlayer.playerAniController.animator)
        {
            // A positive CullingMode keeps the animator running while off-screen, so the skill
            // animation plays even when the caster is not visible.
            if (skillConfig.CullingMode > 0)
            {
                m_kPlayer.playerAniController.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }
            else
            {
                m_kPlayer.playerAniController.animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            }
        }

        // Also runs when there is no alert effect, because it fills m_calcTargetsList through
        // CalcTargetPos; ClientTime is in milliseconds, e.g. 2000 gives a 2 s alert.
        SkillAlertCircle(skillConfig.AlertType, skillConfig.AlertHeightType, skillConfig.ClientTime / 1000.0f, skillConfig.Effect, m_dis, targets, skillConfig.AlertEulerAngles);
        if (skillConfig.ClientTime > 0)
        {
            isAlertShowing = true;
            // Any pending alert timer is cancelled first, so an older one cannot clear
            // isAlertShowing while this alert is still up.
            if (-1 != m_alertTimeout)
            {
                TimerManager.RemoveTimeOut(m_alertTimeout);
            }
            m_alertTimeout = TimerManager.SetTimeOut(skillConfig.ClientTime / 1000.0f, () =>
            {
                TimerManager.RemoveTimeOut(m_alertTimeout);
                m_alertTimeout = -1;
                isAlertShowing = false;
            });
        }
    }

    private void SkillAlertCircle(string type, int heightType, float time, string effect, float dis, float[][] targets, Vector3 eulerAngles)
    {
        if (targets == null || targets.Length == 0)
        {
            return;
        }
        if (!string.IsNullOrEmpty(effect))
        {
            float radius = targets[0][3];
            for (int i = 0; i < targets.Length; i++)
            {
                // Target points are computed at once, in target order, even though the effects
                // load asynchronously afterwards.
                Vector3 targetsAction = CalcTargetPos(type, heightType, targets[i], dis);

                EffectManager.singleton.GetEffect<EffectTimeout>(effect, effectObj =>
                {
                    if (m_released || m_kPlayer.isAlive == false ||
                        effectObj == null || effectObj.gameObject == null || effectObj.transform == null) return;

                    Vector3 forward = Vector3.zero;
                    m_listAllEffect.Add(effectObj);
                    // A rectangle is scaled to radius across and dis * 0.5 deep and points from
                    // the caster to the target; other shapes are scaled radius by radius, take the
                    // target's y as their height scale and face the caster's forward.
                    if (type == "alert_rectangle")
                    {
                        effectObj.transform.localScale = new Vector3(radius, 1, dis * 0.5f);
                        forward = (m_kPlayer.gameObject != null) ? ((targetsAction - m_kPlayer.position)).normalized : (Quaternion.Euler(m_kPlayer.eulerAngle) * Vector3.forward);
                    }
                    else
                    {
                        forward = (m_kPlayer.gameObject != null) ? (m_kPlayer.transform.forward) : (Quaternion.Euler(m_kPlayer.eulerAngle) * Vector3.forward);
                        effectObj.transform.localScale = new Vector3(radius, targetsAction.y, radius);
                    }
                    effectObj.Attach(targetsAction);
                    effectObj.transform.forward = forward;
                    // The configured Euler offset is added on top of the computed facing.
                    effectObj.transform.localEulerAngles += eulerAngles;
                    // The final rotation is recorded for UpdateCheckAlert's rectangle test.
                    m_alertEffect.Add(effectObj.transform.rotation);
                    effectObj.SetTimeOut(time);
                    effectObj.Play();

                    // For laser skills, a beam starts at the caster's "slot_laser" child, is aimed
                    // at the target point and lasts as long as the alert.
                    if (1 == m_AISkillconfig.UseLaser)
                    {
                        EffectManager.singleton.GetEffect<EffectTimeout>("laser", laserEffectObj =>
                        {
                            Transform laser = m_kPlayer.transform.Find("slot_laser");
                            laserEffectObj.Attach(laser);
                            laserEffectObj.transform.forward = forward;
                            laserEffectObj.transform.LookAt(new Vector3(targetsAction.x, targetsAction.y, targetsAction.z));
                            laserEffectObj.SetTimeOut(time);
                            laserEffectObj.Play();
                        });
                    }
                });
            }
        }
        else
        {
            for (int i = 0; i < targets.Length; i++)
            {
                CalcTargetPos(type, heightType, targets[i], dis);
            }
        }
    }

    private Vector3 CalcTargetPos(string type, int heightType, float[] tocTarget, float dis)
    {
        Vector3 target = new Vector3(tocTarget[0], tocTarget[1], tocTarget[2]);

        // Height modes: 1 drops the point to the ground from 1 unit above it; 2 uses the caster's
        // torso height; 3 uses the caster's feet height; any other value uses the ground under the
        // caster's centre plus 0.1.
        switch (heightType)
        {
            case 1:
                target = SceneManager.GetGroundPoint(target + new Vector3(0.0f, 1.0f, 0.0f));
                break;
            case 2:
                target.y = m_kPlayer.centerPos.y;
                break;
            case 3:
                target.y = m_kPlayer.position.y;
                break;
            default:

                Vector3 sourcePos = m_kPlayer.centerPos;
                // A centre below 0.1 is raised to 0.3 for the ground probe, e.g. a centre y of
                // 0.05 probes from y 0.3.
                if (m_kPlayer.centerPos.y < 0.1f)
                {
                    sourcePos = new Vector3(m_kPlayer.centerPos.x, 0.3f, m_kPlayer.centerPos.z);
                }

                float height2Ground = SceneManager.GetGroundPoint(sourcePos).y + 0.1f;
                target.y = height2Ground;
                break;
        }

        // Every call appends, including calls from SkillAlertCircle whose result is discarded.
        m_calcTargetsList.Add(target);

        return target;
    }

    private void SkillAttack(float[] param, float duringTime, float flyTime)
    {
        if (param == null || param.Length == 0)
        {
            return;
        }

        // param[0] is the weapon id; 0 means the attack has no projectile.
        int weaponId = (int)param[0];
        if (weaponId == 0)
        {
            return;
        }

        System.Action<Vector3> action = targetsAction =>
        {
            // Each target gets a projectile attached to the caster; after duringTime it is
            // detached and replaced by a bullet fired from the projectile's position toward that
            // target, arriving in flyTime.
            Projectile projectile = ProjectileManager.AttachProjectile(m_kPlayer, weaponId);
            int time = TimerManager.SetTimeOut(duringTime, delegate ()
            {
                System.Action process = new System.Action(() =>
                {
                    if (m_released || projectile == null)
                    {
                        return;
                    }
                    Vector3 position = projectile.go.transform.position;
                    Vector3 eulerAngles2 = projectile.go.transform.eulerAngles;
                    ProjectileManager.DeactiveItem(projectile);
                    if (!m_kPlayer.isAlive)
                    {
                        return;
                    }
                    ConfigItemWeaponLine line = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(weaponId);
                    if (line == null)
                    {
                        Logger.Error("获取武器配置失败，武器ID=" + weaponId);
                        return;
                    }
                    Vector3 forwardDirection = targetsAction - position;
                    BulletBase bullet = BulletManager.CreateBullet("dejectile", line);
                    bullet.Fire(position, eulerAngles2, forwardDirection, line, m_kPlayer, ProjectileManager.GetNextBulletIndex(), -1, flyTime);
                    projectile.callback = null;
                });
                // If the projectile model has not loaded yet, firing waits until the load calls
                // the callback, which process then clears.
                if (projectile != null && projectile.go == null)
                {
                    projectile.callback = process;
                }
                else
                {
                    process();
                }
            }, false);
            // Timer ids are kept so that RemoveAll can cancel the pending releases.
            m_attackTimeList.Add(time);
        };
        for (int i = 0; i < m_calcTargetsList.Count; i++)
        {
            action(m_calcTargetsList[i]);
        }
    }
    #endregion
    #region 清场
    public void RemoveAll()
    {
        if (null == m_kPlayer)
        {
            return;
        }

        // Both stop methods act only when their skill is active, so calling them here is harmless
        // otherwise.
        StopScoutSkill();
        StopInfraSightSkill();

        if (m_aniEffectDic.Count > 0)
        {
            foreach (KeyValuePair<string, string> pair in m_aniEffectDic)
            {
                PlayAniEffect(pair.Value, false);
            }
        }
        // Cancels every pending RestoreAniEffect timer, since the nodes were just hidden.
        TimerManager.RemoveTimeOut(RestoreAniEffect);

        // 关闭所有特效
        foreach (Effect effect in m_listAllEffect)
        {
            if (effect != null)
            {
                effect.Release();
            }
        }

        if (m_attackTimeList != null)
        {
            foreach (int time in m_attackTimeList)
            {
                if (-1 != time)
                {
                    TimerManager.RemoveTimeOut(time);
                }
            }
        }
        if (-1 != m_alertTimeout)
        {
            TimerManager.RemoveTimeOut(m_alertTimeout);
        }
        if (-1 != m_loopTimeout)
        {
            TimerManager.RemoveTimeOut(m_loopTimeout);
        }
        // The effect list and ani-effect map are kept here; Stop clears them after RemoveAll.
        m_attackTimeList.Clear();
        isAlertShowing = false;
    }

    public void Stop()
    {
        RemoveAll();
        // 清空数据
        m_listAllEffect.Clear();
        m_aniEffectDic.Clear();
    }

    // 释放
    public void Release()
    {
        // Stop runs before the flag is set; the flag then makes callbacks still in flight return
        // early.
        Stop();
        m_released = true;
    }

    private void RestoreAniEffect(object aniName)
    {
        PlayAniEffect((string)aniName, false);
    }

    public void UpdateCheckAlert()
    {
        // With no alert showing, the warning for this caster is turned off on each call.
        if (isAlertShowing == false)
        {
            if (UIManager.GetPanel<PanelBattle>() != null)
            {
                UIManager.GetPanel<PanelBattle>().showAlertWarning(false, m_kPlayer.PlayerId);
            }
            return;
        }
        if (m_calcTargetsList == null || m_calcTargetsList.Count == 0)
        {
            return;
        }
        // Alerts shorter than 1 ms are never checked.
        if (m_AISkillconfig == null || m_AISkillconfig.ClientTime < 1)
        {
            return;
        }

        if (MainPlayer.singleton == null)
        {
            return;
        }

        bool result = false;
        for (int i = 0; i < m_calcTargetsList.Count; i++)
        {
            if (m_AISkillconfig.AlertType == "alert_rectangle")
            {
                // Uses the alert effect's recorded rotation when it has loaded, otherwise the
                // caster's current one.
                Quaternion rotation = m_alertEffect.Count > i ? m_alertEffect[i] : m_kPlayer.transform.rotation;
                // The rectangle is m_radius * 2 wide and m_dis deep ahead of the caster, e.g.
                // radius 1.5 and distance 8 give 3 across and 8 forward.
                if (IsInRect(m_kPlayer.transform, MainPlayer.singleton.transform,
                    rotation, m_radius * 2.0f, m_dis))
                {
                    result = true;
                    break;
                }
            }
            else
            {
                // Non-rectangle alerts are tested as circles of m_radius around each target point.
                if (MathTool.InCircle(MainPlayer.singleton.position, m_radius, m_calcTargetsList[i]))
                {
                    result = true;
                    break;
                }
            }
        }

        PanelBattle battlePanel = UIManager.GetPanel<PanelBattle>();
        if (battlePanel != null && battlePanel.IsInited())
        {
            battlePanel.showAlertWarning(result, m_kPlayer.PlayerId);
        }
    }

    public void HitBackDiatance(BasePlayer kAttacker, int skillId)
    {
        // Knockback applies only when this manager belongs to the local player with a movement
        // controller, and only when the attacker is known.
        if (m_kPlayer == null || !(m_kPlayer is MainPlayer) || kAttacker == null)
        {
            return;
        }
            
        MainPlayer mainPlayer = m_kPlayer as MainPlayer;
        if (mainPlayer.mainplayerController == null)
        {
            return;
        }
            
        ConfigSkillEffectLine skillEffectConfig = GetSkillEffectConfig(skillId);
        if (skillEffectConfig != null && skillEffectConfig.HitBackDiatance > 0 && skillEffectConfig.HitBackSpeed > 0)
        {
            // The unnormalized vector from the attacker to this player is passed as the push
            // direction; both HitBackDiatance and HitBackSpeed must be positive.
            Vector3 direction = m_kPlayer.position - kAttacker.position;
            mainPlayer.mainplayerController.HitBackDistance(skillEffectConfig.HitBackDiatance, direction, skillEffectConfig.HitBackSpeed);
        }
    }
    #endregion
}
