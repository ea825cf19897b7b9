/*
 * Shows a small tip panel whose layout is chosen in OnShow by the integer in m_params[0]. Type 1
 * is a vote prompt: both buttons are shown, and each button sends a tos_fight_vote_kick with
 * pro_or_con 1 or 2 before hiding the panel. Type 2 is a notice that shows the two background
 * objects, two text lines and only the right button. Any other type, or a show without params,
 * leaves the widgets as they were. setCD records a real-time end point in seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelTransparentTip : BasePanel
{
    Text title;
    Text text0;
    Text text1;
    Text text2;
    Text textBtnL;
    Text textBtnR;
    GameObject goBtnL;
    GameObject goBtnR;
    GameObject goGBG;
    GameObject goRBG;
    int type;
    float _last_time;
    /// <summary>
    /// -1 means no countdown is set, and setCD also stores it for negative input.
    /// </summary>
    float _end_time = -1;

    #region built-in methods
    public PanelTransparentTip()
    {
        SetPanelPrefabPath("UI/Setting/PanelTransparentTip");

        AddPreLoadRes("UI/Setting/PanelTransparentTip", EResType.UI);
        AddPreLoadRes("Atlas/Setting", EResType.Atlas);
    }

    public override void Init()
    {
        title = m_tran.Find("Title").GetComponent<Text>();
        text0 = m_tran.Find("Text0").GetComponent<Text>();
        text1 = m_tran.Find("Text1").GetComponent<Text>();
        text2 = m_tran.Find("Text2").GetComponent<Text>();

        goBtnL = m_tran.Find("ButtonL").gameObject;
        goBtnR = m_tran.Find("ButtonR").gameObject;
        goGBG = m_tran.Find("GBG").gameObject;
        goRBG = m_tran.Find("RBG").gameObject;

        textBtnL = m_tran.Find("ButtonL/Text").GetComponent<Text>();
        textBtnR = m_tran.Find("ButtonR/Text").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(goBtnL.transform).onPointerClick += OnLeftBtnClick;
        UGUIClickHandler.Get(goBtnR.transform).onPointerClick += OnRightBtnClick;
    }

    private void OnLeftBtnClick(GameObject target, PointerEventData eventData)
    {
        // Type 1 is the vote prompt, so the left button sends pro_or_con 1; for any other type the
        // click only hides the panel.
        if (type == 1)
        {
            NetLayer.Send(new tos_fight_vote_kick() { pro_or_con = 1 });
        }
        HidePanel();
    }

    private void OnRightBtnClick(GameObject target, PointerEventData eventData)
    {
        if (type == 1)
        {
            NetLayer.Send(new tos_fight_vote_kick() { pro_or_con = 2 });
        }
        HidePanel();
    }

    public override void OnShow()
    {
        if (HasParams())
        {
            // m_params[0] must be a boxed int, because the unboxing cast throws for any other
            // type.
            type = (int)m_params[0];
            if (type == 1)
            {
                ExtendFuncHelper.TrySetActive(goGBG, false);
                ExtendFuncHelper.TrySetActive(goRBG, false);
                ExtendFuncHelper.TrySetActive(goBtnL, true);

                text1.text = string.Empty;
                text2.text = string.Empty;

                // m_params[1] must be a string, and type 2 also needs m_params[2] as a string.
                text0.text = (string)m_params[1];

                textBtnL.text = "Соглас.";
                textBtnR.text = "Против";
            }
            else if (type == 2)
            {
                ExtendFuncHelper.TrySetActive(goGBG, true);
                ExtendFuncHelper.TrySetActive(goRBG, true);
                // Hiding the left button leaves only the right button, labelled OK, for the
                // notice.
                ExtendFuncHelper.TrySetActive(goBtnL, false);

                text0.text = (string)m_params[1];
                text1.text = (string)m_params[2];
                text2.text = string.Empty;

                textBtnL.text = string.Empty;
                textBtnR.text = "ОК";
            }
        }
    }

    public override void OnHide()
    {
        
    }

    public override void OnBack()
    {
        return;
    }

    public override void OnDestroy()
    {
        
    }

    public override void Update()
    {
    }
    #endregion

    //秒
    public void setCD(int value)
    {
        // For example, with realtimeSinceStartup at 100 and value 5, _end_time becomes 105; a
        // value of -3 gives -1.
        _end_time = value < 0 ? -1 : UnityEngine.Time.realtimeSinceStartup + value;
        _last_time = 0;
    }
}
