/*
 * Holds one player's server-sent combat data and turns it into values the client reads. This
 * covers role info such as life, camp and state, attribute records per attack type, equipment with
 * its weapon, grenade and flashbomb ids, and the latest position and yaw. Attribute records sit in
 * a 19-slot array indexed by attack type. Slot 18 mirrors the current type's record and is the
 * default for every attribute getter, so those getters need actorprop or actorprops to have been
 * set first. Setting roleData or calling SetServerPos refreshes the cached vectors and may fire
 * the SetPosChangedCallBack callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色服务端数据
/// </summary>
public class PlayerServerData
{
    public const string MSG_CROUCH = "crouch";
    public const string MSG_STAND = "stand";
    public const string MSG_JUMP = "jump";
    public const string MSG_RELOAD = "reload";
    public const string MSG_SWITCH = "switch";
    public const string MSG_FIRE = "fire";

    /// <summary>
    /// Owner player; only used to reach localPlayerData when checking grenade and flashbomb ammo.
    /// </summary>
    BasePlayer m_player;

    p_fight_role m_roleData;         //角色信息
    /// <summary>
    /// Slots 0-17 hold records keyed by the server's attack type; slot 18 is a copy of the current
    /// type's record and is what every getter reads by default.
    /// </summary>
    internal p_fight_prop[] m_actorProps;    //角色属性
    p_actor_state_toc m_actorState;     //角色状态

    /// <summary>
    /// Layout read by GetPos/GetRot: indices 0-2 are the position and index 4 is the yaw.
    /// </summary>
    float[] m_arrPos;                //服务器发来的坐标、角度数据

    Vector3 m_serverPos;             //转化为向量后的坐标数据
    Vector3 m_serverRot;             //转化为向量后的角度数据

    toc_fight_equip_info m_kEquipData;   //装备信息
    /// <summary>
    /// Keyed by item id and filled only with items that resolve to a weapon config line in the
    /// equipData setter.
    /// </summary>
    Dictionary<int, toc_fight_equip_info.EquipInfo> m_dicEquipInfo; //装备信息字典
    List<int> m_listWeapon;             //武器ID列表
    /// <summary>
    /// -1 when the current equipment has no grenade; m_flashBombID follows the same rule.
    /// </summary>
    int m_grenadeID;                   //手雷ID
    int m_flashBombID;                //闪光弹ID

    //角色级

    int m_itemRoleID;                   //角色道具ID
    List<int> m_listWidget;              //配饰列表
    /// <summary>
    /// Attack type whose record is mirrored in slot 18; IsEmpty also reports it when slot 18 is
    /// empty.
    /// </summary>
    int m_kAtkType = 0;                  //当前属性的攻击方式值

    /// <summary>
    /// Returns the zero vector for a null array or one shorter than 3; {1,2,3} gives (1,2,3).
    /// </summary>
    public static Vector3 GetPos(float[] serverPos)
    {
        Vector3 pos = Vector3.zero;
        if (serverPos != null && serverPos.Length >= 3)
            pos = new Vector3(serverPos[0], serverPos[1], serverPos[2]);
        return pos;
    }

    /// <summary>
    /// Only index 4 is read, as rotation about Y, with the other two axes set to zero. Six entries
    /// are still required, so a 5-entry array yields zero; {.., .., .., .., 90, ..} gives (0,90,0).
    /// </summary>
    public static Vector3 GetRot(float[] serverPos)
    {
        Vector3 rot = Vector3.zero;
        if (serverPos != null && serverPos.Length >= 6)
            rot = new Vector3(0, serverPos[4], 0);
        return rot;
    }

    /// <summary>
    /// The ref overloads leave the vector untouched for a null or short array instead of zeroing
    /// it, so the caller keeps its previous value.
    /// </summary>
    public static void GetPos(float[] serverPos, ref Vector3 pos)
    {
        if (serverPos != null && serverPos.Length >= 3)
            pos.Set(serverPos[0], serverPos[1], serverPos[2]);
    }

    public static void GetRot(float[] serverPos, ref Vector3 rot)
    {
        if (serverPos != null && serverPos.Length >= 6)
            rot.Set(0, serverPos[4], 0);
    }

    /// <summary>
    /// Empty lists let weaponList, listWidget and curWeapon work before any server data arrives;
    /// the 19 slots cover attack types 0-18, with 18 as the mirror.
    /// </summary>
    public PlayerServerData(BasePlayer player)
    {
        m_player = player;
        m_listWeapon = new List<int>();
        m_listWidget = new List<int>();
        m_dicEquipInfo = new Dictionary<int, toc_fight_equip_info.EquipInfo>();
        m_actorProps = new p_fight_prop[19];
    }
    #region 临时的武器信息

    ConfigItemWeaponLine m_testWL;

    public void UpdateTestWeaponConfig(ConfigItemWeaponLine config)
    {
        m_testWL = config;
    }
    #endregion

    /// <summary>
    /// Only one callback is held: a later SetPosChangedCallBack replaces it, and null disables it.
    /// </summary>
    System.Action m_funServerPosChanged;

    public void SetPosChangedCallBack(System.Action callback)
    {
        m_funServerPosChanged = callback;
    }



    //角色属性信息-----------------------------------


    internal p_fight_role roleData
    {
        get { return m_roleData; }
        set
        {
            // The new record's pos goes straight through SetServerPos as a non-tween update, so
            // the callback fires when pos has 3 or more entries. A null pos keeps the previous
            // position.
            m_roleData = value;
            SetServerPos(m_roleData.pos,false);
        }
    }

    /// <summary>
    /// 角色ID
    /// </summary>
    public int id { get { return m_roleData.id; } }
    /// <summary>
    /// 玩家ID
    /// </summary>
    public long pid { get { return m_roleData.pid; } }
    /// <summary>
    /// 角色生命值
    /// </summary>
    public int life
    {
        get { return m_roleData.life; }
        set { m_roleData.life = value; }
    }
    /// <summary>
    /// 角色护甲值
    /// </summary>
    public int last_armor
    {
        get { return m_roleData.last_armor; }
        set { m_roleData.last_armor = value; }
    }
    /// <summary>
    /// 上次受伤时间
    /// </summary>
    public int last_damage_time
    {
        get { return m_roleData.last_damage_time; }
        set { m_roleData.last_damage_time = value; }
    }
    /// <summary>
    /// 最近行动时间
    /// </summary>
    public int last_act_time
    {
        get { return m_roleData.last_act_time; }
        set { m_roleData.last_act_time = value; }
    }
    /// <summary>
    /// 状态(1 正常, 2 死亡, 3 复活, 4 离开)
    /// </summary>
    public int state
    {
        get { return m_roleData.state; }
        set { m_roleData.state = value; }
    }
    /// <summary>
    /// 是否能行动
    /// </summary>
    public bool alive
    {
        // True only for state 1.
        get { return state == 1; }
    }
    /// <summary>
    /// 是否激活
    /// </summary>
    public bool active
    {
        // Any positive state counts, so dead (2), revived (3) and left (4) are still active; 0 or
        // below is inactive.
        get { return state > 0; }
    }
    /// <summary>
    /// 当前阵营
    /// </summary>
    public int camp
    {
        get { return m_roleData.camp; }
        set { m_roleData.camp = value; }
    }
    /// <summary>
    /// 初始阵营
    /// </summary>
    public int StartCamp
    {
        get { return m_roleData.start_camp; }
        set { m_roleData.start_camp = value; }
    }
    /// <summary>
    /// 角色名
    /// </summary>
    public string name
    {
        // Reads back through PlayerSystem.GetRoleNameFull with the pid, so the value returned can
        // differ from the one the setter stored.
        get { return PlayerSystem.GetRoleNameFull(m_roleData.name, m_roleData.pid); }
        set { m_roleData.name = value; }
    }
    /// <summary>
    /// 免伤时间
    /// </summary>
    public int immune
    {
        get { return m_roleData.immune; }
        set { m_roleData.immune = value; }
    }
    /// <summary>
    /// 角色类型
    /// </summary>
    public int actor_type
    {
        get { return m_roleData.actor_type; }
        set { m_roleData.actor_type = value; }
    }
    /// <summary>
    /// 角色头像
    /// </summary>
    public int icon { get { return m_roleData.icon; } }



    //角色状态信息-----------------------------------


    internal p_actor_state_toc actorState
    {
        get { return m_actorState; }
        set { m_actorState = value; }
    }
    /// <summary>
    /// 角色战斗等级
    /// </summary>
    public int fight_level
    {
        get
        {
            // Reads 0 before actorState is set, and the setter does nothing until then.
            return m_actorState == null ? 0 : m_actorState.fight_level;
        }
        set
        {
            if (m_actorState != null)
                m_actorState.fight_level = value;
        }
    }

    /// <summary>
    /// 角色buff列表
    /// </summary>
    internal p_actor_buff_toc[] buff_list
    {
        get { return m_actorState == null ? null : m_actorState.buff_list; }
    }



    //角色属性表信息-----------------------------------


    /// <summary>
    /// 角色属性
    /// </summary>
    internal p_fight_prop actorprop
    {
        set
        {
            // A single record fills both slot 0 and slot 18, and the current attack type goes back
            // to 0.
            p_fight_prop prop = value;
            m_actorProps[0] = prop;
            m_kAtkType = 0;
            m_actorProps[18] = prop;
            // The event fires before DispPart is parsed, so handlers that read itemRoleID or
            // listWidget during it see the previous values.
            GameDispatcher.Dispatch("player_actorprop_update", id);

            int actorID = -1;
            m_itemRoleID = -1;
            m_listWidget.Clear();
            // Each DispPart entry is parsed as an int. An id with a role config line becomes
            // m_itemRoleID, and the last such entry wins. An id with a decoration line is added to
            // the widgets. Text that is not a number, and unknown ids, are skipped. With no role
            // id, itemRoleID stays -1.
            for (int i = 0; i < prop.DispPart.Length; i++)
            {
                if (int.TryParse(prop.DispPart[i], out actorID))
                {
                    ConfigItemRoleLine roleLine = GlobalConfig.configRole.GetLine(actorID);
                    if (roleLine != null)
                    {
                        m_itemRoleID = actorID;
                        continue;
                    }
                    else
                    {
                        ConfigItemDecorationLine wiLine = GlobalConfig.configDecoration.GetLine(actorID);
                        if (wiLine != null)
                        {
                            m_listWidget.Add(actorID);
                            continue;
                        }
                    }
                }
            }
            // Sorting makes the widget order, and so widgetVaule, independent of the order of
            // DispPart.
            m_listWidget.Sort();
        }
    }
    /// <summary>
    /// 服务器下发的角色属性信息集合(可拓展)
    /// </summary>
    internal toc_fight_actorprop.prop_info[] actorprops
    {
        set
        {
            p_fight_prop prop;
            // Each record goes to the slot of its atkType, and a later entry with the same type
            // overwrites an earlier one.
            foreach (toc_fight_actorprop.prop_info info in value)
            {
                prop = info.prop;
                m_actorProps[info.atkType] = prop;
            }
            // The first entry decides the current attack type, so value must hold at least one
            // entry.
            m_kAtkType = value[0].atkType;
            m_actorProps[18] = m_actorProps[m_kAtkType];
            GameDispatcher.Dispatch("player_actorprop_update", id);

            // Role item and widgets come from the first entry's DispPart only, classified as in
            // actorprop; here listWidget keeps DispPart order.
            p_fight_prop prop1 = value[0].prop;

            int actorID = -1;
            m_itemRoleID = -1;
            m_listWidget.Clear();
            for (int i = 0; i < prop1.DispPart.Length; i++)
            {
                if (int.TryParse(prop1.DispPart[i], out actorID))
                {
                    ConfigItemRoleLine roleLine = GlobalConfig.configRole.GetLine(actorID);
                    if (roleLine != null)
                    {
                        m_itemRoleID = actorID;
                        continue;
                    }
                    else
                    {
                        ConfigItemDecorationLine wiLine = GlobalConfig.configDecoration.GetLine(actorID);
                        if (wiLine != null)
                        {
                            m_listWidget.Add(actorID);
                            continue;
                        }
                    }
                }
            }
        }
    }

    //角色基础属性---------------------------------

    /// <summary>
    /// 攻击方式为base的属性数据是否为空
    /// </summary>
    private bool IsEmpty(int atkType)
    {
        // True when the array is missing or the slot is null. An atkType outside 0-18 throws
        // IndexOutOfRangeException, since the array has 19 slots.
        if (!hasProps || m_actorProps[atkType] == null)
        {
            Logger.Warning("PlayerServerData 武器类型atkType=" + (atkType == 18 ? m_kAtkType : atkType) + " 数据为空");
            return true;
        }
        return false;
    }

    /// <summary>
    /// 最大生命值
    /// </summary>
    public int maxhp(int atkType = 18)
    {
        // Every attribute getter follows this pattern: the default 18 reads the current attack
        // type's record, and an explicit type reads that slot. An empty slot gives 0, "" for
        // propWeapon or null for dispPart.
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].MaxHP;
    }

    /// <summary>
    /// 角色重量
    /// </summary>
    public float weight(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0f : (float)m_actorProps[atkType].Weight;
    }
    /// <summary>
    /// 站立速度
    /// </summary>
    public float standMoveSpeed(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].StandMoveSpeed;
    }
    /// <summary>
    /// 蹲姿速度
    /// </summary>
    public float crouchMoveSpeed(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0f : (float)m_actorProps[atkType].CrouchMoveSpeed;
    }
    /// <summary>
    /// 武器道具ID
    /// </summary>
    public string propWeapon(int atkType = 18)
    {
        return IsEmpty(atkType) ? "" : m_actorProps[atkType].WeaponId;
    }
    /// <summary>
    /// 装备展示位置
    /// </summary>
    public string[] dispPart(int atkType = 18)
    {
        return IsEmpty(atkType) ? null : m_actorProps[atkType].DispPart;
    }

    /// <summary>
    /// 弹夹大小
    /// </summary>
    public int clipSize(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].ClipSize;
    }
    /// <summary>
    /// 装弹时间
    /// </summary>
    public float reloadTime(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0f : (float)m_actorProps[atkType].ReloadTime;
    }
    /// <summary>
    /// 减速比率
    /// </summary>
    public float decelerate(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].Decelerate;
    }
    /// <summary>
    /// 减速时间
    /// </summary>
    public float decelerateTime(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].DecelerateTime;
    }
    /// <summary>
    /// 最大盔甲值
    /// </summary>
    public int maxArmor(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].MaxArmor;
    }
    /// <summary>
    /// 盔甲等待恢复时间
    /// </summary>
    public int armorRecoverWait(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].ArmorRecoverWait;
    }
    /// <summary>
    /// 盔甲回复速度
    /// </summary>
    public int armorRecoverSpeed(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].ArmorRecoverSpeed;
    }
    /// <summary>
    /// 生命回复等待时间
    /// </summary>
    public int hPRecoverWait(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].HPRecoverWait;
    }
    /// <summary>
    /// 生命回复速度
    /// </summary>
    public int hPRecoverSpeed(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].HPRecoverSpeed;
    }
    /// <summary>
    /// 冲量值
    /// </summary>
    public float Impulse(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].Impulse;
    }
    /// <summary>
    /// 冲量恢复速度
    /// </summary>
    public float ImpulseSpeed(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].ImpulseSpeed;
    }
    /// <summary>
    /// 射击速度
    /// </summary>
    public float FireRate(int atkType = 18)
    {
        return IsEmpty(atkType) ? (float)100 : (float)m_actorProps[atkType].FireRate;   //客户端与服务器计算 腰部射击CD不一样，目前统一使用100
    }

    /// <summary>
    /// 开镜射击速度
    /// </summary>
    public float ZoomFireRate(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].ZoomFireRate;
    }
    /// <summary>
    /// 反向速率
    /// </summary>
    public float AntiDecelerate(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : (float)m_actorProps[atkType].AntiDecelerate;
    }

    /// <summary>
    /// 击打后退速度值
    /// </summary>
    public float HitBackSpeed(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].HitBackSpeed;
    }
    /// <summary>
    /// 击打后退时间
    /// </summary>
    public float HitBackTime(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].HitBackTime;
    }
    //角色道具相关---------------------------------

    /// <summary>
    /// 角色道具ID
    /// </summary>
    public int itemRoleID
    {
        // The next actorprop or actorprops update overwrites a value set here.
        get { return m_itemRoleID; }
        set { m_itemRoleID = value; }
    }
    
    //增加特效属性-------------------------
    
    /// <summary>
    /// 跳跃最大高度的增加量
    /// </summary>
    public float JumpHeightAdd(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].JumpHeightAdd;
    }
    public float PveExtraWeight(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].PveExtraWeight;
    }
    /// <summary>
    /// 僵尸模式额外重量
    /// </summary>
    public float ZombieExtraWeight(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].ZombieExtraWeight;
    }
    //扰动----------------
    /// <summary>
    /// 站立射击扩散最大值
    /// </summary>
    public float StandSpreadMax(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].StandSpreadMax;
    }
    /// <summary>
    /// 蹲姿射击扩散最大值
    /// </summary>
    public float CrouchSpreadMax(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].CrouchSpreadMax;
    }
    /// <summary>
    /// 水平后座力偏移最小值
    /// </summary>
    public float RecoilPitchMin(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].RecoilPitchMin;
    }
    /// <summary>
    /// 水平后座力偏移最大值
    /// </summary>
    public float RecoilPitchMax(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].RecoilPitchMax;
    }
    /// <summary>
    /// 垂直后座力偏移最小值
    /// </summary>
    public float RecoilYawMin(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].RecoilYawMin;
    }
    /// <summary>
    /// 垂直后座力偏移最大值
    /// </summary>
    public float RecoilYawMax(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].RecoilYawMax;
    }
    /// <summary>
    /// 最大命中目标数
    /// </summary>
    public int MaxHitCount(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : (int)m_actorProps[atkType].MaxHitCount;
    }
    /// <summary>
    /// 后座力效果最大计数
    /// </summary>
    public int RecoilCountMax(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : (int)m_actorProps[atkType].RecoilCountMax;
    }
    //精确度---------------
    /// <summary>
    /// 站立射击扩散初始值
    /// </summary>
    public float StandSpreadInitial(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].StandSpreadInitial;
    }
    /// <summary>
    /// 开火扩散增加
    /// </summary>
    public float StandSpreadFireAdd(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].StandSpreadFireAdd;
    }
    /// <summary>
    /// 蹲姿射击扩散初始值
    /// </summary>
    public float CrouchSpreadInitial(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].CrouchSpreadInitial;
    }
    /// <summary>
    /// 开火扩散增加
    /// </summary>
    public float CrouchSpreadFireAdd(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].CrouchSpreadFireAdd;
    }
    /// <summary>
    /// 移动扩散加成
    /// </summary>
    public float SpreadMovementMax(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].SpreadMovementMax;
    }
    /// <summary>
    /// 跳跃扩散加成
    /// </summary>
    public float SpreadJumpMax(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].SpreadJumpMax;
    }
    /// <summary>
    /// 开镜扩散补偿系数
    /// </summary>
    public float SpreadSightsFactor(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].SpreadSightsFactor;
    }
    /// <summary>
    /// 最小扩散系数
    /// </summary>
    public float SpreadDispMin(int atkType = 18)
    {
        return IsEmpty(atkType) ? 0 : m_actorProps[atkType].SpreadDispMin;
    }
    //角色装备信息-----------------------------------


    /// <summary>
    /// 装备信息
    /// </summary>
    internal toc_fight_equip_info equipData
    {
        set
        {
            m_kEquipData = value;

            // Rebuilds the dictionary and the grenade and flashbomb ids from scratch. Items with
            // no weapon line from ItemDataManager.GetItemWeapon are skipped. A duplicate itemid
            // throws at Dictionary.Add. If several grenades or flashbombs appear, the last one
            // wins.
            m_dicEquipInfo.Clear();
            var list = new List<int>();
            m_grenadeID = -1;
            m_flashBombID = -1;
            foreach (toc_fight_equip_info.EquipInfo info in m_kEquipData.list)
            {
                ConfigItemWeaponLine wl = ItemDataManager.GetItemWeapon(info.itemid);
                if (wl != null)
                {
                    list.Add(info.itemid);
                    m_dicEquipInfo.Add(info.itemid, info);
                    if (wl.SubType == GameConst.WEAPON_SUBTYPE_GRENADE)
                    {
                        m_grenadeID = info.itemid;
                    }
                    else if (wl.SubType == GameConst.WEAPON_SUBTYPE_FLASHBOMB)
                    {
                        m_flashBombID = info.itemid;
                    }
                }
            }
            // isChanged stays true only when the new list has the same count and every id is
            // already in m_listWeapon; then the existing list object and its order are kept.
            // Otherwise the new list replaces it and is sorted. Old [a,b] with new [b,a] stays
            // [a,b], but new [a,c] replaces it.
            bool isChanged = true;
            if (list.Count == m_listWeapon.Count)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (!m_listWeapon.Contains(list[i]))
                    {
                        isChanged = false;
                        break;
                    }
                }
            }
            else
            {
                isChanged = false;
            }

            if (!isChanged)
            {
                m_listWeapon = list;
                m_listWeapon.Sort(CompareWeaponList);
            }
        }
    }

    /// <summary>
    /// 当前武器ID
    /// </summary>
    public int curWeapon
    {
        get
        {
            // Returns the first id in list order whose config SubType equals the equipment's
            // current weapon subtype, or -1 if none matches. The list is empty until equipData is
            // set, so m_kEquipData is not read before then.
            foreach (int weaponID in m_listWeapon)
            {
                ConfigItemWeaponLine wl = GlobalConfig.configWeapon.GetLine(weaponID);
                if (wl != null && wl.SubType == m_kEquipData.weapon)
                    return weaponID;
            }
            return -1;
        }
    }

    /// <summary>
    /// 当前武器子类型
    /// </summary>
    public string curWeaponSubType
    {
        get
        {
            if (m_kEquipData == null)
                return string.Empty;
            return m_kEquipData.weapon;
        }
    }
    public bool hasProps
    {
        get
        {
            // True for the 19-slot array created in the constructor.
            return m_actorProps != null && m_actorProps.Length != 0;
        }
    }

    /// <summary>
    /// 武器排序规则方法
    /// </summary>
    private int CompareWeaponList(int weaponId1, int weaponId2)
    {
        // Ranks WEAPON1 as 0, WEAPON2 as 1, dagger as 2 and anything else as 3, and returns the
        // difference for ascending order. Dagger against WEAPON1 gives 2-0=2, so the dagger goes
        // after. Equal ranks return 0, and since List.Sort is unstable their relative order is not
        // fixed. Both ids need a line in GlobalConfig.configWeapon, because SubType is read
        // directly.
        ConfigItemWeapon configWeaponData = GlobalConfig.configWeapon;

        ConfigItemWeaponLine wl1 =  configWeaponData.GetLine(weaponId1);
        ConfigItemWeaponLine wl2 = configWeaponData.GetLine(weaponId2);

        int targetId = 0;
        int sourceId = 0;
        if (wl1.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1)
        {
            targetId = 0;
        }
        else if (wl1.SubType == GameConst.WEAPON_SUBTYPE_WEAPON2)
        {
            targetId = 1;
        }
        else if (wl1.SubType == GameConst.WEAPON_SUBTYPE_DAGGER)  //匕首
        {
            targetId = 2;
        }
        else
        {
            targetId = 3;
        }

        if (wl2.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1)
        {
            sourceId = 0;
        }
        else if (wl2.SubType == GameConst.WEAPON_SUBTYPE_WEAPON2)
        {
            sourceId = 1;
        }
        else if (wl2.SubType == GameConst.WEAPON_SUBTYPE_DAGGER)  //匕首 
        {
            sourceId = 2;
        }
        else
        {
            sourceId = 3;
        }

        return targetId - sourceId;
    }

    /// <summary>
    /// 武器ID列表
    /// </summary>
    public List<int> weaponList { get { return m_listWeapon; } }
    /// <summary>
    /// 配饰ID列表
    /// </summary>
    public List<int> listWidget { get { return m_listWidget; } }
    /// <summary>
    /// 所用配饰值
    /// </summary>
    public int widgetVaule
    {
        get {
            // Packs widget ids as decimal digits, with the first element in the units place: [3,7]
            // gives 3*1 + 7*10 = 73. A null or empty list gives 0.
            if (m_listWidget == null || m_listWidget.Count == 0)
                return 0; //默认值
            int valuee = 0;
            int num = 1;

            for (int i = 0, len = m_listWidget.Count; i < len; i++)
            {
                valuee += m_listWidget[i] * num;
                num *= 10;
            }
            return valuee;
        }
    }
    /// <summary>
    /// 根据角色装备ID获取角色的装备信息
    /// </summary>
    internal toc_fight_equip_info.EquipInfo GetEquipInfo(int weaponID)
    {
        toc_fight_equip_info.EquipInfo info = null;
        // Returns null when the weapon id was not in the last equipData.
        m_dicEquipInfo.TryGetValue(weaponID, out info);
        return info;
    }
    /// <summary>
    /// 是否携带手雷
    /// </summary>
    public bool hasGrenade
    {
        get
        {
            // False without a grenade id. True when no local weapon data exists for it, or when
            // clip plus reserve ammo is above zero. m_player.localPlayerData must be present.
            if (grenadeID == -1)
                return false;
            LocalWeaponData data = m_player.localPlayerData.GetData(grenadeID);
            if (data == null || data.curClipAmmoNum + data.extraAmmoNum > 0)
                return true;
            return false;
        }
    }

    /// <summary>
    /// 是否携带闪光弹
    /// </summary>
    public bool hasFlashBomb
    {
        get
        {
            // Same rule as hasGrenade, applied to the flashbomb id.
            if (flashBombID == -1)
                return false;
            LocalWeaponData data = m_player.localPlayerData.GetData(flashBombID);
            if (data == null || data.curClipAmmoNum + data.extraAmmoNum > 0)
                return true;
            return false;
        }
    }

    /// <summary>
    /// 手雷ID
    /// </summary>
    public int grenadeID { get { return m_grenadeID; } }

    /// <summary>
    /// 闪光弹ID
    /// </summary>
    public int flashBombID { get { return m_flashBombID; } }

    /// <summary>
    /// 霰弹枪单双管状态
    /// </summary>
    public int weaponVer {
        get {
            return m_kEquipData == null ? -1 : m_kEquipData.weaponVer;
        }
        set {
            // Unlike the getter, which returns -1, the setter needs equipData to have been set.
            m_kEquipData.weaponVer = value;
        }
    }
    /// <summary>
    /// 是否有某道具
    /// </summary>
    public bool hasWeapon(int id)
    {
        if (weaponList == null)
            return false;
        return weaponList.Contains(id);
    }

    //角色位置信息-----------------------------------
    /// <summary>
    /// 服务器下发的位置、角度数据(转化为向量前)
    /// </summary>
    public float[] pos { get { return m_arrPos; } }
    /// <summary>
    /// 设置角色的位置
    /// </summary>
    /// <param name="value">数据</param>
    /// <param name="fromTween">是否从补间调用</param>
    public void SetServerPos(float[] value, bool fromTween = false)
    {
        // A null array is ignored, keeping the previous array and vectors.
        if (value == null)
        {
            return;
        }
        // The raw array is stored even when it is too short to update either vector.
        m_arrPos = value;
        if (value != null)
        {
            // The position and the callback need 3 entries, while the yaw needs 6. An array of 3-5
            // entries moves the player but keeps the old yaw.
            if (value.Length >= 3)
            {
                GetPos(value, ref m_serverPos);
                // Calls with fromTween true update the vectors without invoking the callback.
                if (!fromTween && m_funServerPosChanged != null)
                    m_funServerPosChanged();
            }
            if (value.Length >= 6)
            {
                GetRot(value, ref m_serverRot);
            }
        }
    }

    public Vector3 serverPos { get { return m_serverPos; } }
    public Vector3 serverRot { get { return m_serverRot; } }
}
