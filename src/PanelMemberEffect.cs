/*
 * Plays a full-screen effect for the membership type passed as the first panel parameter and
 * closes when the screen is clicked. On destruction it releases the effect and, on iOS and the
 * listed Android SDK builds, may ask the SDK for a star rating.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PanelMemberEffect : BasePanel
{
    private UIEffect m_effect;

    public PanelMemberEffect()
    {
        SetPanelPrefabPath("UI/Member/PanelMemberEffect");

        AddPreLoadRes("Atlas/Member", EResType.Atlas);
        AddPreLoadRes("UI/Member/PanelMemberEffect", EResType.UI);
    }

    public override void Init()
    {
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran).onPointerClick += OnClkScreen;
    }

    public override void OnShow()
    {
        if (!HasParams())
        {
            return;
        }
        // The previous effect is destroyed before a new one is chosen, so repeated shows never
        // stack effects.
        if (m_effect != null)
        {
            m_effect.Destroy();
            m_effect = null;
        }
        // m_params[0] must be a MEMBER_TYPE or its underlying int; types other than MEMBER_NORMAL
        // and MEMBER_HIGH show nothing.
        MemberManager.MEMBER_TYPE enumType = (MemberManager.MEMBER_TYPE)m_params[0];
        if (enumType == MemberManager.MEMBER_TYPE.MEMBER_NORMAL)
        {
            m_effect = UIEffect.ShowEffect(m_tran, "UI_chongzhi_gongxinichengweihuiyuan", new Vector2(0, 0));
            return;
        }

        if (enumType == MemberManager.MEMBER_TYPE.MEMBER_HIGH)
        {
            m_effect = UIEffect.ShowEffect(m_tran, "UI_chongzhi_gongxinichengweizunguihuiyuan", new Vector2(0, 0));
        }
    }

    void OnSwitchToView(string name,params object[] args)
    {
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {
        if (m_effect != null)
        {
            m_effect.Destroy();
            m_effect = null;
        }

        if(Driver.m_platform == EnumPlatform.ios || SdkManager.isAndroidRu || SdkManager.isAndroidEn || SdkManager.isAndroidHk){
            // With no recorded pay info the rating request is skipped.
            if(SdkManager.payInfo == null){
                return;
            }

            // Requires both a positive Associator on the pay info and isGoComment before setting
            // m_logFrom and requesting the rating.
            if(SdkManager.payInfo.Associator > 0 &&  SdkManager.isGoComment()){
                SdkManager.m_logFrom = 2;
                SdkManager.getStarComment();
            }
        }
    }

    public override void Update()
    {

    }

    void OnClkScreen(GameObject target, PointerEventData eventData)
    {
        DestroyPanel();
    }
}
