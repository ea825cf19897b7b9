using System;

[Serializable]
public class ConfigGameRuleLine
{
    public int[] Channels;
    public int Display;
    public string ModeParam;
    public string Type;
    public int[] AllCamp;
    public int AmmoInfoType;
    public int BandingType;
    public float[] Bomb_Sound;
    public int CampPlayersMax;
    public int CampPlayersMin;
    public int CanAutoShoot;
    public int DamgeShowType;
    public string DivideType;
    public string GameType;
    public float GodTime;
    public int IsDeuceWin;
    public int IsDropGunOpen;
    public float KickOutTime;
    public int MapIconVisibleRange;
    public int MaxRescueTimes;
    public int MaxRound;
    public int Mode_Class;
    public string Mode_Name;
    public int ModeSort;
    public string ModeSubIcon;
    public string[] Music;
    public float NoAttackKickOutTime;
    public string ParentGameRule;
    public string[] PreloadRes;
    public int RescueNeedTime;
    public int RescueWaitTime;
    public int ShowHp;
    public string Special_Item;
    public string[] Tags;
    public float Time_begin;
    public float Time_init;
    public int Time_play;
    public int UseWeaponDecelerate;
    public string WeaponType;
    public int WinParam;
    public int WinRound;
    public string WinType;

    /// <summary>
    /// Players of every camp together.
    /// </summary>
    public int AllPlayersMax()
    {
        return CampPlayersMax * Math.Max(1, AllCamp != null ? AllCamp.Length : 0);
    }

    /// <summary>
    /// True if any tag of the rule equals any of checkTags.
    /// </summary>
    public bool CheckGameTags(params string[] checkTags)
    {
        if (Tags == null || checkTags == null)
            return false;
        for (int i = 0; i < Tags.Length; i++)
        {
            if (Array.IndexOf(checkTags, Tags[i]) != -1)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Usable in the channel when Channels is empty or names it, and, when tags are given, when the
    /// rule has one of them.
    /// </summary>
    public bool IsCanUse(string[] tags, int channelId)
    {
        if (tags != null && tags.Length > 0 && !CheckGameTags(tags))
            return false;
        return Channels == null || Channels.Length == 0 || Array.IndexOf(Channels, channelId) != -1;
    }

    /// <summary>
    /// Shown in the mode lists when Display is set and the rule is usable in the channel.
    /// </summary>
    public bool IsShow(string[] tags, int channelId)
    {
        return Display != 0 && IsCanUse(tags, channelId);
    }
}
