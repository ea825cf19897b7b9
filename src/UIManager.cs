using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the UI root (a Canvas with its camera and one child per LayerType) and every panel, one
/// instance per panel class. ShowPanel shows a full-screen content panel in place of the last one
/// and remembers the way back; PopPanel shows a panel on a layer above it.
/// </summary>
public static class UIManager
{
    public enum DropListPattern
    {
        Normal,
        Ex,
        Pop,
    }

    public enum Direction
    {
        Down,
        Up,
    }

    /// <summary>
    /// The layout size the prefabs are made for; the canvas keeps its height and follows the
    /// screen's aspect.
    /// </summary>
    private const float DESIGN_WIDTH = 1136f;
    private const float DESIGN_HEIGHT = 640f;
    private const int BACK_STACK_MAX = 20;

    public static Camera m_uiCamera;
    public static RectTransform m_rootCanvas;
    public static RectTransform m_guideLayer;
    public static Vector2 m_resolution;

    /// <summary>
    /// The full-screen panel on the Content layer; the room panels set it themselves when a
    /// minimised room comes back.
    /// </summary>
    public static BasePanel CurContentPanel;

    private static readonly Dictionary<Type, BasePanel> m_panels = new Dictionary<Type, BasePanel>();
    private static readonly List<BasePanel> m_openPanels = new List<BasePanel>();
    private static readonly List<Type> m_backStack = new List<Type>();
    private static RectTransform[] m_layers;
    private static NoticeBar m_laba;
    private static NoticeBar m_tv;

    public static bool fullScreen
    {
        get { return Screen.fullScreen; }
        set { Screen.fullScreen = value; }
    }

    public static void Init()
    {
        if (m_rootCanvas != null)
            return;
        float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : DESIGN_WIDTH / DESIGN_HEIGHT;
        m_resolution = new Vector2(DESIGN_HEIGHT * aspect, DESIGN_HEIGHT);

        GameObject root = new GameObject("UIRoot", typeof(RectTransform));
        UnityEngine.Object.DontDestroyOnLoad(root);
        m_rootCanvas = (RectTransform)root.transform;
        m_rootCanvas.sizeDelta = m_resolution;

        GameObject goCamera = new GameObject("UICamera");
        goCamera.transform.SetParent(m_rootCanvas, false);
        goCamera.transform.localPosition = new Vector3(0f, 0f, -DESIGN_HEIGHT);
        m_uiCamera = goCamera.AddComponent<Camera>();
        m_uiCamera.clearFlags = CameraClearFlags.Depth;
        m_uiCamera.orthographic = true;
        m_uiCamera.orthographicSize = m_resolution.y * 0.5f;
        m_uiCamera.depth = 10;

        Canvas canvas = root.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = m_uiCamera;

        Array types = Enum.GetValues(typeof(LayerType));
        m_layers = new RectTransform[types.Length];
        foreach (LayerType type in types)
        {
            GameObject goLayer = new GameObject(type.ToString(), typeof(RectTransform));
            RectTransform layer = (RectTransform)goLayer.transform;
            layer.SetParent(m_rootCanvas, false);
            Stretch(layer);
            m_layers[(int)type] = layer;
        }
        m_guideLayer = m_layers[(int)LayerType.Guide];

        GameDispatcher.AddEventListener("game_battle_scene_loaded", () => ShowPanel<PanelBattle>());
        GameDispatcher.AddEventListener("game_hall_scene_loaded", OnHallSceneLoaded);
        GameDispatcher.AddEventListener("ui_settle_end", RoomModel.ShowBattleEndPanel);
    }

    /// <summary>
    /// Back from a fight: the fight's pop-ups close, the hall, then the waiting result (its close leads on through
    /// ui_settle_end) or the room the player is still in.
    /// </summary>
    private static void OnHallSceneLoaded()
    {
        HidePopPanelExcept(null);
        PopRootPanel<PanelHall>();
        if (PanelSettle.isShowSerttle)
            ShowPanel<PanelSettle>();
        else
            RoomModel.ShowBattleEndPanel();
    }

