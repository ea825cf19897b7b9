using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Quick start choice; PanelHallBattle opens it. The modes of ConfigQuickStartList, each under
/// its ConfigQuickStartType; a pick asks the server for a quick match of that rule (the other
/// rules of its type may stand in), and RoomModel opens the room the server puts the player in.
/// </summary>
public class PanelQuickStart : BasePanel
{
    DataGrid m_modeGrid;

    /// <summary>One mode: the rule's name and the name of its type.</summary>
    public class ItemQuickStartMode : ItemRender
    {
        Text m_name;
        Text m_type;

        public override void Awake()
        {
            m_name = transform.Find("name").GetComponent<Text>();
            m_type = transform.Find("type").GetComponent<Text>();
        }

        protected override void OnSetData(object data)
        {
            ConfigQuickStartListLine line = data as ConfigQuickStartListLine;
            ConfigGameRuleLine rule = ConfigManager.GetConfig<ConfigGameRule>().GetLine(line.Rule);
            m_name.text = rule != null ? rule.Mode_Name : line.Rule;
            ConfigQuickStartTypeLine type = ConfigManager.GetConfig<ConfigQuickStartType>().GetLine(line.Type);
            m_type.text = type != null ? type.Name : "";
        }
    }

    public PanelQuickStart()
    {
        SetPanelPrefabPath("UI/Hall/PanelQuickStart");
        AddPreLoadRes("UI/Hall/PanelQuickStart", EResType.UI);
    }

    public override void Init()
    {
        m_modeGrid = m_tran.Find("modelist/content").gameObject.AddComponent<DataGrid>();
        m_modeGrid.SetItemRender(m_tran.Find("ItemMode").gameObject, typeof(ItemQuickStartMode));
        m_modeGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        m_modeGrid.onItemSelected += OnSelectMode;
        UGUIClickHandler.Get(m_tran.Find("btnClose")).onPointerClick += OnClickClose;
    }

    public override void OnShow()
    {
        m_modeGrid.Data = ConfigManager.GetConfig<ConfigQuickStartList>().m_dataArr;
    }

    void OnSelectMode(object renderData)
    {
        ConfigQuickStartListLine line = renderData as ConfigQuickStartListLine;
        List<string> rules = new List<string>();
        foreach (ConfigQuickStartListLine other in ConfigManager.GetConfig<ConfigQuickStartList>().m_dataArr)
        {
            if (other.Type == line.Type)
                rules.Add(other.Rule);
        }
        NetLayer.Send(new tos_joinroom_quick_join
        {
            channel = RoomModel.FindChannelByType(ChannelTypeEnum.pvp),
            rule = line.Rule,
            rulelist = rules.ToArray(),
            source = line.Type
        });
        HidePanel();
    }

    void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
