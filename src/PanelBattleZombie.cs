/*
 * Drives the zombie-mode battle HUD: hero and zombie head counts, the buttons and tips for
 * becoming a hero or matrix, and the matrix weapon-switch button. Init captures each child widget
 * and sets its starting visibility from ZombieHeroBehaviour and ZombieUltimateBehaviour flags,
 * hiding a widget when the matching singleton is null. After that, outside callers toggle widgets
 * through the Show methods. Button clicks, and on PC or web the Q and E keys, send actor-type
 * requests to the server or switch the main player's weapon. RefreshData recounts living players
 * from the battle model, and m_isShortRangeWeapon tracks which sprite the switch button shows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelBattleZombie : BasePanel
{
    private GameObject m_goZombieHeroInfo;
    private UIImgNumText m_kHeroCount;
    private UIImgNumText m_kZombieCount;
    private GameObject m_becomeHeroTip;
    private GameObject m_becomeHeroBtn;
    private GameObject m_becomeMatrixTip;
    private GameObject m_becomeMatrixBtn;
    private GameObject m_matrixSwitchWeapon;
    private Text m_pcKeyTipsText;

    /// <summary>
    /// Starts true, and ShowMatrixSwitchWeaponBtn resets it to true on every show or hide;
    /// OnSwitchWeapon flips it on each switch.
    /// </summary>
    private bool m_isShortRangeWeapon = true;
    
    public PanelBattleZombie()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattleZombie");
        AddPreLoadRes("Atlas/Battle", EResType.Atlas);
        AddPreLoadRes("UI/Battle/PanelBattleZombie", EResType.UI);
    }

    public override void Init()
    {
        m_kHeroCount = new UIImgNumText(m_tran.Find("ZombieHeroInfo/herocount"), "mode", "Battle", 0, -8);
        m_kZombieCount = new UIImgNumText(m_tran.Find("ZombieHeroInfo/zombiecount"), "mode", "Battle", 0, -8);

        m_becomeHeroTip = m_tran.Find("BecomeZombieHeroTip").gameObject;
        // Visibility comes from the behaviour singletons, so a panel built after a behaviour has
        // already set its flags starts in the matching state; a missing singleton means hidden.
        m_becomeHeroTip.TrySetActive(ZombieHeroBehaviour.singleton != null ? ZombieHeroBehaviour.singleton.isShowBecomeHeroTip : false);

        m_becomeHeroBtn = m_tran.Find("BecomeZombieHeroBtn").gameObject;
        m_becomeHeroBtn.TrySetActive(ZombieHeroBehaviour.singleton != null ? ZombieHeroBehaviour.singleton.isShowBecomeHeroTip : false);

        m_becomeMatrixTip = m_tran.Find("BecomeUltimateMatrixTip").gameObject;
        m_becomeMatrixTip.TrySetActive(ZombieUltimateBehaviour.singleton != null ? ZombieUltimateBehaviour.singleton.isShowBecomeMatrixTip : false);

        m_becomeMatrixBtn = m_tran.Find("BecomeUltimateMatrixBtn").gameObject;
        m_becomeMatrixBtn.TrySetActive(ZombieUltimateBehaviour.singleton != null ? ZombieUltimateBehaviour.singleton.isShowBecomeMatrixTip : false);

        m_goZombieHeroInfo = m_tran.Find("ZombieHeroInfo").gameObject;

        m_goZombieHeroInfo.TrySetActive(ZombieHeroBehaviour.singleton != null ? ZombieHeroBehaviour.singleton.isShowInfoPanel : false);

        m_matrixSwitchWeapon = m_tran.Find("MatrixSwitchWeaponBtn").gameObject;
        m_matrixSwitchWeapon.TrySetActive(ZombieUltimateBehaviour.singleton != null ? ZombieUltimateBehaviour.singleton.isShowMatrixSwitchWeapon : false);

        m_pcKeyTipsText = m_tran.Find("PcKeyTipsText").GetComponent<Text>();
        // The PC key hint starts hidden on every platform; only ShowBecomeHeroTip and
        // ShowBecomeMatrixTip turn it on, and only on PC or web.
        m_pcKeyTipsText.gameObject.TrySetActive(false);
    }
	
	public override void InitEvent()
	{
        UGUIClickHandler.Get(m_becomeHeroBtn).onPointerClick += OnBecomeHero;
        UGUIClickHandler.Get(m_becomeMatrixBtn).onPointerClick += OnBecomeMatrix;
        UGUIClickHandler.Get(m_matrixSwitchWeapon).onPointerClick += OnSwitchWeapon;

        // Keyboard shortcuts are registered only on PC and web; other platforms use only the click
        // handlers above.
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            AddEventListener("INPUT_KEY_Q_DOWN", delegate () 
            {
                // Q acts only while the switch button is visible, matching when a click on that
                // button is possible.
                if (m_matrixSwitchWeapon.activeSelf)
                {
                    OnSwitchWeapon(m_matrixSwitchWeapon);
                }
            });

            AddEventListener("INPUT_KEY_E_DOWN", delegate () 
            {
                // E tries the hero request first; the matrix request is sent only when the hero
                // button is hidden and the matrix button is shown, so one key press never sends
                // both.
                if (m_becomeHeroBtn.activeSelf)
                {
                    OnBecomeHero(null);
                }
                else if (m_becomeMatrixBtn.activeSelf)
                {
                    OnBecomeMatrix(null);
                }
            });
        }
	}
	
	public override void OnShow()
	{
        // Counts are recomputed only when the info block is visible; while hidden, the values stay
        // as last set.
        if (m_goZombieHeroInfo != null && m_goZombieHeroInfo.activeSelf)
        {
            RefreshData();
        }
	}

	public override void OnDestroy()
	{
    }
	
	public override void OnHide()
	{
    }

	public override void OnBack()
	{
	}
	
	public override void Update()
	{
	}

    void OnPlayerDie(BasePlayer killer, BasePlayer dier, int iLastHitPart, int weapon)
    {
        // A dying camp-3 player lowers the zombie count; a player in any other camp lowers the
        // hero count.
        if (dier.Camp == 3)
        {
            m_kZombieCount.value -= 1;
            return;
        }

        m_kHeroCount.value -= 1;
    }

    void OnPlayerLeave(BasePlayer player)
    {
        // Dead players are skipped, in line with counts that include only living players.
        if (player.isAlive)
        {
            if (player.Camp == 3)
            {
                m_kZombieCount.value -= 1;
            }
            else
            {
                m_kHeroCount.value -= 1;
            }
        }
    }


    void OnBecomeHero(GameObject target, PointerEventData eventData = null)
    {
        // Requests are sent only while the main player exists and is alive; actor type 100 is the
        // same type RefreshData counts as a hero.
        if (MainPlayer.singleton != null && MainPlayer.singleton.alive)
        {
            NetLayer.Send(new tos_fight_update_actor_type()
            {
                actor_type = 100
            });
        }
    }

    void OnBecomeMatrix(GameObject target, PointerEventData eventData = null)
    {
        if (MainPlayer.singleton != null && MainPlayer.singleton.alive)
        {
            NetLayer.Send(new tos_fight_update_actor_type()
            {
                actor_type = 4
            });
        }
    }

    void OnSwitchWeapon(GameObject target, PointerEventData eventData = null)
    {
        if (MainPlayer.singleton != null && MainPlayer.singleton.alive)
        {
            // preWeapon is set to the next weapon id first, and SwitchWeapon is then given that
            // same value.
            MainPlayer.singleton.weaponMgr.preWeapon = MainPlayer.singleton.GetNextWeaponID();
            MainPlayer.singleton.SwitchWeapon(MainPlayer.singleton.weaponMgr.preWeapon, true);
            // The range flag and the button sprite flip on every switch, whichever weapon
            // GetNextWeaponID returned.
            SetRangeWeapon(!m_isShortRangeWeapon);
        }
    }

    
    /// <summary>
    /// Recounts from scratch: every living player in the battle model is visited; camp 3 adds to
    /// zombies, and any other camp adds to heroes only when actor_type is 100. Example: living
    /// players in camps 3, 3 and 1, the last with actor type 100, give heroes 1 and zombies 2.
    /// </summary>
    public void RefreshData()
    {
        if (m_goZombieHeroInfo == null)
        {
            return;
        }

        int heroCount = 0;
        int zombieCount = 0;
        SBattleInfo battle = Singleton<PlayerBattleModel>.Instance.battle_info;
        foreach (var player in battle.m_allPlayers.Values)
        {
            if (player.alive)
            {
                if (player.camp == 3)
                {
                    zombieCount++;
                }
                else
                {
                    if (player.actor_type == 100)
                    {
                        heroCount++;
                    }
                }
            }
        }

        m_kHeroCount.value = heroCount;
        m_kZombieCount.value = zombieCount;
    }

    public void ShowZombieHeroInfo(bool isShow)
    {
        if (m_goZombieHeroInfo != null)
        {
            m_goZombieHeroInfo.TrySetActive(isShow);
        }
    }

    /// <summary>
    /// On PC or web this drives the shared key-hint text instead of the tip graphic. Showing writes
    /// the hero prompt with the key name bound to INPUT_KEY_E_DOWN; hiding keeps the text visible
    /// while either become button is still active, since E still acts on that button. On other
    /// platforms it toggles the hero tip graphic and always hides the key text.
    /// </summary>
    public void ShowBecomeHeroTip(bool isShow)
    {
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            if (isShow && m_pcKeyTipsText != null)
            {
                m_pcKeyTipsText.gameObject.TrySetActive(true);
                m_pcKeyTipsText.text = "Нажать " + GlobalBattleParams.singleton.GetPcKeyTextByKey("INPUT_KEY_E_DOWN") + "  стал Мегагероем";
            }
            else if (m_pcKeyTipsText != null)
            {
                m_pcKeyTipsText.gameObject.TrySetActive((m_becomeHeroBtn.activeSelf || m_becomeMatrixBtn.activeSelf) ? true : false);
            }
        }
        else
        {
            if (m_becomeHeroTip != null)
            {
                m_becomeHeroTip.TrySetActive(isShow);
            }

            if (m_pcKeyTipsText != null)
            {
                m_pcKeyTipsText.gameObject.TrySetActive(false);
            }
        }
    }

    public void ShowBecomeHeroBtn(bool isShow)
    {
        if (m_becomeHeroBtn != null)
        {
            m_becomeHeroBtn.TrySetActive(isShow);
        }
    }

    /// <summary>
    /// Mirrors ShowBecomeHeroTip with the matrix prompt and the matrix tip graphic; both methods
    /// write the same m_pcKeyTipsText, so the most recent call decides which prompt is shown.
    /// </summary>
    public void ShowBecomeMatrixTip(bool isShow)
    {
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            if (m_pcKeyTipsText == null && m_becomeHeroBtn == null)
            {
                return;
            }

            if (isShow)
            {
                m_pcKeyTipsText.gameObject.TrySetActive(true);
                m_pcKeyTipsText.text = "Нажать " + GlobalBattleParams.singleton.GetPcKeyTextByKey("INPUT_KEY_E_DOWN") + "  стал Биочудищем";
            }
            else
            {
                m_pcKeyTipsText.gameObject.TrySetActive((m_becomeHeroBtn.activeSelf || m_becomeMatrixBtn.activeSelf) ? true : false);
            }
            return;
        }

        if (m_becomeMatrixTip != null)
        {
            m_becomeMatrixTip.TrySetActive(isShow);
        }

        if (m_pcKeyTipsText != null)
        {
            m_pcKeyTipsText.gameObject.TrySetActive(false);
        }
    }

    public bool isMatrixSwitchWeaponBtnShow()
    {
        return m_matrixSwitchWeapon.activeSelf;
    }

    public void ShowBecomeMatrixBtn(bool isShow)
    {
        if (m_becomeMatrixBtn != null)
        {
            m_becomeMatrixBtn.TrySetActive(isShow);
        }
    }

    /// <summary>
    /// Every call, show or hide, resets the range flag to short range and reloads the button
    /// sprite.
    /// </summary>
    public void ShowMatrixSwitchWeaponBtn(bool isShow)
    {
        if (m_matrixSwitchWeapon != null)
        {
            m_matrixSwitchWeapon.TrySetActive(isShow);
            SetRangeWeapon(true);
        }
    }

    /// <summary>
    /// While the short-range flag is set the button shows the zombie_long_range_weapon sprite, and
    /// otherwise the short-range one; the sprite is loaded from the Battle atlas on each call.
    /// </summary>
    private void SetRangeWeapon(bool isShortRange)
    {
        m_isShortRangeWeapon = isShortRange;

        Image img = m_matrixSwitchWeapon.GetComponent<Image>();
        img.SetSprite(ResourceManager.LoadSprite("Battle", m_isShortRangeWeapon ? "zombie_long_range_weapon" : "zombie_short_range_weapon"));
    }
}
