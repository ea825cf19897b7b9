/*
 * Boots the game and then runs its per-frame loop from one persistent component. Awake keeps a
 * single instance and starts coroutines that read the server list and update settings. Start
 * initialises timers and resources, and a chain of callbacks follows: loading finishes, then
 * configs load, then shaders, atlases and UI prefabs are preloaded, and only then does Init create
 * the managers and show login or start auto-login. Update drives the managers each frame,
 * completes queued async operations, measures frame rate and runs a reconnect state machine keyed
 * on NetLayer's CanReconnect and Connected flags. Static helpers post error logs over HTTP on
 * background threads and fan Unity log messages out to registered handlers.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Meant to sit on one scene object: Awake destroys any later copy, so singleton keeps pointing at
/// the first instance, which survives scene loads.
/// </summary>
public class Driver : MonoBehaviour
{
    /// <summary>
    /// Init sets controlMode to this value; the input mode is the only other value defined here.
    /// </summary>
    public const string CONTROL_MODE_TOUCH = "touch";
    public const string CONTROL_MODE_INPUT = "input";

    /// <summary>
    /// Awake assigns android before anything else reads it, and the web and pc branches throughout
    /// the class compare against this field.
    /// </summary>
    public static EnumPlatform m_platform;
    public static bool isMobilePlatform;
    private string m_strCurControlMode;

    //reconnect params
    private bool m_inited = false;
    public static Driver singleton = null;
    public DateTime now;
    /// <summary>
    /// True from the first frame of a reconnectable disconnect until the connection returns or
    /// reconnecting is no longer possible.
    /// </summary>
    [HideInInspector] public bool m_showMask = false;
    /// <summary>
    /// Set and cleared together with m_showMask; while it is true, Update spaces Reconnect attempts
    /// three seconds apart.
    /// </summary>
    private bool m_showMask2 = false;
    /// <summary>
    /// ShowQueueMask sets this so the queue mask is shown only once; nothing in this class clears
    /// it.
    /// </summary>
    [HideInInspector] public bool m_showQueueMask = false;
    /// <summary>
    /// Holds the previous frame's NetLayer.CanReconnect so that Update can detect the frame where
    /// it turns from true to false.
    /// </summary>
    private bool m_lastCanReconnect = false;
    /// <summary>
    /// Time.time when the disconnect was first seen or when the last Reconnect call was made.
    /// </summary>
    private float m_lastReconnectTime;
    /// <summary>
    /// Counts Reconnect calls since the disconnect began. The first failure shows the network mask,
    /// and from the second call on forwarding may be enabled. The count resets on reconnection or
    /// when reconnecting stops being possible.
    /// </summary>
    private int m_reConnectCount = 0;

    /// <summary>
    /// Whole seconds since m_startTime, recomputed every frame on web and pc.
    /// </summary>
    private int m_OnlineTime = 0;

    /// <summary>
    /// Reset after each online log is sent, so m_OnlineTime restarts from zero.
    /// </summary>
    private float m_startTime;

    //effect
    private UIEffect m_effectMouseLoop = null;
    /// <summary>
    /// Click and loop effects are created lazily by UpdateMouseEffect and then reused.
    /// </summary>
    private UIEffect m_effectMouseClick = null;
    /// <summary>
    /// Cached transform and particle system of the loop effect, filled in once the effect's object
    /// exists.
    /// </summary>
    private Transform m_tranEffectMouseLoop = null;
    private ParticleSystem m_psEffectMouseLoop = null;

    /// <summary>
    /// Written only by CheckInnerServerlist, so it keeps its false default on any platform other
    /// than web.
    /// </summary>
    public static bool m_hasInnerServerlist = false;

    [HideInInspector]
    private List<AsyncItem> m_asyncList = new List<AsyncItem>();

    /// <summary>
    /// Set the platform flags before the duplicate check. The log routing below is also registered
    /// before that check.
    /// </summary>
    void Awake()
    {
        m_platform = EnumPlatform.android;
        isMobilePlatform = true;

        // Unity's log messages, and those from the crash-reporting agent, go through
        // OnLogCallbackHandler, which forwards them to every handler added with
        // RegisterLogCallback, starting with the SDK's.
        Application.RegisterLogCallback(OnLogCallbackHandler);
        BuglyAgent.RegisterLogCallback(OnLogCallbackHandler);
        RegisterLogCallback(SdkManager.LogCallBack);

        if (Driver.m_platform == EnumPlatform.pc)
        {
            // Quality level 3 is forced only on pc.
            QualitySettings.SetQualityLevel(3, true);
        }

        // A second Driver removes its own GameObject at once, so the setup below runs only for the
        // first instance.
        if (singleton != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        singleton = this;
        // Kept across scene loads, which include the return to the login scene.
        DontDestroyOnLoad(gameObject);
        // Both coroutines run alongside Start's loading. TryGetServerlistUrl sets
        // Global.useDebugServerlistUrl before its first yield, so the flag is already set within
        // Awake, before Init reads it to decide on auto-login.
        StartCoroutine(TryGetServerlistUrl());
        StartCoroutine(CheckInnerServerlist());
        SdkManager.Init();
        Logger.Init();
    }

    /// <summary>
    /// Runs after Awake. The resource init callback starts the chain that ends in Init.
    /// </summary>
    void Start()
    {
        if (m_platform == EnumPlatform.web || m_platform == EnumPlatform.pc)
        {
            DockingModule.DockingService.Initialize();
        }
        // Seeding with the current timestamp gives a different random sequence each launch.
        UnityEngine.Random.seed = TimeUtil.GetNowTimeStamp();
        TimerManager.Init();
        ResourceManager.Init(this, delegate
        {
            // Configs can load only after the resource system is ready; LoadConfigComplete
            // continues the chain.
            ConfigManager.LoadAllConfig(LoadConfigComplete);
        });
        Logger.Warning("UnityVersion = " + Application.unityVersion);

        m_OnlineTime = 0;
        m_startTime = UnityEngine.Time.time;

        // mUdb is created here, and Driver's log messages, Lua execution and a status line are
        // wired into it. OnApplicationPause and SetStatus use it afterwards.
        mUdb = new UDB.UDB(100);
        RegisterLogCallback(mUdb.LogCallBack);
        mUdb.SetScriptProcess(LuaHook.ExeLua);
        // The version may be replaced later by TryGetServerlistUrl; SetStatus overwrites this
        // text.
        mUdb.StstusText = "ver:" + Global.currentVersion;
        mUdb.Start();
        StartCoroutine(mUdb.UpdateCallback());
    }

    /// <summary>
    /// The setter mirrors the value into Logger.IsShowLog. Writing the public m_enableLog field
    /// directly skips that update.
    /// </summary>
    public bool IsEnableLog
    {
        set
        {
            m_enableLog = value;
            Logger.IsShowLog = value;
        }
        get
        {
            return m_enableLog;
        }
    }

    /// <summary>
    /// Runs only when no server list URL was set beforehand. It reads key=value lines from
    /// GameDefine.txt in the app's info folder and keeps the text between the first and second '='.
    /// For example, "Version=1.2.3" yields "1.2.3". If a key appears more than once, the last line
    /// wins.
    /// </summary>
    IEnumerator TryGetServerlistUrl()
    {
        if (string.IsNullOrEmpty(Global.gameDefineServerlistUrl))
        {
            // Set before the first yield, so it takes effect during Awake even though the
            // downloads finish later.
            Global.useDebugServerlistUrl = true;
            string updateUrl = null;
            string defineFile = UpdateWorker.AppRootPathWww +
                                UpdateWorker.InfoDir + "GameDefine.txt";

            WWW go = new WWW(defineFile);
            yield return go;

            // Splitting on both CR and LF with empty entries removed handles either line ending,
            // so a CRLF pair leaves no blank element.
            string[] strArr = go.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < strArr.Length; i++)
            {
                if (strArr[i].StartsWith("ServerlistUrl"))
                {
                    Global.gameDefineServerlistUrl = strArr[i].Split('=')[1];
                }

                if (strArr[i].StartsWith("UpdateUrl"))
                {
                    updateUrl = strArr[i].Split('=')[1];
                }
            }
            go.Dispose();

            // Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds. The query
            // string changes every second, which keeps cached copies of Version.txt from being
            // served.
            string url = updateUrl + "Version.txt?id=" + DateTime.Now.Ticks / 10000000;
            go = new WWW(url);
            yield return go;

            strArr = go.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < strArr.Length; i++)
            {
                if (strArr[i].StartsWith("Version"))
                {
                    Global.currentVersion = strArr[i].Split('=')[1];
                }
            }
            go.Dispose();
        }
    }

    /// <summary>
    /// On web only, checks whether a file named serverlist exists beside the app; the flag is true
    /// when the request reports no error.
    /// </summary>
    IEnumerator CheckInnerServerlist()
    {
        if (m_platform == EnumPlatform.web)
        {
            var go = new WWW(UpdateWorker.AppRootPathWww + "serverlist");
            yield return go;
            m_hasInnerServerlist = string.IsNullOrEmpty(go.error);
            Logger.Log("m_hasInnerServerlist:" + m_hasInnerServerlist + "\n" + go.url + "\n" + go.error);
        }
    }

    /// <summary>
    /// Called once all configs are loaded; ConfigMisc and the game id mapping depend on them. It
    /// registers the shader and atlas items and then preloads the core set.
    /// </summary>
    void LoadConfigComplete()
    {
        ConfigMisc.Load();
        SdkManager.InitGameIdMaping();
        ResourceManager.AddResourceItems(new[]
        {
            new ResourceItem("Shader/Additive", EResType.Shader, 1,true),
            new ResourceItem("Shader/Additive_TintColor", EResType.Shader, 1,true),
            new ResourceItem("Shader/AlphaBlend", EResType.Shader, 1,true),
            new ResourceItem("Shader/AlphaBlend_TintColor", EResType.Shader, 1,true),
            new ResourceItem("Shader/DiffSpec", EResType.Shader, 1, false),
            new ResourceItem("Shader/DiffSpec_Metal", EResType.Shader, 1, false),
            new ResourceItem("Shader/DiffSpec_TwoLit", EResType.Shader, 1, false),
            new ResourceItem("Shader/DiffSpec_TwoLit_Transparent", EResType.Shader, 1, false),
            new ResourceItem("Shader/GrayFilter", EResType.Shader, 1, false),
            new ResourceItem("Shader/GrayFontFilter", EResType.Shader, 1, false),
            new ResourceItem("Shader/LightProbe_Diff", EResType.Shader, 1, false),
            new ResourceItem("Shader/LightProbe_Spec", EResType.Shader, 1, false),
            new ResourceItem("Shader/LightProbe_Spec_Flow", EResType.Shader, 1, false),
            new ResourceItem("Shader/LightProbe_Spec_Transparent", EResType.Shader, 1, false),
            new ResourceItem("Shader/LightProbe_Texture", EResType.Shader, 1, false),
            new ResourceItem("Shader/Multiply", EResType.Shader, 1,true),
            new ResourceItem("Shader/PlayerHeadFlag", EResType.Shader, 1, false),
            new ResourceItem("Shader/RichText", EResType.Shader, 1, false),
            new ResourceItem("Shader/SkyBox", EResType.Shader, 1, false),
            new ResourceItem("Shader/Texture", EResType.Shader, 1, false),
            new ResourceItem("Shader/Texture_Brightness", EResType.Shader, 1,true),
            new ResourceItem("Shader/Texture_Color", EResType.Shader, 1, true),
            new ResourceItem("Shader/Texture_Lightmap", EResType.Shader, 1,true),
            new ResourceItem("Shader/Transparent", EResType.Shader, 1,true),
            new ResourceItem("Shader/Transparent_AlphaAdd", EResType.Shader, 1, false),
            new ResourceItem("Shader/Transparent_AlphaSet_OneSide", EResType.Shader, 1, false),
            new ResourceItem("Shader/Unity/Unity_Diffuse", EResType.Shader, 1, false),
            new ResourceItem("Atlas/Guide", EResType.Atlas, 1, false)//给 下引导提示框使用
        });
        // Mobile builds also register the alpha-channel version of the guide atlas.
        if (Driver.isMobilePlatform)
        {
            ResourceManager.AddResourceItems(new[]
            {
                new ResourceItem("AtlasAlpha/Guide_a", EResType.Atlas, 1, false)//给 下引导提示框使用
            });
        }
        ResourceItem[] itemArray = new ResourceItem[]
        {
            new ResourceItem("LuaRoot",EResType.Text,1, false),
            new ResourceItem("Font/Normal",EResType.Font,1, false),
            new ResourceItem("Atlas/Common",EResType.Atlas,1, false),
            new ResourceItem("Atlas/Loading",EResType.Atlas,1,false),
            new ResourceItem("Atlas/Icon",EResType.Atlas,1,false),
            new ResourceItem("Atlas/RoleIcon",EResType.Atlas,1,false),
            new ResourceItem("Atlas/ArmyIcon",EResType.Atlas,1,false),
            new ResourceItem("Shader/SpriteETC",EResType.Shader,1,false),
            new ResourceItem("Shader/SpriteGrayETC",EResType.Shader,1,false),
            new ResourceItem("Shader/UI_ShanGuangETC",EResType.Shader,1,false),
            new ResourceItem("Materials/mat_Gray",EResType.Material,1,false),
            new ResourceItem("Materials/mat_GrayFont",EResType.Material,1,false),
            new ResourceItem("UI/Common/DropList/DropList",EResType.UI,1,false),
            new ResourceItem("UI/Common/DropList/DropListEx",EResType.UI,1,false),
            new ResourceItem("UI/Common/DropList/PopList",EResType.UI,1,false),
            new ResourceItem("UI/Common/DropList/ItemPop",EResType.UI,1,false),
            new ResourceItem("UI/Common/DropList/ItemDropListRender",EResType.UI,1,false),
            new ResourceItem("UI/Common/DropList/ItemDropListRenderEx",EResType.UI,1,false),
            new ResourceItem("UI/Common/PanelMiniTip",EResType.UI,1,false),
        };
        // Preloads the Lua root, font, atlases, shaders, materials and common UI prefabs;
        // OnPreloadComplete runs Init once all of them are done.
        ResourceManager.LoadMulti(itemArray, null, OnPreloadComplete);
    }

    void OnPreloadComplete()
    {
        Init();
    }

    public static bool isRunning = true;

    public string controlMode
    {
        get
        {
            return m_strCurControlMode;
        }
        set
        {
            m_strCurControlMode = value;
        }
    }

    /// <summary>
    /// Final startup step, reached only after configs and preloads. Network handlers are registered
    /// first, and then the settings and managers. Auto-login is tried only on web when the SDK
    /// supplied both a uid and a platform server id and the server list URL was not filled in from
    /// the local file; otherwise the login panel is shown.
    /// </summary>
    void Init()
    {
        NetLayer.AddAllHandler();
        GlobalConfig.Init();
        GameSetting.Init();
        QualityManager.Init();
        RightManager.Init();
        Time.timeScale = 1f;
        // The frame rate comes from GameSetting, which is initialised just above.
        Application.targetFrameRate = GameSetting.FRAME_RATE;

        new GlobalBattleParams();

        // The input receiver is added disabled and its singleton is set here; it stays off until
        // enabled elsewhere.
        MainPlayerControlInputReceiver.singleton = gameObject.AddComponent<MainPlayerControlInputReceiver>();
        MainPlayerControlInputReceiver.singleton.enabled = false;

        controlMode = CONTROL_MODE_TOUCH;

        // The GM panel is added only in debug builds or in the editor.
        if (GameSetting.DEBUG || Application.isEditor)
        {
            gameObject.AddComponent<UIGmPanel>();
        }

        gameObject.AddComponent<SceneManager>();
        UIManager.Init();
        AudioManager.Init();
        WordFiterManager.Init();
        GuideManager.Init();
        HeroCardDataManager.Init();

        new WorldManager();
        new EffectManager();
        new PlayerMissionData();
        new PlayerFriendData();
        new DropItemManager();
        new MasterGiftDataManager();
        bool autologin = false;
        if (m_platform == EnumPlatform.web)
        {
            if (!string.IsNullOrEmpty(SdkManager.m_uid) && !string.IsNullOrEmpty(SdkManager.m_platform_server_id))
            {
                if (!Global.useDebugServerlistUrl)
                {
                    autologin = true;
                    // Three retries, so up to four silent attempts before the retry panel appears.
                    StartCoroutine(AutoLoginGame(3));
                }
            }
        }
        if (!autologin)
        {
            UIManager.ShowPanel<PanelLogin>();
        }
        // Setting this after the managers exist lets Update's logic section start on the next
        // frame.
        m_inited = true;
        AntiCheatManager.Init();
        Logger.Log("sdkmanager.localpush()");
        // Local push is triggered only when the SDK reports support for it.
        if (SdkManager.IsSupportFunction("GetLocalPush"))
        {
            SdkManager.LocalPush();
        }
        // The Lua hook is initialised last, after every manager above exists.
        LuaHook.Init(this);
    }

    /// <summary>
    /// Downloads the server list, finds the entry whose ServerId matches the SDK's converted
    /// platform server id and connects to it. Result 0 records the server and verifies login, and 1
    /// enters the login queue. Any other result, a missing entry or a download error sets a tip.
    /// While tryCount is above zero, the coroutine retries after one second with one fewer try. At
    /// zero, it shows a panel whose retry button restarts with zero tries, so each later failure
    /// shows the panel again.
    /// </summary>
    IEnumerator AutoLoginGame(int tryCount = 0)
    {
        WWW www = new WWW(PanelLogin.GetServerListUrl());
        yield return www;
        // Keeps waiting until the request has finished or has reported an error.
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            yield return null;
        }
        string tip = "";
        if (string.IsNullOrEmpty(www.error))
        {
            ConfigServerListData configServerListData = ScriptableObject.CreateInstance<ConfigServerListData>();
            configServerListData.Load(www.text);
            GlobalConfig.serverList = configServerListData.m_dataArr;

            TDServerListData autoServerData = null;
            // A null or empty server list leaves autoServerData null and so takes the failure
            // branch.
            if (GlobalConfig.serverList != null && GlobalConfig.serverList.Length > 0)
            {
                int serverId = SdkManager.ConvertPlatformServerID();
                foreach (TDServerListData item in GlobalConfig.serverList)
                {
                    if (item != null && item.ServerId == serverId)
                    {
                        autoServerData = item;
                        break;
                    }
                }
            }

            if (autoServerData != null)
            {
                int ret = ConnectToServer.ConnectServer(autoServerData);
                if (ret == 0)
                {
                    SdkManager.m_serverId = autoServerData.ServerId.ToString();
                    SdkManager.m_serverName = autoServerData.ServerName;
                    if (m_platform == EnumPlatform.web || m_platform == EnumPlatform.pc)
                    {
                        DockingModule.DockingService.SendSelectServerLog();
                    }
                    ConnectToServer.LoginVerify();
                }
                else if (ret == 1)
                {
                    //排队
                    Driver.singleton.ShowQueueMask();
                }
                else
                {
                    tip = "Ошибка соединения с сервером"; //连接服务器失败

                }
            }
            else
            {
                tip = "Ошибка загрузки списка серверов"; //加载服务器列表信息失败

            }
        }
        else
        {
            tip = "Ошибка загрузки списка серверов"; //加载服务器列表信息失败

            Logger.Error(www.error);
        }
        if (!string.IsNullOrEmpty(tip))
        {
            if (tryCount > 0)
            {
                Debug.Log("连接服务器失败，重试...");
                const float delay = 1f;
                TimerManager.SetTimeOut(delay, delegate
                {
                    StartCoroutine(AutoLoginGame(tryCount - 1));
                });
            }
            else
            {
                UIManager.ShowTipPanel(tip, delegate
                {
                    StartCoroutine(AutoLoginGame(0));
                }, null, false, false, "Повторить", null, 5f, 1);
            }
        }
    }

    /// <summary>
    /// Clears the current connect id and schedules a "login_verify" dispatch 5 to 10 seconds later
    /// at random. Each call schedules its own timeout. The waiting mask, shown with an infinite
    /// duration, is shown only on the first call.
    /// </summary>
    public void ShowQueueMask()
    {
        NetLayer.ClearConnectId();
        TimerManager.SetTimeOut(UnityEngine.Random.Range(5f, 10f), delegate
        {
            GameDispatcher.Dispatch("login_verify");
        });
        if (!m_showQueueMask)
        {
            m_showQueueMask = true;
            UIManager.ShowMask("Ожидание своей очереди для входа на сервер...", float.PositiveInfinity);
        }
    }

    /// <summary>
    /// Lazily creates the click and loop effects on the loading layer at x = 1000, away from the
    /// view, and caches the loop effect's transform and its named child particle system. Each
    /// lookup returns early until it succeeds, so creation is retried every frame. In battle the
    /// loop effect is stopped and the pointer is not tracked.
    /// </summary>
    void UpdateMouseEffect()
    {
        if (!m_inited)
        {
            return;
        }
        if (m_effectMouseClick == null)
        {
            m_effectMouseClick = UIEffect.ShowEffect(UIManager.GetLayer(LayerType.Loading), "UI_shubiao01", Vector3.right * 1000);
        }
        if (m_effectMouseClick == null || m_effectMouseClick.m_goEffect == null)
        {
            return;
        }
        if (m_effectMouseLoop == null)
        {
            m_effectMouseLoop = UIEffect.ShowEffect(UIManager.GetLayer(LayerType.Loading), "UI_shubiao02", Vector3.right * 1000);
        }
        if (m_effectMouseLoop == null || m_effectMouseLoop.m_goEffect == null)
        {
            return;
        }
        if (m_tranEffectMouseLoop == null)
        {
            m_tranEffectMouseLoop = m_effectMouseLoop.m_goEffect.transform;
        }
        if (m_tranEffectMouseLoop == null)
        {
            return;
        }
        if (m_psEffectMouseLoop == null)
        {
            m_psEffectMouseLoop = m_tranEffectMouseLoop.Find("liubianxing").GetComponent<ParticleSystem>();
        }
        if (m_psEffectMouseLoop == null)
        {
            return;
        }

        if (UIManager.IsBattle())
        {
            if (m_psEffectMouseLoop.isPlaying)
            {
                m_psEffectMouseLoop.Stop();
            }
            return;
        }

        // On press, the loop effect restarts with looping on and is moved in front of its
        // siblings. The click effect jumps to the pointer, converted through the UI camera, and
        // plays once.
        if (Input.GetMouseButtonDown(0))
        {
            m_effectMouseLoop.m_goEffect.GetComponent<ParticleSystem>().Play(true);
            m_psEffectMouseLoop.loop = true;
            m_tranEffectMouseLoop.SetAsLastSibling();

            m_effectMouseClick.m_goEffect.transform.position = UIManager.m_uiCamera.ScreenToWorldPoint(Input.mousePosition);
            m_effectMouseClick.m_goEffect.transform.SetAsLastSibling();
            m_effectMouseClick.Play(false);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Turning looping off on release lets the particles already emitted finish instead of
            // cutting them off.
            m_psEffectMouseLoop.loop = false;
        }
        // While the button is held, the loop effect follows the pointer.
        if (Input.GetMouseButton(0))
        {
            m_tranEffectMouseLoop.position = UIManager.m_uiCamera.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    /// <summary>
    /// Resource and async polling run before the m_inited check so that preload callbacks and async
    /// completions work during startup. Everything after the check runs only once Init is done.
    /// </summary>
    void Update()
    {
        ResourceManager.Update();
        UpdateMouseEffect();

        // Iterating backwards keeps RemoveAt from skipping the next element. Each item is removed
        // before its callback runs, and an item that the callback adds goes at the end, beyond the
        // current index, so no callback fires twice.
        for (int i = m_asyncList.Count - 1; i >= 0; i--)
        {
            if (m_asyncList[i] == null || m_asyncList[i].async == null)
            {
                m_asyncList.RemoveAt(i);
                continue;
            }
            if (m_asyncList[i].async.isDone)
            {
                Action callback = m_asyncList[i].callBack;
                m_asyncList.RemoveAt(i);
                if (callback != null)
                {
                    callback();
                }
            }
        }

        if (!m_inited)
        {
            return;
        }

        #region logic update
        // Keeps the largest frame delta seen; it only grows here and can be reset through
        // MaxDelayTime.
        if (Time.deltaTime > mMaxDelayTime)
        {
            mMaxDelayTime = Time.deltaTime;
        }
        // Once a second has passed since the last rollover, the frames counted in that window
        // become mLastFps and counting starts again.
        if (Time.time >= mFrameTime + 1)
        {
            mLastFps = mFrameCount;
            mFrameCount = 0;
            mFrameTime = Time.time;
        }
        else
        {
            mFrameCount++;
        }

        // On web and pc, an online log with a fullscreen flag of "1" or "0" is sent every 300 s.
        // For example, at 300.4 s the whole seconds are 300, 300 % 300 is 0 and 300 / 300 is 1, so
        // the log is sent and the start time is reset. The non-zero test stops a send at 0 s.
        if (m_platform == EnumPlatform.web || m_platform == EnumPlatform.pc)
        {
            DockingModule.DockingService.Update();
            m_OnlineTime = (int)(UnityEngine.Time.time - m_startTime);
            if (m_OnlineTime % 300 == 0 && m_OnlineTime / 300 != 0)
            {
                DockingModule.DockingService.SendOnlineLog(UIManager.fullScreen ? "1" : "0");
                m_startTime = UnityEngine.Time.time;
            }
        }

        TimerManager.Update();
        UIManager.Update();
        GuideManager.Update();
        AudioManager.Update();
        DropItemManager.singleton.Update();
        if (WorldManager.singleton != null)
        {
            WorldManager.singleton.UpdatePlayer();
            WorldManager.singleton.CheckWebUDP();
        }
        if (PlayerBattleModel.Instance != null)
        {
            PlayerBattleModel.Instance.Update();
        }
        // The root canvas is toggled only when its active state differs from
        // GameSetting.enableBattleUI.
        if (UIManager.m_rootCanvas != null && UIManager.m_rootCanvas.gameObject.activeSelf != GameSetting.enableBattleUI)
        {
            UIManager.m_rootCanvas.gameObject.TrySetActive(GameSetting.enableBattleUI);
        }
        NetLayer.Update();
        ActivityFrameDataManager.Update();

        // Before login is verified, a reconnectable disconnect is treated as a queue wait, and
        // ShowQueueMask is called on every such frame.
        if (NetLayer.CanReconnect && !ConnectToServer.LoginVerifySuccess && !NetLayer.Connected)
        {
            ShowQueueMask();
        }

        // Reconnect loop. On the first disconnected frame the flags and timestamp are set, and
        // then one Reconnect call is made every three seconds. For example, a drop at t = 10 gives
        // attempts just after 13, 16 and 19. The network mask appears only if the first attempt
        // fails.
        if (NetLayer.CanReconnect && !NetLayer.Connected)
        {
            if (!m_showMask)
            {
                m_showMask2 = true;
                m_showMask = true;
                m_lastReconnectTime = Time.time;
            }
            if (m_showMask2)
            {
                if (Time.time > m_lastReconnectTime + 3f)
                {
                    ++m_reConnectCount;
                    m_lastReconnectTime = Time.time;
                    NetLayer.Reconnect();
                    if (!NetLayer.Connected && m_reConnectCount == 1)
                    {
                        UIManager.ShowMask("Ошибка сети! Переподключение...", float.PositiveInfinity);
                    }
                    //重连两次及以上且为无数据返回、超时或连接失败时,启动地址转发功能
                    if (m_reConnectCount >= 2)
                    {
                        if (NetLayer.LastConnectErrorType == NetLayer.ConnectErrorType.ResponsePacketEmpty ||
                            NetLayer.LastConnectErrorType == NetLayer.ConnectErrorType.ResponsePacketTimeout ||
                            NetLayer.LastConnectErrorType == NetLayer.ConnectErrorType.SocketConnectFail ||
                            NetLayer.LastConnectErrorType == NetLayer.ConnectErrorType.SocketTimeout)
                        {
                            NetLayer.EnableForwarding = true;
                        }
                    }
                    Logger.Warning(NetLayer.LastConnectErrorType.ToString());
                }
            }
        }
        else if (m_showMask && NetLayer.Connected)
        {
            UIManager.HideMask();
            m_showMask2 = false;
            m_showMask = false;
            m_reConnectCount = 0;
        }


        // Runs on the single frame where CanReconnect turns from true to false. Any reconnect
        // state is cleared and a restart tip is built for the platform; a close message from the
        // server replaces it. Confirming the tip clears login data, the audio listener and battle
        // scene state, and then returns to login.
        if (m_lastCanReconnect && !NetLayer.CanReconnect)
        {
            if (m_showMask)
            {
                UIManager.HideMask();
                m_showMask = false;
                m_showMask2 = false;
            }
            m_reConnectCount = 0;
            string tip = "";
            if (m_platform == EnumPlatform.web)
            {
                tip = "Обновите игру (F5)"; //请使用F5刷新
            }
            else if (m_platform == EnumPlatform.pc)
            {
                tip = "Перезапустите в игру"; //请重新登录
            }
            else
            {
                tip = "Повторите вход";//重新登陆
            }
            tip = "Повторное соединение с сервером недоступно," + tip;
            if (!string.IsNullOrEmpty(PlayerSystem.m_closeMsg))
            {
                tip = PlayerSystem.m_closeMsg;
            }
            var panelTip = UIManager.ShowTipPanel(tip, delegate
            {
                SdkManager.ClearLoginInfo();
                AudioManager.SetListener(null);
                if (UIManager.IsBattle())
                {
                    if (WorldManager.singleton != null)
                    {
                        WorldManager.singleton.RunBattleModeScript(false);
                    }
                    SceneManager.singleton.ReleaseBattleSceneRes();
                }
                if (SceneManager.singleton != null)
                {
                    SceneManager.singleton.ClearBattleSceneLoadedTag();
                }
                PlayerSystem.m_closeCode = 0;
                PlayerSystem.m_closeMsg = "";
                SceneManager.ReturnToLogin();
            });
            if (panelTip != null)
            {
                panelTip.DontDestroyOnLoad = true;
            }
        }

        // Stored after the check above, so next frame's comparison sees this frame's value.
        m_lastCanReconnect = NetLayer.CanReconnect;
        AntiCheatManager.Update();
        QualityManager.Update();
        #endregion
    }

    /// <summary>
    /// The callback runs on the main thread in a later Update once async.isDone is true. A null
    /// operation is dropped without calling it.
    /// </summary>
    public void ExecuteAsync(AsyncOperation async, Action callBack)
    {
        m_asyncList.Add(new AsyncItem(async, callBack));
    }

    /// <summary>
    /// Reads the new-server flag from the server values in GlobalConfig.
    /// </summary>
    public static bool IsNewServer()
    {
        return GlobalConfig.serverValue.new_server_open;
    }

    /// <summary>
    /// True only when the current room channel has a config line with ByCenter set; a missing line
    /// gives false.
    /// </summary>
    public static bool IsCrossServerChannel()
    {
        ConfigChannelLine channelData = ConfigManager.GetConfig<ConfigChannel>().GetLine(RoomModel.m_channel);
        if (channelData == null || !channelData.ByCenter)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Like IsCrossServerChannel, but the line must also have IsRoleServerName set.
    /// </summary>
    public static bool IsRoleCrossServerName()
    {
        ConfigChannelLine channelData = ConfigManager.GetConfig<ConfigChannel>().GetLine(RoomModel.m_channel);
        if (channelData == null || !channelData.ByCenter || !channelData.IsRoleServerName)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Like IsCrossServerChannel, but the line must also have IsAIFakeServerName set.
    /// </summary>
    public static bool IsAiFakeCrossServerName()
    {
        ConfigChannelLine channelData = ConfigManager.GetConfig<ConfigChannel>().GetLine(RoomModel.m_channel);
        if (channelData == null || !channelData.ByCenter || !channelData.IsAIFakeServerName)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clears isRunning, closes mUdb, then the TCP and UDP connections, and frees every resource.
    /// Web and pc also shut down the docking service.
    /// </summary>
    public void OnApplicationQuit()
    {
        isRunning = false;
        mUdb.Close();
        NetLayer.Close();
        NetLayer.CloseUdp();
        ResourceManager.ClearAll();
        if (m_platform == EnumPlatform.web || m_platform == EnumPlatform.pc)
        {
            DockingModule.DockingService.Destroy();
        }
    }

    /// <summary>
    /// Does nothing until login is verified. Pausing closes the network and mUdb, and resuming
    /// reconnects and restarts mUdb.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!ConnectToServer.LoginVerifySuccess)
        {
            return;
        }
        if (pause)
        {
            NetLayer.Close();
            mUdb.Close();
        }
        else
        {
            NetLayer.Reconnect();
            mUdb.Start();
        }
    }

    void OnApplicationFocus(bool focus)
    {
        // Broadcasts focus changes to listeners as a "ui_focus_change" event.
        GameDispatcher.Dispatch("ui_focus_change", focus);
    }


    /// <summary>
    /// Replaces mUdb's status text and reports it at once.
    /// </summary>
    public void SetStatus(string txt)
    {
        mUdb.StstusText = txt;
        mUdb.ReportToServer();
    }

    /// <summary>
    /// Formats msg with args and always logs it locally as an error. If an APM_URL is configured,
    /// the data is posted on a new thread. That data is built on the calling thread, because the
    /// argument is evaluated before the thread starts. The post itself blocks, so it stays off the
    /// frame loop.
    /// </summary>
    public static void SendLogServer(int code, string msg = "", params object[] args)
    {
        if (args.Length >= 0)
        {
            msg = string.Format(msg, args);
        }
        Logger.Error(string.Format("APM Log[{0}]: {1}", code, msg));
        if (string.IsNullOrEmpty(APM_URL))
        {
            return;
        }
        new Thread(PostApm).Start(GetPostApmData(code, msg));
    }

    /// <summary>
    /// Like SendLogServer, but each code is posted at most once per process. For example, calling
    /// with code 5 twice logs locally twice and posts once. With no APM_URL the code is not
    /// recorded.
    /// </summary>
    public static void SendLogServerUnique(int code, string msg = "", params object[] args)
    {
        if (args.Length >= 0)
        {
            msg = string.Format(msg, args);
        }
        Logger.Error(string.Format("APM Log[{0}]: {1}", code, msg));
        if (string.IsNullOrEmpty(APM_URL))
        {
            return;
        }
        if (m_apmCodeDic.ContainsKey(code))
        {
            return;
        }
        m_apmCodeDic.Add(code, true);
        new Thread(PostApm).Start(GetPostApmData(code, msg));
    }

    /// <summary>
    /// Codes already posted by SendLogServerUnique; entries are never removed.
    /// </summary>
    private static Dictionary<int, bool> m_apmCodeDic = new Dictionary<int, bool>();

    /// <summary>
    /// Sent as the device field of every APM record.
    /// </summary>
    private const string PLATFORM = "android";

    /// <summary>
    /// APM 数据接收URL
    /// </summary>
    private static string APM_URL { get { return Global.Dic.GetValue("ApmUrl", "http://apm.example/api/apm/YOUR_APM_APP_ID").ToString(); } }

    /// <summary>
    /// Builds a form-encoded body in which every field starts with '&amp;', so the string also
    /// begins with '&amp;'. An empty server id is sent as "0". log_time is whole seconds since the
    /// Unix epoch in UTC. os_version and Mno are sent empty. Nm is "Wifi" only on LAN reachability,
    /// and "Data" otherwise, including when there is no network.
    /// </summary>
    private static string GetPostApmData(int code, string msg)
    {
        StringBuilder data = new StringBuilder();
        data.Append("&server_id=");
        data.Append(SdkManager.m_serverId == "" ? "0" : SdkManager.m_serverId);
        data.Append("&uid=");
        data.Append(PlayerSystem.roleId);
        data.Append("&log_time=");
        data.Append((int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
        data.Append("&code=");
        data.Append(code);
        data.Append("&code_msg=");
        data.Append(msg);
        data.Append("&did=");
        data.Append(SystemInfo.deviceUniqueIdentifier);
        data.Append("&device=");
        data.Append(PLATFORM);
        data.Append("&device_name=");
        data.Append(SystemInfo.deviceModel);
        data.Append("&game_version=");
        data.Append(Global.currentVersion);
        data.Append("&os=");
        data.Append(SystemInfo.operatingSystem);
        data.Append("&os_version=");
        data.Append("&Mno=");
        data.Append("&Nm=");
        data.Append(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? "Wifi" : "Data");

        return data.ToString();
    }

    /// <summary>
    /// Runs on a background thread, and only WebException is caught. On a name resolution failure
    /// it asks DnsRetryGet for an IP, and if one is found it resends the data using that IP as an
    /// HTTP proxy on port 80. In either case it then posts a separate record with code 1204 that
    /// describes the IP, status and message.
    /// </summary>
    private static void PostApm(object data)
    {
        try
        {
            HttpRequest(data.ToString());
        }
        catch (System.Net.WebException ex)
        {
            Debug.Log("尝试DNS重连! 状态值: " + ex.Status);
            //如果出现名称解析失败进行第一次重试
            if (ex.Status.ToString().Equals("NameResolutionFailure"))
            {
                string proxyIp = DnsRetryGet("apm.example");
                if (!proxyIp.Equals("0"))
                {
                    Debug.Log("获取到DNS重连IP: " + proxyIp);
                    HttpRequest(data.ToString(), new System.Net.WebProxy(proxyIp, 80));
                }
                var str = GetPostApmData(1204, string.Format("ip:{0} status:{1} msg:{2}", proxyIp, ex.Status, ex.Message));
                HttpRequest(str);
            }
        }
    }

    /// <summary>
    /// Synchronous POST to APM_URL with a 3 s timeout and a UTF-8 body; the response is closed
    /// without being read. Turning off Expect100Continue sends the body without waiting for a
    /// 100-Continue reply. Failures throw to the caller.
    /// </summary>
    private static void HttpRequest(string content, System.Net.WebProxy proxy = null)
    {
        System.Net.HttpWebRequest webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(APM_URL);
        webRequest.Method = "POST";
        webRequest.Timeout = 3000;
        if (proxy != null)
        {
            webRequest.Proxy = proxy;
        }
        webRequest.ContentType = "application/x-www-form-urlencoded";
        webRequest.ServicePoint.Expect100Continue = false;
        byte[] dataBytes = Encoding.UTF8.GetBytes(content);

        //写入内容
        webRequest.ContentLength = dataBytes.Length;
        Stream stream = webRequest.GetRequestStream();
        stream.Write(dataBytes, 0, dataBytes.Length);
        stream.Close();
        //设置结束
        System.Net.WebResponse webResponse = webRequest.GetResponse();
        webResponse.Close();
    }

    #region DNS重解析
    /// <summary>
    /// 获取域名的IP
    /// </summary>
    private static string DnsRetryGet(string doMain)
    {
        string gotIP;
        string url = Global.Dic.GetValue("DnsUrl", "http://119.29.29.29/d?dn=").ToString();

        // The pattern is not anchored, so IsMatch is true if any substring looks like an IPv4
        // address, and the whole first piece is returned.
        Regex reg = new Regex(@"((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)");
        try
        {
            url = doMain.Length > 1 ? url + doMain : "";
            System.Net.HttpWebRequest httpReq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);

            httpReq.Method = "GET";
            httpReq.Timeout = 5000;

            System.Net.WebResponse httpRsp = httpReq.GetResponse();
            StreamReader sr = new StreamReader(httpRsp.GetResponseStream(), Encoding.UTF8);
            string ipdate = sr.ReadToEnd();
            string[] ipLine = ipdate.Split(';');

            sr.Close();
            httpRsp.Close();

            gotIP = reg.IsMatch(ipLine[0]) == true ? ipLine[0] : "0";
        }
        catch
        {
            return "0";
        }
        return gotIP;
    }
    #endregion

    /// <summary>
    /// Multicast event behind RegisterLogCallback and UnregisterLogCallback; OnLogCallbackHandler
    /// invokes it only when it has at least one handler.
    /// </summary>
    private static event Application.LogCallback m_logCallback;
    public static void RegisterLogCallback(Application.LogCallback handler)
    {
        m_logCallback += handler;
    }
    public static void UnregisterLogCallback(Application.LogCallback handler)
    {
        m_logCallback -= handler;
    }
    private static void OnLogCallbackHandler(string condition, string stackTrace, LogType type)
    {
        if (m_logCallback != null)
        {
            m_logCallback.Invoke(condition, stackTrace, type);
        }
    }


    #region Udb
    /// <summary>
    /// Created in Start and closed in OnApplicationQuit and on pause.
    /// </summary>
    private UDB.UDB mUdb = null;
    private float mMaxDelayTime = 0;

    private float mFrameTime = 0;
    private int mFrameCount = 0;
    private int mLastFps = 0;

    /// <summary>
    /// Static access through singleton, so a Driver must exist. Setting it to 0 lets Update measure
    /// a fresh maximum.
    /// </summary>
    public static float MaxDelayTime
    {
        set
        {
            singleton.mMaxDelayTime = value;
        }
        get
        {
            return singleton.mMaxDelayTime;
        }
    }
    /// <summary>
    /// Frames counted in the last completed one-second window.
    /// </summary>
    public static int LastFps
    {
        get
        {
            return singleton.mLastFps;
        }
    }

    #endregion

    /// <summary>
    /// Backing field of IsEnableLog.
    /// </summary>
    public bool m_enableLog = false;
}

/// <summary>
/// Pairs an AsyncOperation with the callback to run when it completes. Update drops items whose
/// async is null without calling them.
/// </summary>
public class AsyncItem
{
    public AsyncOperation async = null;
    public Action callBack = null;

    public AsyncItem(AsyncOperation async, Action callBack)
    {
        this.async = async;
        this.callBack = callBack;
    }
}
