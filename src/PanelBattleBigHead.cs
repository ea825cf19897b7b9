using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Big head mode overlay: the player's progress toward becoming a hero, the two camps' energy
/// share, the count of heroes in the player's camp, and the prompt and button that ask to become
/// one. Opened by BigHeadBehavior with the energy share and both camps' scores.
/// </summary>
class PanelBattleBigHead : BasePanel
{
    GameObject m_progress;
    Image m_progressBar;
    GameObject m_becomeHeroTip;
    GameObject m_becomeHeroBtn;
    GameObject m_heroTip;
    Image m_energyBar;
    Text m_txtScore1;
    Text m_txtScore2;
    GameObject m_countTips;
    Text m_txtCount;
    UIEffect m_progressEffect;

    /// <summary>
    /// 0 until SetProgressStage runs, so until then every progress call shows an empty bar.
    /// </summary>
    float m_progressStageRatio = 0;

    public PanelBattleBigHead()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattleBigHead");
        AddPreLoadRes("UI/Battle/PanelBattleBigHead", EResType.UI);
        AddPreLoadRes("Atlas/BigHead", EResType.Atlas);
    }

    public override void Init()
    {
        m_progress = m_tran.Find("progress_bar_bg").gameObject;
        m_progressBar = m_tran.Find("progress_bar_bg/progress_bar").GetComponent<Image>();
        m_becomeHeroTip = m_tran.Find("become_big_head_hero_tips_bg").gameObject;
        m_becomeHeroBtn = m_tran.Find("become_big_head_hero_btn").gameObject;
        m_heroTip = m_tran.Find("big_head_hero_now_tip").gameObject;
        m_energyBar = m_tran.Find("energy_bar_bg/energy_bar").GetComponent<Image>();
        m_txtScore1 = m_tran.Find("energy_bar_bg/score1").GetComponent<Text>();
        m_txtScore2 = m_tran.Find("energy_bar_bg/score2").GetComponent<Text>();
        m_countTips = m_tran.Find("count_tips").gameObject;
        m_txtCount = m_tran.Find("count_tips/count").GetComponent<Text>();
        m_becomeHeroTip.TrySetActive(false);
        m_becomeHeroBtn.TrySetActive(false);
        m_heroTip.TrySetActive(false);
        m_progressBar.fillAmount = 0;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_becomeHeroBtn).onPointerClick += OnBecomeHero;
    }

    /// <summary>
    /// Params: camp 1's share of the energy (0..1), then both camps' scores.
    /// </summary>
    public override void OnShow()
    {
        if (m_params == null || m_params.Length < 3)
            return;
        int score1 = (int)m_params[1];
        int score2 = (int)m_params[2];
        SetScores(score1, score2);
        if (score1 + score2 > 0)
            SetBigHeadEnergyProgress((float)m_params[0]);
        else
            ResetEnergyBar();
    }

    public override void OnDestroy()
    {
        if (m_progressEffect != null)
            m_progressEffect.Destroy();
        m_progressEffect = null;
    }

    /// <summary>
    /// stage is the number of level steps the bar is split into.
    /// </summary>
    public void SetProgressStage(int stage)
    {
        m_progressStageRatio = stage > 0 ? 1.0f / stage : 0f;
    }

    /// <summary>
    /// The bar fills to stage over the step count: with 4 steps, 2.5 gives 0.625.
    /// </summary>
    public void SetBigHeadProgress(float stage)
    {
        if (m_progressBar != null)
            m_progressBar.fillAmount = Mathf.Clamp01(stage * m_progressStageRatio);
    }

    public void SetScores(int score1, int score2)
    {
        m_txtScore1.text = score1.ToString();
        m_txtScore2.text = score2.ToString();
    }

    /// <summary>
    /// percent is camp 1's share of both camps' energy.
    /// </summary>
    public void SetBigHeadEnergyProgress(float percent)
    {
        if (m_energyBar != null)
            m_energyBar.fillAmount = Mathf.Clamp01(percent);
    }

    /// <summary>
    /// No energy on either side: the bar stands at the middle.
    /// </summary>
    public void ResetEnergyBar()
    {
        if (m_energyBar != null)
            m_energyBar.fillAmount = 0.5f;
    }

    public void ShowCountTips(bool isShow)
    {
        if (m_countTips != null)
            m_countTips.TrySetActive(isShow);
    }

    public void SetCountTips(int count, int maxCount)
    {
        if (m_txtCount != null)
            m_txtCount.text = count + "/" + maxCount;
    }

    public void ShowHeroTip(bool isShow)
    {
        if (m_heroTip != null)
            m_heroTip.TrySetActive(isShow);
    }

    public void ShowBecomeHeroTip(bool isShow)
    {
        if (m_becomeHeroTip == null)
            return;
        m_becomeHeroTip.TrySetActive(isShow);
        m_becomeHeroBtn.TrySetActive(isShow);
        // On desktop the touch hint gives way to the key bound to INPUT_KEY_E_DOWN.
        bool desktop = Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web;
        m_tran.Find("become_big_head_hero_tips_bg/become_big_head_hero_tips").gameObject.TrySetActive(!desktop);
        m_tran.Find("become_big_head_hero_tips_bg/PCkeyText").GetComponent<Text>().text = desktop
            ? "Щёлкните" + GlobalBattleParams.singleton.GetPcKeyTextByKey("INPUT_KEY_E_DOWN") + "  стал Головастиком"
            : "";
    }

    public void ShowProgressEffect(bool isShow)
    {
        if (isShow)
        {
            if (m_progressEffect != null)
                m_progressEffect.Play(false);
            else
                m_progressEffect = UIEffect.ShowEffect(m_progressBar.transform, "UI_pvevp_jindutiao", false);
        }
        else if (m_progressEffect != null)
        {
            m_progressEffect.Hide();
        }
    }

    public void ShowProgress(bool isShow)
    {
        if (m_progress != null)
            m_progress.TrySetActive(isShow);
    }

    void OnBecomeHero(GameObject target, PointerEventData eventData)
    {
        if (MainPlayer.singleton != null && MainPlayer.singleton.alive)
            NetLayer.Send(new tos_fight_update_actor_type() { actor_type = (int)EActorType.BEHEROED });
    }
}