    /// <summary>
    /// Runs the open panels' Update. A panel that throws is logged and the others still update.
    /// </summary>
    public static void Update()
    {
        foreach (BasePanel panel in m_openPanels.ToArray())
        {
            if (!panel.IsOpen())
                continue;
            try
            {
                panel.Update();
            }
            catch (Exception e)
            {
                Debug.LogError(panel.GetType().Name + ".Update: " + e);
            }
        }
    }

    public static RectTransform GetLayer(LayerType type)
    {
        if (m_layers == null)
            return null;
        return m_layers[(int)type];
    }

    public static bool IsBattle()
    {
        string scene = Application.loadedLevelName;
        return scene != null && scene.StartsWith("map_");
    }

    #region content panels

    public static T ShowPanel<T>(params object[] args) where T : BasePanel
    {
        return (T)ShowContentPanel(typeof(T), args, null, false, false);
    }

    public static T ShowPanel<T>(object[] args, PanelCallback callback, UIMsgCmdData cmdData) where T : BasePanel
    {
        return (T)ShowContentPanel(typeof(T), args, callback, false, false);
    }

    /// <summary>
    /// fromBack: the way back is not extended (the panel is where a back step leads);
    /// keepPrevious: the previous content panel stays open under the new one.
    /// </summary>
    public static T ShowPanel<T>(object[] args, PanelCallback callback, bool fromBack, bool keepPrevious) where T : BasePanel
    {
        return (T)ShowContentPanel(typeof(T), args, callback, fromBack, keepPrevious);
    }

    private static BasePanel ShowContentPanel(Type type, object[] args, PanelCallback callback, bool fromBack, bool keepPrevious)
    {
        BasePanel panel = GetOrCreate(type);
        BasePanel previous = CurContentPanel;
        if (previous != null && previous != panel)
        {
            int index = m_backStack.IndexOf(type);
            if (index >= 0)
                m_backStack.RemoveRange(index, m_backStack.Count - index);
            else if (!fromBack)
            {
                m_backStack.Add(previous.GetType());
                if (m_backStack.Count > BACK_STACK_MAX)
                    m_backStack.RemoveAt(0);
            }
            if (!keepPrevious)
                previous.HidePanel();
        }
        CurContentPanel = panel;
        panel.m_layer = LayerType.Content;
        panel.m_parentPanel = null;
        panel.ShowPanel(GetLayer(LayerType.Content), false, args, 0f);
        if (callback != null && panel.IsOpen())
            callback(panel);
        return panel;
    }

    /// <summary>
    /// The current content panel decides where back leads (its OnBack); when it stays where it
    /// is, the panel shown before it comes back.
    /// </summary>
    public static void BackPanel()
    {
        BasePanel current = CurContentPanel;
        if (current == null)
            return;
        current.OnBack();
        if (CurContentPanel != current || m_backStack.Count == 0)
            return;
        Type previous = m_backStack[m_backStack.Count - 1];
        m_backStack.RemoveAt(m_backStack.Count - 1);
        ShowContentPanel(previous, null, null, true, false);
    }

    /// <summary>
    /// Opens a page named by config or by a hall button: "battle" asks the server for the room
    /// list, "rank" opens the ranked-match modes; any other name is a panel class, with or
    /// without its "Panel" prefix.
    /// </summary>
    public static void GotoPanel(string page, object[] args = null)
    {
        if (string.IsNullOrEmpty(page))
            return;
        if (LuaHook.CheckHook(HookType.UI_Goto_Before, 0, page))
            return;
        if (page == "battle")
        {
            RoomModel.SendChannelChoose();
            LuaHook.CheckHook(HookType.UI_Goto_After, 0, page);
            return;
        }
        Type type = FindPanelType(page == "rank" ? "PanelTeamMode" : page);
        if (type == null)
        {
            Debug.LogWarning("GotoPanel: no panel for " + page);
            return;
        }
        ShowContentPanel(type, args, null, false, false);
        LuaHook.CheckHook(HookType.UI_Goto_After, 0, page);
    }

    private static Type FindPanelType(string name)
    {
        foreach (Type type in typeof(BasePanel).Assembly.GetTypes())
        {
            if (type.IsAbstract || !typeof(BasePanel).IsAssignableFrom(type))
                continue;
            if (type.Name == name || string.Equals(type.Name, "Panel" + name, StringComparison.OrdinalIgnoreCase))
                return type;
        }
        return null;
    }

