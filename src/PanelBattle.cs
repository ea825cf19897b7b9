/*
 * Declares the state of the battle screen panel and its constructor. The constructor sets the
 * panel's prefab path and queues UI prefabs and sprite atlases through AddPreLoadRes. It adds the
 * mode-specific atlases only when the matching WorldManager flags are true at construction time.
 * The fields are grouped by region: crosshair, joystick and aim touch, skill buttons, chat,
 * grenade and flash bomb, emotes, notices and PC shortcuts. Lists, queues, dictionaries and
 * fixed-size arrays are created at declaration, so they are non-null before the constructor body
 * runs. The crosshair, aim-acceleration, ping and some callback fields are static, so every
 * instance of the panel shares them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class PanelBattle : BasePanel
{
    /// <summary>
    /// Registers resources in a fixed order: the panel prefab, then five more UI prefabs, then
    /// eight atlases that every mode gets, then the conditional atlases. The resource list
    /// therefore holds between 14 and 17 entries, depending on the WorldManager flags read here.
    /// </summary>
    public PanelBattle()
	{
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattle");

        // The panel's own prefab path is queued here as well as being set as the prefab path
        // above. The two strings must stay identical if both are meant to name the same asset.
        AddPreLoadRes("UI/Battle/PanelBattle", EResType.UI);
        AddPreLoadRes("UI/Battle/ViewTeamerView", EResType.UI);
        AddPreLoadRes("UI/Battle/ViewKillInfo", EResType.UI);
        AddPreLoadRes("UI/Battle/ViewRescueInfo", EResType.UI);
        AddPreLoadRes("UI/Common/DownWatch", EResType.UI);
        AddPreLoadRes("UI/Battle/ItemBag", EResType.UI);
        AddPreLoadRes("Atlas/Common", EResType.Atlas);
        AddPreLoadRes("Atlas/Battle", EResType.Atlas);
        AddPreLoadRes("Atlas/Weapon", EResType.Atlas);
        AddPreLoadRes("Atlas/BattleSmallMap", EResType.Atlas);
        AddPreLoadRes("Atlas/BattleNew", EResType.Atlas);
        AddPreLoadRes("Atlas/Nums", EResType.Atlas);
        AddPreLoadRes("Atlas/FightDirection", EResType.Atlas);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
        // 刀姬街机和超级英雄增加了专属图集
        if (WorldManager.singleton.isDaggerOW || WorldManager.singleton.isSuperHero)
        {
            // Both exclusive atlases are queued together when either flag is true; for example,
            // isSuperHero alone still queues Atlas/DaggerOW. The flags are read only once here, so
            // a mode change after construction does not alter the list.
            AddPreLoadRes("Atlas/DaggerOW", EResType.Atlas);
            AddPreLoadRes("Atlas/SuperOW", EResType.Atlas);
        }
        if (WorldManager.singleton.isSpyModeOpen)
        {
            // Independent of the check above: with all three flags true, three extra atlases are
            // queued, for 17 in total.
            AddPreLoadRes("Atlas/Spy", EResType.Atlas);
        }
    }

    /// <summary>
    /// The field initializer runs before the constructor body, so the mode already holds MODE_NONE
    /// while the constructor queues resources.
    /// </summary>
    private uint m_mode = BattleViewMode.MODE_NONE;
    private int m_watchType;
    /// <summary>
    /// Plain pass-through with no validation; any int, including negatives, is stored as given.
    /// </summary>
    public int watchType
    {
        get { return m_watchType; }
        set { m_watchType = value; }
    }
    /// <summary>
    /// Any lookup by this key only finds what was stored under exactly the same text. Editing the
    /// string therefore leaves previously stored values unmatched.
    /// </summary>
    private const string SAVE_BATTLE_UI_POS_KEY = "user_set_battle_ui_pos_03";
    private ConfigBattleUIControlPos m_defaultControlPosInfo;
    private int _team_king_of_gun_step = 0;
    private bool _round_become_zombie = false;

    /// <summary>
    /// Holds three positions, and m_skillBtnAnchor below holds three anchors; the third entry of
    /// each is zero. Keep both lengths equal when adding entries.
    /// </summary>
    private Vector3 [] m_skillBtnPosArr = new Vector3[]{new Vector3(-193, -24, 0), new Vector3(-185, 43, 0), new Vector3(0, 0, 0) };
    private Vector2 [] m_skillBtnAnchor = new Vector2[]{new Vector2(1,0.5f), new Vector2(1,0), Vector2.zero };
    private Dictionary<int, SkillItemRender> m_posSkillItemRenders = new Dictionary<int, SkillItemRender>();
    private Dictionary<int, GameObject> m_skillGos = new Dictionary<int, GameObject>();
    /// <summary>
    /// Keyed by GameObject reference, so a lookup only hits the exact instance that was inserted,
    /// not a clone or a copy.
    /// </summary>
    private Dictionary<GameObject, SkillItemRender> m_skillGo2SkillRender = new Dictionary<GameObject, SkillItemRender>();
    private Dictionary<int/*id*/, SkillItemRender> m_dicSkillItemRender = new Dictionary<int, SkillItemRender>();
    private List<int> m_skillIdList = new List<int>();
    private List<SkillItemRender> m_skillItemPoolList = new List<SkillItemRender>();
    private Vector3 m_awakenSkillPos = new Vector3(-686, -73, 0);
    private int m_awakenWeaponId = -1;
    // 准星
    private const int WEAPON_SKILL_1 = 0;  // 左侧武器技能
    private const int WEAPON_SKILL_2 = 1;  // 右侧武器技能
    /// <summary>
    /// WEAPON_SKILL_1 (0) and WEAPON_SKILL_2 (1) are both below this count of 2, so each is a valid
    /// index into an array sized by it.
    /// </summary>
    private const int WEAPON_SKILL_COUNT = 2;  // 武器技能的数量
    private GameObject m_sightCrossHair;
    private Image m_CrossHairCenterImage;
    private Image m_CrossHairHImage;
    private Image m_CrossHairVImage;
    /// <summary>
    /// Static, so this crosshair reference and the two below it are shared by every PanelBattle
    /// instance. They keep pointing at whatever was last assigned, even after the panel that set
    /// them is gone.
    /// </summary>
    public static RectTransform m_CircleCrossImage;
    public static Image m_CircleImg;
    /// <summary>
    /// Static array that stays null until assigned; indexing it before then throws.
    /// </summary>
    public static RectTransform[] m_crossHairs;  // 动态变化的准星
    Image[] m_crossHairsColor;  // 动态变化准星的颜色
    Image m_greenCrossHair;  // 不变的绿点
    int m_iBurstPoint;

    private UIEffect m_startBattleEffect;
    private Transform m_partnerCameraControllPanel;
    private Button m_bag;
    private GameObject m_bagPCKey;
    private DataGrid m_bagItems;
    private GameObject m_bagview;
    private GameObject m_switch;
    private GameObject m_goodjob;
    private GameObject m_goodjobnum;
    private Text m_gjobnum;

    private GameObject m_BattleInfoPanel;
    private UIEffect m_BattleDecHpEffect;
    private UIBattleSubInfo m_BattleSubInfo;
    private bool m_battle_info_loading = false;

    private bool m_gun_route_loading = false;
    private bool m_team_gun_route_loading = false;
    private bool m_team_hero_info_loading = false;
    private BattleGunRoutePanel m_gun_route_panel;
    private BattleTeamGunRoutePanel m_team_gun_route_panel;
    private BattleTeamHeroInfoPanel m_team_hero_info_panel;

    private GameObject m_panelmvp;
    private Text m_mvpname;
    private GameObject m_setting_btn;
    private GameObject m_audio_btn;
    private GameObject m_SkillList;
    private ArmorBullet m_ArmorBullet;
    private UIGunList m_goGunList;
    private GameObject m_LoadBullet;
    private GameObject m_goAutoSwitchGun;
    private Toggle m_Magnifier;
    private GameObject m_UnMagnifier;
    private GameObject m_goSubFire;   // 副炮按钮
    private Image m_imgSubFire;
    private GameObject m_paneltitle;
    private Text m_title;
    private GameObject m_goSwitchView;
    private Button m_btnSwitchView;
    private UGUIClickHandler m_chSwitchView;
    private Image m_imgSwitchView;

    private Transform m_weaponSkillTran;
    private GameObject m_goAwakenSkill;
    private WeaponSkillItemRender m_awakenSkillRender;
    private bool m_isShowWeaponSkill = false;
    private GameObject m_goPassiveSkill;   // 武器被动技能
    private GameObject m_goPassiveSkillText;   // 武器被动技能冷却时间

    private GameObject m_Squat;
    private GameObject m_Jump;
    private GameObject m_goLeftJump;
    private Transform m_tranRoomTip;
    private GameObject m_goJoystickCross;
    private GameObject m_goJoystickTriangle;

    private GameObject m_goJoystick;
    private GameObject m_goJoyback;
    private GameObject m_cloneJoybackGo;
    private RectTransform m_cloneJoybackRt;
    private float m_joystickMoveType = 0.1f;
    private float m_heavyKnifeAtkType = 0f;
    /// <summary>
    /// Starts at -1, a value no Unity touch fingerId takes, so no real touch matches before one is
    /// recorded. m_iAimFingerId uses the same convention.
    /// </summary>
    private int m_iJoyFingerId = -1;

    Image m_JoybackImg,m_JoystickImg;
    Vector2 m_kOrigJoyPos,m_kOrigStickPos;
    float m_fMaxJoyDis, m_fMaxJoyDisPow, m_fSlowJoyDisPow;
    bool m_bJoyTouch=false;
    Vector3 m_moveDir = Vector3.zero;
    GameObject m_goAim;
    RectTransform m_rtAim;
    GameObject m_goShoot;
    RectTransform m_rtShoot;
    int m_iAimFingerId = -1;
    Vector3 m_kAimOriginPos;
    /// <summary>
    /// Static and explicitly null, so all instances share one parent RectTransform once it is set.
    /// </summary>
    static RectTransform m_parentRectTransform = null;
    Vector3 m_vecDelta = Vector3.zero;
    float m_fMaxShootDis, m_fMaxShootDisPow;
    bool m_bCover = false;
    /// <summary>
    /// Created empty at declaration. Each int key maps to a whole MyTouch array rather than to a
    /// single touch.
    /// </summary>
    Dictionary<int, MyTouch[]> m_mapMyTouch = new Dictionary<int, MyTouch[]>();

    TouchRotationSmooth m_touchRotationSmooth;
    TouchRotationRough m_touchRotationRough;
    PanelTouch m_panelTouch;

