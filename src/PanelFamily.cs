/*
 * Shows the local player and eight clan member slots, each driven by a FamilyMember. Init builds
 * the slots from list/member_0 to member_7 along with the shared drop-list options, and InitEvent
 * wires them. OnShow fills open slots from FamilyDataManager, leaves extra open slots empty and
 * locks the rest. A family update message redraws the whole panel, while an open-position reply
 * unlocks only the next slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class PanelFamily : BasePanel
{
    /// <summary>
    /// Equals the literal 8 used for the slot array and loops below.
    /// </summary>
    public const int MEMBER_COUNT = 8;
    private ItemDropInfo[] _familyDropOption;

    private FamilyMember[] _familyMembers;

    private Image _selfHeadIcon;

    private Text _selfName;

    public GameObject dropTarget;

    public PanelFamily()
    {
        SetPanelPrefabPath("UI/Family/PanelFamily");
        AddPreLoadRes("UI/Family/PanelFamily", EResType.UI);
        AddPreLoadRes("Atlas/Family", EResType.Atlas);
    }

    public ItemDropInfo[] FamilyDropOption
    {
        get
        {
            return _familyDropOption;
        }
    }

    public override void Init()
    {
        _selfName = m_tran.Find("list/self/Name/Label").GetComponent<Text>();
        _selfHeadIcon = m_tran.Find("list/self/Head").GetComponent<Image>();
        _familyMembers = new FamilyMember[8];
        dropTarget = m_tran.Find("dropTarget").gameObject;
        for (int i = 0; i < 8; i++)
        {
            _familyMembers[i] = new FamilyMember(m_tran.Find("list/member_" + i).gameObject, this);
        }
        // Subtypes must match the strings compared in FamilyMember.ItemClickHandler.
        _familyDropOption = new ItemDropInfo[]
        {
            new ItemDropInfo {type = "Family", subtype = "Удалить", label = "Удалить"},
            new ItemDropInfo {type = "Family", subtype = "Проверить", label = "Проверить"},
            new ItemDropInfo {type = "Family", subtype = "Следовать", label = "Следовать"},
            new ItemDropInfo {type = "Family", subtype = "Личн. чат", label = "Личн. чат"}
        };
    }

    public override void InitEvent()
    {
        for (int i = 0; i < 8; ++i)
        {
            _familyMembers[i].InitEvent();
        }
        UGUIClickHandler.Get(dropTarget).onPointerClick += OnDropClick;
        UGUIClickHandler.Get(m_tran.Find("BtnRule")).onPointerClick += delegate
        {
            UIManager.PopRulePanel("Family");
        };
    }

    public override void OnShow()
    {
        ExtendFuncHelper.TrySetActive(dropTarget, false);
        RoleData roleData = PlayerSystem.roleData;
        ExtendFuncHelper.SetSprite(_selfHeadIcon, ResourceManager.LoadRoleIconBig(roleData.icon, 0));
        _selfName.text = roleData.name;
        // Members go into slots in the dictionary's enumeration order, with no sorting.
        System.Collections.Generic.List<p_family_data> members = DataHelper.ToList(FamilyDataManager.Instance.FamilyDataDic.Values);
        int openSlotNum = FamilyDataManager.Instance.OpenSlotNum;
        int index = 0;
        int memberCount = members.Count;
        // With 6 open slots and 4 members, slots 0 to 3 get members and slots 4 and 5 are set
        // empty. Members beyond openSlotNum are not shown.
        for (; index < openSlotNum; ++index)
        {
            if (index >= memberCount)
            {
                _familyMembers[index].SetData(null);
            }
            else
            {
                _familyMembers[index].SetData(members[index]);
            }
        }
        // Slots from openSlotNum to 7 are locked.
        for (int lockIndex = openSlotNum; lockIndex < 8; ++lockIndex)
        {
            _familyMembers[lockIndex].Lock();
        }
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelSocity>(null);
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }

    private void OnDropClick(GameObject target, PointerEventData eventData)
    {
        UIManager.HideDropList();
        ExtendFuncHelper.TrySetActive(dropTarget, false);
    }

    private void Toc_family_update_family(toc_family_update_family msg)
    {
        // Skips the redraw while the panel is closed. The next OnShow reads fresh data anyway.
        if (IsOpen())
            OnShow();
    }

    private void Toc_player_view_player(toc_player_view_player data)
    {
        // Opens player info for a view reply only if this panel is open and the info popup is not
        // already showing.
        if (IsOpen() && !UIManager.IsOpen<PanelMainPlayerInfo>())
            UIManager.PopPanel<PanelMainPlayerInfo>(new object[] { data, UIManager.CurContentPanel }, true, this, LayerType.Chat, 0.75f);
    }

    private void Toc_family_open_family_pos(toc_family_open_family_pos msg)
    {
        FamilyMember[] members = _familyMembers;
        FamilyDataManager manager = FamilyDataManager.Instance;
        // Uses the old OpenSlotNum as the slot to unlock, then increments it. With 5 open, it
        // becomes 6 and member_5 unlocks.
        int index = manager.OpenSlotNum;
        manager.OpenSlotNum = index + 1;
        members[index].UnLock();
    }
}
