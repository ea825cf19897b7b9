/*
 * Keeps a table of named users, each with named rights that have a level, and answers whether a
 * user holds all the given rights. Init clears the table and grants RIGHT_MOTION_DOU_WA to the
 * super and legend hero-card users. USER_SYSTEM passes every check without having an entry.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RightManager
{
    public const string USER_HERO_CARD_SUPER = "user_hero_card_super";
    public const string USER_HERO_CARD_LEGEND = "user_hero_card_legend";
    public const string USER_SYSTEM = "user_system";

    public const string RIGHT_MOTION_DOU_WA = "right_motion_dou_wa";

    private static Dictionary<string, User> m_userDic = new Dictionary<string, User>();
    private class User
    {
        public string Name;
        public Dictionary<string, Right> RightDic = new Dictionary<string, Right>();

    }

    private class Right
    {
        public string Name;
        public int Level;
        /// <summary>
        /// A right counts only at level 1 or above; Add always gives level 1.
        /// </summary>
        public bool Enable
        { get { return Level > 0; } }
    }

    public static void Init()
    {
        m_userDic.Clear();
        Add(USER_HERO_CARD_SUPER, RIGHT_MOTION_DOU_WA);
        Add(USER_HERO_CARD_LEGEND, RIGHT_MOTION_DOU_WA);
    }

    /// <summary>
    /// Null or unknown users fail. A known user passes only when every listed right exists and is
    /// enabled, so an empty list passes.
    /// </summary>
    public static bool Has(string userName, params string[] rights)
    {
        if (userName == USER_SYSTEM)
        {
            return true;
        }
        if (userName == null || !m_userDic.ContainsKey(userName))
        {
            return false;
        }
        User user = m_userDic[userName];
        Dictionary<string, Right> dic = user.RightDic;
        for (int i = 0; i < rights.Length; i++)
        {
            if (!dic.ContainsKey(rights[i]) || !dic[rights[i]].Enable)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Creates the user on first use and adds only the rights it lacks, so repeated calls leave
    /// existing levels alone.
    /// </summary>
    private static void Add(string userName, params string[] rights)
    {
        User user;
        if (!m_userDic.ContainsKey(userName))
        {
            user = new User();
            user.Name = userName;
            m_userDic.Add(user.Name, user);
        }
        else
        {
            user = m_userDic[userName];
        }
        for (int i = 0; i < rights.Length; i++)
        {
            string right = rights[i];
            if (!user.RightDic.ContainsKey(right))
            {
                Right r = new Right();
                r.Level = 1;
                r.Name = right;
                user.RightDic.Add(r.Name, r);
            }
        }
    }
}