    #endregion

    #region popped panels

    /// <summary>
    /// Shows T on layer above the content. isUpHandle puts a mask of the given alpha behind it;
    /// parentPanel hides T when it hides; openNewPanel hides the content panel while T is open.
    /// </summary>
    public static T PopPanel<T>(object[] args = null, bool isUpHandle = true, BasePanel parentPanel = null, LayerType layer = LayerType.POP, float alpha = 0.75f, bool openNewPanel = false) where T : BasePanel
    {
        T panel = (T)GetOrCreate(typeof(T));
        if (openNewPanel && CurContentPanel != null && CurContentPanel != panel)
            CurContentPanel.HidePanel();
        panel.m_layer = layer;
        panel.m_parentPanel = parentPanel;
        panel.ShowPanel(GetLayer(layer), isUpHandle, args, alpha);
        return panel;
    }

    public static T PopRootPanel<T>(object[] args = null) where T : BasePanel
    {
        return PopPanel<T>(args, false, null, LayerType.Root, 0f);
    }

    public static T PopChatPanel<T>(object[] args = null, bool isUpHandle = false, BasePanel parentPanel = null) where T : BasePanel
    {
        return PopPanel<T>(args, isUpHandle, parentPanel, LayerType.Chat, 0.75f);
    }

    /// <summary>
    /// Hides the open panels other than the content panel, except those named; the tip, loading,
    /// anti-addiction and guide layers are left alone.
    /// </summary>
    public static void HidePopPanelExcept(List<string> exceptNames)
    {
        foreach (BasePanel panel in m_openPanels.ToArray())
        {
            if (panel == CurContentPanel || (exceptNames != null && exceptNames.Contains(panel.GetType().Name)))
                continue;
            if (panel.m_layer == LayerType.Root || panel.m_layer == LayerType.Content || panel.m_layer == LayerType.POP || panel.m_layer == LayerType.Chat)
                panel.HidePanel();
        }
    }

    #endregion

    #region lookup

    public static T GetPanel<T>() where T : BasePanel
    {
        BasePanel panel;
        m_panels.TryGetValue(typeof(T), out panel);
        return (T)panel;
    }

    public static void HidePanel<T>() where T : BasePanel
    {
        T panel = GetPanel<T>();
        if (panel != null)
            panel.HidePanel();
    }

    public static bool IsOpen<T>() where T : BasePanel
    {
        T panel = GetPanel<T>();
        return panel != null && panel.IsOpen();
    }

    public static bool IsOpen(string panelName)
    {
        foreach (BasePanel panel in m_openPanels)
        {
            if (panel.GetType().Name == panelName && panel.IsOpen())
                return true;
        }
        return false;
    }

    public static bool HasPanel<T>() where T : BasePanel
    {
        return m_panels.ContainsKey(typeof(T));
    }

    public static bool IsInited<T>() where T : BasePanel
    {
        T panel = GetPanel<T>();
        return panel != null && panel.IsInited();
    }

    /// <summary>
    /// Destroys every panel but those marked DontDestroyOnLoad, and forgets the way back.
    /// </summary>
    public static void DestroyAllPanel()
    {
        foreach (BasePanel panel in new List<BasePanel>(m_panels.Values))
        {
            if (!panel.DontDestroyOnLoad)
                panel.DestroyPanel();
        }
        m_backStack.Clear();
        if (CurContentPanel != null && !m_panels.ContainsValue(CurContentPanel))
            CurContentPanel = null;
    }

    private static BasePanel GetOrCreate(Type type)
    {
        BasePanel panel;
        if (!m_panels.TryGetValue(type, out panel))
        {
            panel = (BasePanel)Activator.CreateInstance(type, true);
            m_panels.Add(type, panel);
        }
        return panel;
    }

    internal static void OnPanelShown(BasePanel panel)
    {
        if (!m_openPanels.Contains(panel))
            m_openPanels.Add(panel);
        LuaHook.CheckHook(HookType.UI_Open, 0, panel);
    }

