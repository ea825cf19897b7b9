/*
 * Panel for submitting a name and an 18-character ID number for the anti-addiction check.
 * ClickSure validates the inputs in order and sends tos_player_anti_addiction only when every
 * check passes. Failures and server replies show their text in the embedded PanelTip. The reply
 * sets AntiAddictionManager's state, rescheduling its timers on a pass, and OnOkClick closes the
 * panel only when the tip shows one of the two result messages.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;

public class PanelAntiAddiction : BasePanel
{
    private InputField m_nameInput;
    private InputField m_idInput;
    private Text m_content;
    private RectTransform m_tranOk;

    public PanelAntiAddiction()
    {
        SetPanelPrefabPath("UI/AntiAddiction/PanelAntiAddiction");
        AddPreLoadRes("UI/AntiAddiction/PanelAntiAddiction", EResType.UI);
        AddPreLoadRes("Atlas/Common", EResType.Atlas);
    }

    public override void Init()
    {
        m_nameInput = m_tran.Find("name").GetComponent<InputField>();
        m_idInput = m_tran.Find("id").GetComponent<InputField>();
        m_content = m_tran.Find("PanelTip/background/Text").GetComponent<Text>();
        m_tranOk = m_tran.Find("PanelTip/background/btnOk").GetComponent<RectTransform>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("Button")).onPointerClick += ClickSure;
        UGUIClickHandler.Get(m_tran.Find("CloseBtn")).onPointerClick += ClickClose;
        UGUIClickHandler.Get(m_tranOk).onPointerClick += OnOkClick;
    }

    void OnOkClick(GameObject target, PointerEventData eventData)
    {
        m_tran.Find("PanelTip").gameObject.TrySetActive(false);
        // Matches on the displayed text, so error tips close only the tip and leave the panel open
        // for another try.
        if (m_content.text == "Ваш аккаунт прошёл систему антизависимости")
        {
            HidePanel();
        }
        else if (m_content.text == "У вас аккаунт несовершеннолетнего, следите за временем игры")
        {
            HidePanel();
        }
    }

    void ClickClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    void ClickSure(GameObject target, PointerEventData eventData)
    {
        if (m_nameInput.text.Length == 0)
        {
            ShowTipPanel("Укажите имя");
            return;
        }
        // The name is rejected if this pattern finds a match anywhere in the trimmed name; empty
        // input was already caught above.
        Regex r1 = new Regex("[^Сажа-鿿]{2,8}");
        bool s1 = r1.IsMatch(m_nameInput.text.Trim());
        if (s1)
        {
            ShowTipPanel("Ошибка формата имени");
            return;
        }

        // The length is checked first, so the 18-character pattern below can only match the whole
        // trimmed string.
        if (m_idInput.text.Trim().Length != 18)
        {
            ShowTipPanel("Длина номера ID карты - 18 символов");
            return;
        }

        Regex r2 = new Regex("[0-9]{17}[0-9|X|x]{1}");
        bool s2 = r2.IsMatch(m_idInput.text.Trim());
        if (!s2)
        {
            ShowTipPanel("Введены некоррект. данные,  повторите попытку");
            return;
        }

        bool s3 = IDCheck(m_idInput.text.Trim());
        if (!s3)
        {
            ShowTipPanel("Введены некоррект. данные,  повторите попытку");
            return;
        }

        NetLayer.Send(new tos_player_anti_addiction() { player_name = m_nameInput.text.Trim(), id = m_idInput.text.Trim() });
    }

    bool IDCheck(string id)
    {
        // The earlier checks leave the first 17 characters as digits, so these parses succeed.
        // Example: "19900215" from position 6 gives 1990, 2 and 15, which passes.
        int year = int.Parse(id.Substring(6, 4));
        int month = int.Parse(id.Substring(10, 2));
        int day = int.Parse(id.Substring(12, 2));

        if (year >= 1900 && month > 0 && month < 13 && day > 0 && day < 32)
        {
            return true;
        }

        return false;
    }

    [Net.NetProcessAttribute((int)NetDefine.Id.toc_player_anti_addiction)]
    private void Toc_player_anti_addiction(toc_player_anti_addiction toc_data)
    {
        // 1 means pass: AddTimer then cancels the pending timers and schedules none. 0 sets
        // NotPass without rescheduling. Any other value just hides the panel.
        if (toc_data.anti_addiction == 1)
        {
            AntiAddictionManager.Instance.state = AntiAddictionState.Pass;
            AntiAddictionManager.AddTimer();
            ShowTipPanel("Ваш аккаунт прошёл систему антизависимости");
        }
        else if (toc_data.anti_addiction == 0)
        {
            AntiAddictionManager.Instance.state = AntiAddictionState.NotPass;
            ShowTipPanel("У вас аккаунт несовершеннолетнего, следите за временем игры");
        }
        else
        {
            HidePanel();
        }

    }

    [Net.NetProcessAttribute((int)NetDefine.Id.toc_player_err_msg)]
    private void Toc_player_err_msg(toc_player_err_msg proto)
    {
        // Server errors are shown in the same tip, which OnOkClick then closes without closing the
        // panel.
        string msg = Util.GetErrMsg(proto.err_code, proto.err_msg);
        ShowTipPanel(msg);
    }

    /// <summary>
    /// Opens the tip and sets the text that OnOkClick later compares.
    /// </summary>
    private void ShowTipPanel(string msg)
    {
        m_tran.Find("PanelTip").gameObject.TrySetActive(true);
        m_content.text = msg;
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnShow()
    {
    }

    public override void Update()
    {
    }

}
