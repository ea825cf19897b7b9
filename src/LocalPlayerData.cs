/*
 * Keeps client-side weapon state for one player. A cache of LocalWeaponData is keyed by weapon id
 * string, created from ConfigItemWeapon on first lookup and then overwritten from the player's
 * server data. A fixed five-slot array holds delayed-damage parameters. GetLocalWeaponData creates
 * missing entries, while GetData only reads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slowdown and knockback values copied per attack type by SetDelayDamageData, which fills every
/// field except explorePoint.
/// </summary>
public class DelayDamageData
{
    public float decelerate;
    public float decelerateTime;
    public float impulse;
    public float impulseSpeed;
    public Vector3 explorePoint;
}
    public class LocalWeaponData
{
    public string id;
    public EptInt clipSize;
    public EptInt subClibSize;
    public EptInt curClipAmmoNum;
    public EptInt extraAmmoNum;
    public EptInt advAmmoNum;
    public EptInt subAmmoNum;
    public EptInt maxAmmoNum;
    public EptFloat reloadTime;
    public EptFloat decelerate;
    public EptFloat decelerateTime;
    public int[] awaken_props;
    public bool isZoomIn;

    public bool hasAmmo
    {
        get
        {
            // A current clip of -1 makes hasAmmo true whatever the reserve; otherwise clip plus
            // extra must be positive, so 0 + 30 is true.
            if ((int)this.curClipAmmoNum == -1)
            {
                return true;
            }
            return (((int)this.curClipAmmoNum + (int)this.extraAmmoNum) > 0);
        }
    }

    public int weaponId
    {
        get
        {
            // id must be numeric, or int.Parse throws.
            return int.Parse(this.id);
        }
    }
}
public class LocalPlayerData
{
    private BasePlayer m_kPlayer;
    private Dictionary<string, LocalWeaponData> m_dicLocalWeaponData;
    private int m_itemRoleID;
    private DelayDamageData[] m_delayDamageData;

    public LocalPlayerData(BasePlayer kPlayer)
    {
        this.m_kPlayer = kPlayer;
        // Five slots; SetDelayDamageData and GetDelayDamageData accept indexes 0 to 4 only.
        this.m_delayDamageData = new DelayDamageData[5];
        this.m_dicLocalWeaponData = new Dictionary<string, LocalWeaponData>();

    }

    public BasePlayer basePlayer
    {
        get
        {
            return this.m_kPlayer;
        }
    }

    public void UpdateLocalWeaponData_EquipInfo()
    {
        PlayerServerData serverData = this.m_kPlayer.serverData;
        // Assumes each listed weapon has both a config line and equip info; the entry is created
        // from config first and then its counts are overwritten.
        foreach (int num in serverData.weaponList)
        {
            string key = num.ToString();
            LocalWeaponData localWeaponData = null;
            localWeaponData = this.GetLocalWeaponData(key);
            toc_fight_equip_info.EquipInfo info = serverData.GetEquipInfo(num);
            localWeaponData.curClipAmmoNum = (EptInt)info.cur_count;
            localWeaponData.extraAmmoNum = (EptInt)info.ext_count;
            localWeaponData.advAmmoNum = (EptInt)info.adv_count;
            localWeaponData.subAmmoNum = (EptInt)info.sub_count;
            localWeaponData.maxAmmoNum = (EptInt)info.max_count;
            localWeaponData.awaken_props = info.awaken_props;
        }
    }

    public void UpdateLocalWeaponData_ActorProp()
    {
        PlayerServerData serverData = this.m_kPlayer.serverData;
        // Runs only when propWeapon(0x12) returns a non-empty id. That id selects the entry, and
        // the clip, reload and slowdown values fetched with the same key replace the config
        // defaults.
        if (!string.IsNullOrEmpty(serverData.propWeapon(0x12)))
        {
            LocalWeaponData localWeaponData = null;
            localWeaponData = this.GetLocalWeaponData(serverData.propWeapon(0x12));
            localWeaponData.clipSize = (EptInt)serverData.clipSize(0x12);
            localWeaponData.reloadTime = (EptFloat)serverData.reloadTime(0x12);
            localWeaponData.decelerate = (EptFloat)serverData.decelerate(0x12);
            localWeaponData.decelerateTime = (EptFloat)serverData.decelerateTime(0x12);
            toc_fight_equip_info.EquipInfo info2 = serverData.GetEquipInfo(localWeaponData.weaponId);
            // Awaken props are kept as they are when no equip info is found.
            if (info2 != null)
            {
                localWeaponData.awaken_props = info2.awaken_props;
            }
        }
    }

    public void UpdateLocalWeaponAwakenProps(int[] awaken_props)
    {
        PlayerServerData serverData = this.m_kPlayer.serverData;
        if (!string.IsNullOrEmpty(serverData.propWeapon(0x12)))
        {
            LocalWeaponData localWeaponData = null;
            localWeaponData = this.GetLocalWeaponData(serverData.propWeapon(0x12));
            localWeaponData.awaken_props = awaken_props;
        }
    }

    public void RestoreAmmo(int weaponID)
    {
        LocalWeaponData data;
        // Only weapons already cached are restored. Clip size takes maxAmmoNum, the counts return
        // to config values and advAmmoNum is left unchanged.
        if (this.m_dicLocalWeaponData.TryGetValue(weaponID.ToString(), out data))
        {
            ConfigItemWeaponLine line = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(weaponID);
            data.clipSize = data.maxAmmoNum;
            data.extraAmmoNum = (EptInt)line.ExtraAmmoNum;
            data.curClipAmmoNum = (EptInt)line.InitClipSize;
            data.reloadTime = (EptFloat)line.ReloadTime;
            GameDispatcher.Dispatch<EptInt, EptInt, EptInt>("mainplayer_ammoinfo_update", data.curClipAmmoNum, data.extraAmmoNum, data.advAmmoNum);
        }
    }

    public LocalWeaponData GetLocalWeaponData(string weaponID)
    {
        if (this.m_dicLocalWeaponData.ContainsKey(weaponID))
        {
            return this.m_dicLocalWeaponData[weaponID];
        }
        // A non-numeric id throws here. A missing config line logs and returns null without
        // caching, so later calls try again.
        ConfigItemWeaponLine line = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(int.Parse(weaponID));
        if (line == null)
        {
            Logger.Error("找不到武器配置数据， 武器ID = " + weaponID, null);
            return null;
        }
        LocalWeaponData data = new LocalWeaponData();
        this.m_dicLocalWeaponData.Add(weaponID, data);
        data.id = weaponID;
        data.clipSize = (EptInt)line.ClipSize;
        data.curClipAmmoNum = (EptInt)line.InitClipSize;
        data.extraAmmoNum = (EptInt)line.ExtraAmmoNum;
        data.advAmmoNum = (EptInt)0;
        // maxAmmoNum starts equal to the configured clip size, which RestoreAmmo later copies back
        // into clipSize.
        data.maxAmmoNum = (EptInt)line.ClipSize;
        data.reloadTime = (EptFloat)line.ReloadTime;
        // Sub-weapon fields stay at their defaults unless SubWeapon is positive and its line
        // exists.
        if (line.SubWeapon > 0)
        {
            ConfigItemWeaponLine line2 = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(line.SubWeapon);
            if (line2 != null)
            {
                data.subClibSize = (EptInt)line2.ClipSize;
                data.subAmmoNum = (EptInt)line2.InitClipSize;
            }
            else
            {
                Logger.Error("找不到子武器配置数据， 武器ID = " + line.SubWeapon, null);
            }
        }
        return data;
    }

    public void ClearData()
    {
        this.m_dicLocalWeaponData.Clear();
        // Only the weapon cache and role id are reset; the delayed-damage slots keep their data.
        this.m_itemRoleID = -1;
    }

    public LocalWeaponData GetData(int id)
    {
        // Keys are int.ToString() strings, the same form UpdateLocalWeaponData_EquipInfo uses.
        string str = id.ToString();
        return this.GetData(str);
    }

    public LocalWeaponData GetData(string id)
    {
        LocalWeaponData data = null;
        this.m_dicLocalWeaponData.TryGetValue(id, out data);
        return data;
    }

    public void SetDelayDamageData(int index, int atkType)
    {
        // Does nothing for an index outside 0 to 4, a missing player or server data, or hasProps
        // false. An existing slot object is reused and overwritten.
        if (((index < 5) && (index >= 0)) && (((this.basePlayer != null) && (this.basePlayer.serverData != null)) && this.basePlayer.serverData.hasProps))
        {
            DelayDamageData data = this.m_delayDamageData[index];
            if (data == null)
            {
                data = new DelayDamageData();
                this.m_delayDamageData[index] = data;
            }
            data.decelerate = this.basePlayer.serverData.decelerate(atkType);
            data.decelerateTime = this.basePlayer.serverData.decelerateTime(atkType);
            data.impulse = this.basePlayer.serverData.Impulse(atkType);
            data.impulseSpeed = this.basePlayer.serverData.ImpulseSpeed(atkType);
        }
    }

    public DelayDamageData GetDelayDamageData(int index)
    {
        // Returns null for an index outside 0 to 4 or a slot never set.
        return (((index >= 5) || (index < 0)) ? null : this.m_delayDamageData[index]);
    }

    public int itemRoleID
    {
        get
        {
            return this.m_itemRoleID;
        }
        set
        {
            this.m_itemRoleID = value;
        }
    }
 }
