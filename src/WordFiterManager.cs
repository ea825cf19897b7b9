/*
 * Keeps two content filters: a plain list of blocked words loaded from the Text/WordFilter
 * resource, and regular expressions fetched from a URL in ConfigMisc and cached in PlayerPrefs.
 * Init loads both and prepares the rich-text tag patterns. Fiter strips tags and masks listed
 * words, while isFiterCheat tests text against the regex list. The regex data is downloaded again
 * when the cache is missing, was saved on another calendar day, or was saved under another
 * jason_regex_data value; otherwise the cached copy is parsed. A jason_regex_data value of 0 turns
 * the regex check off.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敏感词管理器
/// </summary>
static class WordFiterManager
{
    /// <summary>
    /// PlayerPrefs keys for the regex cache: when it was saved, the URL-escaped text itself, and
    /// the jason_regex_data value in force at that time.
    /// </summary>
    private const string JASON_LAST_LOAD_TIME = "jason_last_load_time";
    private const string JASON_REGEX_STRING = "jason_regex_string";
    private const string JASON_REGEX_CONFIG_SIGN = "jason_regex_config_sign";
    /// <summary>
    /// Blocked words, one per resource line; null until the load callback has run, and Fiter passes
    /// text through unchanged until then.
    /// </summary>
    private static string[] m_wordFiterArr;
    /// <summary>
    /// Pattern strings from the last parse; null until one has run, which makes isFiterCheat return
    /// false.
    /// </summary>
    private static string[] m_wordCheatFiterArr;
    private static Regex[] m_regHtmlSigns;
    private static string[] m_htmlSigns;

	public static void Init()
	{
		ResourceManager.LoadTextLine("Text/WordFilter", delegate(String[] strings) {
			m_wordFiterArr = strings;
		});
        InitCheatFiter();
        //<color=#FFFFDFFF> <size=23><color=#ffffffff>
        m_regHtmlSigns = new Regex[] { new Regex("<color=.*?>", RegexOptions.Compiled | RegexOptions.IgnoreCase),
                                        new Regex("<size=.*?>", RegexOptions.Compiled | RegexOptions.IgnoreCase)
                                        };
        // Closing and style tags removed by plain text search in Fiter.
        m_htmlSigns = new string[] { "</color>", "</size>" , "<i>", "</i>", "<b>", "</b>"};
	}

    private static void LoadJasonData()
    {
        ConfigMiscLine wordCheatConfig = ConfigManager.GetConfig<ConfigMisc>().GetLine("jason_regex_data_url");
        if (wordCheatConfig == null)
            return;
        // The query joins the config value, an 's' and the current timestamp, so value 3 with
        // timestamp 1000 gives url?v=3s1000 and each request URL differs.
        string loadURL = wordCheatConfig.ValueStr + "?v=";
        wordCheatConfig = ConfigManager.GetConfig<ConfigMisc>().GetLine("jason_regex_data");
        if (wordCheatConfig != null)
            loadURL += wordCheatConfig.ValueInt + "s";
        loadURL += TimeUtil.GetNowTimeStamp();
        ResourceManager.LoadWebData(loadURL, LoadWebDataBack);
    }

    private static void InitCheatFiter()
    {
        // Only an explicit 0 disables the feature; a missing config line still lets the cache
        // check and download run.
        ConfigMiscLine wordCheatConfig = ConfigManager.GetConfig<ConfigMisc>().GetLine("jason_regex_data");
        if (wordCheatConfig != null && wordCheatConfig.ValueInt == 0)
            return;
        if (PlayerPrefs.HasKey(JASON_LAST_LOAD_TIME))
        {
            int lastLoadTime = PlayerPrefs.GetInt(JASON_LAST_LOAD_TIME, -1);
            if (lastLoadTime == -1)
            {
                LoadJasonData();
                return;
            }
            DateTime beforDate = TimeUtil.GetTime(lastLoadTime);
            DateTime nowDate = TimeUtil.GetNowTime();
			// Comparing day, month and year makes the cache expire at the calendar-day boundary,
			// not after 24 hours.
			if (beforDate.Day != nowDate.Day || beforDate.Year != nowDate.Year || beforDate.Month != nowDate.Month)
			{
				LoadJasonData();
				return;
			}
            
            if (PlayerPrefs.HasKey(JASON_REGEX_CONFIG_SIGN))
            {
                // A changed config value invalidates the cached copy even when it was saved today.
                if (wordCheatConfig != null && wordCheatConfig.ValueInt != PlayerPrefs.GetInt(JASON_REGEX_CONFIG_SIGN, -1))
                {
                    LoadJasonData();
                    return;
                }
            }
            else 
            {
                LoadJasonData();
                return;
            }

            
            if (PlayerPrefs.HasKey(JASON_REGEX_STRING))
            {
                string base64String = PlayerPrefs.GetString(JASON_REGEX_STRING, "");
                if (base64String == "")
                {
                    LoadJasonData();
                    return;
                }
                // The cache stores URL-escaped text, written by LoadWebDataBack, so it is
                // unescaped before parsing.
                parseWebJasonRegexData(WWW.UnEscapeURL(base64String));
                return;
            }
            else 
				{
					LoadJasonData();
					return;
				}
        }
        else 
        {
            LoadJasonData();
            return;
        }
    }

    private static void LoadWebDataBack(string str)
    {
        // The timestamp, the escaped text and the current config value are saved before parsing,
        // so a later same-day InitCheatFiter under the same value reads the cache instead of
        // downloading.
        PlayerPrefs.SetInt(JASON_LAST_LOAD_TIME, TimeUtil.GetNowTimeStamp());
        PlayerPrefs.SetString(JASON_REGEX_STRING, WWW.EscapeURL(str));
        ConfigMiscLine wordCheatConfig = ConfigManager.GetConfig<ConfigMisc>().GetLine("jason_regex_data");
        if(wordCheatConfig != null)
            PlayerPrefs.SetInt(JASON_REGEX_CONFIG_SIGN, wordCheatConfig.ValueInt);
        PlayerPrefs.Save();
        parseWebJasonRegexData(str);
    }
    private static void parseWebJasonRegexData(string str)
    {
        if (string.IsNullOrEmpty(str))
            return;
        string lLinks;
        lLinks = str.Replace("\r\n", "");
        lLinks = lLinks.Replace("[{\"reg", "{\"reg");
        // Splitting on the {"reg":" prefix leaves each pattern followed by "}, or, for the last
        // one, "}], so [{"reg":"a"},{"reg":"b"}], yields a and b.
        string[] arr = lLinks.Split(new string[] { "{\"reg\":\"" }, StringSplitOptions.RemoveEmptyEntries);
        int arrLen = arr.Length;
        m_wordCheatFiterArr = new string[arrLen];
        for (int j = 0; j < arrLen; ++j)
        {            
            if (j == arrLen - 1)
                m_wordCheatFiterArr[j] = arr[j].Replace("\"}],", "");
            else
                m_wordCheatFiterArr[j] = arr[j].Replace("\"},", "");
            // Every \/u and then every remaining \/ is removed, and doubled backslashes collapse
            // to one.
            m_wordCheatFiterArr[j] = m_wordCheatFiterArr[j].Replace("\\/u", "");
            m_wordCheatFiterArr[j] = m_wordCheatFiterArr[j].Replace("\\/", "");
            m_wordCheatFiterArr[j] = m_wordCheatFiterArr[j].Replace("\\\\", "\\");
        }
    }


    /// <summary>
    /// False for empty text, a missing or 0 config value, or no parsed patterns; otherwise true on
    /// the first pattern that matches anywhere. A new Regex is built for each pattern on every
    /// call, and an invalid pattern throws from its constructor.
    /// </summary>
    public static bool isFiterCheat(string content)
    {
        bool ret = false;
        if (string.IsNullOrEmpty(content))
            return ret;
        ConfigMiscLine wordCheatConfig = ConfigManager.GetConfig<ConfigMisc>().GetLine("jason_regex_data");
        if(wordCheatConfig == null)
            return ret;
        if (wordCheatConfig.ValueInt == 0)
            return ret;
        if (m_wordCheatFiterArr == null)
            return ret;

        Regex regex;
        foreach (string reg in m_wordCheatFiterArr)
        {
            regex = new Regex(reg);
            if (regex.IsMatch(content))
            {
                ret = true;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// Tags are removed before masking, so a word interrupted by a removed tag is still found. Each
    /// fixed tag goes only at its first case-insensitive occurrence, the color and size patterns
    /// remove every opening tag, and a bare &lt;color&gt; is removed case-sensitively.
    /// </summary>
    public static string Fiter(string content)
	{
		if (m_wordFiterArr == null)
			return content;
		for (int i = 0; i < m_htmlSigns.Length; ++i)
		{
			int tempResult = content.IndexOf(m_htmlSigns[i], StringComparison.OrdinalIgnoreCase);
			if (tempResult != -1)
				content = content.Remove(tempResult, m_htmlSigns[i].Length);
		}
        for (int i = 0; i < m_regHtmlSigns.Length; ++i)
        {
            content = m_regHtmlSigns[i].Replace(content, "");
        }
        if (content.IndexOf("<color>") != -1)
        {
            content = content.Replace("<color>", "");
        }
		// Each match of a listed word is replaced by a single '*' whatever its length.
		for (int i = 0; i < m_wordFiterArr.Length; ++i)
		{
			int result = content.IndexOf(m_wordFiterArr[i], StringComparison.OrdinalIgnoreCase);
			while (result != -1)
			{
				content = content.Remove(result, m_wordFiterArr[i].Length);
				content = content.Insert(result, "*");
				// The search resumes one past the inserted '*', so word "ab" turns "xabab" into
				// "x**"; the zero-length check keeps an empty entry from looping forever.
				result = m_wordFiterArr[i].Length == 0 ? -1 : content.IndexOf(m_wordFiterArr[i], result + 1, StringComparison.OrdinalIgnoreCase);
			}
		}
		return content;
	}

	/// <summary>
	/// Clears only the word list, so Fiter afterwards returns text unchanged; the regex list and
	/// tag patterns stay.
	/// </summary>
	public static void Destroy()
	{
		m_wordFiterArr = null;
	}
}
