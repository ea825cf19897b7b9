using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel of the game's UI. The constructor names the prefab and the resources to preload and
/// touches no engine object. The first show loads the prefab and runs Init and InitEvent once;
/// every show then sets m_params and runs OnShow. UIManager runs Update each frame while the panel
/// is open. HidePanel runs OnHide; DestroyPanel runs OnDestroy and drops the panel's listeners.
/// </summary>
public abstract class BasePanel
{
    public GameObject m_go;
    public Transform m_tran;
    public object[] m_params;

    /// <summary>
    /// Applied to the prefab's own Canvas when it has one; battle panels turn it off.
    /// </summary>
    public bool m_pixelPrefect = true;

    /// <summary>
    /// The layer UIManager shows the panel on, and the panel whose hiding hides this one too.
    /// </summary>
    public LayerType m_layer = LayerType.Content;
    public BasePanel m_parentPanel;

    private string m_prefabPath;
    private readonly List<ResourceItem> m_preloadRes = new List<ResourceItem>();
    private readonly List<KeyValuePair<string, Delegate>> m_listeners = new List<KeyValuePair<string, Delegate>>();
    private bool m_inited;
    private bool m_isOpen;
    private bool m_enableMouseEvent = true;
    private GameObject m_goMask;

    /// <summary>
    /// Kept when UIManager.DestroyAllPanel clears the panels on a scene change.
    /// </summary>
    public bool DontDestroyOnLoad { get; set; }

    public Transform transform
    {
        get { return m_tran; }
    }

    /// <summary>
    /// Off: pointer events pass through the panel to what lies below it.
    /// </summary>
    public bool EnableMouseEvent
    {
        get { return m_enableMouseEvent; }
        set
        {
            m_enableMouseEvent = value;
            ApplyMouseEvent();
        }
    }

    /// <summary>
    /// The seven steps a panel fills in; a panel that leaves one out has nothing to do there.
    /// </summary>
    public virtual void Init() { }
    public virtual void InitEvent() { }
    public virtual void OnShow() { }
    public virtual void OnHide() { }
    public virtual void OnBack() { }
    public virtual void OnDestroy() { }
    public virtual void Update() { }

    protected void SetPanelPrefabPath(string path)
    {
        m_prefabPath = path;
    }

    protected void AddPreLoadRes(string path, EResType type)
    {
        m_preloadRes.Add(new ResourceItem(path, type));
    }

    /// <summary>
    /// persistence above 0 (or true): the resource stays cached when its kind is cleared.
    /// </summary>
    protected void AddPreLoadRes(string path, EResType type, int persistence)
    {
        m_preloadRes.Add(new ResourceItem(path, type, persistence));
    }

    protected void AddPreLoadRes(string path, EResType type, bool persistence)
    {
        AddPreLoadRes(path, type, persistence ? 1 : 0);
    }

    public List<ResourceItem> GetPreloadRes()
    {
        return new List<ResourceItem>(m_preloadRes);
    }

    public bool IsInited()
    {
        return m_inited;
    }

    public bool IsOpen()
    {
        return m_isOpen && m_go != null;
    }

    public bool HasParams()
    {
        return m_params != null && m_params.Length > 0;
    }

    /// <summary>
    /// Shows the panel again where it was, with the params it had.
    /// </summary>
    public void ShowPanel()
    {
        ShowPanel(m_tran != null ? m_tran.parent : null, m_goMask != null && m_goMask.activeSelf, m_params, MaskAlpha());
    }

    /// <summary>
    /// Shows the panel under parent (its layer when null). isUpHandle puts a dark mask of the given
    /// alpha behind it that takes the pointer events meant for what lies below.
    /// </summary>
    public void ShowPanel(Transform parent, bool isUpHandle, object[] args, float alpha)
    {
        if (parent == null)
            parent = UIManager.GetLayer(m_layer);
        m_params = args;
        if (m_go == null)
        {
            m_isOpen = false;
            if (!Load(parent))
                return;
        }
        if (m_tran.parent != parent)
            m_tran.SetParent(parent, false);
        SetMask(isUpHandle, alpha);
        m_tran.SetAsLastSibling();
        m_go.SetActive(true);
        bool wasOpen = m_isOpen;
        m_isOpen = true;
        if (!wasOpen)
            UIManager.OnPanelShown(this);
        OnShow();
    }

    public void HidePanel()
    {
        if (!IsOpen())
            return;
        m_isOpen = false;
        UIManager.OnPanelHidden(this);
        OnHide();
        if (m_go != null)
            m_go.SetActive(false);
        if (m_goMask != null)
            m_goMask.SetActive(false);
    }