    internal static void OnPanelHidden(BasePanel panel)
    {
        m_openPanels.Remove(panel);
        foreach (BasePanel child in m_openPanels.ToArray())
        {
            if (child.m_parentPanel == panel)
                child.HidePanel();
        }
    }

    internal static void OnPanelDestroyed(BasePanel panel)
    {
        m_openPanels.Remove(panel);
        BasePanel known;
        if (m_panels.TryGetValue(panel.GetType(), out known) && known == panel)
            m_panels.Remove(panel.GetType());
        if (CurContentPanel == panel)
            CurContentPanel = null;
    }

    #endregion

    #region tips and masks

    public static PanelTip ShowTipPanel(string msg, Action onOk = null, Action onCancel = null, bool needClose = true, bool needCancel = false, string ok = null, string cancel = null, float time = 0f, int timeoutAction = 0, bool parseUrl = false)
    {
        PanelTip panel = PopPanel<PanelTip>(null, true, null, LayerType.Tip, 0.5f);
        panel.SetContent(msg, null, onOk, onCancel, needClose, needCancel, ok, cancel, time, timeoutAction, parseUrl);
        return panel;
    }

    public static PanelTip ShowTipPanel(string msg, string title)
    {
        PanelTip panel = PopPanel<PanelTip>(null, true, null, LayerType.Tip, 0.5f);
        panel.SetContent(msg, title, null, null, true, false, null, null, 0f, 0, false);
        return panel;
    }

    public static PanelTip ShowTipPanel(string msg, Action onOk, bool needClose, bool needCancel, bool dontDestroyOnLoad)
    {
        PanelTip panel = ShowTipPanel(msg, onOk, null, needClose, needCancel);
        panel.DontDestroyOnLoad = dontDestroyOnLoad;
        return panel;
    }

    /// <summary>
    /// The tip panel shown under another layer's transform, such as the anti-addiction layer.
    /// </summary>
    public static PanelTip ShowTipPanelInLayer(string msg, Transform layer)
    {
        PanelTip panel = (PanelTip)GetOrCreate(typeof(PanelTip));
        panel.m_parentPanel = null;
        panel.ShowPanel(layer != null ? layer : GetLayer(LayerType.Tip), true, null, 0.5f);
        panel.SetContent(msg, null, null, null, true, false, null, null, 0f, 0, false);
        return panel;
    }

    public static void HideTipPanel()
    {
        HidePanel<PanelTip>();
    }

    public static PanelTipMulText ShowTipMulTextPanel(string msg, string title, float width, float height, float x = 0f, float y = 0f, bool isUpHandle = true)
    {
        PanelTipMulText panel = PopPanel<PanelTipMulText>(null, isUpHandle, null, LayerType.Tip, 0.5f);
        panel.SetContent(msg, title, width, height, new Vector2(x, y));
        return panel;
    }

    /// <summary>
    /// The rule text of a mode or an event, from the rule-intro table.
    /// </summary>
    public static void PopRulePanel(string ruleTarget)
    {
        ConfigRuleIntro config = ConfigManager.GetConfig<ConfigRuleIntro>();
        ConfigRuleIntroLine line = config != null ? config.GetLine(ruleTarget) : null;
        if (line == null)
        {
            Debug.LogWarning("PopRulePanel: no rule text for " + ruleTarget);
            return;
        }
        ShowTipMulTextPanel(line.Content, line.Title, 610f, 440f);
    }

    /// <summary>
    /// Null data hides the mini tip.
    /// </summary>
    public static void ShowMiniTipPanel(MiniTipsData data, Vector3 worldPos)
    {
        if (data == null)
        {
            HidePanel<PanelMiniTip>();
            return;
        }
        PanelMiniTip panel = PopPanel<PanelMiniTip>(null, false, null, LayerType.Tip, 0f);
        panel.SetContent(data, worldPos);
    }

    /// <summary>
    /// A mask over the whole UI with a text; it hides itself after time seconds (infinity keeps
    /// it until HideMask).
    /// </summary>
    public static void ShowMask(string text, float time)
    {
        PanelMask panel = PopPanel<PanelMask>(null, true, null, LayerType.Loading, 0.5f);
        panel.SetContent(text, time);
    }

    public static void HideMask()
    {
        HidePanel<PanelMask>();
    }

