/*
 * A popup that shows how many creation points the corps has left and what opening costs, the cost
 * being read from the misc config line "open_instance_tribute". The constructor registers and
 * preloads the prefab, Init finds four Text children under "frame", and InitEvent wires the set
 * and close buttons, both of which only hide the panel. OnShow rewrites the two value labels every
 * time the panel opens.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

class PanelCorpsActiveSetTime : BasePanel
{
    #region Define

    public object _data = null;
    public Text name_txt;
    public Text desc_txt;
    public Text value_txt;
    public Text cost_txt;

    #endregion

    #region Unity


    public PanelCorpsActiveSetTime()
    {
        this.SetPanelPrefabPath("UI/Corps/PanelCorpsActiveSetTime");

        AddPreLoadRes("UI/Corps/PanelCorpsActiveSetTime", EResType.UI);
    }
    public override void Init()
    {
        // Find returns null for a missing path, and calling GetComponent on that null throws, so
        // these paths must match the prefab exactly.
        this.name_txt = this.m_tran.Find("frame/name_txt").GetComponent<Text>();
        this.desc_txt = this.m_tran.Find("frame/desc_txt").GetComponent<Text>();
        this.value_txt = this.m_tran.Find("frame/value_txt").GetComponent<Text>();
        this.cost_txt = this.m_tran.Find("frame/cost_txt").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(this.m_tran.Find("frame/set_btn")).onPointerClick += this.OnSetupTimeValue;
        UGUIClickHandler.Get(this.m_tran.Find("frame/close_btn")).onPointerClick += (p_go, p_data) =>
        {
            this.HidePanel();
        };
    }

    /// <summary>
    /// Only hides the panel; nothing is sent to the server here.
    /// </summary>
    private void OnSetupTimeValue(GameObject target, PointerEventData eventData)
    {
        this.HidePanel();
    }

    public override void OnShow()
    {
        // Read on every show rather than cached, so reopening reflects the latest tribute held in
        // CorpsDataManager.
        this.value_txt.text = "Оставшиеся очки создания" + CorpsDataManager.m_corpsData.tribute.ToString();
        this.cost_txt.text = "Очки создания" + ConfigManager.GetConfig<ConfigMisc>().GetLine("open_instance_tribute").ValueInt.ToString();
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

    public override void Update()
    {
    }

    #endregion
}
