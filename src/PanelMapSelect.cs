using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The maps of the room's mode to choose from (PanelRoomBase hands the list, the mode's name and
/// the current map); a pick tells the room through "ui_select_map", which asks the server for the
/// new rule, and closes.
/// </summary>
public class PanelMapSelect : BasePanel
{
    DataGrid m_mapGrid;
    Text m_title;

    /// <summary>One map: its name, and a mark on the room's current map.</summary>
    public class ItemMapSelect : ItemRender
    {
        Text m_name;
        GameObject m_current;
        public static string s_curMapId;

        public override void Awake()
        {
            m_name = transform.Find("name").GetComponent<Text>();
            m_current = transform.Find("current").gameObject;
        }

        protected override void OnSetData(object data)
        {
            ConfigMapListLine line = data as ConfigMapListLine;
            m_name.text = line.MapName;
            m_current.TrySetActive(line.MapId == s_curMapId);
        }
    }

    public PanelMapSelect()
    {
        SetPanelPrefabPath("UI/Room/PanelMapSelect");
        AddPreLoadRes("UI/Room/PanelMapSelect", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
    }

    public override void Init()
    {
        m_title = m_tran.Find("title").GetComponent<Text>();
        m_mapGrid = m_tran.Find("maplist/content").gameObject.AddComponent<DataGrid>();
        m_mapGrid.SetItemRender(m_tran.Find("ItemMap").gameObject, typeof(ItemMapSelect));
        m_mapGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        m_mapGrid.onItemSelected += OnSelectMap;
        UGUIClickHandler.Get(m_tran.Find("btnClose")).onPointerClick += OnClickClose;
    }

    public override void OnShow()
    {
        if (!HasParams())
            return;
        List<ConfigMapListLine> maps = m_params[0] as List<ConfigMapListLine>;
        m_title.text = m_params[1] as string;
        ItemMapSelect.s_curMapId = m_params[2].ToString();
        m_mapGrid.Data = maps.ToArray();
    }

    void OnSelectMap(object renderData)
    {
        ConfigMapListLine line = renderData as ConfigMapListLine;
        HidePanel();
        GameDispatcher.Dispatch<int>("ui_select_map", int.Parse(line.MapId));
    }

    void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
