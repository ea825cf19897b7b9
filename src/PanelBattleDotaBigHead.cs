/*
 * Shows the big-head mode HUD: a progress bar, a hero tip, and a prompt with a button for becoming
 * the big-head hero. Callers set the stage count with SetProgressStage, which stores 1 / stage,
 * and every later fill value is multiplied by it. A glow effect on the bar is created the first
 * time it is shown and kept for reuse until OnDestroy. Init hides every element and empties the
 * bar, so nothing appears until a Show method is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class PanelBattleDotaBigHead : BasePanel
{
    const string HERO_TIP_TEXT = "Головарь с нами: {0}, чаще всех был Головастиком";

    GameObject m_progress;
    Image m_progressBar;
    GameObject m_becomeHeroTip;
    GameObject m_becomeBigHeadHeroTip;
    GameObject m_bigHeadHeroTip;
    GameObject m_becomeBigHeadHeroBtn;
    UIEffect m_progressEffect;

    /// <summary>
    /// Fill per unit of stage or score; it stays 0 until SetProgressStage runs, so the bar remains
    /// empty before then.
    /// </summary>
    float m_progressStageRatio = 0;
    int m_curKingCount = 0;
    int m_maxHeroCount = 0;

    public PanelBattleDotaBigHead()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattleDotaBigHead");

        AddPreLoadRes("UI/Battle/PanelBattleDotaBigHead", EResType.UI);
        AddPreLoadRes("Atlas/BigHead", EResType.Atlas);
    }

    public override void Init()
    {
        m_progress = m_tran.Find("progress_bar_bg").gameObject;
        m_progressBar = m_tran.Find("progress_bar_bg/progress_bar").GetComponent<Image>();
        m_becomeHeroTip = m_tran.Find("big_head_hero_now_tip").gameObject;
        m_becomeBigHeadHeroTip = m_tran.Find("become_big_head_hero_tips_bg").gameObject;
        m_bigHeadHeroTip = m_tran.Find("big_head_hero_now_tip").gameObject;
        m_becomeBigHeadHeroBtn = m_tran.Find("become_big_head_hero_btn").gameObject;
        m_becomeHeroTip.TrySetActive(false);
        m_becomeBigHeadHeroTip.TrySetActive(false);
        m_bigHeadHeroTip.TrySetActive(false);
        m_becomeBigHeadHeroBtn.TrySetActive(false);
        m_progressBar.fillAmount = 0;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_becomeBigHeadHeroBtn).onPointerClick += OnBecomeHero;
    }

    public override void OnShow()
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
        // Releases the effect made by ShowProgressEffect, if one was made.
        if (m_progressEffect != null)
        {
            m_progressEffect.Destroy();
        }
    }

    public override void Update()
    {
    }

    public void SetBigHeadProgress(float stage)
    {
        if (m_progressBar != null)
        {
            // After SetProgressStage(4) the ratio is 0.25, so a stage of 3 fills three quarters of
            // the bar.
            m_progressBar.fillAmount = stage * m_progressStageRatio;
        }
    }

    public void SetBigHeadFillAmount(float score)
    {
        if (m_progressBar != null)
        {
            m_progressBar.fillAmount = score * m_progressStageRatio;
        }
    }

    public void ShowHeroTip(bool isShow)
    {
        if (m_bigHeadHeroTip != null)
        {
            m_bigHeadHeroTip.TrySetActive(isShow);
        }
    }

    public void ShowBecomeHeroTip(bool isShow)
    {
        if (m_becomeBigHeadHeroTip != null && m_becomeBigHeadHeroBtn != null)
        {
            m_becomeBigHeadHeroTip.TrySetActive(isShow);
            m_becomeBigHeadHeroBtn.TrySetActive(isShow);

            // PC and web hide the touch tip and show text naming the key bound to
            // INPUT_KEY_E_DOWN; other platforms show the tip and clear that text.
            if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
            {
                m_tran.Find("become_big_head_hero_tips_bg/become_big_head_hero_tips").gameObject.TrySetActive(false);
                m_tran.Find("become_big_head_hero_tips_bg/PCkeyText").GetComponent<Text>().text = "Щёлкните" + GlobalBattleParams.singleton.GetPcKeyTextByKey("INPUT_KEY_E_DOWN") + "  стал Головастиком";
            }
            else
            {
                m_tran.Find("become_big_head_hero_tips_bg/become_big_head_hero_tips").gameObject.TrySetActive(true);
                m_tran.Find("become_big_head_hero_tips_bg/PCkeyText").GetComponent<Text>().text = "";
            }
        }
    }

    public void SetProgressStage(int stage)
    {
        m_progressStageRatio = 1.0f / stage;
    }

    public void ShowProgressEffect(bool isShow)
    {
        if (isShow)
        {
            // Replays the existing effect instead of spawning a second one; hiding keeps it for
            // the next show.
            if (m_progressEffect != null)
            {
                m_progressEffect.Play(false);
            }
            else
            {
                m_progressEffect = UIEffect.ShowEffect(m_progressBar.transform, "UI_pvevp_jindutiao", false);
            }
        }
        else
        {
            if (m_progressEffect != null)
            {
                m_progressEffect.Hide();
            }
        }
    }

    public void ShowProgress(bool isShow)
    {
        if (m_progress != null)
        {
            m_progress.TrySetActive(isShow);
        }
    }

    void OnBecomeHero(GameObject target, PointerEventData eventData)
    {
        // The request is sent only while the local player exists and is alive; otherwise the click
        // does nothing.
        if (MainPlayer.singleton != null && MainPlayer.singleton.alive)
        {
            NetLayer.Send(new tos_fight_update_actor_type() { actor_type = 1002 });
        }
    }
}
