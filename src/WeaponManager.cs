/*
 * Keeps one player's weapons in a table keyed by weapon ID string and builds each weapon on first
 * use from its ConfigItemWeapon row, whose Class picks the WeaponBase subclass. SwitchWeapon makes
 * the new weapon current at once and hides the old one, then loads resources asynchronously. When
 * the load finishes, the callback shows the weapon only if it is still current and the player is
 * still valid, and pairs it with a sub-weapon when the config names one. Two static pools, shared
 * by every instance, hold reusable weapon GameObjects keyed by name and reusable weapon script
 * objects keyed by class name. NewWeaponObj takes from the script pool before it constructs
 * anything, and ReleaseCacheRes empties both pools.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class WeaponManager
{
    //权重参考ConfigItemWeapon表 修改时注意修改WPWeaponBase内的WEAPON_TYPE_XXX静态变量
    public const int WEAPON_TYPE_PISTOL = 1;        //手枪
    public const int WEAPON_TYPE_RIFLE = 2;         //步枪
    public const int WEAPON_TYPE_SUBMACHINE_GUN = 3;//冲锋枪
    public const int WEAPON_TYPE_SHOT_GUN = 4;      //霰弹枪
    public const int WEAPON_TYPE_MACHINE_GUN = 5;   //机枪
    public const int WEAPON_TYPE_SNIPER_GUN = 6;    //狙击枪
    public const int WEAPON_TYPE_KNIFE = 7;         //匕首
    public const int WEAPON_TYPE_GRENADE = 8;       //手雷
    public const int WEAPON_TYPE_BOM = 9;           //炸弹
    public const int WEAPON_TYPE_PAW = 10;          //爪子
    public const int WEAPON_TYPE_RIFLEGRENADE = 11; // 步枪榴弹炮
    public const int WEAPON_TYPE_PAWGUN = 12;       //魔法枪
    public const int WEAPON_TYPE_FLASHBOMB = 13;    //闪光弹
    public const int WEAPOM_TYPE_BOW = 14;          //弓箭

    //WEAPON DATA
    private Dictionary<string, WeaponBase> m_dicWeapon;

    private BasePlayer m_kPlayer;
    private WeaponBase m_kCurWeapon;
    private WeaponBase m_kSubWeapon; // 副武器（配枪）
    /// <summary>
    /// ID of the weapon switched away from, kept only while the server data still lists it as
    /// owned, otherwise empty; PlayerDieOrLock clears it.
    /// </summary>
    private string m_strPreWeapon;
    /// <summary>
    /// Inside this class it is only reset to false, by PlayerDieOrLock; it is set through the
    /// usingThrowWeapon property.
    /// </summary>
    private bool m_usingThrowWeapon;

    /// <summary>
    /// Shared by all players: pooled GameObjects per name, filled by CacheWeaponGO and taken
    /// last-in-first-out by GetWeaponGO.
    /// </summary>
    static private Dictionary<string, List<GameObject>> m_dicWeaponGO = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Shared by all players: pooled weapon script objects keyed by runtime class name, so a
    /// subclass instance never lands in its base class's list.
    /// </summary>
    static private Dictionary<string, List<WeaponBase>> m_dicWeaponObj = new Dictionary<string, List<WeaponBase>>();

    /************************ Public Fun ************************/
    //武器管理
    public WeaponManager(BasePlayer kPlayer)
    {
        m_kPlayer = kPlayer;
        Init();
    }

    /// <summary>
    /// Replaces the table with an empty one and subscribes to the config-reload event; Stop
    /// releases and clears the table and unsubscribes.
    /// </summary>
    private void Init()
    {
        m_dicWeapon = new Dictionary<string, WeaponBase>();

        GameDispatcher.AddEventListener("tool_update_weapon_config_reference", UpdateWeaponConfigReference);
    }

    public void Run()
    {
        Init();
    }

    public void Stop()
    {
        ReleaseWeapon();

        GameDispatcher.RemoveEventListener("tool_update_weapon_config_reference", UpdateWeaponConfigReference);
    }

    //释放全部
    public void Release()
    {
        Stop();
    }

    //释放武器
    public void ReleaseWeapon()
    {
        foreach (KeyValuePair<string, WeaponBase> kv in m_dicWeapon)
        {
            // The released flag keeps Release from running again on a weapon already released.
            if (!kv.Value.released)
            {
                kv.Value.Release();
            }
        }
        // Clearing the references too keeps curWeapon and subWeapon from pointing at released
        // weapons.
        m_dicWeapon.Clear();
        curWeapon = null;
        subWeapon = null;
    }

    /// <summary>
    /// Only the main player and the first-person watch view reset, stop firing and jump the
    /// animation to its end; every player type hides the current weapon and drops it together with
    /// preWeapon. subWeapon is left as it is.
    /// </summary>
    public void PlayerDieOrLock()//角色死亡或锁定时处理
    {
        if (m_kPlayer is MainPlayer || m_kPlayer is FPWatchPlayer)
        {
            if (curWeapon != null)
            {
                curWeapon.Reset();
                curWeapon.StopFire();
                curWeapon.JumpAni2End();
            }
        }

        if (curWeapon != null)
        {
            curWeapon.SetActive(false);
        }

        usingThrowWeapon = false;

        curWeapon = null;
        preWeapon = "";
    }

    //通过武器ID切换武器
    public bool SwitchWeapon(string iWeaponID)
    {
        WeaponBase kWeapon = null;
        m_dicWeapon.TryGetValue(iWeaponID, out kWeapon);

        if (kWeapon == null)
        {
            // Cache miss: build from config and keep it for later switches to the same ID.
            kWeapon = CreateWeapon(iWeaponID);
            if (kWeapon != null)
            {
                m_dicWeapon.Add(iWeaponID, kWeapon);
            }
            else
            {
                return false;
            }
        }

        // Reset runs on every switch, whether the weapon is cached or new, before this player's
        // local data for the ID is applied.
        kWeapon.Reset();

        LocalWeaponData kLWD = m_kPlayer.localPlayerData.GetLocalWeaponData(iWeaponID);

        kWeapon.UpdateLocalWeaponData(kLWD);

        kWeapon.isSubWeapon = false;

        WeaponBase preWeapon = curWeapon;

        curWeapon = kWeapon;
        // Cleared at once; the load callback reassigns it only when the config names a sub-weapon.
        subWeapon = null;

        // Records the outgoing ID only when it differs from the new weapon; weaponId must parse as
        // an int for the ownership check.
        if (preWeapon != null && preWeapon != curWeapon)
        {
            if (m_kPlayer.serverData.hasWeapon(int.Parse(preWeapon.weaponId)))
            {
                m_strPreWeapon = preWeapon.weaponId;
            }
            else
            {
                m_strPreWeapon = "";
            }
        }

        // The outgoing weapon is hidden even if it is the same object as the new one; the load
        // callback shows it again.
        if (preWeapon != null)
        {
            preWeapon.WeaponSwitchOff();
            preWeapon.SetActive(false);
        }

        // The callback can run after later switches, so it rechecks the player and compares IDs
        // with the current weapon; a stale load is only hidden.
        kWeapon.LoadRes(delegate (WeaponBase weapon, bool success)
        {
            if (!success)
            {
                Logger.Error("加载武器:" + iWeaponID + " 失败");
                return;
            }

            if (m_kPlayer.released || m_kPlayer.serverData == null || m_kPlayer.serverData.roleData == null || !m_kPlayer.alive)
            {
                weapon.SetActive(false);
                return;
            }

            if (curWeapon != null && weapon.weaponId == curWeapon.weaponId)
            {
                weapon.SetActive(true);
                weapon.WeaponSwitched();
                m_kPlayer.WeaponAttachComplete();

                // Cooldown is 60 divided by FireRate, e.g. FireRate 600 gives 0.1.
                weapon.shareFireCd = 60f / weapon.weaponConfigLine.FireRate;
                weapon.relateWeapon = null;

                if (weapon.weaponConfigLine.SubWeapon > 0)
                {
                    // A non-zero override from ConfigGameEquipExtraProp for this weapon ID takes
                    // precedence over the row's SubWeapon ID.
                    ConfigGameEquipExtraProp cGEEP = ConfigManager.GetConfig<ConfigGameEquipExtraProp>();
                    int subWeaponId = cGEEP.GetExtraPropSubWeaponId(weapon.weaponConfigLine.ID);
                    int defaultSubWeaponId = subWeaponId != 0 ? subWeaponId : weapon.weaponConfigLine.SubWeapon;
                    string subWeaponName = defaultSubWeaponId.ToString();

                    WeaponBase subWeapon = null;
                    m_dicWeapon.TryGetValue(subWeaponName, out subWeapon);

                    if (subWeapon == null)
                    {
                        subWeapon = CreateWeapon(subWeaponName);
                        if (subWeapon != null)
                        {
                            m_dicWeapon.Add(subWeaponName, subWeapon);
                        }
                        else
                        {
                            // If the sub-weapon cannot be built, the main weapon stays active with
                            // no sub-weapon and no sub-weapon event is sent.
                            return;
                        }
                    }

                    subWeapon.Reset();

                    subWeapon.UpdateLocalWeaponData(kLWD);

                    subWeapon.isSubWeapon = true;
                    // The local variable shadows the property, so this.subWeapon is needed to
                    // store it on the manager.
                    this.subWeapon = subWeapon;
                    weapon.relateWeapon = subWeapon;
                    subWeapon.relateWeapon = weapon;

                    // Both share the cooldown from the higher fire rate, e.g. rates 600 and 300
                    // give 60/600 = 0.1 for both.
                    weapon.shareFireCd = this.subWeapon.shareFireCd = 60f / (weapon.weaponConfigLine.FireRate > this.subWeapon.weaponConfigLine.FireRate ? weapon.weaponConfigLine.FireRate : this.subWeapon.weaponConfigLine.FireRate);


                    // Sub-weapons other than grenade types reuse the main weapon's model and are
                    // marked noCacheGo; the second-hand model is shared only for two-handed slots.
                    // If the main model is missing, no event is sent.
                    if (!(this.subWeapon is WeaponGrenade) && !(this.subWeapon is WeaponRifleGrenade))
                    {
                        if (weapon.gameObject != null)
                        {
                            this.subWeapon.noCacheGo = true;
                            this.subWeapon.SetGO(weapon.gameObject);
                            if (this.subWeapon.isBothHandSlot && weapon.gameObject2 != null)
                                this.subWeapon.SetGO2(weapon.gameObject2);

                            if (m_kPlayer is MainPlayer)
                                GameDispatcher.Dispatch("mainplayer_switch_sub_weapon", true);
                        }
                    }
                    else
                    {
                        if (m_kPlayer is MainPlayer)
                            GameDispatcher.Dispatch("mainplayer_switch_sub_weapon", true);
                    }
                }
                else
                {
                    // No sub-weapon configured: the main player is told it is off and the
                    // crosshair is shown.
                    if (m_kPlayer is MainPlayer)
                    {
                        GameDispatcher.Dispatch("mainplayer_switch_sub_weapon", false);
                        GameDispatcher.Dispatch("ui_setcrosshairvisible", true);
                    }
                }
            }
            else
            {
                weapon.SetActive(false);
            }
        });

        return true;
    }

    //返回null表示不存在
    public WeaponBase TryGetWeapon(string weaponID)
    {
        WeaponBase weapon = null;
        m_dicWeapon.TryGetValue(weaponID, out weapon);
        return weapon;
    }

    /************************ Private Fun ************************/

    //CreateWeapon
    private WeaponBase CreateWeapon(string weaponID)
    {
        ConfigItemWeapon cIW = ConfigManager.GetConfig<ConfigItemWeapon>();
        ConfigItemWeaponLine kWL = null;

        if (!string.IsNullOrEmpty(weaponID))
        {
            kWL = cIW.GetLine(int.Parse(weaponID));
        }

        if (kWL == null)
        {
            Logger.Error("Can't get ConfigWeaponLine, id " + weaponID);
            return null;
        }

        WeaponBase kWeapon = null;
        switch (kWL.Class)
        {
            case WEAPON_TYPE_PISTOL:
            case WEAPON_TYPE_RIFLE:
            case WEAPON_TYPE_SUBMACHINE_GUN:
            case WEAPON_TYPE_MACHINE_GUN:
                kWeapon = NewWeaponObj<WeaponGun>();
                break;
            case WEAPON_TYPE_SHOT_GUN:
                kWeapon = NewWeaponObj<WeaponShotGun>();
                break;
            case WEAPON_TYPE_SNIPER_GUN:
                kWeapon = NewWeaponObj<WeaponSniper>();
                break;
            case WEAPON_TYPE_KNIFE:
                kWeapon = NewWeaponObj<WeaponKnife>();
                break;
            case WEAPON_TYPE_GRENADE:
                kWeapon = NewWeaponObj<WeaponGrenade>();
                break;
            case WEAPON_TYPE_FLASHBOMB:
                kWeapon = NewWeaponObj<WeaponFlashbomb>();
                break;
            case WEAPON_TYPE_BOM:
                kWeapon = NewWeaponObj<WeaponBom>();
                break;
            case WEAPON_TYPE_PAW:
                kWeapon = NewWeaponObj<WeaponPaw>();
                break;
            case WEAPON_TYPE_RIFLEGRENADE:
                kWeapon = NewWeaponObj<WeaponRifleGrenade>();
                break;
            case WEAPON_TYPE_PAWGUN:
                kWeapon = NewWeaponObj<WeaponPawGun>();
                break;
            case WEAPOM_TYPE_BOW:
                kWeapon = NewWeaponObj<WeaponBow>();
                break;
            default:
                break;
        }

        if (kWeapon == null)
        {
            Logger.Error("CreateWeapon null, Can't match weapontype " + kWL.Type + " name: " + weaponID);
            return null;
        }

        // Pooled objects may last have served another player, so binding and config data are
        // applied again on every creation.
        kWeapon.BindPlayer(m_kPlayer);
        kWeapon.SetData(kWL);

        return kWeapon;
    }

    /// <summary>
    /// Reuses the most recently pooled object of exactly type T and clears its released flag;
    /// otherwise constructs a new one with the parameterless constructor.
    /// </summary>
    private T NewWeaponObj<T>() where T : WeaponBase
    {
        T weapon = GetWeaponObj<T>();
        if (weapon == null)
        {
            weapon = Activator.CreateInstance<T>();
        }
        else
        {
            weapon.released = false;
        }
        return weapon;
    }

    //更新武器配置引用
    public void UpdateWeaponConfigReference()
    {
        // Handler for the config-reload event: each weapon in this player's table rereads its
        // config, then the main player recomputes move speed.
        foreach (KeyValuePair<string, WeaponBase> kv in m_dicWeapon)
        {
            kv.Value.UpdateConfigReference();
        }

        if (m_kPlayer is MainPlayer)
        {
            MainPlayer.singleton.UpdateMoveSpeed();
        }
    }

    /************************ Property ************************/
    //当前武器
    public WeaponBase curWeapon
    {
        get { return m_kCurWeapon; }
        set { m_kCurWeapon = value; }
    }

    public WeaponBase subWeapon
    {
        get { return m_kSubWeapon; }
        set { m_kSubWeapon = value; }
    }

    //前一把武器ID
    public string preWeapon
    {
        get { return m_strPreWeapon; }
        set { m_strPreWeapon = value; }
    }

    public bool usingThrowWeapon
    {
        get { return m_usingThrowWeapon; }
        set { m_usingThrowWeapon = value; }
    }

    /************************在内存中缓存武器相关数据的函数************************/
    //缓存武器GameObject
    //武器弃用时不立即销毁GameObject，而是将其归还到缓存列表内
    //当缓存列表内不含该种类对应的GameObject时，才需要重新构建

    //释放缓存在内存中的游戏对象
    static void ReleaseCacheGO()
    {
        // Destroys every pooled GameObject under every name through ResourceManager, then empties
        // the pool.
        for (var iter = m_dicWeaponGO.GetEnumerator(); iter.MoveNext();)
        {
            for (int i = 0; i < iter.Current.Value.Count; ++i)
            {
                ResourceManager.Destroy(iter.Current.Value[i]);
            }
        }
        m_dicWeaponGO.Clear();
    }

    //缓存武器对象
    public static void CacheWeaponGO(string name, GameObject go)
    {
        if (go == null)
        {
            return;
        }

        List<GameObject> goList = null;
        m_dicWeaponGO.TryGetValue(name, out goList);

        if (goList == null)
        {
            goList = new List<GameObject>();
            m_dicWeaponGO.Add(name, goList);
        }

        // Moving the object under the reclaim root and resetting its local transform takes it off
        // its old parent before it waits in the pool.
        Transform t = go.transform;
        t.SetParent(SceneManager.singleton.reclaimRoot);
        t.ResetLocal();

        // Appended at the end, where GetWeaponGO takes from, so the latest cached object is reused
        // first; the same object cached twice appears twice.
        goList.Add(go);
    }

    //获取武器对象
    public static GameObject GetWeaponGO(string name)
    {
        List<GameObject> goList = null;
        m_dicWeaponGO.TryGetValue(name, out goList);

        if (goList == null || goList.Count == 0)
        {
            return null;
        }

        // The last entry is removed before it is returned, so the caller holds the only reference
        // to it.
        int index = (goList.Count - 1);
        GameObject go = goList[index];
        goList.RemoveAt(index);
        return go;
    }

    //释放缓存的武器脚本对象，这些对象可以在玩家武器切换时被复用
    static void ReleaseWeaponObj()
    {
        // Drops the pooled references only; unlike ReleaseCacheGO it destroys nothing.
        m_dicWeaponObj.Clear();
    }

    //缓存武器对象
    public static void CacheWeaponObj(WeaponBase weapon)
    {
        if (weapon == null)
        {
            return;
        }

        // e.g. a WeaponPawGun is found only by GetWeaponObj<WeaponPawGun>, not by
        // GetWeaponObj<WeaponGun>.
        string Type = weapon.GetType().Name;

        List<WeaponBase> lWB = null;
        m_dicWeaponObj.TryGetValue(Type, out lWB);

        if (lWB == null)
        {
            lWB = new List<WeaponBase>();
            m_dicWeaponObj.Add(Type, lWB);
        }

        lWB.Add(weapon);
    }

    //获取武器对象
    public static T GetWeaponObj<T>()
        where T : WeaponBase
    {
        // A missing or empty list returns null.
        List<WeaponBase> lWB = null;
        string Type = typeof(T).Name;
        m_dicWeaponObj.TryGetValue(Type, out lWB);
        if (lWB == null || lWB.Count == 0)
        {
            return default(T);
        }

        int index = (lWB.Count - 1);
        WeaponBase weapon = lWB[index];
        lWB.RemoveAt(index);
        return weapon as T;
    }

    /// <summary>
    /// Empties both static pools, which affects every WeaponManager.
    /// </summary>
    public static void ReleaseCacheRes()
    {
        ReleaseCacheGO();
        ReleaseWeaponObj();
    }
}
