/*
 * Runs the login screen: showing it resets global state, starts background effects and the
 * server-list and address-mapping downloads, then picks a server to display from platform, recent
 * or last-login data. The raw server-list text is cached in a static field so the list can be
 * refiltered later without another download. Clicking enter disables the button, waits 0.8 s,
 * downloads the list again and only then calls Login, which connects and branches on
 * ConnectServer's result code. On success it saves the account and moves the server id to the
 * front of the comma-separated recent list in PlayerPrefs. A 10 s timer re-enables the button if
 * nothing else does, and hiding or destroying the panel tears down effects and restores the camera
 * clear flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class PanelLogin : BasePanel
{
    /// <summary>
    /// Server currently shown and used by Login; it survives list reloads and is re-resolved
    /// against each new list in UpdateView, so it always refers to the newest entry object with
    /// that id.
    /// </summary>
    private TDServerListData m_selectedData; //选中的服务器数据

    /// <summary>
    /// The effects are created in OnShow only while null, and OnHide destroys and nulls them so the
    /// next show creates them again.
    /// </summary>
    private UIEffect _bg_effect1;   //背景光影(前)
    private UIEffect _bg_effect2;   //背景光影(后)
	private UIEffect _bg_effect3;   //背景光影
    private UIEffect _bg_effect4;   //背景光影(特效盒一)

    private Image m_imgBg;          //标题图层
    private Image m_imgRole;        //角色图层

    private InputField _account_txt;//账号
	private Image _status_ico;      //选服状态图标
    private Text _status_txt;       //选服状态文字
    private Text m_txtVersion;      //游戏版本
    private Text _server_name_txt;  //访问服务器号
    private Button _enter_btn;      //游戏按钮
    private Button _change_server_btn; //选服按钮

    private Image m_imgLogo;

    /// <summary>
    /// Last raw server-list text, shared by every instance; ReloadServerList() with no argument
    /// parses it again, and while it is null or empty the list comes back with no entries.
    /// </summary>
    private static string m_serverListText;   //获取服务器列表内容

    private GameObject m_text1;
    private GameObject m_text2;
    private Text republicInfo;//远征军专用的运营信息

    private GameObject m_switchuser;//切换账号

    /// <summary>
    /// Registers the panel prefab and preloads it together with the Login atlas; OnDestroy releases
    /// that atlas.
    /// </summary>
    public PanelLogin()
        : base()
    {
        SetPanelPrefabPath("UI/Login/PanelLogin");
        AddPreLoadRes("UI/Login/PanelLogin", EResType.UI);
        AddPreLoadRes("Atlas/Login", EResType.Atlas);
    }

    /// <summary>
    /// Looks up children under m_tran by fixed names, so these names must match the prefab or the
    /// GetComponent call on a missing child fails.
    /// </summary>
    public override void Init()
    {
        _enter_btn = m_tran.Find("enter_btn").GetComponent<Button>();
		_change_server_btn = m_tran.Find("change_btn").GetComponent<Button>();

        _account_txt = m_tran.Find("inputAccount").GetComponent<InputField>();
        _account_txt.gameObject.AddComponent<InputFieldFix>();

        _status_ico = m_tran.Find("stat_icon").GetComponent<Image>();
        _status_txt = m_tran.Find("stat_txt").GetComponent<Text>();

        _server_name_txt = m_tran.Find("server_name").GetComponent<Text>();
        m_txtVersion = m_tran.Find("version_txt").GetComponent<Text>();
        m_txtVersion.gameObject.AddComponent<SortingOrderRenderer>();
        m_imgLogo = m_tran.Find("Logo").GetComponent<Image>();

        m_imgBg = m_tran.Find("bg").GetComponent<Image>();
        m_imgRole = m_tran.Find("role").GetComponent<Image>();

        m_text1 = m_tran.Find("Text1").gameObject;
        m_text2 = m_tran.Find("Text2").gameObject;
        Debug.LogWarning("Game Init Ram Info : " + Util.GetMemoryInfo());

        m_text1.AddComponent<SortingOrderRenderer>();
        m_text2.AddComponent<SortingOrderRenderer>();


        // The operations text shown on Text2 is filled in OnShow from the platform content key
        // "ShowRepublicInfo".
        republicInfo = m_text2.GetComponent<Text>();

        m_switchuser = m_tran.Find("switch_sdk_btn").gameObject;
    }

	/// <summary>
	/// Clicks arrive through the pointer handler, so OnEnterGameBtnClick checks the button's
	/// interactable flag itself; that flag is what blocks repeated entry. "login_verify" runs the
	/// same reload-then-login path as a click, without the delay.
	/// </summary>
	public override void InitEvent()
	{
		UGUIClickHandler.Get(m_tran.Find("enter_btn")).onPointerClick += OnEnterGameBtnClick;
		UGUIClickHandler.Get(m_tran.Find("change_btn")).onPointerClick += OnChangeSrv;

        UGUIClickHandler.Get(m_switchuser).onPointerClick += OnChangeUser;

        AddEventListener("sdk_check_update_complete", new EventCallback(CheckUpdateCompleteCallback));
        AddEventListener<TDServerListData>("ui_login_server_change", UpdateView);
        AddEventListener("login_verify", new EventCallback(EnterGameHandler));
        AddEventListener("login_enable_btn", new EventCallback(EnableBtn));
        AddEventListener("login_platform_complete", new EventCallback(OnLoginPlatformComplete));
	}

    /// <summary>
    /// Parses the cached list text again with no download, so the PlatformForLogin filter in
    /// ReloadServerList uses the values current after platform login; new users then enter
    /// automatically, with null arguments the click handler ignores.
    /// </summary>
    void OnLoginPlatformComplete()
    {
        GlobalConfig.serverList = ReloadServerList();
        UpdateView();
        if (SdkManager.isNewTempUser || SdkManager.isNewGameUser)
        {
            OnEnterGameBtnClick(null, null);
        }
    }

    /// <summary>
    /// Makes a single request: a successful body goes to addressMapping.Load, while parse
    /// exceptions and network errors are only reported under code 1103 and never shown; the request
    /// is disposed on both paths.
    /// </summary>
    IEnumerator LoadAddressMapping()
    {
        WWW www = new WWW(GetAddressMappingUrl());
        yield return www;

        Debug.Log("映射列表地址：" + www.url);
        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                GlobalConfig.addressMapping.Load(www.text);
            }
            catch (Exception e)
            {
                Driver.SendLogServer(1103, e.Message);
            }
        }
        else
        {
            Driver.SendLogServer(1103, www.error);
        }
        www.Dispose();
    }

    /// <summary>
    /// Static so the retry lambdas can restart it without a panel instance. The callback runs only
    /// after a successful download; EnterGameHandler relies on this so Login always sees a fresh
    /// list.
    /// </summary>
    public static IEnumerator LoadServerList(Action<TDServerListData> updateView,Action callBack = null ,bool showMask = true)
    {
        string url = GetServerListUrl();
        if (showMask)
        {
            UIManager.ShowMask("Загрузка списка серверов...", 8);
        }
        WWW www = new WWW(url);

        yield return www;

        Debug.Log("服务器列表地址：" + www.url);
        if (showMask)
        {
            UIManager.HideMask();
        }
        if (String.IsNullOrEmpty(www.error))
        {
            GlobalConfig.serverList = ReloadServerList(www.text);

            // A saved recent list wins; with none, the last list entry's id seeds it, matching the
            // fallback in GetLastLoginServerConfig.
            string recentServerIdListStr = PlayerPrefs.GetString(RecentServerIdListKey, "");
            if (!string.IsNullOrEmpty(recentServerIdListStr))
            {
                GlobalConfig.recentServerIdList = recentServerIdListStr.Split(',');
            }
            else if (GlobalConfig.serverList.Length > 0)
            {
                GlobalConfig.recentServerIdList = new string[] { GlobalConfig.serverList[GlobalConfig.serverList.Length - 1].ServerId.ToString() };
            }
            // Passing null keeps the current selection unless it is missing from the new list.
            updateView(null);
            if (callBack!=null)
            {
                callBack();
            }
        }
        else
        {
            Logger.Error(www.error);
            // Retry restarts the load with the mask shown and no callback, so a retry after a
            // failed enter click refreshes the list but does not log in.
            UIManager.ShowTipPanel("Список серверов не загружен", () => { Driver.singleton.StartCoroutine(LoadServerList(updateView,null,true)); }, null, false, false, "Повторить");
            // For diagnostics the list host is resolved and all of its addresses are logged with
            // the error under 1104; a failure in URI parsing or resolution is logged instead with
            // its stack trace.
            try
            {
                string serverListDomin = new System.Uri(GetServerListUrl()).Host;
                IPAddress[] addrArr = Dns.GetHostAddresses(serverListDomin);
                string[] ipArr = new string[addrArr.Length];
                for (int i = 0; i < ipArr.Length; i++)
                {
                    ipArr[i] = addrArr[i].ToString();
                }
                Driver.SendLogServer(1104,string.Format("服务器列表加载失败{0}，域名{1}解析为{2}，{3}",GetServerListUrl(),serverListDomin,string.Join(";",ipArr),www.error));
            }
            catch (Exception e)
            {
                Driver.SendLogServer(1104, "解析地址{0}出错:\n{1}",GetServerListUrl(),StackTraceUtility.ExtractStringFromException(e));
            }  
        }
        www.Dispose();
    }

    /// <summary>
    /// A non-null text replaces the cache and null reuses it. A temporary ScriptableObject parses
    /// the text and is destroyed afterwards. Entries keep their order and stay when PlatformList is
    /// null or empty, or contains PlatformForLogin: with {3,7}, platform 7 keeps the entry and
    /// platform 5 drops it.
    /// </summary>
    private static TDServerListData[] ReloadServerList(string text=null)
    {
        if (text != null)
        {
            m_serverListText = text;
        }
        if (string.IsNullOrEmpty(m_serverListText))
        {
            return new TDServerListData[0];
        }
        ConfigServerListData serverListConfig = ScriptableObject.CreateInstance<ConfigServerListData>();
        serverListConfig.Load(m_serverListText);

        List<TDServerListData> list = new List<TDServerListData>();
        for (int i = 0; i < serverListConfig.m_dataArr.Length; i++)
        {
            bool valid = false;
            int[] platforms = serverListConfig.m_dataArr[i].PlatformList;
            if (platforms == null || platforms.Length == 0)
            {
                valid = true;
            }
            else
            {
                for (int j = 0; j < platforms.Length; j++)
                {
                    if (platforms[j] == SdkManager.PlatformForLogin)
                    {
                        valid = true;
                        break;
                    }
                }
            }

            // The excluded range is half-open: id 1000 is dropped and id 1200 is kept, whatever
            // the platform match said.
            int serverId = serverListConfig.m_dataArr[i].ServerId;
            // PC端不显示 南燕一服
            if (Driver.m_platform == EnumPlatform.pc)
            {
                if (SdkManager.m_fngid == "YOUR_FNGID" && serverId >= 1000 && serverId < 1200)
                {
                    valid = false;
                }
            }

            if (valid)
            {
                list.Add(serverListConfig.m_dataArr[i]);
            }
        }

        Object.Destroy(serverListConfig);
        return list.ToArray();
    }

    /// <summary>
    /// Runs every time the panel opens, including on a return from the game, so it clears timers,
    /// global config and the first-open flags of other panels before building the view.
    /// </summary>
    public override void OnShow ()
    {
        ExtendFuncHelper.TrySetActive(m_text1, !SdkManager.IsOverSea);

        GlobalConfig.ResetConfig();
		TimerManager.Clear();
        PanelHall.m_firstTimeLoad = true;
        PanelSevenDayReward.firstOpen = true;
        GlobalConfig.clientValue.guideChapterName = "";

        string logoName = ConfigManager.GetConfig<ConfigPlatformContent>().GetContent("Logo");
        // The logo is hidden when the content key is empty; SetSprite is still called with that
        // name.
        m_imgLogo.enabled = !string.IsNullOrEmpty(logoName);
        ExtendFuncHelper.SetSprite(m_imgLogo, ResourceManager.LoadSprite("Login", logoName));

        // Solid color is used while this panel is shown; OnHide and OnDestroy set the flags back
        // to Depth.
        UIManager.m_uiCamera.clearFlags = CameraClearFlags.SolidColor;

		if (!string.IsNullOrEmpty(Global.currentVersion))
		{
			m_txtVersion.text = "Текущая версия:" + Global.currentVersion;
		}

        // With the SDK the account field is hidden; without it the field is prefilled from the
        // account saved under AccountKey.
        if (SdkManager.Enable)
        {
            ExtendFuncHelper.TrySetActive(_account_txt.gameObject, false);
        }
        else
        {
		    _account_txt.text = PlayerPrefs.GetString(AccountKey);
        }
        
        // If the SDK is enabled but not logged in, SDK login starts; on pc a quit prompt is also
        // shown.
        if (SdkManager.Enable && !SdkManager.IsSdkLoginSuccess())
        {
            if (Driver.m_platform == EnumPlatform.pc)
            {
				UIManager.ShowTipPanel("Пожалуйста, зайдите в игру снова\nSDK:" + SdkManager.Enable , Application.Quit, null, false, false, "Выйти");	
            }
            SdkManager.Login();
        }

        if (Driver.m_platform == EnumPlatform.ios && GlobalConfig.serverValue.localNotification_open && Driver.singleton != null)
        {
            Driver.singleton.gameObject.AddComponent<iOSNotificationManager>();
        }
        AudioManager.PlayBgMusic("Hall_1");

        if (_bg_effect1 == null)
        {
            _bg_effect1 = UIEffect.ShowEffectAfter(m_imgRole.rectTransform, "UI_denglujiemian_hou", true);
        }
        if (_bg_effect2 == null)
        {
			_bg_effect2 = UIEffect.ShowEffectBefore (m_imgRole.rectTransform, "UI_denglujiemian_qian", true);
        }
        if (_bg_effect3 == null)
        {
            _bg_effect3 = UIEffect.ShowEffect(m_imgRole.rectTransform, "UI_denglujiemian_qiang", new Vector3(-62,-227,-20));
        }

        // Both downloads run on the Driver singleton, not on this panel; the list load calls
        // UpdateView when it finishes.
        Driver.singleton.StartCoroutine(LoadAddressMapping());
        Driver.singleton.StartCoroutine(LoadServerList(UpdateView));

        republicInfo.text = Util.TransStrInLine(ConfigManager.GetConfig<ConfigPlatformContent>().GetContent("ShowRepublicInfo"));

		// The switch-account button is shown only for the SDK variants checked here and hidden
		// otherwise.
		if (SdkManager.isAndroidRu || SdkManager.isAndroidHk) 
        {
			ExtendFuncHelper.TrySetActive (m_switchuser,true);
		} 
        else if (SdkManager.isIosEn || SdkManager.isIosRu || SdkManager.isIosHk)
        {
			ExtendFuncHelper.TrySetActive (m_switchuser,true);
		} 
        else
        {
			ExtendFuncHelper.TrySetActive (m_switchuser,false);
		}

        // This pass uses whatever list is already loaded and returns at once if there is none; the
        // coroutine refreshes the view again when the download ends.
        UpdateView();

        if (SdkManager.Enable)
        {
            SdkManager.LoadEndBeforeLoginLog();
        }
	}

    /// <summary>
    /// 从上次登录和最近登录里获取
    /// </summary>
    /// <returns></returns>
	private TDServerListData GetLastLoginServerConfig()
	{
	    TDServerListData[] serverConfigList = GlobalConfig.serverList;
        if (serverConfigList == null || serverConfigList.Length == 0)
        {
            return null;
        }

        TDServerListData lastLoginServerConfig = null;

	    if ((!string.IsNullOrEmpty(SdkManager.m_platform_server_id)) || ((GlobalConfig.recentServerIdList != null && GlobalConfig.recentServerIdList.Length > 0)))
	    {
	        int platformServerID = SdkManager.ConvertPlatformServerID();
            if (Driver.m_platform == EnumPlatform.pc)
                platformServerID = 0;

            int recentServerID = (GlobalConfig.recentServerIdList != null && GlobalConfig.recentServerIdList.Length > 0) ? int.Parse(GlobalConfig.recentServerIdList[0]) : 0;

            for (int i = 0; i < serverConfigList.Length; i++)
	        {
	            TDServerListData temp = serverConfigList[i];
	            if (temp.ServerId == platformServerID)
	            {
	                lastLoginServerConfig = temp;
	                break;
                }
            }

	        if (lastLoginServerConfig == null)
	        {
	            for (int i = 0; i < serverConfigList.Length; i++)
	            {
	                TDServerListData temp = serverConfigList[i];
	                if (temp.ServerId == recentServerID)
	                {
	                    lastLoginServerConfig = temp;
	                    break;
	                }
	            }
	        }
        }
        else if (!string.IsNullOrEmpty(SdkManager.server_last_login))
	    {
	        int serverId = 0;
	        int.TryParse(SdkManager.server_last_login, out serverId);
	        for (int i = 0; i < serverConfigList.Length; i++)
	        {
	            TDServerListData temp = serverConfigList[i];
	            if (temp.ServerId == serverId)
	            {
	                lastLoginServerConfig = temp;
	                break;
	            }
	        }
	    }

        return lastLoginServerConfig ?? serverConfigList[serverConfigList.Length - 1];
    }

    /// <summary>
    /// Swaps config for the current list's entry with the same ServerId, so tag, IP and name come
    /// from the latest download; config is left unchanged when the list is empty or has no match.
    /// </summary>
    private void UpdateCurrentServerConfig(ref TDServerListData config)
    {
        if (GlobalConfig.serverList == null || GlobalConfig.serverList.Length == 0)
        {
            return;
        }
        for (int i = 0; i < GlobalConfig.serverList.Length; i++)
        {
            if (GlobalConfig.serverList[i].ServerId == config.ServerId)
            {
                config = GlobalConfig.serverList[i];
                return;
            }
        }
    }

    /// <summary>
    /// An explicit data argument wins; otherwise the existing selection is kept, or the last-login
    /// server is chosen when there is none. If the chosen id is no longer in the list, for example
    /// because it was filtered out, it is chosen again. With an empty list nothing changes,
    /// including the labels.
    /// </summary>
    private void UpdateView(TDServerListData data = null)
    {
        if (GlobalConfig.serverList == null || GlobalConfig.serverList.Length == 0)
        {
            return;
        }
        
        if (data != null)
        {
            m_selectedData = data;
        }
        else if(m_selectedData == null)
        {
            m_selectedData = GetLastLoginServerConfig();
        }
        
        bool exits = false;
        for (int i = 0; i < GlobalConfig.serverList.Length; i++)
        {
            if (GlobalConfig.serverList[i].ServerId == m_selectedData.ServerId)
            {
                exits = true;
                break;
            }
        }
        if (!exits)
        {
            m_selectedData = GetLastLoginServerConfig();
        }
        UpdateCurrentServerConfig(ref m_selectedData);
        UpdateSelectServerView(m_selectedData);
	}
 
	/// <summary>
	///选择服务器面板
	/// </summary>
	private void UpdateSelectServerView(TDServerListData config)
	{
        if (config != null && _status_ico != null && UIManager.IsOpen<PanelLogin>())
        {
            _server_name_txt.text = config.ServerName;

            if (config.Tag == 1)
            {
                ExtendFuncHelper.SetSprite(_status_ico, ResourceManager.LoadSprite("Login", "wh"));
                _status_txt.text  = "Защита";
            }
            else if (config.Tag == 2)
            {
                ExtendFuncHelper.SetSprite(_status_ico, ResourceManager.LoadSprite("Login", "yj"));
                _status_txt.text = "Тесно";
            }
            else if (config.Tag == 3)
            {
                ExtendFuncHelper.SetSprite(_status_ico, ResourceManager.LoadSprite("Login", "bm"));
                _status_txt.text = "Полно";
            }
            else
            {
                ExtendFuncHelper.SetSprite(_status_ico, ResourceManager.LoadSprite("Login", "ct"));
                _status_txt.text = "Легко";
            }
        }
        else
        {
            ExtendFuncHelper.SetSprite(_status_ico, ResourceManager.LoadSprite("Login", "wh"));
            _status_txt.text = "Защита";
            _server_name_txt.text = "Сервер не выбран";
        }
    }

    private void CheckUpdateCompleteCallback()
    {
    }

    /// <summary>
    /// Destroys each background effect and nulls it so OnShow recreates it, then puts the UI camera
    /// back to depth-only clearing.
    /// </summary>
    public override void OnHide()
    {
        if (_bg_effect1 != null)
        {
            _bg_effect1.Destroy();
            _bg_effect1 = null;
        }
        if (_bg_effect2 != null)
        {
            _bg_effect2.Destroy();
            _bg_effect2 = null;
        }
        if (_bg_effect3 != null)
        {
            _bg_effect3.Destroy();
            _bg_effect3 = null;
        }
        if (_bg_effect4 != null)
        {
            _bg_effect4.Destroy();
            _bg_effect4 = null;
        }
        UIManager.m_uiCamera.clearFlags = CameraClearFlags.Depth;
    }

    public override void OnBack()
    {

    }

    /// <summary>
    /// Also releases the Login atlas preloaded in the constructor.
    /// </summary>
    public override void OnDestroy()
    {
        Driver.singleton.StopCoroutine("LoadServerList");
        ResourceManager.ClearAtlas("Login");
        UIManager.m_uiCamera.clearFlags = CameraClearFlags.Depth;
    }
    
    /// <summary>
    /// The background scale swings between 1.03 and 1.07 with a period of 4π s, about 12.6 s, and
    /// its x offset moves between -6 and 6 every 2π s; sin(t + π/2) starts at 1, so at t = 0 the
    /// offset is 6. The role's x moves between 362 and 368.
    /// </summary>
    public override void Update()
    {
        if (m_imgBg)
        {
            m_imgBg.rectTransform.localScale = Vector3.one * (1.05f + 0.02f * Mathf.Sin(Time.time * 0.5f));
            m_imgBg.rectTransform.anchoredPosition = new Vector2(6 * Mathf.Sin(Time.time + Mathf.PI * 0.5f), 0);
        }
        if (m_imgRole)
        {
            m_imgRole.rectTransform.anchoredPosition = new Vector2(365f + 3f * Mathf.Sin(Time.time + Mathf.PI * 0.5f), 0);
        }
    }

    #region Events
    /// <summary>
    /// Disables the button and schedules EnterGameHandler after 0.8 s. Any pending EnableBtn
    /// timeout is removed before a new 10 s one is set, so only one re-enable timer is pending at a
    /// time.
    /// </summary>
    private void OnEnterGameBtnClick(GameObject target, PointerEventData eventData)
    {
        if (_enter_btn.interactable == true)
        {
            if (SdkManager.Enable)
            {
                SdkManager.ClickEnterGameLog();
            }
            UIEffect.ShowEffect(_enter_btn.GetComponent<Transform>(), "UI_dianji_dengluyouxi", 1.0f, Vector3.zero, true);
            AudioManager.PlayUISound("btnLogin");
            TimerManager.SetTimeOut(0.8f, EnterGameHandler);
            _enter_btn.interactable = false;
            TimerManager.RemoveTimeOut(EnableBtn);
            TimerManager.SetTimeOut(10, EnableBtn);
        }
    }

    /// <summary>
    /// Does nothing once the panel no longer exists, so a late timeout can't touch a destroyed
    /// button.
    /// </summary>
    private void EnableBtn()
    {
        if (UIManager.HasPanel<PanelLogin>())
        {
            _enter_btn.interactable = true;
        }
    }

	/// <summary>
	/// Downloads the list again without the mask and calls Login only on success, so Login sees the
	/// newest tag and IP for the selection.
	/// </summary>
	private void EnterGameHandler()
	{
        Driver.singleton.StartCoroutine(LoadServerList(UpdateView,Login,false));
	}

    private void Login()
    {
        
        // Without the SDK, typed text overrides the saved account; if both are empty a new GUID is
        // used, and it is saved after a successful connect and reused next time.
        if (!SdkManager.Enable)
        {
            SdkManager.m_userName = PlayerPrefs.GetString(AccountKey);
            if (_account_txt.text != "")
            {
                SdkManager.m_userName = _account_txt.text;
            }
            if (string.IsNullOrEmpty(SdkManager.m_userName))
            {
                SdkManager.m_userName = Guid.NewGuid().ToString();
            }
        }
        
        var network = m_selectedData;
       
        // With no selection or IP, the tip's button reloads the list and the enter button is
        // re-enabled straight away.
        if (network == null || string.IsNullOrEmpty(network.IP))
        {
            UIManager.ShowTipPanel("Адрес сервера отсутствует,  повторите выбор", () =>
            {
                Driver.singleton.StartCoroutine(LoadServerList(UpdateView,null,true));
            }, null, true, false);
            _enter_btn.interactable = true;
            return;
        }

        if (SdkManager.Enable && !SdkManager.IsSdkLoginSuccess())
        {
            if (Driver.m_platform == EnumPlatform.pc)
            {
                UIManager.ShowTipPanel("Пожалуйста, зайдите в игру снова\nSDK:" + SdkManager.Enable, Application.Quit, null, false, false, "Выйти");
            }
            Logger.Error(SdkManager.m_ext + "开始登录了");
            SdkManager.Login();
            _enter_btn.interactable = true;
            return;
        }
        // Tag 1 gives result 4 without any connection attempt.
        int result = network.Tag == 1 ? 4 : ConnectToServer.ConnectServer(network);
        // Code 0: record the server for the SDK, start login verification, save the account and
        // update the recent list.
        if (result == 0)
        {
            SdkManager.m_serverId = network.ServerId.ToString();
            SdkManager.m_serverName = network.ServerName;
            if (Driver.m_platform == EnumPlatform.web || Driver.m_platform == EnumPlatform.pc)
            {
                DockingModule.DockingService.SendSelectServerLog(); 
            }
            ConnectToServer.LoginVerify();
            PlayerPrefs.SetString(AccountKey, SdkManager.m_userName);

            List<string> recentServerList = new List<string>();
            string recentServerIdListStr = PlayerPrefs.GetString(RecentServerIdListKey);

            if (!string.IsNullOrEmpty(recentServerIdListStr))
            {
                string[] recentServerIdListArr = recentServerIdListStr.Split(',');
                recentServerList = new List<string>(recentServerIdListArr);
            }
            // Remove then Insert moves the id to the front with no duplicate: "103,101,102" with
            // 101 chosen becomes "101,103,102"; the list is never shortened.
            recentServerList.Remove(network.ServerId.ToString());
            recentServerList.Insert(0, network.ServerId.ToString());
            GlobalConfig.recentServerIdList = recentServerList.ToArray();
            PlayerPrefs.SetString(RecentServerIdListKey, string.Join(",", GlobalConfig.recentServerIdList));
            PlayerPrefs.Save();
        }
        else if (result == 1 || result == 5)
        {
            if (result == 1)
            {
                Driver.SendLogServer(1106, "响应包超时或未收到 Host:{0} Port:{1}", network.IP, network.Port);
            }
            else if (result == 5)
            {
                Driver.SendLogServer(1106, "响应包被拒绝 Host:{0} Port:{1}", network.IP, network.Port);
            }
            Driver.singleton.ShowQueueMask();
            _enter_btn.interactable = true;
        }
        else
        {
            // Code 4 shows the server's ErrorMsg, or a default text when it is empty, and hides
            // the queue mask if it was up.
            if (result == 4)
            {
                UIManager.ShowTipPanel(string.IsNullOrEmpty(network.ErrorMsg) ? "На сервере техн. работы" : network.ErrorMsg, null);
                _enter_btn.interactable = true;
                if (Driver.singleton.m_showQueueMask)
                {
                    Driver.singleton.m_showQueueMask = false;
                    UIManager.HideMask();
                }
                return;
            }
            _enter_btn.interactable = true;
            if (Driver.singleton.m_showQueueMask)
            {
                Driver.singleton.m_showQueueMask = false;
                UIManager.HideMask();
            }
            // Code 2 logs the socket failure kind under 1105, code 3 offers a list reload, and any
            // other code shows ErrorMsg or a generic error.
            if (result == 2)
            {
                UIManager.ShowTipPanel("Ошибка подключения, проверьте соединение и снова войдите", null);
                if (NetLayer.LastConnectErrorType == NetLayer.ConnectErrorType.SocketConnectFail)
                {
                    Driver.SendLogServer(1105, "创建Socket失败 Host:{0} Port:{1}", network.IP, network.Port);
                }
                else if (NetLayer.LastConnectErrorType == NetLayer.ConnectErrorType.SocketTimeout)
                {
                    Driver.SendLogServer(1105, "连接Socket超时 Host:{0} Port:{1}", network.IP, network.Port);
                }
            }
            else if (result == 3)
            {
                UIManager.ShowTipPanel("Адрес сервера отсутствует,  повторите выбор", () =>
                {
                    Driver.singleton.StartCoroutine(LoadServerList(UpdateView,null, true));
                }, null, true, false);
            }
            else
            {
                UIManager.ShowTipPanel(string.IsNullOrEmpty(network.ErrorMsg) ? "Ошибка соединения с сервером" : network.ErrorMsg, null);
            }
        }
    }

    /// <summary>
    /// Opens the server list panel with the current selection as its argument.
    /// </summary>
    private void OnChangeSrv(GameObject go, BaseEventData eventData)
    {
        UIManager.PopPanel<PanelServerList>(new object[] { m_selectedData });
    }

    /// <summary>
    /// The Android variants checked here use SwitchUser; every other platform uses
    /// SwitchUserAccount.
    /// </summary>
    private void OnChangeUser(GameObject go, BaseEventData eventData)
    {
		if (SdkManager.isAndroidRu || SdkManager.isAndroidHk) {
			SdkManager.SwitchUser();
		} 
        else
        {
			SdkManager.SwitchUserAccount();
		}
    }

    #endregion Events

    /// <summary>
    /// Builds the list URL from a base plus a suffix: "Test" in debug mode. An inner list returns a
    /// local path at once, with no editor override or id parameter. Otherwise, if the packaged
    /// version is newer, the mapped suffix or "Check" is added; if not, a suffix is added only when
    /// VersionCheckDic has the app version, and otherwise the base stays unchanged.
    /// </summary>
    public static string GetServerListUrl()
    {
        string url = Global.gameDefineServerlistUrl;

        if (Global.useDebugServerlistUrl)
        {
            url += "Test";
        }
        else
        {
            if (Driver.m_hasInnerServerlist)
            {
                return UpdateWorker.AppRootPathWww+"serverlist";
            }
            Dictionary<string, string> serverListDic = null;
            if (Global.Dic.ContainsKey("VersionCheckServerlistDic"))
            {
                serverListDic = Global.Dic["VersionCheckServerlistDic"] as Dictionary<string, string>;
            }
            // Component-wise numeric comparison of versions: a packaged version greater than the
            // downloaded one means that version has not passed the version check.
            if (CompareVersion(Global.appVersion, Global.currentVersion) > 0)   //新包号大于已下载包号，说明新包号未走版本检查
            {
                if (serverListDic != null && serverListDic.ContainsKey(Global.appVersion) && !string.IsNullOrEmpty(serverListDic[Global.appVersion]))
                {
                    url += serverListDic[Global.appVersion];
                }
                else
                {
                    url += "Check";
                }
            }
            else                                                    //已下载包号走的版本检查，用下载包号取值
            {
                Dictionary<string, string> dic = null;
                if (Global.Dic.ContainsKey("VersionCheckDic"))
                {
                    dic = Global.Dic["VersionCheckDic"] as Dictionary<string, string>;
                }
                if (dic != null && dic.ContainsKey(Global.appVersion))
                {
                    if (serverListDic != null && serverListDic.ContainsKey(Global.appVersion) && !string.IsNullOrEmpty(serverListDic[Global.appVersion]))
                    {
                        url += serverListDic[Global.appVersion];
                    }
                    else
                    {
                        url += "Check";
                    }
                }
            }
        }

        // In the editor the whole URL is replaced by a fixed file path before the id parameter is
        // added.
        if (Application.isEditor)
        {
            url = "file:////203.0.113.10/project/serverlistInner";
        }
        // Ticks / TicksPerSecond counts whole seconds since 0001-01-01, so the query changes every
        // second and caches can't return a stale list.
        url += "?id=" + (DateTime.Now.Ticks / TimeSpan.TicksPerSecond);

        return url;
    }

    /// <summary>
    /// Splits on dots and pads the shorter version with "0" parts: "1.2.10" against "1.2.9" is
    /// positive since 10 &gt; 9, and "1.2" against "1.2.0" is 0. A part that isn't numeric on
    /// either side is compared as a string, and a null or empty input falls back to string.Compare.
    /// </summary>
    private static int CompareVersion(string a, string b)
    {
        if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
        {
            return string.Compare(a, b);
        }
        string[] pa = a.Split('.');
        string[] pb = b.Split('.');
        for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
        {
            string sa = i < pa.Length ? pa[i] : "0";
            string sb = i < pb.Length ? pb[i] : "0";
            int x, y;
            int c = (int.TryParse(sa, out x) && int.TryParse(sb, out y)) ? x.CompareTo(y) : string.Compare(sa, sb);
            if (c != 0)
            {
                return c;
            }
        }
        return 0;
    }

	/// <summary>
	/// Follows the same pattern as the list URL: update base, editor override, then a per-second
	/// id.
	/// </summary>
	public static string GetAddressMappingUrl()
	{
		string url = ResourceManager.UpdateUrl + "addressMapping";
		if (Application.isEditor)
		{
			url = "file:////203.0.113.10/project/addressMapping";
		}
		url += "?id=" + (DateTime.Now.Ticks / TimeSpan.TicksPerSecond);
		return url;
	}

	/// <summary>
	/// Unlike the other two URLs, this one has no editor override.
	/// </summary>
	public static string GetVersionCheckListUrl()
	{
		string url = ResourceManager.UpdateUrl + "versionCheckList";
		url += "?id=" + (DateTime.Now.Ticks / TimeSpan.TicksPerSecond);
		return url;
	}

	/// <summary>
	/// In the editor the key includes the working directory, so separate project copies on one
	/// machine keep separate saved accounts.
	/// </summary>
	public static string AccountKey
	{
		get
		{
			if (Application.isEditor)
			{
			        return "account_" + System.IO.Directory.GetCurrentDirectory();
			}
		    else
		    {
		        return "account";
		    }
        }
	}

	/// <summary>
	/// In the editor the working directory is part of the key, like AccountKey, so each project
	/// copy has its own recent-server list.
	/// </summary>
	public static string RecentServerIdListKey
	{
		get
		{
		    if (Application.isEditor)
		    {
		        return "recentServerIdList_" + System.IO.Directory.GetCurrentDirectory();
		    }
		    else
		    {
		        return "recentServerIdList";
		    }
        }
	}
}
