using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>A row of PanelInviteFriendVk: the friend's name and an invite button, greyed once invited today.</summary>
public class ItemVkFriend : ItemRender
{
    VkFriendData m_data;
    Text m_txtName;
    GameObject m_goInvite;

    public override void Awake()
    {
        m_txtName = transform.Find("name").GetComponent<Text>();
        m_goInvite = transform.Find("invite").gameObject;
        UGUIClickHandler.Get(m_goInvite).onPointerClick += OnClkInvite;
    }

    protected override void OnSetData(object data)
    {
        m_data = data as VkFriendData;
        m_txtName.text = m_data.name;
        if (m_data.hasInvite)
            Util.SetGrayShader(m_goInvite.GetComponent<Button>());
        else
            Util.SetNormalShader(m_goInvite.GetComponent<Button>());
    }

    /// <summary>The SDK invites; its AndroidInviteFriend callback tells the server.</summary>
    protected void OnClkInvite(GameObject target, PointerEventData eventData)
    {
        if (m_data.hasInvite)
            return;
        SdkManager.CurrentSdk.inviteToVK(m_data.friendid);
        m_data.hasInvite = true;
        Util.SetGrayShader(m_goInvite.GetComponent<Button>());
    }
}
