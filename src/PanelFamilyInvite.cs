/*
 * Builds the clan invite list from the player's friends, skipping any friend FamilyDataManager
 * already counts as a clan member. The list is rebuilt from scratch on every show. Rows report an
 * invite through OnInvited, which drops that entry and refreshes the grid.
 */
using System.Collections.Generic;

/// <summary>
/// Friends who can be asked into the clan, one ItemFamilyInvite row each; a row that invites
/// someone tells the panel through OnInvited, which takes that friend off the list.
/// </summary>
public class PanelFamilyInvite : BasePanel
{
    /// <summary>
    /// Holds a copy of one friend's id, name, icon and level for a row. It does not override
    /// Equals, so entries are matched by reference.
    /// </summary>
    public class ListItemData
    {
        public long m_iPlayerId;
        public string m_playerName;
        public int m_icon;
        public int m_armyLvl;
    }

    DataGrid m_grid;
    List<ListItemData> m_list = new List<ListItemData>();

    public PanelFamilyInvite()
    {
        SetPanelPrefabPath("UI/Family/PanelFamilyInvite");
        AddPreLoadRes("UI/Family/PanelFamilyInvite", EResType.UI);
        AddPreLoadRes("Atlas/Family", EResType.Atlas);
    }

    public override void Init()
    {
        m_grid = m_tran.Find("list/content").gameObject.AddComponent<DataGrid>();
        // The row template is the item node already placed inside the content.
        m_grid.SetItemRender(m_tran.Find("list/content/item").gameObject, typeof(ItemFamilyInvite));
        m_grid.autoSelectFirst = false;
        m_grid.useClickEvent = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += (target, data) => HidePanel();
    }

    public override void OnShow()
    {
        // The list is cleared before refilling, so showing the panel again does not list any
        // friend twice.
        m_list.Clear();
        foreach (FriendData friend in PlayerFriendData.singleton.friendList)
        {
            if (FamilyDataManager.Instance.IsFamilyMember(friend.m_id))
                continue;
            m_list.Add(new ListItemData()
            {
                m_iPlayerId = friend.m_id,
                m_playerName = friend.m_name,
                m_icon = friend.m_icon,
                m_armyLvl = friend.m_level,
            });
        }
        m_grid.Data = m_list.ToArray();
    }

    public void OnInvited(ListItemData data)
    {
        // List.Remove compares references here. Only the very object a row was given removes
        // anything. An object from an earlier show, already replaced by the rebuild, matches
        // nothing, and the grid is then not redrawn.
        if (m_list.Remove(data))
            m_grid.Data = m_list.ToArray();
    }
}
