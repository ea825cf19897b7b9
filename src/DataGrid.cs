using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A list on a content node: one clone of the item template per datum, each driven by an
/// ItemRender of the given type through SetData. One item is selected at a time (its Toggle shows
/// it), until ShowSelectedMultiData makes the toggles an independent multi-selection.
/// </summary>
public class DataGrid : MonoBehaviour
{
    public delegate void OnDataGridItemSelect(object renderData);

    public OnDataGridItemSelect onItemSelected;

    /// <summary>
    /// A new Data selects its first datum.
    /// </summary>
    public bool autoSelectFirst = true;

    /// <summary>
    /// Items are clicked to be selected; off, an item is selected by turning its Toggle on.
    /// </summary>
    public bool useClickEvent = true;

    /// <summary>
    /// The grid places the items itself, one cell after another along the scroll direction,
    /// instead of leaving that to a layout group on the content.
    /// </summary>
    public bool useLoopItems;

    private GameObject m_template;
    private Type m_renderType;
    private Action<ItemRender> m_onRenderCreated;
    private Action<ItemRender> m_onRenderRecycled;
    private object[] m_data = new object[0];
    private readonly List<ItemRender> m_renders = new List<ItemRender>();
    private readonly List<ItemRender> m_pool = new List<ItemRender>();
    private int m_selectedIndex = -1;
    private bool m_multiSelect;
    private bool m_settingToggles;
    private string m_clickSound;
    private ToggleGroup m_group;

    public List<ItemRender> ItemRenders
    {
        get { return m_renders; }
    }

    /// <summary>
    /// New data: the items are rebuilt and the selection cleared (then the first is selected when
    /// autoSelectFirst).
    /// </summary>
    public object[] Data
    {
        get { return m_data; }
        set
        {
            m_data = value ?? new object[0];
            m_selectedIndex = -1;
            Refresh();
            if (autoSelectFirst && m_data.Length > 0)
                Select(0);
        }
    }

    /// <summary>
    /// Changed data for the same list: the items are refreshed and the selected index kept.
    /// </summary>
    public object[] UpdateData
    {
        set
        {
            m_data = value ?? new object[0];
            if (m_selectedIndex >= m_data.Length)
                m_selectedIndex = m_data.Length - 1;
            Refresh();
            ApplySelection();
        }
    }

    /// <summary>
    /// The selected item's object.
    /// </summary>
    public GameObject TargetGo
    {
        get { return m_selectedIndex >= 0 && m_selectedIndex < m_renders.Count ? m_renders[m_selectedIndex].gameObject : null; }
    }

    public float horizonPos
    {
        get { ScrollRect scroll = FindScrollRect(); return scroll != null ? scroll.horizontalNormalizedPosition : 0f; }
        set { ScrollRect scroll = FindScrollRect(); if (scroll != null) scroll.horizontalNormalizedPosition = value; }
    }

    public float verticalPos
    {
        get { ScrollRect scroll = FindScrollRect(); return scroll != null ? scroll.verticalNormalizedPosition : 0f; }
        set { ScrollRect scroll = FindScrollRect(); if (scroll != null) scroll.verticalNormalizedPosition = value; }
    }

    private void Awake()
    {
        m_group = gameObject.GetComponent<ToggleGroup>();
        if (m_group == null)
            m_group = gameObject.AddComponent<ToggleGroup>();
        m_group.allowSwitchOff = true;
    }

    /// <summary>
    /// template is cloned for each datum (a template inside the scene is hidden); renderType is
    /// the ItemRender added to each clone.
    /// </summary>
    public void SetItemRender(UnityEngine.Object template, Type renderType)
    {
        foreach (ItemRender render in m_renders)
            Destroy(render.gameObject);
        foreach (ItemRender render in m_pool)
            Destroy(render.gameObject);
        m_renders.Clear();
        m_pool.Clear();
        m_template = template as GameObject;
        m_renderType = renderType;
        if (m_template != null && m_template.transform.parent != null)
            m_template.SetActive(false);
    }

    /// <summary>
    /// loop sets useLoopItems; onRenderCreated runs for each new item, onRenderRecycled for each
    /// item put aside when the data shrinks.
    /// </summary>
    public void SetItemRender(UnityEngine.Object template, Type renderType, bool loop, Action<ItemRender> onRenderCreated, Action<ItemRender> onRenderRecycled)
    {
        SetItemRender(template, renderType);
        useLoopItems = loop;
        m_onRenderCreated = onRenderCreated;
        m_onRenderRecycled = onRenderRecycled;
    }

    public void SetItemClickSound(string sound)
    {
        m_clickSound = sound;
    }

