/*
 * Draws the legion war screen from two protos held in static fields, so a reply that arrives while
 * the panel is closed is still kept. The static handlers store the latest legionwar data and
 * my-info and redraw only if the panel is open. OnShow clears the territory text and the list,
 * then redraws from whatever is stored. The buttons send requests, and each instance handler
 * writes its answer into the territory text or the shared list grid, so the last answer received
 * fills the list. A click on a map row is mapped back to its territory by its row index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The legion war: the three war legions with their records, the map of territories and who holds
/// them (toc_legionwar_data), the player's own side (toc_legionwar_my_info), a territory's legions
/// on a click, the fight button, the season reward, and the tabs of fighter and corps ranks,
/// officers, eminentors and battle log. The hall's legion button and RoomModel (leaving a legion war
/// room) ask for the data and open it; the data is kept here as it comes, since the hall opens the
/// map on its arrival.
/// </summary>
public class PanelLegionMap : BasePanel
{
    /// <summary>Names of the war legions, indexed by LegionNameIdEnum minus 1.</summary>
    private static readonly string[] LEGION_NAMES = { "Кровавый рассвет", "Единая воля", "Свет небосвода" };

    /// <summary>
    /// Both fields stay null until their first proto arrives; UpdateView, OnSelectTerritory,
    /// ShowLogs and the officers tab all read them.
    /// </summary>
    private static toc_legionwar_data m_data;
    private static toc_legionwar_my_info m_myInfo;

    private Text m_txtSeason;
    private Text m_txtMyInfo;
    private Text m_txtTerritory;
    private DataGrid m_legionDataGrid;
    private DataGrid m_mapDataGrid;
    private DataGrid m_listDataGrid;

    public PanelLegionMap()
    {
        SetPanelPrefabPath("UI/Legion/PanelLegionMap");
        AddPreLoadRes("UI/Legion/PanelLegionMap", EResType.UI);
        AddPreLoadRes("UI/Legion/ItemLegionWarLine", EResType.UI);
    }

    /// <summary>
    /// Ids 1 to 3 map to indexes 0 to 2, so id 2 gives LEGION_NAMES[1]. Zero, negative ids and ids
    /// above the array length show a dash instead.
    /// </summary>
    private static string GetLegionName(int legionId)
    {
        return legionId >= 1 && legionId <= LEGION_NAMES.Length ? LEGION_NAMES[legionId - 1] : "—";
    }

    public override void Init()
    {
        m_txtSeason = m_tran.Find("season").GetComponent<Text>();
        m_txtMyInfo = m_tran.Find("my_info").GetComponent<Text>();
        m_txtTerritory = m_tran.Find("territory_info/text").GetComponent<Text>();
        m_legionDataGrid = AddGrid("legions/content");
        m_mapDataGrid = AddGrid("map/content");
        m_listDataGrid = AddGrid("list/ScrollDataGrid/content");
    }

    /// <summary>
    /// All three grids use the same ItemLegionWarLine render, and their Data is always an array of
    /// plain strings.
    /// </summary>
    private DataGrid AddGrid(string path)
    {
        DataGrid grid = m_tran.Find(path).gameObject.AddComponent<DataGrid>();
        grid.SetItemRender(ResourceManager.LoadUIRef("UI/Legion/ItemLegionWarLine"), typeof(ItemLegionWarLine));
        grid.autoSelectFirst = false;
        return grid;
    }

    public override void InitEvent()
    {
        // Only the map grid reacts to a selection; the legion and list grids are display only.
        m_mapDataGrid.onItemSelected = OnSelectTerritory;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += (target, eventData) => HidePanel();
        UGUIClickHandler.Get(m_tran.Find("fight").gameObject).onPointerClick += (target, eventData) => NetLayer.Send(new tos_legionwar_start_match());
        UGUIClickHandler.Get(m_tran.Find("reward").gameObject).onPointerClick += (target, eventData) => NetLayer.Send(new tos_legionwar_get_reward());
        UGUIClickHandler.Get(m_tran.Find("tabs/fighter_ranks").gameObject).onPointerClick += (target, eventData) => NetLayer.Send(new tos_legionwar_fighter_ranks { page = 1 });
        UGUIClickHandler.Get(m_tran.Find("tabs/corps_ranks").gameObject).onPointerClick += (target, eventData) => NetLayer.Send(new tos_legionwar_corps_ranks { page = 1 });
        // If my-info has not arrived yet, the officers request carries legion id 0.
        UGUIClickHandler.Get(m_tran.Find("tabs/officers").gameObject).onPointerClick += (target, eventData) => NetLayer.Send(new tos_legionwar_legion_officers { legion_id = m_myInfo != null ? m_myInfo.legion_id : 0 });
        UGUIClickHandler.Get(m_tran.Find("tabs/eminentors").gameObject).onPointerClick += (target, eventData) => NetLayer.Send(new tos_legionwar_eminentors());
        UGUIClickHandler.Get(m_tran.Find("tabs/logs").gameObject).onPointerClick += (target, eventData) => ShowLogs();
    }

    public override void OnShow()
    {
        // Clearing these on every show keeps a territory answer or a rank list from the last visit
        // off the screen.
        m_txtTerritory.text = "";
        m_listDataGrid.Data = new object[0];
        UpdateView();
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }

    private void UpdateView()
    {
        // My-info is written before the null check on the war data, so it shows even before that
        // data arrives.
        m_txtMyInfo.text = m_myInfo == null ? "" : string.Format("{0}  Вклад: {1}", GetLegionName(m_myInfo.legion_id), m_myInfo.contribution);
        // Without war data, the season text and the legion and map grids keep their earlier
        // contents.
        if (m_data == null)
        {
            return;
        }
        m_txtSeason.text = "Сезон " + m_data.cur_season;
        List<string> legions = new List<string>();
        foreach (p_legionwar_legion_info legion in m_data.legion_list)
        {
            legions.Add(string.Format("{0}: боёв {1}, побед {2}, захвачено {3}, в бою {4}", GetLegionName(legion.id), legion.battle, legion.win, legion.capture, legion.cur_fighter));
        }
        m_legionDataGrid.Data = legions.ToArray();
        List<string> territories = new List<string>();
        foreach (p_legionwar_territory territory in m_data.territory_list)
        {
            territories.Add(string.Format("Территория {0}: {1}", territory.id, GetLegionName(territory.owner)));
        }
        // One row is built per territory in territory_list order, which is what lets
        // OnSelectTerritory turn a row back into a territory.
        m_mapDataGrid.Data = territories.ToArray();
    }

    private void OnSelectTerritory(object renderData)
    {
        // Array.IndexOf compares the row strings and returns the first match. The bounds check
        // rejects -1 (row not found) and any index past the stored list.
        int index = System.Array.IndexOf(m_mapDataGrid.Data, renderData);
        if (m_data != null && index >= 0 && index < m_data.territory_list.Length)
        {
            NetLayer.Send(new tos_legionwar_territory_info { id = m_data.territory_list[index].id });
        }
    }

    private void ShowLogs()
    {
        List<string> lines = new List<string>();
        // With no war data, the logs tab shows an empty list.
        foreach (p_legionwar_log log in m_data != null ? m_data.battle_logs : new p_legionwar_log[0])
        {
            // The time is converted by TimeUtil.GetTime and formatted as month-day hour:minute,
            // for example "3-7 14:05".
            lines.Add(TimeUtil.GetTime(log.time).ToString("M-d HH:mm") + " " + log.name1 + " — " + log.name2);
        }
        m_listDataGrid.Data = lines.ToArray();
    }

    /// <summary>
    /// This handler is static, so it runs even when no panel is open; it refreshes the view only
    /// when the panel is open.
    /// </summary>
    private static void Toc_legionwar_data(toc_legionwar_data proto)
    {
        m_data = proto;
        if (UIManager.IsOpen<PanelLegionMap>())
        {
            UIManager.GetPanel<PanelLegionMap>().UpdateView();
        }
    }

    private static void Toc_legionwar_my_info(toc_legionwar_my_info proto)
    {
        m_myInfo = proto;
        if (UIManager.IsOpen<PanelLegionMap>())
        {
            UIManager.GetPanel<PanelLegionMap>().UpdateView();
        }
    }

    /// <summary>
    /// Builds multi-line text: a header with the territory's owner, then one line for each legion's
    /// occupation, battles and wins there.
    /// </summary>
    private void Toc_legionwar_territory_info(toc_legionwar_territory_info proto)
    {
        string text = string.Format("Территория {0}, владелец: {1}", proto.id, GetLegionName(proto.owner));
        foreach (p_legionwar_territory_legion legion in proto.legions)
        {
            text += string.Format("\n{0}: захват {1}, боёв {2}, побед {3}", GetLegionName(legion.legion), legion.occupy, legion.battle, legion.win);
        }
        m_txtTerritory.text = text;
    }

    private void Toc_legionwar_start_match(toc_legionwar_start_match proto)
    {
        // Only shows a three-second tip; the panel does not track the match search.
        TipsManager.Instance.showTips("Поиск боя...", default(Vector4), default(Vector2), 3);
    }

    private void Toc_legionwar_get_reward(toc_legionwar_get_reward proto)
    {
        // An empty reward list shows nothing.
        if (proto.item_list.Length > 0)
        {
            PanelRewardItemTipsWithEffect.DoShow(proto.item_list, false);
        }
    }

    private void Toc_legionwar_fighter_ranks(toc_legionwar_fighter_ranks proto)
    {
        List<string> lines = new List<string>();
        for (int i = 0; i < proto.list.Length; i++)
        {
            p_legionwar_fighter fighter = proto.list[i];
            // The rank is the page's start plus the row index plus one, so the first row of a page
            // with start 20 reads 21.
            lines.Add(string.Format("{0}. {1} ({2}, {3}) — {4}", proto.start + i + 1, fighter.name, fighter.corps_name, GetLegionName(fighter.legion_id), fighter.contribution));
        }
        m_listDataGrid.Data = lines.ToArray();
    }

    private void Toc_legionwar_corps_ranks(toc_legionwar_corps_ranks proto)
    {
        List<string> lines = new List<string>();
        for (int i = 0; i < proto.list.Length; i++)
        {
            p_legionwar_corps corps = proto.list[i];
            lines.Add(string.Format("{0}. {1} ({2}, {3}) — {4}", proto.start + i + 1, corps.name, corps.leader, GetLegionName(corps.legion_id), corps.contribution));
        }
        m_listDataGrid.Data = lines.ToArray();
    }

    private void Toc_legionwar_legion_officers(toc_legionwar_legion_officers proto)
    {
        List<string> lines = new List<string>();
        foreach (p_legionwar_officer officer in proto.officers)
        {
            lines.Add(string.Format("{0} — {1}", officer.name, officer.contribution));
        }
        m_listDataGrid.Data = lines.ToArray();
    }

    private void Toc_legionwar_eminentors(toc_legionwar_eminentors proto)
    {
        List<string> lines = new List<string>();
        foreach (p_legionwar_eminentor eminentor in proto.eminentors)
        {
            lines.Add(string.Format("{0} ({1}) — {2}", eminentor.name, eminentor.corps_name, eminentor.lead_times));
        }
        m_listDataGrid.Data = lines.ToArray();
    }
}
