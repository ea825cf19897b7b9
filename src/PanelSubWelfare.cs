using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Welfare rewards: the states and tags the reward lines use, and the row render that
/// PanelOnlineReward lists its online-time rewards with. As the welfare hub's page it lists the
/// level rewards (Tag Level) with the state the server's welfare list gives them.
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
        Level = 2,
    }

    public class ItemWelfareInfo
    {
        public ConfigWelfareRewardLine m_config;
        public WelfareState m_state;
    }

    /// <summary>
    /// One reward: the online minutes (or the level) it needs and its state.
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
            UGUIClickHandler.Get(gameObject).onPointerClick += OnClickGet;
        }

        /// <summary>
        /// A due reward ("Взять") is asked for by its line's ID; a row not due or already taken sends nothing.
        /// </summary>
        void OnClickGet(GameObject target, PointerEventData eventData)
        {
            ItemWelfareInfo info = m_renderData as ItemWelfareInfo;
            if (info != null && info.m_config != null && info.m_state == WelfareState.Complete)
            {
                NetLayer.Send(new tos_player_get_welfare_reward() { id = info.m_config.ID });
            }
        }

        protected override void OnSetData(object data)
        {
            ItemWelfareInfo info = data as ItemWelfareInfo;
            if (info == null || info.m_config == null)
                return;
            m_txtCond.text = info.m_config.Tag == WelfareTag.Level ? "Ур." + info.m_config.CondParam : TimeUtil.FormatTime(info.m_config.CondParam, 0);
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

    DataGrid m_dataGrid;

    public override void Init()
    {
        m_dataGrid = m_tran.Find("frame/itemlist/content").gameObject.AddComponent<DataGrid>();
        m_dataGrid.SetItemRender(m_tran.Find("frame/itemlist/content/item").gameObject, typeof(ItemWelfareRender));
        m_dataGrid.autoSelectFirst = false;
        m_dataGrid.useClickEvent = false;
    }

    public override void OnShow()
    {
        NetLayer.Send(new tos_player_welfare_data());
    }

    /// <summary>
    /// The welfare list is indexed in step with the table's lines (line i + 1 for entry i).
    /// </summary>
    public void UpdateView(p_welfare_data_toc data)
    {
        List<ItemWelfareInfo> rewards = new List<ItemWelfareInfo>();
        ConfigWelfareReward config = ConfigManager.GetConfig<ConfigWelfareReward>();
        for (int i = 0; i < data.welfare_list.Length; i++)
        {
            ConfigWelfareRewardLine line = config.GetLine(i + 1);
            if (line != null && line.Tag == WelfareTag.Level)
            {
                rewards.Add(new ItemWelfareInfo() { m_config = line, m_state = (WelfareState)data.welfare_list[i] });
            }
        }
        m_dataGrid.Data = rewards.ToArray();
    }
}