    /// <summary>
    /// Selects the datum at index and tells onItemSelected, unless silent. An index out of range
    /// clears the selection.
    /// </summary>
    public void Select(int index, bool silent = false)
    {
        if (index < 0 || index >= m_data.Length)
        {
            m_selectedIndex = -1;
            ApplySelection();
            return;
        }
        m_selectedIndex = index;
        if (m_multiSelect)
        {
            Toggle toggle = index < m_renders.Count ? GetToggle(m_renders[index]) : null;
            m_settingToggles = true;
            if (toggle != null)
                toggle.isOn = true;
            m_settingToggles = false;
        }
        else
            ApplySelection();
        if (!silent && onItemSelected != null)
            onItemSelected(m_data[index]);
    }

    public void Select(object data, bool silent = false)
    {
        Select(Array.IndexOf(m_data, data), silent);
    }

    public T SelectedData<T>()
    {
        if (m_selectedIndex < 0 || m_selectedIndex >= m_data.Length || !(m_data[m_selectedIndex] is T))
            return default(T);
        return (T)m_data[m_selectedIndex];
    }

    /// <summary>
    /// Turns every item's toggle on or off at once; from then on the toggles are independent and
    /// keep their state when the data is set again.
    /// </summary>
    public void ShowSelectedMultiData(bool selected)
    {
        m_multiSelect = true;
        m_settingToggles = true;
        foreach (ItemRender render in m_renders)
        {
            Toggle toggle = GetToggle(render);
            if (toggle == null)
                continue;
            toggle.group = null;
            toggle.isOn = selected && toggle.interactable;
        }
        m_settingToggles = false;
    }

    /// <summary>
    /// The data of the items whose toggle is on, in list order.
    /// </summary>
    public List<T> SelectedMultiData<T>()
    {
        List<T> list = new List<T>();
        for (int i = 0; i < m_renders.Count && i < m_data.Length; i++)
        {
            Toggle toggle = GetToggle(m_renders[i]);
            if (toggle != null && toggle.isOn && m_data[i] is T)
                list.Add((T)m_data[i]);
        }
        return list;
    }

    /// <summary>
    /// Sets every item's data again, for data changed in place.
    /// </summary>
    public void UpdateView()
    {
        for (int i = 0; i < m_renders.Count && i < m_data.Length; i++)
            m_renders[i].SetData(m_data[i]);
        ApplySelection();
    }

    /// <summary>
    /// Scrolls so the item at index is at the start of the view (or in its middle when center).
    /// </summary>
    public void ResetScrollPosition(int index = 0, bool center = false)
    {
        ScrollTo(index, center);
    }

    public void ShowItemOnTop(int index)
    {
        ScrollTo(index, false);
    }

    public void ShowItemOnTop(object data)
    {
        int index = Array.IndexOf(m_data, data);
        if (index >= 0)
            ScrollTo(index, false);
    }

    private void Refresh()
    {
        if (m_template == null || m_renderType == null)
        {
            Debug.LogError(name + ": DataGrid has no item render");
            return;
        }
        while (m_renders.Count > m_data.Length)
        {
            ItemRender render = m_renders[m_renders.Count - 1];
            m_renders.RemoveAt(m_renders.Count - 1);
            render.gameObject.SetActive(false);
            m_pool.Add(render);
            if (m_onRenderRecycled != null)
                m_onRenderRecycled(render);
        }
        while (m_renders.Count < m_data.Length)
        {
            ItemRender render;
            if (m_pool.Count > 0)
            {
                render = m_pool[m_pool.Count - 1];
                m_pool.RemoveAt(m_pool.Count - 1);
                render.gameObject.SetActive(true);
            }
            else
            {
                render = CreateRender();
                if (render == null)
                    return;
            }
            m_renders.Add(render);
        }
        for (int i = 0; i < m_renders.Count; i++)
        {
            ItemRender render = m_renders[i];
            render.gameObject.name = m_template.name + "_" + i;
            render.transform.SetSiblingIndex(i);
            render.SetData(m_data[i]);
        }
        if (useLoopItems || gameObject.GetComponents<LayoutGroup>().Length == 0)
            LayoutItems();
    }

