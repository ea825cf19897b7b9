using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The new player guide: runs the chapters of ConfigGuide one step at a time and remembers, per
/// role, which chapters are done. The chapter in progress is kept in clientValue.guideChapterName
/// so that it resumes after a restart.
/// </summary>
internal static class GuideManager
{
    private const string DONE_PREFS = "guide_done_";

    /// <summary>The guide has taken the player into its practice battle.</summary>
    public static bool m_isEnterBattle;

    private static BaseGuide m_current;
    private static string m_chapter;
    private static List<ConfigGuideLine> m_steps = new List<ConfigGuideLine>();
    private static int m_stepIndex;

    public static void Init()
    {
        m_current = null;
        m_chapter = null;
        m_steps.Clear();
        m_isEnterBattle = false;
    }

    public static void Update()
    {
        if (m_current != null)
        {
            m_current.DoUpdate();
        }
    }

    public static bool IsGuiding()
    {
        return m_current != null;
    }

    /// <summary>Every chapter of the table is done for this role (true when there is no guide).</summary>
    public static bool IsGuideFinish()
    {
        return FirstUndoneChapter() == null;
    }

    /// <summary>Starts the chapter in progress, else the first one not done yet; nothing while a step runs.</summary>
    public static void TryContinueGuide()
    {
        if (IsGuiding() || PlayerSystem.roleData == null)
        {
            return;
        }
        string chapter = GlobalConfig.clientValue.guideChapterName;
        if (string.IsNullOrEmpty(chapter) || IsChapterDone(chapter))
        {
            chapter = FirstUndoneChapter();
        }
        if (chapter != null)
        {
            StartChapter(chapter);
        }
    }

    public static void StartChapter(string chapter)
    {
        StopStep();
        m_steps.Clear();
        foreach (ConfigGuideLine line in ConfigManager.GetConfig<ConfigGuide>().m_dataArr)
        {
            if (line.Chapter == chapter)
            {
                m_steps.Add(line);
            }
        }
        m_steps.Sort((a, b) => a.GuideId.CompareTo(b.GuideId));
        if (m_steps.Count == 0)
        {
            Logger.Error("GuideManager: no steps in chapter " + chapter);
            return;
        }
        m_chapter = chapter;
        GlobalConfig.clientValue.guideChapterName = chapter;
        GlobalConfig.SaveClientValue("guideChapterName");
        m_stepIndex = -1;
        LuaHook.CheckHook(HookType.Guide_Start, 0, chapter);
        NextStep();
    }

    /// <summary>Ends the running step; with finish, its chapter counts as done.</summary>
    public static void DestroyGuide(bool finish = false)
    {
        StopStep();
        if (finish && m_chapter != null)
        {
            SetChapterDone(m_chapter);
        }
        m_chapter = null;
        m_steps.Clear();
    }

    /// <summary>After the guide's battle: the battle flag and the resume point are cleared.</summary>
    public static void ResetTag()
    {
        m_isEnterBattle = false;
        GlobalConfig.clientValue.guideChapterName = "";
        GlobalConfig.SaveClientValue("guideChapterName");
    }

    public static void CompleteGuide(BaseGuide guide)
    {
        if (guide != m_current)
        {
            return;
        }
        NextStep();
    }

    private static void NextStep()
    {
        StopStep();
        m_stepIndex++;
        while (m_stepIndex < m_steps.Count)
        {
            ConfigGuideLine line = m_steps[m_stepIndex];
            if (line.Type == GuideType.End)
            {
                break;
            }
            BaseGuide guide = CreateStep(line.Type);
            if (guide != null)
            {
                m_current = guide;
                LuaHook.CheckHook(HookType.Guide_DoNext, line.GuideId, line);
                guide.Start(line);
                return;
            }
            Logger.Error("GuideManager: step type " + line.Type + " of guide " + line.GuideId + " is not supported, skipped");
            m_stepIndex++;
        }
        if (m_chapter != null)
        {
            SetChapterDone(m_chapter);
        }
        m_chapter = null;
        m_steps.Clear();
    }

    private static void StopStep()
    {
        BaseGuide guide = m_current;
        m_current = null;
        if (guide != null)
        {
            guide.Stop();
        }
    }

    private static BaseGuide CreateStep(GuideType type)
    {
        switch (type)
        {
            case GuideType.Image: return new GuideImage();
            case GuideType.UIEffect: return new GuideUIEffect();
            case GuideType.Tip: return new GuideTip();
            case GuideType.TipPanel: return new GuideTipPanel();
            case GuideType.Trigger: return new GuideTrigger();
            case GuideType.Kill: return new GuideKill();
            case GuideType.EnterBattle: return new GuideEnterBattle();
            case GuideType.ExitBattle: return new GuideExitBattle();
            case GuideType.Wait: return new GuideWait();
            case GuideType.GotoChapter: return new GuideGotoChapter();
        }
        return null;
    }

    private static string FirstUndoneChapter()
    {
        foreach (ConfigGuideLine line in ConfigManager.GetConfig<ConfigGuide>().m_dataArr)
        {
            if (!string.IsNullOrEmpty(line.Chapter) && !IsChapterDone(line.Chapter))
            {
                return line.Chapter;
            }
        }
        return null;
    }

    private static List<string> DoneChapters()
    {
        string text = PlayerPrefs.GetString(DONE_PREFS + PlayerSystem.roleId, "");
        return new List<string>(text.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
    }

    private static bool IsChapterDone(string chapter)
    {
        return DoneChapters().Contains(chapter);
    }

    private static void SetChapterDone(string chapter)
    {
        List<string> done = DoneChapters();
        if (!done.Contains(chapter))
        {
            done.Add(chapter);
            PlayerPrefs.SetString(DONE_PREFS + PlayerSystem.roleId, string.Join(",", done.ToArray()));
            PlayerPrefs.Save();
        }
        if (GlobalConfig.clientValue.guideChapterName == chapter)
        {
            GlobalConfig.clientValue.guideChapterName = "";
            GlobalConfig.SaveClientValue("guideChapterName");
        }
    }

    /// <summary>The server asks for the guide (a new role): it starts where the role left it.</summary>
    static void Toc_player_trigger_guide(toc_player_trigger_guide proto)
    {
        TryContinueGuide();
    }
}
