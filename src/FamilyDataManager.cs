using System.Collections.Generic;

/// <summary>
/// The player's clan (family): its members by player id with the relation each one holds, and how
/// many member slots are open. Filled from toc_family_family_list and toc_family_update_family.
/// </summary>
internal class FamilyDataManager : Singleton<FamilyDataManager>
{
    private const int SHORT_NAME_LENGTH = 4;

    public Dictionary<long, p_family_data> FamilyDataDic = new Dictionary<long, p_family_data>();
    public int OpenSlotNum;

    /// <summary>The highest trust a relation can reach (misc config "family_max_relative_value").</summary>
    public static int MaxRelativeValue
    {
        get { return ConfigMisc.GetInt("family_max_relative_value"); }
    }

    /// <summary>Whether a player of that army level may join a clan (misc config "family_open_lvl").</summary>
    public static bool IsReachFamilyOpenLvl(int armyLvl)
    {
        return armyLvl >= ConfigMisc.GetInt("family_open_lvl");
    }

    public bool IsFamilyMember(long playerId)
    {
        return FamilyDataDic.ContainsKey(playerId);
    }

    public string GetRelativeName(p_family_data data)
    {
        return data != null && data.relative != null ? data.relative : "";
    }

    public string GetRelativeName(long playerId)
    {
        p_family_data data;
        return FamilyDataDic.TryGetValue(playerId, out data) ? GetRelativeName(data) : "";
    }

    /// <summary>The relation name cut to a few letters, for the mark over a teammate's head.</summary>
    public string GetShortName(long playerId)
    {
        string name = GetRelativeName(playerId);
        return name.Length > SHORT_NAME_LENGTH ? name.Substring(0, SHORT_NAME_LENGTH) : name;
    }

    public void ReqDelFamily(long playerId)
    {
        NetLayer.Send(new tos_family_del_family { id = playerId });
    }

    static void Toc_family_family_list(toc_family_family_list proto)
    {
        FamilyDataManager manager = Instance;
        manager.OpenSlotNum = proto.max_family_cnt;
        manager.FamilyDataDic.Clear();
        if (proto.family_list == null)
        {
            return;
        }
        for (int i = 0; i < proto.family_list.Length; i++)
        {
            p_family_data member = proto.family_list[i];
            if (member != null && member.data != null)
            {
                manager.FamilyDataDic[member.data.id] = member;
            }
        }
    }

    /// <summary>A player asks this one into his clan, with the relation each would hold: agreeing answers him.</summary>
    static void Toc_family_family_apply_info(toc_family_family_apply_info proto)
    {
        string msg = string.Format("{0} приглашает вас в клан ({1} / {2})", proto.data.name, proto.from_relative, proto.to_relative);
        UIManager.ShowTipPanel(msg, () => NetLayer.Send(new tos_family_agree_family { id = proto.id }), null, needCancel: true, ok: "Принять", cancel: "Отк.");
    }

    static void Toc_family_update_family(toc_family_update_family proto)
    {
        p_family_data member = proto.family_data;
        if (member == null || member.data == null)
        {
            return;
        }
        if (proto.del)
        {
            Instance.FamilyDataDic.Remove(member.data.id);
        }
        else
        {
            Instance.FamilyDataDic[member.data.id] = member;
        }
    }
}