    private ItemRender CreateRender()
    {
        // Activated before it goes under the content, so the render's Awake has run before its
        // data is set even while the panel is hidden.
        GameObject go = (GameObject)Instantiate(m_template);
        go.SetActive(true);
        ItemRender render = null;
        foreach (Component c in go.GetComponents(m_renderType))
            render = c as ItemRender;
        if (render == null)
            render = go.AddComponent(m_renderType) as ItemRender;
        if (render == null)
        {
            Debug.LogError(name + ": " + m_renderType + " is not an ItemRender");
            Destroy(go);
            return null;
        }
        go.transform.SetParent(transform, false);
        render.m_owner = this;
        if (useClickEvent)
            UGUIClickHandler.Get(go).onPointerClick += OnItemClick;
        Toggle toggle = GetToggle(render);
        if (toggle != null)
        {
            ItemRender owner = render;
            toggle.group = m_multiSelect ? null : m_group;
            toggle.onValueChanged.AddListener(delegate (bool isOn) { OnItemToggle(owner, isOn); });
        }
        if (m_onRenderCreated != null)
            m_onRenderCreated(render);
        return render;
    }

    private void OnItemClick(GameObject target, PointerEventData eventData)
    {
        int index = IndexOf(target);
        if (index < 0)
            return;
        if (!string.IsNullOrEmpty(m_clickSound))
            AudioManager.PlayUISound(m_clickSound);
        Select(index);
    }

    private void OnItemToggle(ItemRender render, bool isOn)
    {
        if (m_settingToggles || useClickEvent || !isOn)
            return;
        int index = m_renders.IndexOf(render);
        if (index < 0 || index >= m_data.Length)
            return;
        m_selectedIndex = index;
        if (onItemSelected != null)
            onItemSelected(m_data[index]);
    }

    private int IndexOf(GameObject go)
    {
        for (int i = 0; i < m_renders.Count; i++)
        {
            if (m_renders[i].gameObject == go)
                return i;
        }
        return -1;
    }

    private void ApplySelection()
    {
        if (m_multiSelect)
            return;
        m_settingToggles = true;
        for (int i = 0; i < m_renders.Count; i++)
        {
            Toggle toggle = GetToggle(m_renders[i]);
            if (toggle == null)
                continue;
            toggle.group = m_group;
            toggle.isOn = i == m_selectedIndex;
        }
        m_settingToggles = false;
    }

    private static Toggle GetToggle(ItemRender render)
    {
        Toggle[] toggles = render.gameObject.GetComponents<Toggle>();
        return toggles.Length > 0 ? toggles[0] : null;
    }

    private ScrollRect FindScrollRect()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            ScrollRect[] scrolls = t.gameObject.GetComponents<ScrollRect>();
            if (scrolls.Length > 0)
                return scrolls[0];
        }
        return null;
    }

    private bool IsHorizontal()
    {
        ScrollRect scroll = FindScrollRect();
        return scroll != null && scroll.horizontal && !scroll.vertical;
    }

    private Vector2 CellSize()
    {
        RectTransform rect = m_template.transform as RectTransform;
        return rect != null ? rect.rect.size : Vector2.zero;
    }

    /// <summary>
    /// One cell after another from the content's top left, down (or right for a horizontal
    /// scroll); the content is sized to hold them.
    /// </summary>
    private void LayoutItems()
    {
        Vector2 cell = CellSize();
        bool horizontal = IsHorizontal();
        for (int i = 0; i < m_renders.Count; i++)
        {
            RectTransform rect = m_renders[i].transform as RectTransform;
            if (rect == null)
                continue;
            rect.anchorMin = new Vector2(0f, 1f);
            rect.anchorMax = new Vector2(0f, 1f);
            rect.pivot = new Vector2(0f, 1f);
            rect.anchoredPosition = horizontal ? new Vector2(i * cell.x, 0f) : new Vector2(0f, -i * cell.y);
        }
        RectTransform content = transform as RectTransform;
        if (content != null)
        {
            Vector2 size = content.sizeDelta;
            if (horizontal)
                size.x = m_renders.Count * cell.x;
            else
                size.y = m_renders.Count * cell.y;
            content.sizeDelta = size;
        }
    }

    private void ScrollTo(int index, bool center)
    {
        ScrollRect scroll = FindScrollRect();
        if (scroll == null || m_data.Length == 0)
            return;
        index = Mathf.Clamp(index, 0, m_data.Length - 1);
        bool horizontal = IsHorizontal();
        Vector2 cell = CellSize();
        float cellLength = horizontal ? cell.x : cell.y;
        Rect view = scroll.viewRect.rect;
        float viewLength = horizontal ? view.width : view.height;
        float contentLength = m_data.Length * cellLength;
        float offset = index * cellLength;
        if (center)
            offset -= (viewLength - cellLength) * 0.5f;
        float range = contentLength - viewLength;
        float pos = range > 0f ? Mathf.Clamp01(offset / range) : 0f;
        if (horizontal)
            scroll.horizontalNormalizedPosition = pos;
        else
            scroll.verticalNormalizedPosition = 1f - pos;
    }
}