    /// <summary>
    /// Loads the items behind a mask that shows the progress, then calls onComplete.
    /// </summary>
    public static void ShowLoadingWithProBar(List<ResourceItem> items, Action onComplete)
    {
        ShowMask("Загрузка...", float.PositiveInfinity);
        PanelMask mask = GetPanel<PanelMask>();
        ResourceManager.LoadMulti(items.ToArray(), delegate (float progress)
        {
            if (mask.IsOpen())
                mask.SetProgress(progress);
        }, delegate ()
        {
            HideMask();
            if (onComplete != null)
                onComplete();
        });
    }

    public static void ShowNoThisFunc()
    {
        TipsManager.Instance.showTips("Функция пока недоступна");
    }

    #endregion

    #region drop lists

    public static void ShowDropList(ItemDropInfo[] data, Action<ItemDropInfo> callback, Transform parent, GameObject target, float width, float height, DropListPattern pattern = DropListPattern.Normal)
    {
        ShowDropList(data, callback, parent, target != null ? target.transform : null, Vector2.zero, Direction.Down, width, height, pattern);
    }

    public static void ShowDropListUp(ItemDropInfo[] data, Action<ItemDropInfo> callback, Transform parent, GameObject target, float width, float height, DropListPattern pattern = DropListPattern.Normal)
    {
        ShowDropList(data, callback, parent, target != null ? target.transform : null, Vector2.zero, Direction.Up, width, height, pattern);
    }

    /// <summary>
    /// A list of choices under parent, next to target (below it, or above it for Up) moved by
    /// offset; picking one hides the list and calls callback. Only one list is open at a time.
    /// </summary>
    public static void ShowDropList(ItemDropInfo[] data, Action<ItemDropInfo> callback, Transform parent, Transform target, Vector2 offset, Direction direction, float width, float height, DropListPattern pattern = DropListPattern.Normal)
    {
        HideDropList();
        PanelDropList panel;
        if (pattern == DropListPattern.Ex)
            panel = (PanelDropList)GetOrCreate(typeof(PanelDropListEx));
        else if (pattern == DropListPattern.Pop)
            panel = (PanelDropList)GetOrCreate(typeof(PanelPopList));
        else
            panel = (PanelDropList)GetOrCreate(typeof(PanelDropList));
        panel.m_layer = LayerType.POP;
        panel.m_parentPanel = null;
        panel.ShowPanel(parent != null ? parent : GetLayer(LayerType.POP), false, null, 0f);
        panel.SetContent(data, callback, target, offset, direction, width, height);
    }

    public static void HideDropList()
    {
        HidePanel<PanelDropList>();
        HidePanel<PanelDropListEx>();
        HidePanel<PanelPopList>();
    }

    #endregion

    /// <summary>
    /// Whether go and its children take pointer events.
    /// </summary>
    public static void SetClickEvent(GameObject go, bool enable)
    {
        if (go == null)
            return;
        foreach (Graphic graphic in go.GetComponentsInChildren<Graphic>(true))
            graphic.raycastTarget = enable;
        foreach (CanvasGroup group in go.GetComponents<CanvasGroup>())
            group.blocksRaycasts = enable;
    }

    /// <summary>
    /// A loudspeaker chat message, run along the Laba layer.
    /// </summary>
    public static void ShowLaba(ChatRecord msg)
    {
        if (msg == null || m_layers == null)
            return;
        if (m_laba == null)
            m_laba = NoticeBar.Create(GetLayer(LayerType.Laba), "Laba");
        string text = string.IsNullOrEmpty(msg.m_strName) ? msg.m_strChatInfo : msg.m_strName + ": " + msg.m_strChatInfo;
        m_laba.Add(text);
    }

    /// <summary>
    /// A server notice shown on the TV layer.
    /// </summary>
    public static void ShowTv(string msg)
    {
        if (string.IsNullOrEmpty(msg) || m_layers == null)
            return;
        if (m_tv == null)
            m_tv = NoticeBar.Create(GetLayer(LayerType.TV), "Tv");
        m_tv.Add(msg);
    }

    private static void Stretch(RectTransform rect)
    {
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.sizeDelta = Vector2.zero;
        rect.anchoredPosition = Vector2.zero;
    }
}
