/*
 * Drives one clan slot widget. It finds its child UI elements by path and shows one of three
 * states from a p_family_data record and a lock flag: locked, empty or occupied. Clicks become
 * popups or server requests. PanelFamily creates one per slot, calls InitEvent once, then feeds it
 * through SetData, Lock or UnLock, each of which redraws through UpdateView. A locked slot offers
 * to buy a position, an empty one opens the invite panel, and an occupied one opens a drop list
 * whose choice ItemClickHandler sends to chat, delete, follow or view handlers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class FamilyMember
{
    private readonly GameObject _addIcon;

    private readonly PanelFamily _parentPanel;

    private readonly GameObject _relativeGo;

    private readonly GameObject _nameGo;

    private readonly Image _headIcon;

    private readonly GameObject _go;

    private readonly Text _nameTxt;

    private readonly Text _relativeTxt;

    /// <summary>
    /// Null while the slot is empty or locked. The member action handlers read it without a null
    /// check, so they depend on the drop list and upgrade button being offered only in the occupied
    /// state.
    /// </summary>
    private p_family_data _data;

    private GameObject _intimate;

    private Text _intimateValue;

    /// <summary>
    /// Set by Lock and cleared by UnLock. For a slot without data it decides between the lock icon
    /// and the add icon, and whether a click offers to buy the slot.
    /// </summary>
    private bool _lock;

    private Transform _lockTran;

    private GameObject _upgradeIntimateBtn;

    /// <summary>
    /// Every child is found by a fixed path, so the prefab needs Name/Label, Head, Relative/Text,
    /// add, Intimate/Text, Intimate/upgradeBtn and lock; most missing paths throw here.
    /// </summary>
    public FamilyMember(GameObject go, BasePanel parentPanel)
    {
        _go = go;
        // The cast throws if the owner is any BasePanel other than PanelFamily.
        _parentPanel = (PanelFamily)parentPanel;
        var tran = _go.transform;
        _nameGo = tran.Find("Name").gameObject;
        _nameTxt = tran.Find("Name/Label").GetComponent<Text>();
        _headIcon = tran.Find("Head").GetComponent<Image>();
        _relativeGo = tran.Find("Relative").gameObject;
        _relativeTxt = tran.Find("Relative/Text").GetComponent<Text>();
        _addIcon = tran.Find("add").gameObject;
        _intimate = tran.Find("Intimate").gameObject;
        _intimateValue = tran.Find("Intimate/Text").GetComponent<Text>();
        _lockTran = tran.Find("lock");
        _upgradeIntimateBtn = tran.Find("Intimate/upgradeBtn").gameObject;
        _lock = false;
    }

    public void SetData(p_family_data data)
    {
        _data = data;
        UpdateView();
    }

    /// <summary>
    /// Redraws from _data and _lock alone, so repeated calls give the same result.
    /// </summary>
    private void UpdateView()
    {
        // Empty or locked slot: all member info is hidden and exactly one of the add and lock
        // icons is shown, chosen by _lock.
        if (_data == null)
        {
            ExtendFuncHelper.TrySetActive(_nameGo, false);
            ExtendFuncHelper.TrySetActive(_relativeGo, false);
            ExtendFuncHelper.TrySetActive(_addIcon, !_lock);
            ExtendFuncHelper.TrySetActive(_lockTran.gameObject, _lock);
            ExtendFuncHelper.TrySetActive(_headIcon.gameObject, false);
            ExtendFuncHelper.TrySetActive(_intimate, false);
            return;
        }
        ExtendFuncHelper.TrySetActive(_lockTran.gameObject, false);
        ExtendFuncHelper.TrySetActive(_addIcon, false);
        _nameTxt.text = _data.data.name;
        ExtendFuncHelper.TrySetActive(_nameGo, true);
        _relativeTxt.text = FamilyDataManager.Instance.GetRelativeName(_data);
        ExtendFuncHelper.TrySetActive(_relativeGo, true);
        ExtendFuncHelper.SetSprite(_headIcon, ResourceManager.LoadRoleIconBig(_data.data.icon, 0));
        ExtendFuncHelper.TrySetActive(_intimate, true);
        // Shown as current/maximum, e.g. "40/100" for a value of 40 if MaxRelativeValue were 100.
        _intimateValue.text = _data.value + "/" + FamilyDataManager.MaxRelativeValue;
        ExtendFuncHelper.TrySetActive(_headIcon.gameObject, true);
        // The button shows only below the maximum, which keeps it in line with the early return in
        // OnClickUpgradeIntimate.
        ExtendFuncHelper.TrySetActive(_upgradeIntimateBtn, _data.value < FamilyDataManager.MaxRelativeValue);
    }

    /// <summary>
    /// Handlers are added with +=, so each extra call adds another handler per click.
    /// </summary>
    public void InitEvent()
    {
        UGUIClickHandler.Get(_go).onPointerClick += OnClickMember;
        UGUIClickHandler.Get(_upgradeIntimateBtn).onPointerClick += OnClickUpgradeIntimate;
    }

    private void OnClickMember(GameObject target, PointerEventData eventData)
    {
        if (_lock)
        {
            // The config value is a ';'-separated list of "itemId#count" entries, one per
            // purchasable position in order.
            var costConfig = ConfigMisc.GetValue("open_family_pos_cost");
            var costs = costConfig.Split(';');
            // The cost entry index is OpenSlotNum minus 4. With 5 slots open, entry 1 is used and
            // the request asks for pos 2.
            int currentOpenPosIndex = FamilyDataManager.Instance.OpenSlotNum - 4;
            var cost = costs[currentOpenPosIndex].Split('#');
            string itemName = ItemDataManager.GetItem(int.Parse(cost[0])).DispName;
            int itemCount = int.Parse(cost[1]);
            // The request is sent only if the player confirms. The slot is unlocked later by
            // PanelFamily when the open-position reply arrives.
            UIManager.ShowTipPanel("Потратить?" + itemName + "<COLOR=FFAE00>" + itemCount + "</COLOR>Активировать пост клана?", delegate
            {
                NetLayer.Send(new tos_family_open_family_pos
                {
                    pos = currentOpenPosIndex + 1
                });
            });
        }
        else if (_data == null)
        {
            UIManager.PopPanel<PanelFamilyInvite>(null, true, _parentPanel, LayerType.POP, 0.75f);
        }
        else
        {
            // dropTarget acts as a click catcher behind the list. ItemClickHandler or
            // PanelFamily.OnDropClick hides it again.
            ExtendFuncHelper.TrySetActive(_parentPanel.dropTarget, true);
            var direction = UIManager.Direction.Down;
            // Slots anchored below y = -100 open the list upward and the rest downward, so a slot
            // at y -150 gets Up.
            if (ExtendFuncHelper.GetRectTransform(target).anchoredPosition.y < -100f)
            {
                direction = UIManager.Direction.Up;
            }
            UIManager.ShowDropList(_parentPanel.FamilyDropOption, ItemClickHandler, _parentPanel.transform, target.transform, Vector2.zero, direction, 132f, 45f, UIManager.DropListPattern.Pop);
        }
    }

    private void OnClickUpgradeIntimate(GameObject target, PointerEventData eventData)
    {
        if (_lock)
        {
            return;
        }
        if (_data.value >= FamilyDataManager.MaxRelativeValue) return;
        // The price comes from config as one item id and count, and is shown by display name in
        // the confirmation.
        ItemInfo cost = ConfigMisc.GetItemInfo("family_upgrade_cost");
        string itemName = ItemDataManager.GetItem(cost.ID).DispName;
        UIManager.ShowTipPanel(string.Format("Потратить {0}{1}, чтобы повысить ур доверия до 100?", itemName, cost.cnt), delegate
        {
            NetLayer.Send(new tos_family_add_family_relation
            {
                id = _data.data.id
            });
        });
    }

    /// <summary>
    /// Subtypes are compared with the labels PanelFamily puts in FamilyDropOption, which match
    /// FamilyOption. An unknown subtype only hides dropTarget.
    /// </summary>
    private void ItemClickHandler(ItemDropInfo info)
    {
        ExtendFuncHelper.TrySetActive(_parentPanel.dropTarget, false);
        string subtype = info.subtype;
        if (subtype == "Личн. чат")
        {
            OnClickChat(null, null);
        }
        else if (subtype == "Удалить")
        {
            OnClickDelete(null, null);
        }
        else if (subtype == "Следовать")
        {
            OnClickFollow(null, null);
        }
        else if (subtype == "Проверить")
        {
            OnClickLookOver(null, null);
        }
    }

    /// <summary>
    /// Clears the data after setting the flag, so UpdateView shows the lock icon.
    /// </summary>
    public void Lock()
    {
        _lock = true;
        SetData(null);
    }

    /// <summary>
    /// Returns early on an unlocked slot, so an occupied slot keeps its member. A locked slot
    /// becomes empty and invitable.
    /// </summary>
    public void UnLock()
    {
        if (!_lock)
        {
            return;
        }
        _lock = false;
        SetData(null);
    }

    private void OnClickChat(GameObject target, PointerEventData eventData)
    {
        p_friend_data friend = _data.data;
        bool isFriend = PlayerFriendData.singleton.isFriend(friend.id);
        // Builds the private chat target from the member's friend data, with m_bOnline set to true
        // unconditionally.
        PlayerRecord record = new PlayerRecord
        {
            m_iPlayerId = friend.id,
            m_strName = friend.name,
            m_iSex = friend.sex,
            m_iLevel = friend.level,
            m_bOnline = true,
            m_isFriend = isFriend,
            m_iHead = friend.icon
        };
        ChatMsgTips val = new ChatMsgTips
        {
            m_rcd = record,
            m_eChannel = CHAT_CHANNEL.CC_PRIVATE
        };
        UIManager.PopChatPanel<PanelChatSmall>(new object[]
        {
            val
        }, false, _parentPanel);
    }

    private void OnClickDelete(GameObject target, PointerEventData eventData)
    {
        // SureDelete runs only when the player presses OK.
        UIManager.ShowTipPanel("Удалить ли <Color='#996600'> " + _data.data.name + " </Color> из Клана?", SureDelete, null, false, true, "ОК", "Отмена", 0f, 0);
    }

    private void SureDelete()
    {
        FamilyDataManager.Instance.ReqDelFamily(_data.data.id);
    }

    private void OnClickFollow(GameObject target, PointerEventData eventData)
    {
        RoomModel.FollowFriend(_data.data.id, false);
    }

    private void OnClickLookOver(GameObject target, PointerEventData eventData)
    {
        PlayerFriendData.ViewPlayer(_data.data.id);
    }
}
