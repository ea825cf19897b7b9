/*
 * Builds the battle HUD and holds the helpers its other parts call. Init finds the prefab's
 * children in a fixed order: crosshair, controls, info views, skills and taunt, then PC chat. It
 * then reads the control settings from GlobalBattleParams, applies them through the change*
 * methods, places the controls and hides the touch-only ones on PC. OnShow keeps the canvas off
 * until the viewed player is loaded. Banners and the progress bar are created on first use. The
 * kill feed's two parallel lists are trimmed by UpdateKillInfo. Several "Show...Btn" methods share
 * pcShortCutKeyECallBack, so the one called last decides what the E key does.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The battle panel's set-up (Init, OnShow) and the members its other parts call: the notice
/// banners and the progress bar, the crosshair, the control settings, the player event handlers
/// and the buttons shown for a moment (bomb, pick up, drop gun, spy, antidote).
/// </summary>
public partial class PanelBattle : BasePanel
{
    /// <summary>
    /// A second grenade press within this many seconds of the last one is dropped.
    /// </summary>
    private const float GRENADE_TIME_INTERVAL = 1f;
    /// <summary>
    /// A press held this long throws; a shorter one only switches to the grenade.
    /// </summary>
    private const float GRENADE_TIME_UP_DOWN_INTERVAL = 0.2f;

    /// <summary>
    /// Setting values that changeCrossType, changeJoystick and changeJoystickMove compare with
    /// exact float equality. A stored setting picks the circle, the new shoot layout or the
    /// floating stick only if it is exactly 0.3f or 0.2f.
    /// </summary>
    private const float CROSS_TYPE_CIRCLE = 0.3f;
    private const float JOYSTICK_NEW_SHOOT_UI = 0.2f;
    private const float JOYSTICK_MOVE_FLOAT = 0.2f;
    /// <summary>
    /// How long ShowMuchKillMsg keeps the streak on screen before its timer hides it.
    /// </summary>
    private const float MUCH_KILL_SHOW_TIME = 3f;
    /// <summary>
    /// After the last queued command voice starts, playFightDireAudio waits this long before it
    /// clears isplaying.
    /// </summary>
    private const float FIGHT_AUDIO_GAP = 1.5f;
    /// <summary>
    /// Each kill stays in the feed for five seconds after it arrives, and at most four rows show. A
    /// fifth kill pushes out the oldest at once, whatever its age.
    /// </summary>
    private const float KILL_MSG_SHOW_TIME = 5f;
    private const int KILL_MSG_MAX = 4;
    /// <summary>
    /// How long UpdateKillInfo leaves the tip line under the feed.
    /// </summary>
    private const float TIP_INFO_SHOW_TIME = 3f;

    /// <summary>
    /// The last three chat lines, kept across panel instances (Toc_fight_chat is static).
    /// </summary>
    private static List<ItemBattleChatInfo> m_chatDataList = new List<ItemBattleChatInfo>();
    /// <summary>
    /// A command voice is playing; later ones wait FIGHT_AUDIO_GAP seconds.
    /// </summary>
    private static bool isplaying = false;
    private static bool m_bIsShootDown = false;

    /// <summary>
    /// Added with AddMissingComponent in Init, so a Canvas already on the prefab is reused. OnShow
    /// turns it off to keep the panel out of view until the viewed player is loaded.
    /// </summary>
    private Canvas m_canvas;
    /// <summary>
    /// True only when the "RotationRough" battle setting is exactly 1.
    /// </summary>
    private bool m_useRotationRough = false;
    /// <summary>
    /// The crosshair visibility that was asked for. CheckBowCross combines it with the current
    /// weapon, so a later weapon change can decide between the gun and bow crosshairs without
    /// losing a hidden state.
    /// </summary>
    private bool m_crossHairVisible = true;
    /// <summary>
    /// Names the owner of the running progress bar, or "" when none has been set. StopProgressBar
    /// compares against it.
    /// </summary>
    private string m_progressBarKey = "";
    /// <summary>
    /// -1 means no streak timer is pending. Any other value is the id TimerManager returned, which
    /// ShowMuchKillMsg cancels before it starts a new one.
    /// </summary>
    private int m_muchKillTimer = -1;
    /// <summary>
    /// Set only while the pick-up hand is shown with an item. The hand's click does nothing when it
    /// is null.
    /// </summary>
    private DropItem m_pickUpItem;
    private DataGrid m_dataGridKill;
    /// <summary>
    /// Parallel to m_killMsgTimeList and always the same length: entry i is the kill message, and
    /// the matching time entry is when it arrived. Both lists are ordered oldest first.
    /// </summary>
    private List<toc_fight_actor_die> m_killMsgList = new List<toc_fight_actor_die>();
    private List<float> m_killMsgTimeList = new List<float>();
    private Text m_tipInfoText;
    /// <summary>
    /// The realtimeSinceStartup value at which the current tip line appeared.
    /// </summary>
    private float m_tipInfoTime;

    private partial class BeHitObj
    {
        private GameObject m_goBeHit;
        private Vector3 attackPos;
        private float m_fStartTime;
        private Image m_img;
    }

    #region 界面初始化

    public override void Init()
    {
        m_canvas = m_go.AddMissingComponent<Canvas>();
        m_parentRectTransform = m_tran as RectTransform;
        m_defaultControlPosInfo = ConfigManager.GetConfig<ConfigBattleUIControlPos>();
        gameRuleLine = WorldManager.singleton.gameRuleLine;
        m_timerID = -1;
        // Must be set before the Init* calls. InitControls shows the bag's PC key label, and
        // InitPcChat the PC chat line, only when this is false. The end of Init uses it to hide
        // the touch controls.
        isShowUIExcPC = Driver.m_platform != EnumPlatform.pc && Driver.m_platform != EnumPlatform.web;

        // The order matters. The change* calls below use the crosshair images and the joystick
        // objects these calls find, and pcHideList is filled by InitControls.
        InitCrossHair();
        InitControls();
        InitInfoViews();
        InitSkillAndTaunt();
        InitPcChat();

        m_touchRotationSmooth = new TouchRotationSmooth();
        m_touchRotationRough = new TouchRotationRough();
        // Only in the editor, a PanelTouch child panel is popped on the POP layer with its own
        // mouse events turned off.
        if (Application.isEditor)
        {
            m_panelTouch = UIManager.PopPanel<PanelTouch>(null, false, this, LayerType.POP, 0f);
            m_panelTouch.EnableMouseEvent = false;
        }

        // Each setting is read by name. The change* calls apply it, and each also stores the value
        // in its field again.
        m_crossType = GlobalBattleParams.singleton.GetBattleParam("CrossType");
        m_joystickType = GlobalBattleParams.singleton.GetBattleParam("JoystickType");
        m_joystickMoveType = GlobalBattleParams.singleton.GetBattleParam("JoystickMoveType");
        m_heavyKnifeAtkType = GlobalBattleParams.singleton.GetBattleParam("HeavyKnifeType");
        m_FightDirectionType = GlobalBattleParams.singleton.GetBattleParam("FightDirection");
        m_useRotationRough = GlobalBattleParams.singleton.GetBattleParam("RotationRough") == 1;
        changeCrossType(m_crossType);
        changeJoystick(m_joystickType);
        changeJoystickMove(m_joystickMoveType);
        changeFightDirection(m_FightDirectionType);

        // User-placed positions from PlayerPrefs are applied after the settings have switched the
        // layouts. The stick and shoot positions are then recomputed from the result.
        UpdateUserSetUIPos(ReadControlPosFromPlayerPrefs());
        UpdateJoyPos();
        UpdateShooterPos();

        // Touch-only controls are dropped on PC, where keys and the mouse do their work.
        foreach (GameObject go in pcHideList)
            go.TrySetActive(isShowUIExcPC);
    }

    private void InitCrossHair()
    {
        crosshairG0 = m_tran.Find("CrossHair").gameObject;
        m_crossHairs = new RectTransform[5];
        m_crossHairsColor = new Image[4];
        // m_crossHairsColor and m_crossHairs share their first four indices: 0 is right, 1 up, 2
        // left, 3 down. Slot 4 of m_crossHairs, set after the loop, is the center.
        string[] lines = { "right", "up", "left", "down" };
        for (int i = 0; i < lines.Length; i++)
        {
            m_crossHairsColor[i] = crosshairG0.transform.Find(lines[i]).GetComponent<Image>();
            m_crossHairs[i] = m_crossHairsColor[i].rectTransform;
        }
        m_crossHairs[4] = crosshairG0.transform.Find("center").GetComponent<RectTransform>();
        m_greenCrossHair = crosshairG0.transform.Find("green").GetComponent<Image>();
        // The green crosshair starts disabled, and the sight and bow crosshairs below start
        // hidden, so the plain crosshair is the only one showing after Init.
        m_greenCrossHair.enabled = false;
        m_CircleImg = crosshairG0.transform.Find("circle").GetComponent<Image>();
        m_CircleCrossImage = m_CircleImg.rectTransform;

        m_sightCrossHair = m_tran.Find("SightCrossHair").gameObject;
        m_CrossHairCenterImage = m_sightCrossHair.transform.Find("center").GetComponent<Image>();
        m_CrossHairHImage = m_sightCrossHair.transform.Find("horizontal").GetComponent<Image>();
        m_CrossHairVImage = m_sightCrossHair.transform.Find("vertical").GetComponent<Image>();
        m_sightCrossHair.TrySetActive(false);

        BowCrossHair = m_tran.Find("BowCrossHair").gameObject;
        bowPoint = BowCrossHair.transform.Find("point").gameObject;
        bowCircle = BowCrossHair.transform.Find("circle").gameObject;
        tranbowCircle = bowCircle.transform;
        BowCrossHair.TrySetActive(false);
    }

    private void InitControls()
    {
        // Every child is looked up by a fixed name. A renamed or missing child makes Find return
        // null and the next member access throws, which stops Init for the rest of the panel.
        m_goJoyback = m_tran.Find("Joyback").gameObject;
        m_JoybackImg = m_goJoyback.GetComponent<Image>();
        m_goJoystick = m_goJoyback.transform.Find("Joystick").gameObject;
        m_JoystickImg = m_goJoystick.GetComponent<Image>();
        m_goJoystickCross = m_goJoyback.transform.Find("Cross").gameObject;
        m_goJoystickTriangle = m_goJoyback.transform.Find("Triangle").gameObject;
        // The stick's position is recorded here, before UpdateUserSetUIPos moves any control later
        // in Init, so it keeps the prefab's layout.
        m_kOrigJoyPos = m_goJoyback.GetRectTransform().anchoredPosition;
        m_goAim = m_tran.Find("Aim").gameObject;
        m_rtAim = m_goAim.GetRectTransform();
        m_goShoot = m_tran.Find("Shoot").gameObject;
        m_rtShoot = m_goShoot.GetRectTransform();
        m_partnerCameraControllPanel = m_tran.Find("PartnerCameraControll");
        m_partnerCameraControllPanel.gameObject.TrySetActive(false);

        m_Jump = m_tran.Find("Jump").gameObject;
        m_goLeftJump = m_tran.Find("LeftJump").gameObject;
        m_Squat = m_tran.Find("Squat").gameObject;
        m_goGrenade = m_tran.Find("Grenade").gameObject;
        m_goFlashBomb = m_tran.Find("FlashBomb").gameObject;
        m_goSpy = m_tran.Find("Spy").gameObject;
        m_goSpy.TrySetActive(false);
        m_goSubFire = m_tran.Find("SubFire").gameObject;
        m_imgSubFire = m_goSubFire.GetComponent<Image>();
        m_LoadBullet = m_tran.Find("LoadBullet").gameObject;
        m_ReloadBulletMask = m_LoadBullet.transform.Find("mask").GetComponent<Image>();
        m_ReloadBulletCdText = m_LoadBullet.transform.Find("cd").GetComponent<Text>();
        m_goAutoSwitchGun = m_tran.Find("AutoSwitchGun").gameObject;
        m_Magnifier = m_tran.Find("Magnifier").GetComponent<Toggle>();
        m_UnMagnifier = m_tran.Find("UnMagnifier").gameObject;
        m_UnMagnifier.TrySetActive(false);
        // AddMissingComponent reuses a UIGunList or ArmorBullet that is already on the prefab
        // instead of adding a second one.
        m_goGunList = m_tran.Find("SwitchGun").gameObject.AddMissingComponent<UIGunList>();
        m_ArmorBullet = m_tran.Find("ArmorBullet").gameObject.AddMissingComponent<ArmorBullet>();
        m_goSwitchView = m_tran.Find("SwitchView").gameObject;
        m_btnSwitchView = m_goSwitchView.GetComponent<Button>();
        m_imgSwitchView = m_goSwitchView.GetComponent<Image>();
        m_goSwitchView.TrySetActive(false);
        m_bag = m_tran.Find("Bag").GetComponent<Button>();
        m_bagPCKey = m_bag.transform.Find("PCKey").gameObject;
        m_bagPCKey.TrySetActive(!isShowUIExcPC);
        m_bagview = m_tran.Find("BagView").gameObject;
        m_bagItems = m_bagview.transform.Find("content").gameObject.AddMissingComponent<DataGrid>();
        // Unlike the other grids, the bag rows come from a separately loaded prefab rather than a
        // template child of the list.
        m_bagItems.SetItemRender(ResourceManager.LoadUIRef("UI/Battle/ItemBag"), typeof(ItemBag));
        m_bagItems.autoSelectFirst = false;
        m_bagview.TrySetActive(false);
        m_switch = m_tran.Find("Switch").gameObject;
        m_goodjob = m_tran.Find("GoodJob").gameObject;
        m_goodjobnum = m_tran.Find("GoodJobNum").gameObject;
        m_gjobnum = m_goodjobnum.transform.Find("Text").GetComponent<Text>();
        m_switchHero = m_tran.Find("SwitchHero").gameObject;
        m_switchHero.TrySetActive(false);
        m_setting_btn = m_tran.Find("Setting").gameObject;
        m_audio_btn = m_tran.Find("Audio").gameObject;
        m_autoFire = m_tran.Find("AutoFire").gameObject;
        m_autoFireOn = m_autoFire.transform.Find("on");
        m_autoFireOff = m_autoFire.transform.Find("off");
        m_autoFireTip = m_autoFire.transform.Find("tip").GetComponent<Text>();
        m_FightDirectionBtn = m_tran.Find("FightDirection").gameObject;
        m_FightDirectionIcon = m_FightDirectionBtn.GetComponent<Image>();
        m_pcUnLock = m_tran.Find("PCUnLock").gameObject;
        m_pcUnLock.TrySetActive(false);
        m_goDropGunBtn = m_tran.Find("DropGun").gameObject;
        m_goDropGunBtn.TrySetActive(false);
        m_PickUpGunBtn = m_tran.Find("PickUpGun").gameObject;
        m_goDropGunImg = m_PickUpGunBtn.transform.Find("gun").gameObject;
        m_GunNameText = m_PickUpGunBtn.transform.Find("name").GetComponent<Text>();
        m_PickUpGunBtn.TrySetActive(false);
        m_goPickUpHander = m_tran.Find("PickUpHander").gameObject;
        m_goPickUpHanderImg = m_goPickUpHander.transform.Find("hand").gameObject;
        spriteAnimation = m_goPickUpHanderImg.AddMissingComponent<EasyImgAnimation>();
        m_goPickUpHander.TrySetActive(false);
        // The hand, pick-item and zombie buttons get their click handlers here. Their visibility
        // later only switches the objects on and off.
        UGUIClickHandler.Get(m_goPickUpHander).onPointerClick += OnClickPickUpHander;
        m_pickItemBtn = m_tran.Find("PickItem").gameObject;
        m_pickItemBtn.TrySetActive(false);
        UGUIClickHandler.Get(m_pickItemBtn).onPointerClick += OnClickPickItem;
        m_goZombie2Human = m_tran.Find("Zombie2Human").gameObject;
        m_goZombie2Human.TrySetActive(false);
        UGUIClickHandler.Get(m_goZombie2Human).onPointerClick += OnClickZombie2Human;

        JetGo = m_tran.Find("Jet").gameObject;
        JetBg = JetGo.transform.Find("bg").GetComponent<Image>();
        JetRed = JetGo.transform.Find("red").GetComponent<Image>();
        JetWhite = JetGo.transform.Find("white").GetComponent<Image>();
        JetGo.TrySetActive(false);

        GundamGo = m_tran.Find("Gundam").gameObject;
        gundamUp = GundamGo.transform.Find("up").gameObject;
        gundamDown = GundamGo.transform.Find("down").gameObject;
        gundamLeft = GundamGo.transform.Find("left").gameObject;
        gundamRight = GundamGo.transform.Find("right").gameObject;
        // The start local positions of the four gundam arrows are kept so they can be put back
        // later.
        UpVec = gundamUp.transform.localPosition;
        DownVec = gundamDown.transform.localPosition;
        LeftVec = gundamLeft.transform.localPosition;
        RightVec = gundamRight.transform.localPosition;
        GundamGo.TrySetActive(false);

        // The touch controls that Init hides when isShowUIExcPC is false. A new touch-only control
        // added to this list is hidden on PC and web too.
        pcHideList = new List<GameObject>() { m_goJoyback, m_goAim, m_goShoot, m_Jump, m_goLeftJump, m_Squat, m_LoadBullet, m_goSubFire };
    }

    private void InitInfoViews()
    {
        m_tranRoomTip = m_tran.Find("RoomTip");
        m_txtCenterName = m_tran.Find("CenterName");
        m_txtCenterName_txt = m_txtCenterName.GetComponent<Text>();
        m_txtCenterName.gameObject.TrySetActive(false);
        m_BattleSubInfo = m_tran.Find("SubInfo").gameObject.AddMissingComponent<UIBattleSubInfo>();
        m_panelmvp = m_tran.Find("MVP").gameObject;
        m_mvpname = m_panelmvp.transform.Find("name").GetComponent<Text>();
        m_panelmvp.TrySetActive(false);
        m_paneltitle = m_tran.Find("RoundBest").gameObject;
        m_title = m_paneltitle.transform.Find("Text").GetComponent<Text>();
        m_paneltitle.TrySetActive(false);
        m_goFps = m_tran.Find("Fps").gameObject;
        m_txtFps = m_goFps.GetComponent<Text>();
        m_goFps.TrySetActive(false);
        m_wifiIcon = m_tran.Find("Wifi").GetComponent<Image>();
        m_wifiText = m_wifiIcon.transform.Find("Text").GetComponent<Text>();
        m_tranPauseMask = m_tran.Find("PauseMask").GetComponent<RectTransform>();
        m_tranPauseMask.gameObject.TrySetActive(false);
        m_redObj.m_imgRed = m_tran.Find("BeHitRed").GetComponent<Image>();
        // Color is a struct, so the alpha is changed on a copy and written back. The red overlay
        // starts fully transparent, and with raycastTarget off it never takes touches meant for
        // the controls below.
        Color red = m_redObj.m_imgRed.color;
        red.a = 0f;
        m_redObj.m_imgRed.color = red;
        m_redObj.m_imgRed.raycastTarget = false;
        m_transScreenEffect = m_tran.Find("ScreenEffect");
        m_targetGuide = m_tran.Find("TargetGuide");
        m_spectatorInfo = m_tran.Find("SpectatorInfo").gameObject;

        m_muchKillMsg = m_tran.Find("MuchKill");
        m_goKillNum = m_muchKillMsg.Find("num").gameObject;
        m_goMuchKillIcon = m_muchKillMsg.Find("icon").gameObject;
        m_goBloodIcon = m_muchKillMsg.Find("blood").gameObject;
        m_muchKillMsg.gameObject.TrySetActive(false);

        // The kill feed: the latest kills, and under them the latest line the battle tells.
        GameObject killInfo = ResourceManager.LoadUI("UI/Battle/ViewKillInfo");
        killInfo.name = "KillInfo";
        // Parented with worldPositionStays false, so the loaded view keeps its prefab layout under
        // the panel.
        killInfo.transform.SetParent(m_tran, false);
        m_dataGridKill = killInfo.transform.Find("list/content").gameObject.AddMissingComponent<DataGrid>();
        m_dataGridKill.SetItemRender(killInfo.transform.Find("list/content/item").gameObject, typeof(KillMsgItemRender));
        m_dataGridKill.autoSelectFirst = false;
        m_dataGridKill.useClickEvent = false;
        m_tipInfoText = killInfo.transform.Find("tip").GetComponent<Text>();
        m_tipInfoText.gameObject.TrySetActive(false);
        // The teammate view: after a death, and for a spectator or a replay, whose player the HUD shows.
        m_go.AddMissingComponent<ChangeTeamView>().Init(m_tran);

        m_harmListTips = m_tran.Find("HarmList").gameObject;
        m_killerNameText = m_harmListTips.transform.Find("killer").GetComponent<Text>();
        m_beKillGunImg = m_harmListTips.transform.Find("gun").gameObject;
        m_harmTipGunNameText = m_harmListTips.transform.Find("gunName").GetComponent<Text>();
        // Rows are found as list/item0, list/item1 and so on. The prefab needs at least as many
        // rows as m_harmTextList has slots, which is also the index range SetHarmListInfo accepts.
        for (int i = 0; i < m_harmTextList.Length; i++)
            m_harmTextList[i] = m_harmListTips.transform.Find("list/item" + i).gameObject;
        m_harmListTips.TrySetActive(false);

        m_spyTipGo = m_tran.Find("SpyTip").gameObject;
        m_spyNumText = m_spyTipGo.transform.Find("num").GetComponent<Text>();
        m_spyTipGo.TrySetActive(false);
        m_goHadBombTip = m_tran.Find("HoldBombTip").gameObject;
        m_goHadBombTip.TrySetActive(false);

        m_goChat = m_tran.Find("Chat").gameObject;
        m_btnChatType = m_goChat.transform.Find("ChatType").GetComponent<Button>();
        m_btnChatInput = m_goChat.transform.Find("ChatInputBtn").GetComponent<Button>();
        m_chatInput = m_goChat.transform.Find("ChatInput").GetComponent<InputField>();
        m_dataGridChat = m_goChat.transform.Find("list/content").gameObject.AddMissingComponent<DataGrid>();
        m_dataGridChat.SetItemRender(m_goChat.transform.Find("list/content/item").gameObject, typeof(ItemBattleChatRender));
        m_dataGridChat.autoSelectFirst = false;
        m_dataGridChat.useClickEvent = false;

        m_fightVideoGo = m_tran.Find("FightVideo").gameObject;
        m_playSpeedText = m_fightVideoGo.transform.Find("btnMsgSpeed/Text").GetComponent<Text>();
        m_openDanMubtnText = m_fightVideoGo.transform.Find("btnOpenMsg/Text").GetComponent<Text>();
        // The replay controls show only if FightVideoManager.isPlayFight is already true when Init
        // runs.
        m_fightVideoGo.TrySetActive(FightVideoManager.isPlayFight);
    }

    private void InitSkillAndTaunt()
    {
        m_SkillList = m_tran.Find("SkillList").gameObject;
        m_weaponSkillTran = m_tran.Find("WeaponSkill");
        m_goPassiveSkill = m_tran.Find("PassiveSkill").gameObject;
        m_goPassiveSkillText = m_goPassiveSkill.transform.Find("Text").gameObject;

        m_PanelTaunt = m_tran.Find("Taunt").gameObject;
        m_BtnTaunt = m_PanelTaunt.transform.Find("btn").gameObject;
        m_tauntSkillMask = m_BtnTaunt.transform.Find("mask").GetComponent<Image>();
        m_Emotions = m_PanelTaunt.transform.Find("emotions").gameObject;
        // Emote children are named "0", "1" and so on, matching the index OnRefreshSkillWithParam
        // parses from a taunt's parameter.
        for (int i = 0; i < m_EmoItem.Length; i++)
            m_EmoItem[i] = m_Emotions.transform.Find(i.ToString()).gameObject;
        m_Emotions.TrySetActive(false);
        m_PanelTaunt.TrySetActive(false);
        m_showEmo = m_tran.Find("ShowEmo").gameObject;
        m_showEmoTex = m_showEmo.transform.Find("name").GetComponent<Text>();
        m_showEmoIcon = m_showEmo.transform.Find("icon").GetComponent<Image>();
        m_showEmo.TrySetActive(false);
    }

    private void InitPcChat()
    {
        m_pcChatInputGo = m_tran.Find("PCChat").gameObject;
        m_pcChatInputText = m_pcChatInputGo.transform.Find("input").GetComponent<InputField>();
        m_pcChatSend = m_pcChatInputGo.transform.Find("send").gameObject;
        m_pcChatChannel = m_pcChatInputGo.transform.Find("channel").GetComponent<Button>();
        // The PC chat line shows only where the touch controls are hidden, that is on PC and web.
        m_pcChatInputGo.TrySetActive(!isShowUIExcPC);
        UGUIClickHandler.Get(m_pcChatSend).onPointerClick += OnClickPcChatSend;
        UGUIClickHandler.Get(m_pcChatChannel.gameObject).onPointerClick += OnBtnChatTypeClick;
    }

    /// <summary>
    /// The panel stays hidden until the player it shows is loaded: a main player that is already
    /// in the scene shows it at once, otherwise Update polls for the viewer (and the load events
    /// that InitEvent listens to may come first).
    /// </summary>
    public override void OnShow()
    {
        // Read again on every show, not only in Init, so the panel uses WorldManager's rule line
        // as it is now.
        gameRuleLine = WorldManager.singleton.gameRuleLine;
        // The mode starts as NONE on each show. changeJoystickMove treats NONE like a control mode
        // when it decides whether to show the stick.
        m_mode = BattleViewMode.MODE_NONE;
        // The radar goes with the HUD (it is its child panel), so it comes back when the HUD does.
        m_panelBattleRadar = UIManager.PopPanel<PanelBattleRadar>(null, false, this, LayerType.POP, 0f);
        if (WorldManager.singleton.isMyViewerLoaded)
        {
            doShow();
        }
        else
        {
            // The panel stays open but unseen. The flag and the zeroed tick are the state used to
            // poll until the viewer is loaded.
            m_canvas.enabled = false;
            m_bCheckMyViewerLoaded = true;
            m_fCheckMyViewerTick = 0;
        }
    }

    #endregion

    #region 提示面板

    public void PlayNoticePanel(Sprite sprite, float duration = 3, bool voice = false, Vector2 pos = default(Vector2),
        NoticePanelProp prop = null, Vector3 scale = default(Vector3))
    {
        // Calls made while the panel is closed are dropped, not queued for later.
        if (!IsOpen())
            return;
        // The banner root is created on the first call and reused afterwards. A root destroyed
        // with the panel compares equal to null and is built again.
        if (m_goNoticePanel == null)
            m_noticePanel = CreateNoticePanel("NoticePanel", false, Vector2.zero, out m_goNoticePanel);
        // The default scale (0,0,0) stands for "not given" and becomes (1,1,1), so a zero scale
        // can't be asked for.
        m_goNoticePanel.transform.localScale = scale == default(Vector3) ? Vector3.one : scale;
        m_noticePanel.play(sprite, duration, voice, pos, prop);
    }

    public void PlayNoticePanel(string imgAtlas, string img, float duration = 3, Vector2 pos = default(Vector2),
        NoticePanelProp prop = null, bool voice = true, Vector3 scale = default(Vector3))
    {
        // Unlike the Sprite overload, voice comes after prop here and defaults to true.
        PlayNoticePanel(ResourceManager.LoadSprite(imgAtlas, img), duration, voice, pos, prop, scale);
    }

    public void StopNoticePanel()
    {
        // Does nothing before the first banner has been played.
        if (m_noticePanel != null)
            m_noticePanel.stop();
    }

    /// <summary>
    /// The second banner; it may carry a head icon and a role name beside the picture.
    /// </summary>
    public void PlayNoticePanel2(Sprite sprite, float duration = 3, bool voice = false, Vector2 pos = default(Vector2),
        NoticePanelProp prop = null, Vector3 scale = default(Vector3), string headIcon = "", string roleName = "")
    {
        if (!IsOpen())
            return;
        if (m_goNoticePanel2 == null)
            m_noticePanel2 = CreateNoticePanel("NoticePanel2", false, Vector2.zero, out m_goNoticePanel2);
        m_goNoticePanel2.transform.localScale = scale == default(Vector3) ? Vector3.one : scale;
        m_noticePanel2.play(sprite, duration, voice, pos, prop, headIcon, roleName);
    }

    public void PlayNoticePanel2(string imgAtlas, string img, float duration = 3, bool voice = false, Vector2 pos = default(Vector2),
        NoticePanelProp prop = null, Vector3 scale = default(Vector3), string headIcon = "", string roleName = "")
    {
        PlayNoticePanel2(ResourceManager.LoadSprite(imgAtlas, img), duration, voice, pos, prop, scale, headIcon, roleName);
    }

    /// <summary>
    /// Banners that wait their turn instead of replacing the one on screen; rootPos places the
    /// queue the first time it is used.
    /// </summary>
    public void PlayNoticePanelQueue(Sprite sprite, float duration = 3, bool voice = false, Vector2 pos = default(Vector2),
        NoticePanelProp prop = null, Vector2 rootPos = default(Vector2))
    {
        if (!IsOpen())
            return;
        // rootPos places the queue root only when it is created. Later calls with another rootPos
        // leave the root where the first call put it.
        if (m_goNoticePanel3 == null)
            m_noticePanel3 = CreateNoticePanel("NoticePanelQueue", true, rootPos, out m_goNoticePanel3);
        m_noticePanel3.play(sprite, duration, voice, pos, prop);
    }

    public void PlayNoticePanelQueue(string imgAtlas, string img, float duration = 3, bool voice = false, Vector2 pos = default(Vector2),
        NoticePanelProp prop = null, Vector2 rootPos = default(Vector2))
    {
        PlayNoticePanelQueue(ResourceManager.LoadSprite(imgAtlas, img), duration, voice, pos, prop, rootPos);
    }

    public void PlayNoticePanelQueue2(Sprite sprite, float duration = 3, bool voice = false, Vector2 pos = default(Vector2),
        NoticePanelProp prop = null, Vector2 rootPos = default(Vector2))
    {
        if (!IsOpen())
            return;
        // A separate root from PlayNoticePanelQueue, so the two queues play independently of each
        // other.
        if (m_goNoticePanel4 == null)
            m_noticePanel4 = CreateNoticePanel("NoticePanelQueue2", true, rootPos, out m_goNoticePanel4);
        m_noticePanel4.play(sprite, duration, voice, pos, prop);
    }

    public void PlayNoticePanelQueue2(string imgAtlas, string img, float duration = 3, bool voice = false, Vector2 pos = default(Vector2),
        NoticePanelProp prop = null, Vector2 rootPos = default(Vector2))
    {
        PlayNoticePanelQueue2(ResourceManager.LoadSprite(imgAtlas, img), duration, voice, pos, prop, rootPos);
    }

    /// <summary>
    /// A banner root under the panel that lets clicks through to the controls below it.
    /// </summary>
    private BattleNoticePanel CreateNoticePanel(string name, bool useQueue, Vector2 rootPos, out GameObject go)
    {
        go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(m_tran, false);
        go.GetRectTransform().anchoredPosition = rootPos;
        CanvasGroup group = go.AddComponent<CanvasGroup>();
        group.interactable = false;
        group.blocksRaycasts = false;
        BattleNoticePanel panel = go.AddMissingComponent<BattleNoticePanel>();
        // useQueue is set once at creation, so the same root always keeps its queueing mode.
        panel.useQueue = useQueue;
        return panel;
    }

    /// <summary>
    /// A player took another role: the banner shows the role's icon and the player's name.
    /// </summary>
    public void PlayChangeRoleNotice(BasePlayer player, int role)
    {
        if (player == null)
            return;
        ConfigItemLine roleLine = ItemDataManager.GetItem(role);
        NoticePanelProp prop = new NoticePanelProp();
        // A role id with no item line gives an empty message and an empty head icon, but the
        // player's name still shows.
        prop.msg = roleLine != null ? roleLine.DispName : "";
        prop.txtPos = new Vector2(60, 0);
        // The sprite is null, so this banner carries only the text, set 60 units right, plus the
        // role icon and the name. It sits 120 units up at scale one.
        PlayNoticePanel2((Sprite)null, 3f, false, new Vector2(0, 120), prop, default(Vector3), roleLine != null ? roleLine.Icon : "", player.PlayerName);
    }

    /// <summary>
    /// One progress bar at a time; key names its owner, so StopProgressBar only stops the bar that
    /// owner started.
    /// </summary>
    public void PlayProgressBar(string bgAtlas, string bg, string progressAtlas, string progress, string msg,
        float duration, ProgressBarProp prop, string key, string tool = "")
    {
        if (!IsOpen())
            return;
        if (m_goProgressBar == null)
        {
            m_goProgressBar = new GameObject("ProgressBar", typeof(RectTransform));
            m_goProgressBar.transform.SetParent(m_tran, false);
            m_progressBar = m_goProgressBar.AddComponent<UIProgressBar>();
        }
        // A new play takes the key over. Example: A plays, B plays, then StopProgressBar("A") does
        // nothing and only StopProgressBar("B") stops the bar.
        m_progressBarKey = key;
        m_progressBar.play(bgAtlas, bg, progressAtlas, progress, msg, duration, prop, tool);
    }

    public void StopProgressBar(string key)
    {
        // Before the first play there is no bar, so every stop is ignored.
        if (m_progressBar == null || m_progressBarKey != key)
            return;
        m_progressBarKey = "";
        m_progressBar.stop();
    }

    #endregion

    #region 准星

    private void SetCrossHairVisible(bool visible)
    {
        m_crossHairVisible = visible;
        CheckBowCross();
    }

    /// <summary>
    /// A bow shows its own crosshair (the charge circle) in place of the gun's.
    /// </summary>
    public void CheckBowCross()
    {
        if (crosshairG0 == null)
            return;
        // Uses the player being watched when there is one, otherwise the main player.
        BasePlayer player = WorldManager.singleton.curPlayer != null ? WorldManager.singleton.curPlayer : MainPlayer.singleton;
        bool bow = player != null && player.curWeapon != null && player.curWeapon.isBow;
        crosshairG0.TrySetActive(m_crossHairVisible && !bow);
        BowCrossHair.TrySetActive(m_crossHairVisible && bow);
        // Without a bow the circle's scale goes back to one, so the next bow starts from full size
        // and not from where the last one was left.
        if (!bow)
            tranbowCircle.localScale = Vector3.one;
    }

    /// <summary>
    /// 0.3 is the circle; any other type is the four lines.
    /// </summary>
    private void changeCrossType(float type)
    {
        m_crossType = type;
        // Example: 0.3f shows the circle and hides the four line images; 0.2f or any other value
        // does the opposite.
        bool circle = m_crossType == CROSS_TYPE_CIRCLE;
        m_CircleCrossImage.gameObject.TrySetActive(circle);
        for (int i = 0; i < m_crossHairsColor.Length; i++)
            m_crossHairsColor[i].gameObject.TrySetActive(!circle);
    }

    #endregion

    #region 操作设置

    /// <summary>
    /// 0.2 is the new shoot layout, with the larger stick reach and the direction marks.
    /// </summary>
    private void changeJoystick(float type)
    {
        m_joystickType = type;
        // Only exactly 0.2f switches on the new shoot layout. The direction marks are hidden each
        // time and the stick is placed again.
        isNewShootUI = type == JOYSTICK_NEW_SHOOT_UI;
        ShowJoyCrossAndTriangle(false);
        UpdateJoyPos();
    }

    /// <summary>
    /// 0.1 keeps the stick where it is; 0.2 floats it to where the finger lands, using a copy
    /// of the back plate that touches move.
    /// </summary>
    private void changeJoystickMove(float type)
    {
        m_joystickMoveType = type;
        // The clone is made once, the first time the floating type is chosen, and kept afterwards.
        // It is hidden here whatever the type.
        if (type == JOYSTICK_MOVE_FLOAT && m_cloneJoybackGo == null)
        {
            m_cloneJoybackGo = UIHelper.Instantiate(m_goJoyback);
            m_cloneJoybackGo.name = "JoybackClone";
            m_cloneJoybackRt = m_cloneJoybackGo.GetRectTransform();
        }
        if (m_cloneJoybackGo != null)
            m_cloneJoybackGo.TrySetActive(false);
        bool ctrl = (m_mode & BattleViewMode.MODE_CTRL) != 0 || m_mode == BattleViewMode.MODE_NONE;
        // The fixed back plate shows only in a control mode (or NONE), on touch platforms, and
        // when the stick does not float. Example: the floating type hides it even in control mode.
        m_goJoyback.TrySetActive(ctrl && isShowUIExcPC && type != JOYSTICK_MOVE_FLOAT);
        UpdateJoyPos();
    }

    /// <summary>
    /// 0 hides the fight direction button; other values show it.
    /// </summary>
    private void changeFightDirection(float type)
    {
        m_FightDirectionType = type;
        // The button also stays hidden while watching a battle. Choosing 0 closes an open
        // direction panel as well.
        m_FightDirectionBtn.TrySetActive(type != 0 && !WorldManager.singleton.isViewBattleModel);
        if (type == 0 && m_FightDirectionPanel != null)
            m_FightDirectionPanel.TrySetActive(false);
    }

    /// <summary>
    /// A new knife setting starts from the light attack.
    /// </summary>
    private void changeHeavyKnifeMode(float type)
    {
        m_heavyKnifeAtkType = type;
        // The heavy mode is always turned off, and the icon is refreshed to match.
        isHeavyKnifeModeOn = false;
        changeHeavyKnifeTypeIcon();
    }

    /// <summary>
    /// Normal mode: the knife's sub-fire button is the heavy attack. Otherwise it toggles heavy
    /// mode for the fire button.
    /// </summary>
    private bool isNormalKnifeMode()
    {
        // Only exactly 0 counts as normal mode.
        return m_heavyKnifeAtkType == 0;
    }

    /// <summary>
    /// The PC chat line has the keyboard: the battle keys are off.
    /// </summary>
    private bool isPcChatShow
    {
        get
        {
            // True only while the PC chat line is active in the hierarchy and its input field is
            // the selected object.
            return m_pcChatInputText != null && m_pcChatInputGo.activeInHierarchy && EventSystem.current != null
                && EventSystem.current.currentSelectedGameObject == m_pcChatInputText.gameObject;
        }
    }

    public static bool isPcChatLimit
    {
        get
        {
            // The panel is looked up on every read. With no PanelBattle, or a closed one, the
            // limit is off.
            PanelBattle panel = UIManager.GetPanel<PanelBattle>();
            return panel != null && panel.IsOpen() && panel.isPcChatShow;
        }
    }

    private void OnClickPcChatSend(GameObject target, PointerEventData eventData)
    {
        OnChatEditEnd(m_pcChatInputText.text);
        m_pcChatInputText.text = "";
        // Deselecting gives the keys back, because isPcChatShow is false as soon as the input
        // field is no longer selected.
        EventSystem.current.SetSelectedGameObject(null);
    }

    #endregion

    #region 界面模式

    /// <summary>
    /// What the view mode bits leave to the game's state: throwables, the bag, the view switch,
    /// the spy and jet pack controls, the crosshair and the team hero view.
    /// </summary>
    private void refreshViewModeByLogic()
    {
        // Grenade and flash-bomb buttons never show on PC or web, whatever the game state.
        m_goGrenade.TrySetActive(IsGrenadeVisible() && isShowUIExcPC);
        m_goFlashBomb.TrySetActive(IsFlashBombVisible() && isShowUIExcPC);
        bool alive = MainPlayer.singleton != null && MainPlayer.singleton.isAlive;
        // The bag needs the weapon mode bit, a living main player, not watching, not super hero,
        // and at least one bag entry. Hiding the button also closes the bag view.
        bool bag = (m_mode & BattleViewMode.MODE_WEAPON) != 0 && alive && !WorldManager.singleton.isViewBattleModel
            && !WorldManager.singleton.isSuperHero && WorldManager.singleton.m_bagdata != null && WorldManager.singleton.m_bagdata.Length > 0;
        m_bag.gameObject.TrySetActive(bag);
        if (!bag)
            m_bagview.TrySetActive(false);
        // The view-switch button shows while watching a battle or while the main player is dead.
        ShowSwitchViewBtn(WorldManager.singleton.isViewBattleModel || (MainPlayer.singleton != null && MainPlayer.singleton.isDead));
        ShowSpyBtn(MainPlayer.singleton);
        setupTeamHeroInfoPanel(m_mode);
        // Exactly MODE_DEAD hides the crosshair. Any mode with the sniper bit leaves it as it is,
        // and every other mode shows it.
        if (m_mode == BattleViewMode.MODE_DEAD)
            SetCrossHairVisible(false);
        else if ((m_mode & BattleViewMode.MODE_SNIPER) == 0)
            SetCrossHairVisible(true);
        CheckJetPack();
        if (MainPlayer.singleton != null && MainPlayer.singleton.isGunDam)
            FixGundamModeUI(true);
        RefreshAutoFire();
    }

    private void setupGunRoutePanel(uint mode)
    {
        // Without the bit, an existing route panel is hidden. When the bit returns, the same
        // object is shown and refreshed rather than loaded again.
        if ((mode & BattleViewMode.MODE_GUN_ROUTE) == 0)
        {
            if (m_gun_route_panel != null)
                m_gun_route_panel.gameObject.TrySetActive(false);
            return;
        }
        if (m_gun_route_panel != null)
        {
            m_gun_route_panel.gameObject.TrySetActive(true);
            m_gun_route_panel.updateData();
            return;
        }
        // While the load is running, further calls return at once, so the prefab is loaded only
        // once.
        if (m_gun_route_loading)
            return;
        m_gun_route_loading = true;
        ResourceManager.LoadUI("UI/Battle/BattleGunRoutePanel", delegate (GameObject go)
        {
            m_gun_route_loading = false;
            // The panel may be gone, or the mode may have dropped the bit, by the time the load
            // finishes. In that case the callback returns without attaching the loaded object.
            if (m_go == null || (m_mode & BattleViewMode.MODE_GUN_ROUTE) == 0)
                return;
            go.transform.SetParent(m_tran, false);
            go.transform.localScale = Vector3.one;
            m_gun_route_panel = go.AddMissingComponent<BattleGunRoutePanel>();
            m_gun_route_panel.updateData();
        });
    }

    private void setupTeamGunRoutePanel(uint mode)
    {
        // Works like setupGunRoutePanel, with its own bit, prefab, field and loading flag, so both
        // route panels can exist at once.
        if ((mode & BattleViewMode.MODE_GUN_ROUTE_TEAM) == 0)
        {
            if (m_team_gun_route_panel != null)
                m_team_gun_route_panel.gameObject.TrySetActive(false);
            return;
        }
        if (m_team_gun_route_panel != null)
        {
            m_team_gun_route_panel.gameObject.TrySetActive(true);
            m_team_gun_route_panel.updateData();
            return;
        }
        if (m_team_gun_route_loading)
            return;
        m_team_gun_route_loading = true;
        ResourceManager.LoadUI("UI/Battle/BattleTeamGunRoutePanel", delegate (GameObject go)
        {
            m_team_gun_route_loading = false;
            if (m_go == null || (m_mode & BattleViewMode.MODE_GUN_ROUTE_TEAM) == 0)
                return;
            go.transform.SetParent(m_tran, false);
            go.transform.localScale = Vector3.one;
            m_team_gun_route_panel = go.AddMissingComponent<BattleTeamGunRoutePanel>();
            m_team_gun_route_panel.updateData();
        });
    }

    /// <summary>
    /// Buttons that belong to one moment of a round; the round's end takes them away.
    /// </summary>
    private void UnshowSomeBtn()
    {
        // Besides hiding these buttons, it clears pcShortCutKeyECallBack, so the E key does
        // nothing until another button sets it again.
        ShowPlaceBombBtn(false);
        ShowRemoveBombBtn(false);
        ShowRescueBtn(false);
        ShowReviveBtn(false);
        ShowBuyBuffBtn(false);
        ShowBuyGunBtn(false);
        ShowBuyBulletBtn(false);
        ShowPickUpHander(false);
        ShowDropGunImg(false, null);
        ShowPickItem(false, null, null);
        ShowZombie2HumanBtn(false, Vector2.zero);
        m_bagview.TrySetActive(false);
        pcShortCutKeyECallBack = null;
    }

    private void UpdateBag()
    {
        List<p_bag> bags = new List<p_bag>();
        if (WorldManager.singleton.m_bagdata != null)
        {
            foreach (p_bag bag in WorldManager.singleton.m_bagdata)
            {
                // Null entries are skipped. Missing bag data gives an empty grid.
                if (bag != null)
                    bags.Add(bag);
            }
        }
        m_bagItems.Data = bags.ToArray();
    }

    private void CheckJetPack()
    {
        // The jet control needs a main player who can fly and is alive.
        bool fly = MainPlayer.singleton != null && MainPlayer.singleton.canFly && MainPlayer.singleton.isAlive;
        JetGo.TrySetActive(fly);
    }

    #endregion

    #region 技能

    private void OnSkillItemClick(GameObject target, PointerEventData eventData)
    {
        SkillItemRender render = target.GetComponent<SkillItemRender>();
        // Nothing happens while the main player is forbidden to use skills, or when the clicked
        // object has no SkillItemRender.
        if (render != null && MainPlayer.singleton != null && !MainPlayer.singleton.ForbidUseSkill)
            render.UseSkill();
    }

    /// <summary>
    /// The skill was just used: its button starts the cooldown.
    /// </summary>
    private void OnRefreshSkillItem(int skillId)
    {
        SkillItemRender render;
        // The render is found by skill id. An unknown id, or a render that has been removed, is
        // ignored.
        if (m_dicSkillItemRender.TryGetValue(skillId, out render) && render != null)
            render.frozen = true;
    }

    /// <summary>
    /// A taunt with an emote: the emote picture and the taunting player's name show for a while.
    /// </summary>
    private void OnRefreshSkillWithParam(int skillId, string skillParam, int playerId, long tauntedPlayerId)
    {
        // Only the taunt skill carries an emote.
        if (HideBehavior.tauntSkill == null || skillId != HideBehavior.tauntSkill.ID)
            return;
        int index;
        // The parameter must parse to a valid emote index. Example: "2" shows the third emote,
        // while "x" or "-1" shows nothing.
        if (!int.TryParse(skillParam, out index) || index < 0 || index >= m_EmoItem.Length)
            return;
        BasePlayer player = WorldManager.singleton.GetPlayerById(playerId);
        m_showEmoTex.text = player != null ? player.PlayerName : "";
        Image emo = m_EmoItem[index].GetComponent<Image>();
        m_showEmoIcon.SetSprite(emo != null ? emo.sprite : null);
        m_showEmo.TrySetActive(true);
        // showCD and showStartTime record that the emote is showing and when it appeared.
        showCD = true;
        showStartTime = Time.realtimeSinceStartup;
    }

    #endregion

    #region 玩家事件

    private void OnPlayerSetState(BasePlayer player)
    {
        // Only state changes of the main player rebuild the view mode.
        if (player != null && player == MainPlayer.singleton)
            autoSetupViewMode();
    }

    private void OnPlayerDie(BasePlayer killer, BasePlayer dier, int lastHitPart, int weapon)
    {
        if (dier == null)
            return;
        if (dier == MainPlayer.singleton)
        {
            // The main player's death calls the shoot button's release handler with no target or
            // event, closes the taunt panel, removes the moment buttons and rebuilds the view
            // mode.
            OnShootPointerUp(null, null);
            OnShowPanelTaunt(false);
            UnshowSomeBtn();
            autoSetupViewMode();
        }
        // In hide mode, a selected player's death refreshes the praise display.
        if (dier.PlayerId == m_iSelectedPlayerID && WorldManager.singleton.isHideModeOpen)
            UpdatePraise();
    }

    /// <summary>
    /// The main player starts dying (rescue modes): the dead view until rescued or dead.
    /// </summary>
    private void OnPlayerStartDie()
    {
        OnShootPointerUp(null, null);
        autoSetupViewMode();
    }

    private void OnPlayerRevive(string eventName, BasePlayer player)
    {
        if (player == null || player != MainPlayer.singleton)
            return;
        autoSetupViewMode();
        // After a revive, the main player becomes the selected player.
        m_iSelectedPlayerID = player.PlayerId;
        OnUpdateRoleEquip();
    }

    private void OnRescuePlayer(toc_fight_actor_rescued data)
    {
        // Only the rescue of the player whose rescue button was shown clears that id and hides the
        // button.
        if (data.actor == m_iBeRescuedPlayerID)
        {
            m_iBeRescuedPlayerID = 0;
            ShowRescueBtn(false);
        }
        if (MainPlayer.singleton != null && data.actor == MainPlayer.singleton.PlayerId)
            autoSetupViewMode();
    }

    private void OnPlayerUseRevivecoin(toc_fight_survival_use_revivecoin data)
    {
        if (MainPlayer.singleton != null && data.actor == MainPlayer.singleton.PlayerId)
        {
            ShowReviveBtn(false);
            autoSetupViewMode();
        }
    }

    #endregion

    #region 语音指令

    /// <summary>
    /// Plays the next queued command voice; when the queue is empty the next command plays at once
    /// again.
    /// </summary>
    private void playFightDireAudio()
    {
        // An empty queue resets the current voice and clears isplaying, so the next command plays
        // at once.
        if (_fight_audio_play_list.Count == 0)
        {
            _current_fight_audio = 0;
            isplaying = false;
            return;
        }
        // Example: with queue [3, 5] this plays "command_3" and leaves [5]. The next call plays
        // "command_5", empties the queue and starts the timer.
        _current_fight_audio = _fight_audio_play_list.Dequeue();
        AudioManager.PlayFightUIVoice("command_" + _current_fight_audio, true);
        if (_fight_audio_play_list.Count == 0)
        {
            // The flag is cleared only if nothing was queued during the gap. A command queued in
            // the meantime keeps isplaying set.
            TimerManager.SetTimeOut(FIGHT_AUDIO_GAP, () =>
            {
                if (_fight_audio_play_list.Count == 0)
                    isplaying = false;
            });
        }
    }

    #endregion

    #region 炸弹、间谍、解药

    public void ShowRemoveBombBtn(bool isShow = true)
    {
        // While the button shows, the E key runs the same handler as the button. Hiding it clears
        // the key.
        pcShortCutKeyECallBack = isShow ? new UGUIClickHandler.PointerEvetCallBackFunc(OnClickRemoveBombBtn) : null;
        // On PC or web with the E key auto-defined, the button uses the PC sprite; otherwise it
        // uses the touch sprite. Both sit at (-266, 0) under the panel. The field is passed by
        // ref, so ShowBtn can assign it.
        if ((Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web) && GlobalBattleParams.singleton.IsPcKeyAutoDefine("INPUT_KEY_E_DOWN"))
        {
            UIHelper.ShowBtn(ref m_goRemoveBombBtn, "RemoveBomb", "BattleNew", "PC_removebomb", new Vector2(-266, 0), OnClickRemoveBombBtn, isShow, null, m_tran);
            return;
        }
        UIHelper.ShowBtn(ref m_goRemoveBombBtn, "RemoveBomb", "Battle", "removebomb", new Vector2(-266, 0), OnClickRemoveBombBtn, isShow, null, m_tran);
    }

    private void OnClickRemoveBombBtn(GameObject target, PointerEventData eventData)
    {
        // Uses the burst point recorded in m_iBurstPoint.
        if (BurstBehavior.singleton != null)
            BurstBehavior.singleton.UnPlaceBomb(m_tran, m_iBurstPoint);
    }

    /// <summary>
    /// self: the main player carries the bomb; otherwise the watched player does.
    /// </summary>
    private void ShowHoldBombTipSprite(bool isShow, bool self)
    {
        m_goHadBombTip.TrySetActive(isShow);
        Text text = m_goHadBombTip.GetComponentInChildren<Text>();
        // The tip's text shows only when the main player carries the bomb himself.
        if (isShow && text != null)
            text.gameObject.TrySetActive(self);
    }

    private void ShowSpyBtn(BasePlayer player)
    {
        // Calls for any player other than the main player leave the button as it is.
        if (player == null || player != MainPlayer.singleton || m_goSpy == null)
            return;
        // The button shows only in spy mode, for a living main player whose server actor type is
        // Spy.
        bool show = WorldManager.singleton.isSpyModeOpen && player.isAlive && player.serverData != null
            && player.serverData.actor_type == (int)EActorType.Spy;
        m_goSpy.TrySetActive(show);
    }

    public void ShowSpyTip(bool isShow)
    {
        m_spyTipGo.TrySetActive(isShow);
    }

    public void UpdateSpyNumInof(int num)
    {
        m_spyNumText.text = num.ToString();
    }

    public void ShowZombie2HumanBtn(bool isShow, Vector2 pos)
    {
        if (isShow)
        {
            // The position is set before the button shows. While it shows, the E key does the same
            // as a click.
            m_goZombie2Human.GetRectTransform().anchoredPosition = pos;
            pcShortCutKeyECallBack = OnClickZombie2Human;
        }
        m_goZombie2Human.TrySetActive(isShow);
    }

    private void OnClickZombie2Human(GameObject target, PointerEventData eventData)
    {
        // The E callback is cleared first, so a second press sends nothing. The event is
        // dispatched without arguments, so only zero-argument listeners of that name receive it.
        pcShortCutKeyECallBack = null;
        GameDispatcher.Dispatch(ZombieUltimateEvent.START_ZOMBIE2HUMAN);
    }

    #endregion

    #region 拾取与扔枪

    public void ShowDropGunBtn(bool isShow)
    {
        // The drop button never shows while watching a battle.
        m_goDropGunBtn.TrySetActive(isShow && !WorldManager.singleton.isViewBattleModel);
    }

    private void OnClickDropGun(GameObject target, PointerEventData eventData)
    {
        if (DropGunBehavior.singleton == null || MainPlayer.singleton == null)
            return;
        // A bomb holder drops the C4 instead of the gun.
        if (MainPlayer.singleton.isBombHolder)
            DropGunBehavior.singleton.OnDropC4();
        else
            DropGunBehavior.singleton.OnDropGun();
    }

    /// <summary>
    /// A weapon on the ground in reach: its picture and name, and the button that takes it.
    /// </summary>
    public void ShowDropGunImg(bool isShow, DropItem item, string weaponName = "")
    {
        m_PickUpGunBtn.TrySetActive(isShow);
        // With a null item the button is shown but keeps its previous picture and name.
        if (!isShow || item == null)
            return;
        m_goDropGunImg.GetComponent<Image>().SetSprite(ResourceManager.LoadWeaponIcon(item.dropID));
        m_GunNameText.text = weaponName;
    }

    private void OnClickPickUpGun(GameObject target, PointerEventData eventData)
    {
        if (DropItemManager.singleton != null)
            DropItemManager.singleton.PickUpDropItem();
    }

    /// <summary>
    /// The hand that picks up the item in reach.
    /// </summary>
    public void ShowPickUpHander(bool isShow, DropItem item = null)
    {
        // The item is kept only while the hand shows, and hiding it drops the item.
        m_pickUpItem = isShow ? item : null;
        m_goPickUpHander.TrySetActive(isShow);
    }

    private void OnClickPickUpHander(GameObject target, PointerEventData eventData)
    {
        if (DropItemManager.singleton != null && m_pickUpItem != null)
            DropItemManager.singleton.PickUpDropItemNotWeapon();
    }

    /// <summary>
    /// An item (not a weapon) in reach: its icon on the button that takes it.
    /// </summary>
    public void ShowPickItem(bool isShow, DropItem item, string icon)
    {
        m_pickItemBtn.TrySetActive(isShow);
        // An empty icon name keeps whatever image the button had before.
        if (isShow && !string.IsNullOrEmpty(icon))
            m_pickItemBtn.GetComponent<Image>().SetSprite(ResourceManager.LoadIcon(icon));
    }

    private void OnClickPickItem(GameObject target, PointerEventData eventData)
    {
        if (DropItemManager.singleton != null)
            DropItemManager.singleton.PickUpDropItemNotWeapon();
    }

    #endregion

    #region 连杀与伤害列表

    /// <summary>
    /// The main player's kill streak beside the crosshair for a few seconds; 0 takes it away.
    /// </summary>
    public void ShowMuchKillMsg(int killCount = 0)
    {
        // A running hide timer is cancelled, so each new streak gets the full three seconds.
        if (m_muchKillTimer > 0)
            TimerManager.RemoveTimeOut(m_muchKillTimer);
        m_muchKillTimer = -1;
        // Example: 1 or 0 hides the message; 2 to 4 show the number and icon; 5 or more also show
        // the blood icon.
        bool show = killCount > 1;
        m_muchKillMsg.gameObject.TrySetActive(show);
        if (!show)
            return;
        m_goKillNum.GetComponent<Text>().text = killCount.ToString();
        m_goMuchKillIcon.TrySetActive(true);
        m_goBloodIcon.TrySetActive(killCount > 4);
        m_muchKillTimer = TimerManager.SetTimeOut(MUCH_KILL_SHOW_TIME, () =>
        {
            m_muchKillTimer = -1;
            // The Transform may be destroyed with the panel before the timer fires; a destroyed
            // object compares equal to null.
            if (m_muchKillMsg != null)
                m_muchKillMsg.gameObject.TrySetActive(false);
        });
    }

    /// <summary>
    /// A kill joins the feed for KILL_MSG_SHOW_TIME seconds; the oldest row goes when the feed is full.
    /// </summary>
    void OnKillMsg(BasePlayer killer, BasePlayer dier, toc_fight_actor_die proto)
    {
        m_killMsgList.Add(proto);
        m_killMsgTimeList.Add(Time.realtimeSinceStartup);
        // Example: a fifth kill drops the oldest row and its time together, keeping the two lists
        // the same length.
        if (m_killMsgList.Count > KILL_MSG_MAX)
        {
            m_killMsgList.RemoveAt(0);
            m_killMsgTimeList.RemoveAt(0);
        }
        m_dataGridKill.Data = m_killMsgList.ToArray();
    }

    /// <summary>
    /// A line the battle tells (a player joining, a round starting), under the feed for TIP_INFO_SHOW_TIME seconds.
    /// </summary>
    void OnTipInfo(string text, Color color, int fontSize)
    {
        m_tipInfoText.text = text;
        m_tipInfoText.color = color;
        m_tipInfoText.fontSize = fontSize;
        m_tipInfoText.gameObject.TrySetActive(true);
        m_tipInfoTime = Time.realtimeSinceStartup;
    }

    void UpdateKillInfo()
    {
        // At most one row expires per call, the oldest. Two rows due at the same moment leave on
        // two calls in a row. Real time is used, so a paused game still ages them.
        if (m_killMsgTimeList.Count > 0 && Time.realtimeSinceStartup - m_killMsgTimeList[0] >= KILL_MSG_SHOW_TIME)
        {
            m_killMsgList.RemoveAt(0);
            m_killMsgTimeList.RemoveAt(0);
            m_dataGridKill.Data = m_killMsgList.ToArray();
        }
        if (m_tipInfoText.gameObject.activeSelf && Time.realtimeSinceStartup - m_tipInfoTime >= TIP_INFO_SHOW_TIME)
            m_tipInfoText.gameObject.TrySetActive(false);
    }

    /// <summary>
    /// Who killed the player and with what.
    /// </summary>
    public void BeKillInfo(string killerName, int weapon)
    {
        m_killerNameText.text = killerName;
        m_beKillGunImg.GetComponent<Image>().SetSprite(ResourceManager.LoadWeaponIcon(weapon));
        ConfigItemLine weaponLine = ItemDataManager.GetItem(weapon);
        // An unknown weapon id leaves the gun name empty.
        m_harmTipGunNameText.text = weaponLine != null ? weaponLine.DispName : "";
    }

    /// <summary>
    /// One row of the damage the player dealt before dying: the target, the damage, a head mark
    /// for a head shot and a kill mark for a target the player killed.
    /// </summary>
    public void SetHarmListInfo(int index, string name, string harm, int part, int killByMyself)
    {
        // An index outside the row slots is ignored.
        if (index < 0 || index >= m_harmTextList.Length)
            return;
        Transform row = m_harmTextList[index].transform;
        row.gameObject.TrySetActive(true);
        row.Find("name").GetComponent<Text>().text = name;
        row.Find("harm").GetComponent<Text>().text = harm;
        // The head mark needs the head body part, and the kill mark needs killByMyself to be
        // exactly 1.
        row.Find("head").gameObject.TrySetActive(part == (int)EShotBodyPart.EPBP_HEAD);
        row.Find("kill").gameObject.TrySetActive(killByMyself == 1);
    }

    public void ShowHarmInfoListTip(bool isShow)
    {
        m_harmListTips.TrySetActive(isShow);
        if (isShow)
            return;
        // Hiding the list also hides every row, so the next show displays only the rows that
        // SetHarmListInfo fills again.
        foreach (GameObject row in m_harmTextList)
            row.TrySetActive(false);
    }

    #endregion
}
