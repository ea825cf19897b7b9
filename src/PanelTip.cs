/*
 * SetContent fills the box: texts, callbacks, which buttons appear, an optional countdown and an
 * optional address found in the text. While m_endTime is positive, Update rewrites the OK label
 * with the seconds left and acts once when the time runs out. OnHide clears the callbacks and the
 * timer, so a hidden box keeps no pending action. Back and the close button hide the box without
 * running either callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The message box of UIManager.ShowTipPanel: a text, an OK button, and optionally a cancel and a
/// close button. A button hides the box before its callback runs, so the callback may open the
/// next box. With a time the OK label counts down; at zero the box closes, or presses OK when
/// timeoutAction is 1.
/// </summary>
public class PanelTip : BasePanel
{
    private const string DEFAULT_OK = "ОК";
    private const string DEFAULT_CANCEL = "Отмена";

    private Text m_txtContent;
    private Text m_txtTitle;
    private GameObject m_goOk;
    private Text m_txtOk;
    private GameObject m_goCancel;
    private Text m_txtCancel;
    private GameObject m_goClose;

    private Action m_onOk;
    private Action m_onCancel;
    private string m_okLabel;
    private float m_endTime;
    private int m_timeoutAction;
    private string m_url;

    public PanelTip()
    {
        SetPanelPrefabPath("UI/Common/PanelTip");
        AddPreLoadRes("UI/Common/PanelTip", EResType.UI);
    }

    public override void Init()
    {
        m_txtContent = m_tran.Find("background/Text").GetComponent<Text>();
        m_txtTitle = m_tran.Find("background/title").GetComponent<Text>();
        m_goOk = m_tran.Find("background/btnOk").gameObject;
        m_txtOk = m_tran.Find("background/btnOk/Text").GetComponent<Text>();
        m_goCancel = m_tran.Find("background/btnCancel").gameObject;
        m_txtCancel = m_tran.Find("background/btnCancel/Text").GetComponent<Text>();
        m_goClose = m_tran.Find("background/btnClose").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_goOk).onPointerClick += OnClickOk;
        UGUIClickHandler.Get(m_goCancel).onPointerClick += OnClickCancel;
        UGUIClickHandler.Get(m_goClose).onPointerClick += OnClickClose;
        UGUIClickHandler.Get(m_txtContent.gameObject).onPointerClick += OnClickText;
    }

    /// <summary>
    /// Each new box starts as one that a scene change clears.
    /// </summary>
    public override void OnShow()
    {
        DontDestroyOnLoad = false;
    }

    /// <summary>
    /// parseUrl: an http(s) address in the text opens in the browser when the text is clicked.
    /// </summary>
    public void SetContent(string msg, string title, Action onOk, Action onCancel, bool needClose, bool needCancel, string ok, string cancel, float time, int timeoutAction, bool parseUrl)
    {
        m_txtContent.text = msg ?? "";
        m_txtTitle.text = title ?? "";
        m_txtTitle.gameObject.TrySetActive(!string.IsNullOrEmpty(title));
        m_onOk = onOk;
        m_onCancel = onCancel;
        m_okLabel = string.IsNullOrEmpty(ok) ? DEFAULT_OK : ok;
        m_txtOk.text = m_okLabel;
        m_txtCancel.text = string.IsNullOrEmpty(cancel) ? DEFAULT_CANCEL : cancel;
        m_goCancel.TrySetActive(needCancel);
        m_goClose.TrySetActive(needClose);
        m_timeoutAction = timeoutAction;
        // A time of zero or less means no countdown. Otherwise the end is set on unscaled time, so
        // changing the game's time scale does not slow or stop it.
        m_endTime = time > 0f ? Time.unscaledTime + time : 0f;
        m_url = parseUrl ? FindUrl(msg) : null;
        // Writes the label with the starting count at once; for example, a time of 5 gives "ОК
        // (5)".
        UpdateCountdown();
    }

    public override void OnHide()
    {
        m_onOk = null;
        m_onCancel = null;
        m_endTime = 0f;
    }

    public override void OnBack()
    {
        OnClickClose(null, null);
    }

    public override void OnDestroy()
    {
        m_onOk = null;
        m_onCancel = null;
    }

    public override void Update()
    {
        if (m_endTime <= 0f)
            return;
        if (Time.unscaledTime < m_endTime)
        {
            UpdateCountdown();
            return;
        }
        // The timer is cleared before acting so the timeout fires only once. Any timeoutAction
        // other than 1 just hides the box without a callback.
        m_endTime = 0f;
        if (m_timeoutAction == 1)
            OnClickOk(m_goOk, null);
        else
            HidePanel();
    }

    private void UpdateCountdown()
    {
        if (m_endTime <= 0f)
        {
            m_txtOk.text = m_okLabel;
            return;
        }
        // The count is rounded up, so 4.2 s left shows 5 and the label shows 1 until the very end.
        // Max keeps a late frame from showing a negative count.
        int seconds = Mathf.CeilToInt(m_endTime - Time.unscaledTime);
        m_txtOk.text = m_okLabel + " (" + Mathf.Max(seconds, 0) + ")";
    }

    private void OnClickOk(GameObject target, PointerEventData eventData)
    {
        // The callback is read into a local before hiding, so it is kept even if OnHide clears
        // m_onOk during HidePanel.
        Action callback = m_onOk;
        HidePanel();
        if (callback != null)
            callback();
    }

    private void OnClickCancel(GameObject target, PointerEventData eventData)
    {
        Action callback = m_onCancel;
        HidePanel();
        if (callback != null)
            callback();
    }

    private void OnClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    private void OnClickText(GameObject target, PointerEventData eventData)
    {
        if (!string.IsNullOrEmpty(m_url))
            Application.OpenURL(m_url);
    }

    private static string FindUrl(string msg)
    {
        if (string.IsNullOrEmpty(msg))
            return null;
        int start = msg.IndexOf("http://", StringComparison.OrdinalIgnoreCase);
        if (start < 0)
            start = msg.IndexOf("https://", StringComparison.OrdinalIgnoreCase);
        if (start < 0)
            return null;
        int end = start;
        // The address runs until whitespace, a '<' or a double quote, which keeps rich-text tags
        // and quotes out of it. If none of these follows, it runs to the end of the text.
        while (end < msg.Length && !char.IsWhiteSpace(msg[end]) && msg[end] != '<' && msg[end] != '"')
            end++;
        return msg.Substring(start, end - start);
    }
}
