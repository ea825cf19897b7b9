using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The photos the player uploaded as his head icon (kept per role on this device); the last one is
/// his icon.
/// </summary>
public class PhotoDataManager : IResetData
{
    private const string PREFS_KEY = "photo_urls_";
    private const char SEPARATOR = '\n';

    private List<string> m_urls;
    private long m_roleId = -1;

    /// <summary>The player's icon url; "" when he has none.</summary>
    public static string IconUrl
    {
        get
        {
            List<string> urls = Singleton<PhotoDataManager>.Instance.Urls;
            return urls.Count > 0 ? urls[urls.Count - 1] : "";
        }
    }

    public List<string> Urls
    {
        get
        {
            if (m_urls == null || m_roleId != PlayerSystem.roleId)
            {
                m_roleId = PlayerSystem.roleId;
                string text = PlayerPrefs.GetString(PREFS_KEY + m_roleId, "");
                m_urls = new List<string>(text.Split(new char[] { SEPARATOR }, System.StringSplitOptions.RemoveEmptyEntries));
            }
            return m_urls;
        }
    }

    /// <summary>A newly uploaded photo, which becomes the icon.</summary>
    public void AddUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        List<string> urls = Urls;
        urls.Remove(url);
        urls.Add(url);
        PlayerPrefs.SetString(PREFS_KEY + m_roleId, string.Join(SEPARATOR.ToString(), urls.ToArray()));
        PlayerPrefs.Save();
    }

    public void ResetData()
    {
        m_urls = null;
        m_roleId = -1;
    }
}
