using UnityEngine;

/// <summary>
/// One running guide step. GuideManager starts it with its config line and stops it; the step
/// calls CompleteGuide when its goal is reached. A step with a Time completes after that many
/// seconds, and a MouseDown step on the first press.
/// </summary>
internal abstract class BaseGuide
{
    protected ConfigGuideLine m_config;

    private float m_startTime;

    public ConfigGuideLine Config
    {
        get { return m_config; }
    }

    public void Start(ConfigGuideLine config)
    {
        m_config = config;
        m_startTime = UnityEngine.Time.time;
        DoGuide();
    }

    public void Stop()
    {
        if (m_config == null)
        {
            return;
        }
        EndGuide();
        m_config = null;
    }

    public void DoUpdate()
    {
        if (m_config == null)
        {
            return;
        }
        Update();
        if (m_config == null)
        {
            return;
        }
        if (m_config.Time > 0 && UnityEngine.Time.time - m_startTime >= m_config.Time)
        {
            CompleteGuide();
        }
        else if ((m_config.CompleteType == GuideCompleteType.MouseDown || m_config.CompleteType == GuideCompleteType.MaskMouseDown) && Input.GetMouseButtonDown(0))
        {
            CompleteGuide();
        }
    }

    protected abstract void DoGuide();

    protected abstract void EndGuide();

    protected abstract void Update();

    /// <summary>Ignored once the step has ended, so late timers do nothing.</summary>
    protected void CompleteGuide()
    {
        if (m_config != null)
        {
            GuideManager.CompleteGuide(this);
        }
    }

    protected void StartChapterName(string chapter)
    {
        GuideManager.StartChapter(chapter);
    }

    /// <summary>The active object at the step's Target path, or null while it is not there.</summary>
    protected Transform GetTarget()
    {
        if (m_config == null || string.IsNullOrEmpty(m_config.Target))
        {
            return null;
        }
        GameObject go = GameObject.Find(m_config.Target);
        return go != null && go.activeInHierarchy ? go.transform : null;
    }
}
