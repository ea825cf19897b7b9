using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A drop-down list of choices (UIManager.ShowDropList), shown inside the panel that asks for it.
/// It covers that panel with a mask that closes it; picking an item closes it and hands the item
/// to the callback.
/// </summary>
public class PanelDropList : BasePanel
{
    private readonly string m_itemPath;
    private RectTransform m_list;
    private DataGrid m_grid;
    private Action<ItemDropInfo> m_callback;

    public PanelDropList() : this("UI/Common/DropList/DropList", "UI/Common/DropList/ItemDropListRender")
    {
    }

    protected PanelDropList(string prefabPath, string itemPath)
    {
        m_itemPath = itemPath;
        SetPanelPrefabPath(prefabPath);
        AddPreLoadRes(prefabPath, EResType.UI);
        AddPreLoadRes(itemPath, EResType.UI);
    }

    public override void Init()
    {
        m_list = (RectTransform)m_tran.Find("list");
        m_grid = m_tran.Find("list/content").gameObject.AddComponent<DataGrid>();
        m_grid.SetItemRender(ResourceManager.LoadUIRef(m_itemPath), typeof(ItemDropListRender));
        m_grid.autoSelectFirst = false;
    }

    public override void InitEvent()
    {
        m_grid.onItemSelected += OnItemSelected;
        UGUIClickHandler.Get(m_tran.Find("mask")).onPointerClick += OnClickMask;
    }

    /// <summary>
    /// The list hangs from target's lower edge (Down) or stands on its upper edge (Up), moved by
    /// offset, width wide and height per item.
    /// </summary>
    public void SetContent(ItemDropInfo[] data, Action<ItemDropInfo> callback, Transform target, Vector2 offset, UIManager.Direction direction, float width, float height)
    {
        m_callback = callback;
        m_grid.Data = data ?? new ItemDropInfo[0];
        int count = m_grid.ItemRenders.Count;
        for (int i = 0; i < count; i++)
        {
            RectTransform item = m_grid.ItemRenders[i].transform as RectTransform;
            if (item == null)
                continue;
            item.anchorMin = new Vector2(0f, 1f);
            item.anchorMax = new Vector2(0f, 1f);
            item.pivot = new Vector2(0f, 1f);
            item.sizeDelta = new Vector2(width, height);
            item.anchoredPosition = new Vector2(0f, -i * height);
        }
        bool down = direction == UIManager.Direction.Down;
        m_list.pivot = new Vector2(0.5f, down ? 1f : 0f);
        m_list.sizeDelta = new Vector2(width, height * count);
        Vector3 local = Vector3.zero;
        if (target != null)
        {
            local = m_tran.InverseTransformPoint(target.position);
            RectTransform targetRect = target as RectTransform;
            if (targetRect != null)
                local.y += (down ? -0.5f : 0.5f) * targetRect.rect.height;
        }
        m_list.localPosition = new Vector3(local.x + offset.x, local.y + offset.y, 0f);
    }

    /// <summary>
    /// The list covers whatever it was shown in.
    /// </summary>
    public override void OnShow()
    {
        RectTransform rect = m_tran as RectTransform;
        if (rect == null)
            return;
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.sizeDelta = Vector2.zero;
        rect.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Back on the POP layer, so the list outlives the panel it was shown in.
    /// </summary>
    public override void OnHide()
    {
        m_callback = null;
        m_tran.SetParent(UIManager.GetLayer(LayerType.POP), false);
    }

    public override void OnBack()
    {
        HidePanel();
    }

    public override void OnDestroy()
    {
        m_callback = null;
    }

    private void OnItemSelected(object data)
    {
        Action<ItemDropInfo> callback = m_callback;
        HidePanel();
        if (callback != null)
            callback(data as ItemDropInfo);
    }

    private void OnClickMask(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