#region 语音音频相关

    private bool m_auto_play_audio = false;
    /// <summary>
    /// A per-instance field rather than a const, so its 3.0 value can be changed at runtime.
    /// </summary>
    private float BE_HIT_TIME = 3.0f;

    private int _current_audio;
    /// <summary>
    /// FIFO queue: ids come out in the order they were enqueued.
    /// </summary>
    private Queue<int> _audio_play_list = new Queue<int>();

    private int _current_fight_audio;
    /// <summary>
    /// Kept separate from _audio_play_list, so draining one queue does not affect the other.
    /// </summary>
    private Queue<int> _fight_audio_play_list = new Queue<int>();

#endregion

    private float m_fAimSensity;  // 瞄准灵敏度
    /// <summary>
    /// Static fields default to 0 until assigned, and they are shared across instances together
    /// with m_fAimAccEnd and m_fAimAccTimes.
    /// </summary>
    public static float m_fAimAccStart;  // 开镜靠近目标的加速开始距离
    public static float m_fAimAccEnd;  // 开镜靠近目标的加速结束距离
    public static float m_fAimAccTimes;  // 开镜靠近目标的加速倍数
    private Transform m_txtCenterName;
    private Text m_txtCenterName_txt;

    #region 聊天系统

    private GameObject m_goChat;
    private Button m_btnChatType;
    private Button m_btnChatInput;
    private InputField m_chatInput;
    private DataGrid m_dataGridChat;
    private int m_chatType;

    #endregion

    #region 手雷

    private GameObject m_goGrenade;
    private GameObject m_goSpy;
    private bool m_bGrenadeSwitch = false;
    /// <summary>
    /// The grenade starts ready, while its switch and update flags start false and both timestamps
    /// start at 0.
    /// </summary>
    private bool m_bGrenadeReady = true;
    private bool m_bGrenadeUpdate = false;
    private float m_fLastGrenadeTime = 0;
    private float m_fPressLastTime = 0;

    #endregion

    #region 闪光弹

    private GameObject m_goFlashBomb;
    private bool m_bFlashBombSwitch = false;
    /// <summary>
    /// Flash bomb state mirrors the grenade fields: ready is true, switch and update are false, and
    /// both times are 0.
    /// </summary>
    private bool m_bFlashBombReady = true;
    private bool m_bFlashBombUpdate = false;
    private float m_fLastFlashBombTime = 0;
    float m_fFlashBombPressLastTime = 0;
    #endregion
    private int m_iSelectedPlayerID = 0;
    private int m_iBeRescuedPlayerID = 0;
    private float m_fTick;
    private GameObject m_goFps;
    private Text m_txtFps;
    private bool m_rollershow = false;

    private GameObject m_switchHero;
    private GameObject m_panelMask;
    #region 录像三倍速播放
    private GameObject m_fightVideoGo;
    private Text m_playSpeedText;
    private Text m_openDanMubtnText;
    #endregion
    #region 表情
    private GameObject m_PanelTaunt;
    private GameObject m_BtnTaunt;
    private GameObject m_Emotions;
    /// <summary>
    /// Four slots, each null until filled; code that reads a slot before it is filled gets null.
    /// </summary>
    private GameObject[] m_EmoItem = new GameObject[4];
    private Image m_tauntSkillMask;
    private GameObject m_showEmo;
    private Text m_showEmoTex;
    private Image m_showEmoIcon;
    /// <summary>
    /// Starts at 1.
    /// </summary>
    private int playSpeed = 1;
    #endregion

    #region 连杀消息
    private Transform m_muchKillMsg;
    #endregion
    #region 粒子玩法专属 BOSS背负式收集
    private bool fristCD = true;
    private GameObject m_goBossKillTxt;
    /// <summary>
    /// Starts at 1 rather than the float default of 0.
    /// </summary>
    private float m_hideTauntFaceCDRate = 1;

    public GameObject m_autoFire;
    private Transform m_autoFireOn;
    private Transform m_autoFireOff;
    private Text m_autoFireTip;
    private bool canShowAutoFire = false;
    #endregion

    #region 网络状态
    private Image m_wifiIcon;
    private Text m_wifiText;
    #endregion 

    #region 战斗方向面板和按钮
    private Image m_FightDirectionIcon;
    private GameObject m_FightDirectionBtn;
    private GameObject m_FightDirectionPanel;
    public Transform m_transScreenEffect;
    #endregion

    #region BOSS后端技能
    private int m_timerID;
    private ConfigGameRuleLine gameRuleLine;
    #endregion
    bool isShowUIExcPC = true;

    #region 新射击UI
    private bool isNewShootUI = false;
    #endregion

    #region PC快捷键相关
    private List<GameObject> pcHideList;
    /// <summary>
    /// Null until a callback is assigned; invoking it earlier would throw.
    /// </summary>
    private UGUIClickHandler.PointerEvetCallBackFunc pcShortCutKeyECallBack = null;
    private GameObject m_pcUnLock;
    #endregion

    #region 无敌模式状态栏
    private bool m_bCheckMyViewerLoaded = false;
    private float  m_fCheckMyViewerTick = 0;
    #endregion

    #region 暂停
    private RectTransform m_tranPauseMask;
    private Image m_ReloadBulletMask;
    private Text m_ReloadBulletCdText;
    PanelBattleRadar m_panelBattleRadar;
    private UIEffect m_alertWarning;
    #endregion
    public GameObject JetGo;
    public Image JetWhite;
    public Image JetRed;
    public Image JetBg;
    public bool jetfadein = false;
    public bool jetfadeout = false;
    private Transform m_targetGuide;
    private GameObject m_spectatorInfo;
    public GameObject GundamGo;
    public GameObject gundamUp;
    public GameObject gundamDown;
    public GameObject gundamLeft;
    public GameObject gundamRight;
    public Vector3 UpVec;
    public Vector3 DownVec;
    public Vector3 LeftVec;
    public Vector3 RightVec;
    /// <summary>
    /// Read-only access to the field; it returns null until m_targetGuide is assigned.
    /// </summary>
    public Transform targetGuide {
        get { return m_targetGuide; }
    }
    public GameObject spectatorInfo
    {
        get { return m_spectatorInfo; }
    }
    public Transform TranRoomTip
    {
        get { return m_tranRoomTip; }
    }

    public GameObject FightDirectionPanel
    {
        get { return m_FightDirectionPanel; }
    }

    bool m_FightDirectionView_loading;
    private float lastPressTime = 0;
    private bool skillCD = false;
    private bool isDieUseTauntFace = false;

    /// <summary>
    /// Asks UIManager on every read, so the result follows the panel's current open state without
    /// caching.
    /// </summary>
    bool isOpenDotaPlayerBuff
    {
        get { return UIManager.IsOpen<PanelBuyDotaPlayerBuff>(); }
    }

    bool isOpenFightDirection
    {
        // The null check comes first, so reading this before the panel exists returns false
        // instead of throwing. activeInHierarchy is also false when any parent is inactive.
        get { return m_FightDirectionPanel != null && m_FightDirectionPanel.activeInHierarchy; }
    }

    private float m_crossType;
    private float m_joystickType;
    private float m_FightDirectionType;

    /// <summary>
    /// Static, so one value is shared by all instances and survives across panels.
    /// </summary>
    public static int ping = 0;
    private float m_tick = 0;

    private bool showCD = false;
    private float showStartTime = 0;
    /// <summary>
    /// showCD starts false and showStartTime starts at 0, with a span of 3 held in showTime.
    /// </summary>
    private float showTime = 3f;

    bool m_isReloadBullet = false;
    float m_reloadButtleTime = 0;

     public GameObject BowCrossHair;
     public GameObject bowPoint;
     public GameObject bowCircle;
     public GameObject crosshairG0;
     /// <summary>
     /// Static flag shared across instances, starting false.
     /// </summary>
     public static bool powerOn = false;
     Transform tranbowCircle;


     bool isEnemy = false;

     bool hasPress = false;
     bool hasFlashBombPress = false;

     UGUIClickHandler.PointerEvetCallBackFunc onClick;

     private UIProgressBar m_progressBar;
     private GameObject m_goProgressBar;

     private BattleNoticePanel m_noticePanel;
     private GameObject m_goNoticePanel;

     private BattleNoticePanel m_noticePanel2;
     private GameObject m_goNoticePanel2;

     private BattleNoticePanel m_noticePanel3;
     private GameObject m_goNoticePanel3;

     private BattleNoticePanel m_noticePanel4;
     private GameObject m_goNoticePanel4;

     private GameObject m_goRevive;
     private GameObject m_goBuyBuff;
     private GameObject m_goBuyBuff_E;
     private GameObject m_goSurvivalBuffIcon;
     private GameObject m_goSurvivalBuffIcon_E;
     private GameObject m_goSurvivalBuffBg;
     private GameObject m_goSurvivalBuffTxt;
     private GameObject m_goBuyGun;
     private GameObject m_goBuyGun_E;
     private GameObject m_goBuyBullet;
     private GameObject m_goBuyBulletTxt;

     private GameObject m_goRescue;

     private GameObject m_goBattleTipBtn;
     private GameObject m_goBattleTipImg;
     private GameObject m_goBattleTipBG;

     private GameObject m_goBattleTipPanelBtn;
     private GameObject m_goBattleTipPanelImg;
     private GameObject m_goBattleTipPanelBG;
     private GameObject m_goBattleTipPanelTxt;

     private string m_strBattleTipTxt;
     private int m_BattleTipTextSize;

     private TweenPosition m_BattleTweenPos;

     private GameObject m_goPlaceBombBtn;
     private GameObject m_goRemoveBombBtn;
     private GameObject m_goHadBombTip;

     private GameObject m_goPickUpHander;
     private GameObject m_goPickUpHanderImg;
     private EasyImgAnimation spriteAnimation;

     private GameObject m_goDropGunBtn;
     private GameObject m_goDropGunImg;
     private GameObject m_PickUpGunBtn;

     private GameObject m_pickItemBtn;

     private GameObject m_spyTipGo;
     private Text m_spyNumText;
     private Text m_GunNameText;
     private GameObject m_goKillNum;
     private GameObject m_goMuchKillIcon;
     private GameObject m_goBloodIcon;
     private GameObject m_goZombie2Human;

     private GameObject m_harmListTips;
     private GameObject m_beKillGunImg;
     private Text m_killerNameText;
     private Text m_harmTipGunNameText;
     /// <summary>
     /// Public and created empty, so outside code can add to or clear it directly.
     /// </summary>
     public List<HarmInfo> m_watchViewHarmList = new List<HarmInfo>();

     /// <summary>
     /// Seven slots, each null until filled.
     /// </summary>
     GameObject[] m_harmTextList = new GameObject[7];
     List<int> m_alerttPlayerID = new List<int>();
     List<BeHitObj> m_lstBeHitObjs = new List<BeHitObj>();
     /// <summary>
     /// Allocated at declaration, so the field is non-null from construction on unless it is
     /// reassigned.
     /// </summary>
     RedObj m_redObj = new RedObj();

     private GameObject m_pcChatInputGo;
     private GameObject m_pcChatSend;
     private InputField m_pcChatInputText;
     private Button m_pcChatChannel;
     /// <summary>
     /// Static callbacks, shared with bbw and bbx across instances; each stays null until assigned
     /// and keeps its last assignment after the panel instance is gone.
     /// </summary>
     private static UGUIClickHandler.PointerEvetCallBackFunc bbv = null;
     private static UGUIClickHandler.PointerEvetCallBackFunc bbw = null;
     private static UGUIClickHandler.PointerEvetCallBackFunc bbx = null;

    private bool isHeavyKnifeModeOn = false;
     private string last_pcImg = "";
}
