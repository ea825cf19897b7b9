using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Welfare rewards: the states and tags the reward lines use, and the row render that
/// PanelOnlineReward lists its online-time rewards with.
/// </summary>
public class PanelSubWelfare : BasePanel
{
    /// <summary>
    /// A reward's state, as the server's welfare list gives it.
    /// </summary>
    public enum WelfareState
    {
        Uncomplete = 0,
        Complete = 1,
        Reward = 2,
    }

    /// <summary>
    /// Which list a reward line belongs to (ConfigWelfareReward's Tag).
    /// </summary>
    public enum WelfareTag
    {
        None = 0,
        Online = 1,
    }

    public class ItemWelfareInfo
    {
        public ConfigWelfareRewardLine m_config;
        public WelfareState m_state;
    }

    /// <summary>
    /// One reward: the online minutes it needs and its state.
    /// </summary>
    public class ItemWelfareRender : ItemRender
    {
        Text m_txtCond;
        Text m_txtState;
        GameObject m_goDone;

        public override void Awake()
        {
            m_txtCond = transform.Find("cond").GetComponent<Text>();
            m_txtState = transform.Find("state").GetComponent<Text>();
            m_goDone = transform.Find("done").gameObject;
        }

        protected override void OnSetData(object data)
        {
            ItemWelfareInfo info = data as ItemWelfareInfo;
            if (info == null || info.m_config == null)
                return;
            m_txtCond.text = TimeUtil.FormatTime(info.m_config.CondParam, 0);
            m_goDone.TrySetActive(info.m_state == WelfareState.Reward);
            switch (info.m_state)
            {
                case WelfareState.Reward:
                    m_txtState.text = "Уже получено";
                    break;
                case WelfareState.Complete:
                    m_txtState.text = "Взять";
                    break;
                default:
                    m_txtState.text = "Не выполн.";
                    break;
            }
        }
    }

    public PanelSubWelfare()
    {
        SetPanelPrefabPath("UI/Activity/PanelSubWelfare");
        AddPreLoadRes("UI/Activity/PanelSubWelfare", EResType.UI);
    }
}