    /// <summary>
    /// Destroying is not closing: OnHide does not run (a room panel cleared by a fight's scene
    /// change keeps the seat, which RoomModel.ShowBattleEndPanel relies on).
    /// </summary>
    public void DestroyPanel()
    {
        if (m_isOpen)
        {
            m_isOpen = false;
            UIManager.OnPanelHidden(this);
        }
        if (m_inited)
            OnDestroy();
        NetLayer.RemoveHandler(this);
        foreach (var pair in m_listeners)
            GameDispatcher.RemoveListener(pair.Key, pair.Value);
        m_listeners.Clear();
        if (m_goMask != null)
            UnityEngine.Object.Destroy(m_goMask);
        if (m_go != null)
            UnityEngine.Object.Destroy(m_go);
        m_goMask = null;
        m_go = null;
        m_tran = null;
        m_inited = false;
        UIManager.OnPanelDestroyed(this);
    }

    public void AddChild(Transform child, bool worldPositionStays = false)
    {
        if (child != null && m_tran != null)
            child.SetParent(m_tran, worldPositionStays);
    }

    protected void AddEventListener(string eventType, EventCallback handler)
    {
        GameDispatcher.AddEventListener(eventType, handler);
        m_listeners.Add(new KeyValuePair<string, Delegate>(eventType, handler));
    }

    protected void AddEventListener<T>(string eventType, EventCallback<T> handler)
    {
        GameDispatcher.AddEventListener(eventType, handler);
        m_listeners.Add(new KeyValuePair<string, Delegate>(eventType, handler));
    }

    protected void AddEventListener<T1, T2>(string eventType, EventCallback<T1, T2> handler)
    {
        GameDispatcher.AddEventListener(eventType, handler);
        m_listeners.Add(new KeyValuePair<string, Delegate>(eventType, handler));
    }

    protected void AddEventListener<T1, T2, T3>(string eventType, EventCallback<T1, T2, T3> handler)
    {
        GameDispatcher.AddEventListener(eventType, handler);
        m_listeners.Add(new KeyValuePair<string, Delegate>(eventType, handler));
    }

    protected void AddEventListener<T1, T2, T3, T4>(string eventType, EventCallback<T1, T2, T3, T4> handler)
    {
        GameDispatcher.AddEventListener(eventType, handler);
        m_listeners.Add(new KeyValuePair<string, Delegate>(eventType, handler));
    }

    private bool Load(Transform parent)
    {
        if (string.IsNullOrEmpty(m_prefabPath))
        {
            Debug.LogError(GetType().Name + " has no prefab path");
            return false;
        }
        GameObject go = ResourceManager.LoadUI(m_prefabPath);
        if (go == null)
        {
            Debug.LogError(GetType().Name + ": cannot load " + m_prefabPath);
            return false;
        }
        go.name = m_prefabPath.Substring(m_prefabPath.LastIndexOf('/') + 1);
        m_go = go;
        m_tran = go.transform;
        m_tran.SetParent(parent, false);
        RectTransform rect = m_tran as RectTransform;
        if (rect != null)
        {
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            rect.anchoredPosition = Vector2.zero;
        }
        m_tran.localScale = Vector3.one;
        foreach (Canvas canvas in go.GetComponents<Canvas>())
            canvas.pixelPerfect = m_pixelPrefect;
        ApplyMouseEvent();
        Init();
        InitEvent();
        NetLayer.AddHandler(this);
        m_inited = true;
        return true;
    }

    private void ApplyMouseEvent()
    {
        if (m_go == null)
            return;
        CanvasGroup[] groups = m_go.GetComponents<CanvasGroup>();
        CanvasGroup group = groups.Length > 0 ? groups[0] : null;
        if (group == null)
        {
            if (m_enableMouseEvent)
                return;
            group = m_go.AddComponent<CanvasGroup>();
        }
        group.blocksRaycasts = m_enableMouseEvent;
    }

    private void SetMask(bool show, float alpha)
    {
        if (!show)
        {
            if (m_goMask != null)
                m_goMask.SetActive(false);
            return;
        }
        if (m_goMask == null)
        {
            m_goMask = new GameObject(m_go.name + "_mask", typeof(RectTransform));
            Image image = m_goMask.AddComponent<Image>();
            image.raycastTarget = true;
        }
        RectTransform rect = (RectTransform)m_goMask.transform;
        rect.SetParent(m_tran.parent, false);
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.sizeDelta = Vector2.zero;
        rect.anchoredPosition = Vector2.zero;
        m_goMask.GetComponent<Image>().color = new Color(0f, 0f, 0f, alpha);
        m_goMask.SetActive(true);
        rect.SetAsLastSibling();
    }

    private float MaskAlpha()
    {
        return m_goMask != null ? m_goMask.GetComponent<Image>().color.a : 0f;
    }
}
