/*
 * Shows one of three lists from PlayerFriendData.singleton, chosen by m_tab: friendList, fansList
 * (applications) or blackList. It rebuilds the FriendInfo rows on a tab click and on the
 * friend_data_update and add_friend events. Rows store themselves through SetSelectedItem and call
 * DoOption with a FriendDropST action. DoOption opens a private chat, follows the player, views
 * them, adds or accepts a friend, blacklists, deletes, unblocks or ignores an application. A
 * player view reply pops PanelMainPlayerInfo while this panel is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The friend list with its tabs (friends, applications, blacklist), one ItemFriend row each. A
/// row selects itself and asks DoOption to carry out the action picked from its menu.
/// </summary>
public class PanelFriend : BasePanel
{
    /// <summary>
    /// The anchor the rows' action menus drop from; shown while a menu is open.
    /// </summary>
    public GameObject dropTarget;

    /// <summary>
    /// Remembers the shown tab, so the event-driven UpdateView redraws that same tab.
    /// </summary>
    FriendTagsType m_tab = FriendTagsType.Friend;
    /// <summary>
    /// The last row passed to SetSelectedItem. DoOption uses it when it is called without a row.
    /// </summary>
    FriendInfo m_selected;
    DataGrid m_grid;

    public PanelFriend()
    {
        SetPanelPrefabPath("UI/Friend/PanelFriend");
        AddPreLoadRes("UI/Friend/PanelFriend", EResType.UI);
        AddPreLoadRes("Atlas/Friend", EResType.Atlas);
    }

    public override void Init()
    {
        dropTarget = m_tran.Find("dropTarget").gameObject;
        dropTarget.TrySetActive(false);
        m_grid = m_tran.Find("list/content").gameObject.AddComponent<DataGrid>();
        m_grid.SetItemRender(m_tran.Find("list/content/item").gameObject, typeof(ItemFriend));
        m_grid.autoSelectFirst = false;
        m_grid.useClickEvent = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("tabs/friend")).onPointerClick += (target, data) => ShowTab(FriendTagsType.Friend);
        UGUIClickHandler.Get(m_tran.Find("tabs/apply")).onPointerClick += (target, data) => ShowTab(FriendTagsType.Apply);
        UGUIClickHandler.Get(m_tran.Find("tabs/black")).onPointerClick += (target, data) => ShowTab(FriendTagsType.BlackList);
        UGUIClickHandler.Get(dropTarget).onPointerClick += OnClickDropTarget;
        AddEventListener("friend_data_update", UpdateView);
        AddEventListener("add_friend", UpdateView);
    }

    public override void OnShow()
    {
        // Each show goes back to the friends tab.
        ShowTab(FriendTagsType.Friend);
    }

    public override void OnHide()
    {
        UIManager.HideDropList();
        dropTarget.TrySetActive(false);
    }

    void ShowTab(FriendTagsType tab)
    {
        m_tab = tab;
        UpdateView();
    }

    void UpdateView()
    {
        PlayerFriendData data = PlayerFriendData.singleton;
        // A missing singleton gives an empty source. The loop then never runs, so
        // data.CheckIsMasterOrStudent below is never called on null.
        List<FriendData> source = data == null ? new List<FriendData>()
            : m_tab == FriendTagsType.Apply ? data.fansList
            : m_tab == FriendTagsType.BlackList ? data.blackList
            : data.friendList;
        List<FriendInfo> infos = new List<FriendInfo>();
        foreach (FriendData friend in source)
        {
            infos.Add(new FriendInfo()
            {
                m_data = friend,
                tags = m_tab,
                IsMaster = data.CheckIsMasterOrStudent(friend.m_id),
            });
        }
        m_grid.Data = infos.ToArray();
    }

    public void SetSelectedItem(FriendInfo info)
    {
        m_selected = info;
    }

    /// <summary>
    /// subType is one of FriendDropST's actions.
    /// </summary>
    public void DoOption(string subType, FriendInfo info)
    {
        // A null info falls back to the selected row. If there is still no row, or the row has no
        // m_data, nothing is done.
        if (info == null)
            info = m_selected;
        if (info == null || info.m_data == null)
            return;
        long id = info.m_data.m_id;
        switch (subType)
        {
            case FriendDropST.Chat:
                PlayerRecord rcd = new PlayerRecord()
                {
                    m_iPlayerId = id,
                    m_strName = info.m_data.m_name,
                    m_iHead = info.m_data.m_icon,
                    m_iSex = info.m_data.m_sex,
                    m_iLevel = info.m_data.m_level,
                    m_bOnline = info.m_data.m_state != FRIEND_STATE.OFFLINE,
                    m_isFriend = PlayerFriendData.singleton.isFriend(id),
                };
                UIManager.PopChatPanel<PanelChatSmall>(new object[] { new ChatMsgTips() { m_rcd = rcd, m_eChannel = CHAT_CHANNEL.CC_PRIVATE } }, false, this);
                break;
            case FriendDropST.Follow:
                RoomModel.FollowFriend(id);
                break;
            case FriendDropST.LookUp:
                PlayerFriendData.ViewPlayer(id);
                break;
            // Accepting an applicant sends the same add-friend request as adding a player by hand.
            case FriendDropST.Add:
            case FriendDropST.Agree:
                PlayerFriendData.AddFriend(id);
                break;
            case FriendDropST.Defriend:
                PlayerFriendData.AddBlack(id);
                break;
            case FriendDropST.Del:
                PlayerSystem.SendMsg("del_friend", id);
                break;
            case FriendDropST.Remove:
                PlayerSystem.SendMsg("del_black", id);
                break;
            case FriendDropST.Ignore:
                // Ignore sends no message; it only removes the application from the local fansList
                // and redraws.
                PlayerFriendData.singleton.fansList.Remove(info.m_data);
                UpdateView();
                break;
        }
    }

    void Toc_player_view_player(toc_player_view_player data)
    {
        // Opens nothing if this panel is closed or a player info window is already open, so a
        // reply that arrives late or twice opens no second window.
        if (IsOpen() && !UIManager.IsOpen<PanelMainPlayerInfo>())
            UIManager.PopPanel<PanelMainPlayerInfo>(new object[] { data, UIManager.CurContentPanel }, true, this, LayerType.Chat, 0.75f);
    }

    void OnClickDropTarget(GameObject target, PointerEventData eventData)
    {
        // A click on the anchor closes the open drop list and hides the anchor again.
        UIManager.HideDropList();
        dropTarget.TrySetActive(false);
    }
}
