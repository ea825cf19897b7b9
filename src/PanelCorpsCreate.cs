/*
 * A form for founding a corps: a name, a flag shape, a colour and an emblem. Arrow buttons step
 * each index within 1 and its maximum, then redraw the matching sprite and labels from the "Corps"
 * atlas. Both create buttons first check funds, then require a non-empty name, and only then send
 * tos_corps_create_corps. The request carries the three indices and a money type, and the panel
 * closes after sending. OnShow fills the two price labels from the misc config.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class PanelCorpsCreate : BasePanel
{

    #region Define

    /// <summary>
    /// Upper bounds for the three selectors; the lower bound of 1 is written into each left-arrow
    /// handler.
    /// </summary>
    private static int PANEL_MAX = 3;
    private static int COLOR_MAX = 5;
    private static int BIAOZHI_MAX = 20;


    private InputField m_inputName;
    private Image m_imgFlag;
    private Image m_imgBiaozhi;
    private Text m_txtPanelName;
    private Text m_txtColorName;
    private Text m_txtBiaozhiName;


    /// <summary>
    /// Current selections, starting at 1; OnShow does not reset them, so a reopened panel keeps the
    /// previous choice.
    /// </summary>
    private int m_iPanel = 1;
    private int m_iColor = 1;
    private int m_iBiaozhi = 1;


    #endregion

    #region Unity

    public PanelCorpsCreate()
    {
        this.SetPanelPrefabPath("UI/Corps/PanelCorpsCreate");
        AddPreLoadRes("UI/Corps/PanelCorpsCreate", EResType.UI);
        AddPreLoadRes("Atlas/Corps", EResType.Atlas);
    }
    public override void Init()
    {
        this.m_inputName = this.m_tran.Find("name_input").GetComponent<InputField>();
        this.m_inputName.gameObject.AddComponent<InputFieldFix>();
        this.m_imgFlag = this.m_tran.Find("flag").GetComponent<Image>();
        // The emblem image is a child of the flag, so it draws over whichever flag sprite is
        // current.
        this.m_imgBiaozhi = this.m_tran.Find("flag/biaozhi").GetComponent<Image>();
        this.m_txtPanelName = this.m_tran.Find("panel_sel/name").GetComponent<Text>();
        this.m_txtColorName = this.m_tran.Find("color_sel/name").GetComponent<Text>();
        this.m_txtBiaozhiName = this.m_tran.Find("biaozhi_sel/name").GetComponent<Text>();
    }

    public override void Update()
    {
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(this.m_tran.Find("coin_create/create").gameObject).onPointerClick += this.OnClkCoinCreate;
        UGUIClickHandler.Get(this.m_tran.Find("diamond_create/create").gameObject).onPointerClick += this.OnClkDiamondCreate;
        UGUIClickHandler.Get(this.m_tran.Find("close").gameObject).onPointerClick += this.OnClose;

        UGUIClickHandler.Get(this.m_tran.Find("panel_sel/panel_left").gameObject).onPointerClick += this.OnPanelLeft;
        UGUIClickHandler.Get(this.m_tran.Find("panel_sel/panel_right").gameObject).onPointerClick += this.OnPanelRight;
        UGUIClickHandler.Get(this.m_tran.Find("biaozhi_sel/biaozhi_left").gameObject).onPointerClick += this.OnBiaozhiLeft;
        UGUIClickHandler.Get(this.m_tran.Find("biaozhi_sel/biaozhi_right").gameObject).onPointerClick += this.OnBiaozhiRight;


        UGUIClickHandler.Get(this.m_tran.Find("color_sel/color_left").gameObject).onPointerClick += this.OnColorLeft;
        UGUIClickHandler.Get(this.m_tran.Find("color_sel/color_right").gameObject).onPointerClick += this.OnColorRight;
    }

    public override void OnShow()
    {
        this.m_tran.Find("coin_create/num").GetComponent<Text>().text = ConfigManager.GetConfig<ConfigMisc>().GetLine("create_corps_reqcoin").ValueInt.ToString();
        this.m_tran.Find("diamond_create/num").GetComponent<Text>().text = ConfigManager.GetConfig<ConfigMisc>().GetLine("create_corps_reqdiamond").ValueInt.ToString();
        
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {

    }

    #endregion

    #region Handle

    protected void OnPanelLeft(GameObject target, PointerEventData eventData)
    {
        // Already at the first shape: nothing changes and no redraw happens.
        if (this.m_iPanel <= 1)
            return;

        this.m_iPanel--;

        this.ResetFlag();
    }

    protected void OnPanelRight(GameObject target, PointerEventData eventData)
    {
        // Already at the last shape, so the click does nothing; e.g. at 3 with PANEL_MAX 3 the
        // index stays 3.
        if (this.m_iPanel >= PANEL_MAX)
            return;

        this.m_iPanel++;

        this.ResetFlag();
    }

    protected void OnBiaozhiLeft(GameObject target, PointerEventData eventData)
    {
        if (this.m_iBiaozhi <= 1)
            return;

        this.m_iBiaozhi--;

        this.ResetBiaozhi();
    }

    protected void OnBiaozhiRight(GameObject target, PointerEventData eventData)
    {
        if (this.m_iBiaozhi >= BIAOZHI_MAX)
            return;

        this.m_iBiaozhi++;

        this.ResetBiaozhi();
    }


    protected void OnColorLeft(GameObject target, PointerEventData eventData)
    {
        if (this.m_iColor <= 1)
            return;

        this.m_iColor--;

        this.ResetFlag();
    }

    protected void OnColorRight(GameObject target, PointerEventData eventData)
    {
        if (this.m_iColor >= COLOR_MAX)
            return;

        this.m_iColor++;

        this.ResetFlag();
    }

    /// <summary>
    /// The flag sprite depends on both shape and colour, so the shape and colour handlers all call
    /// this. E.g. shape 2 and colour 3 load sprite "f2_c3", and both labels are rewritten.
    /// </summary>
    protected void ResetFlag()
    {
        string sName = "f" + this.m_iPanel.ToString() + "_c"+this.m_iColor.ToString();
        this.m_imgFlag.SetSprite(ResourceManager.LoadSprite("Corps", sName));
        this.m_txtPanelName.text = "Флаг" + this.m_iPanel.ToString();
        this.m_txtColorName.text = "Цвет" + this.m_iColor.ToString();
    }
    /// <summary>
    /// The emblem sprite is chosen by index alone; e.g. 7 loads "biaozhi_7". It is independent of
    /// the flag sprite.
    /// </summary>
    protected void ResetBiaozhi()
    {
        string sName = "biaozhi_" + this.m_iBiaozhi.ToString();
        this.m_imgBiaozhi.SetSprite(ResourceManager.LoadSprite("Corps", sName));
        this.m_txtBiaozhiName.text = "Герб" + this.m_iBiaozhi.ToString();
    }
    protected void OnClkCoinCreate(GameObject target, PointerEventData eventData)
    {
        // Funds are checked before the name; if funds are short the panel closes instead of
        // staying open.
        if (!PlayerSystem.CheckMoney(40000, EnumMoneyType.COIN, null, null, null, true, false))
        {
            this.HidePanel();  
            return;
        }

        // Only an exactly empty string is rejected; a name of spaces passes to the server.
        if (this.m_inputName.text == "")
        {
            UIManager.ShowTipPanel("Имя не выбрано", null);
            return;
        }

        tos_corps_create_corps req = new tos_corps_create_corps();
        req.icon = this.m_iBiaozhi;
        req.corps_name = this.m_inputName.text;
        // 0 marks a coin purchase; the diamond handler sends 1.
        req.money_type = 0;
        req.pannel = this.m_iPanel;
        req.color = this.m_iColor;
        NetLayer.Send(req);

        // Closed straight after sending; any failure must be reported by whatever handles the
        // server's reply.
        this.HidePanel();  
    }

    protected void OnClose(GameObject target, PointerEventData eventData)
    {
        this.HidePanel();
    }

    protected void OnClkDiamondCreate(GameObject target, PointerEventData eventData)
    {
        // Same order as the coin path: the funds check comes first and closes the panel on
        // failure.
        if (!PlayerSystem.CheckMoney(400, EnumMoneyType.DIAMOND, null, null, null, true, false))
        {
            this.HidePanel();
            return;
        }

        if (this.m_inputName.text == "")
        {
            UIManager.ShowTipPanel("Имя не выбрано", null);
            return;
        }

        tos_corps_create_corps req = new tos_corps_create_corps();
        req.icon = this.m_iBiaozhi;
        req.corps_name = this.m_inputName.text;
        req.money_type = 1;
        req.pannel = this.m_iPanel;
        req.color = this.m_iColor;
        NetLayer.Send(req);

        this.HidePanel(); 
    }

   
    #endregion
}
