using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Whom the player can invite into his room: the list of toc_player_room_invitelist, the answer to
/// the room panels' invite button, popped over the room. The code has no request that invites a
/// listed player, so the list is shown only; close hides it, as does leaving the room.
/// </summary>
public class PanelInviteFriend : BasePanel
{
    DataGrid m_friendGrid;

    /// <summary>One player: name, level and whether he is free, in a room or fighting.</summary>
    public class ItemInviteFriend : ItemRender
    {
        Text m_name;
        Text m_level;
        Text m_state;
        static readonly string[] StateNames = { "Не в сети", "В сети", "В лобби", "В рейтинге", "В бою" };

        public override void Awake()
        {
            m_name = transform.Find("name").GetComponent<Text>();
            m_level = transform.Find("level").GetComponent<Text>();
            m_state = transform.Find("state").GetComponent<Text>();
        }

        protected override void OnSetData(object data)
        {
            p_friend_data friend = data as p_friend_data;
            m_name.text = PlayerSystem.GetRoleNameFull(friend.name, friend.id);
            m_level.text = string.Format("{0} ур", friend.level);
            m_state.text = StateNames[(int)FriendData.StateOf(friend)];
        }
    }

    public PanelInviteFriend()
    {
        SetPanelPrefabPath("UI/Room/PanelInviteFriend");
        AddPreLoadRes("UI/Room/PanelInviteFriend", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
    }

    public override void Init()
    {
        m_friendGrid = m_tran.Find("friendlist/content").gameObject.AddComponent<DataGrid>();
        m_friendGrid.SetItemRender(m_tran.Find("ItemFriend").gameObject, typeof(ItemInviteFriend));
        m_friendGrid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("btnClose")).onPointerClick += OnClickClose;
    }

    public override void OnShow()
    {
        m_friendGrid.Data = HasParams() ? m_params : new object[0];
    }

    void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    static void Toc_player_room_invitelist(toc_player_room_invitelist data)
    {
        UIManager.PopPanel<PanelInviteFriend>(data.list, true, UIManager.CurContentPanel);
    }
}
