/*
 * Runs a password dialog. OnShow pre-fills the field from the first parameter or leaves it empty.
 * OK hides the panel and passes the entered text to m_callBack, and cancel or close only hide it.
 */
using UnityEngine;
using UnityEngine.UI;

internal class PanelPassward : BasePanel
{
    //密码输入框
    private InputField m_password;

    private RectTransform m_tranOk;            //确定按钮

    private RectTransform m_tranCancel;       //取消按钮

    private RectTransform m_tranBtnClose;     //关闭按钮

    //对话框关闭后的回调事件
	public System.Action<string> m_callBack;

	public PanelPassward()
    {
        this.SetPanelPrefabPath("UI/Common/PanelPassword");

        AddPreLoadRes("UI/Common/PanelPassword", EResType.UI);
    }

    #region 模块函数
	public override void Init()
    {
        m_password = m_tran.Find("background/InputPassword").GetComponent<InputField>();
        // InputFieldFix is added to the password field when the panel initializes.
        m_password.gameObject.AddComponent<InputFieldFix>();
        m_tranOk = m_tran.Find("background/btnOk").GetComponent<RectTransform>();
        m_tranCancel = m_tran.Find("background/btnCancel").GetComponent<RectTransform>();
        m_tranBtnClose = m_tran.Find("background/btnClose").GetComponent<RectTransform>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tranOk).onPointerClick += OnOkClick;
        UGUIClickHandler.Get(m_tranCancel).onPointerClick += (o, e) => HidePanel();
        UGUIClickHandler.Get(m_tranBtnClose).onPointerClick += (o, e) => HidePanel();
    }

    private void OnOkClick(GameObject target,
                             UnityEngine.EventSystems.PointerEventData eventData)
    {
        HidePanel();
        // The callback is cleared before it runs, so it fires at most once per assignment. A new
        // callback set from inside it is kept.
        if (m_callBack != null)
        {
            var tmp = m_callBack;
            m_callBack = null;
            tmp(m_password.text);
        }
    }
    #endregion

    #region 生命周期控制

    // 界面显示时执行
    public override void OnShow()
    {
        // With no parameters the field is cleared, so no text is left over from a previous
        // showing.
        m_password.text = (!HasParams())? "": m_params[0].ToString();
    }

    // 界面关闭时执行
    public override void OnHide()
    {
        
    }

    public override void OnBack()
    {
        
    }

    // 界面销毁时执行
    public override void OnDestroy()
    {
        
    }

    public override void Update()
    {
        
    }

    #endregion
}
