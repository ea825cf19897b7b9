/*
 * Lets the leader pick a new corps name and a flag made of three indices (shape, colour, emblem),
 * then sends them with PlayerSystem.ToRenameCorpsName. OnShow seeds the name and the indices from
 * CorpsDataManager.m_corpsData and clamps each index into its range. Each selector click steps one
 * index, and ResetFlag then redraws both sprites. OK with an empty name only shows a tip. The
 * panel closes through the close button or when toc_corps_change_name arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Edits the corps' name and flag (shape, colour, emblem picked by stepping, as PanelCorpsCreate
/// does); PanelDepot opens it when the leader uses a corps rename card, and takes the reply.
/// </summary>
public class PanelCorpsMotify : BasePanel
{
    /// <summary>
    /// These are the upper bounds of the three 1-based cycles; each index stays within 1..max
    /// inclusive.
    /// </summary>
    private static int PANEL_MAX = 3;
    private static int COLOR_MAX = 5;
    private static int BIAOZHI_MAX = 20;

    private InputField m_inputName;
    private Image m_imgFlag;
    private Image m_imgBiaozhi;
    private int m_iPanel = 1;
    private int m_iColor = 1;
    private int m_iBiaozhi = 1;

    public PanelCorpsMotify()
    {
        SetPanelPrefabPath("UI/Corps/PanelCorpsMotify");
        AddPreLoadRes("UI/Corps/PanelCorpsMotify", EResType.UI);
        AddPreLoadRes("Atlas/Corps", EResType.Atlas);
    }

    public override void Init()
    {
        m_inputName = m_tran.Find("name_input").GetComponent<InputField>();
        m_inputName.gameObject.AddComponent<InputFieldFix>();
        m_imgFlag = m_tran.Find("flag").GetComponent<Image>();
        m_imgBiaozhi = m_tran.Find("flag/biaozhi").GetComponent<Image>();
    }

    public override void InitEvent()
    {
        // Each click steps the index as i % MAX + 1, so the panel index runs 1 → 2 → 3 → 1 (3 % 3
        // + 1 = 1).
        UGUIClickHandler.Get(m_tran.Find("panel_sel").gameObject).onPointerClick += (target, eventData) => { m_iPanel = m_iPanel % PANEL_MAX + 1; ResetFlag(); };
        UGUIClickHandler.Get(m_tran.Find("color_sel").gameObject).onPointerClick += (target, eventData) => { m_iColor = m_iColor % COLOR_MAX + 1; ResetFlag(); };
        UGUIClickHandler.Get(m_tran.Find("biaozhi_sel").gameObject).onPointerClick += (target, eventData) => { m_iBiaozhi = m_iBiaozhi % BIAOZHI_MAX + 1; ResetFlag(); };
        UGUIClickHandler.Get(m_tran.Find("ok").gameObject).onPointerClick += OnClkOk;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        // Starts from the corps' own name and flag.
        p_corps_data_toc corps = CorpsDataManager.m_corpsData;
        m_inputName.text = corps.name ?? "";
        // Clamping keeps the stored logo values inside the cycles' ranges, so every sprite name
        // asked for is one the selectors can reach. For example, a stored shape of 0 becomes 1 and
        // 7 becomes 3.
        m_iPanel = Mathf.Clamp(corps.logo_pannel, 1, PANEL_MAX);
        m_iColor = Mathf.Clamp(corps.logo_color, 1, COLOR_MAX);
        m_iBiaozhi = Mathf.Clamp(corps.logo_icon, 1, BIAOZHI_MAX);
        ResetFlag();
    }

    private void ResetFlag()
    {
        // Builds the flag sprite name from shape and colour: shape 2 with colour 4 loads "f2_c4",
        // and emblem 7 loads "biaozhi_7".
        m_imgFlag.SetSprite(ResourceManager.LoadSprite("Corps", "f" + m_iPanel + "_c" + m_iColor));
        m_imgBiaozhi.SetSprite(ResourceManager.LoadSprite("Corps", "biaozhi_" + m_iBiaozhi));
    }

    protected void OnClkOk(GameObject target, PointerEventData eventData)
    {
        // Only an exact empty string is refused here; a name of spaces is sent as typed.
        if (m_inputName.text == "")
        {
            UIManager.ShowTipPanel("Имя не выбрано", null);
            return;
        }
        // The argument order is shape, emblem, colour, which is not the order the fields are
        // declared in.
        PlayerSystem.ToRenameCorpsName(m_iPanel, m_iBiaozhi, m_iColor, m_inputName.text);
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    private void Toc_corps_change_name(toc_corps_change_name proto)
    {
        // The reply only closes the panel; this panel reads nothing from it.
        HidePanel();
    }
}
