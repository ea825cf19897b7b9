using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  场景管理器
/// </summary>
public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static helpers GetMaterialType and ReturnToLogin read instance state
    /// through it, so they need a live instance.
    /// </summary>
    public static SceneManager singleton; //Global Access Point

    /// <summary>
    /// Root of the loaded map prefab; destroyed in ReleaseBattleSceneRes, and its name must contain
    /// the battle scene id or the load is thrown away.
    /// </summary>
    private GameObject m_goMapPrefab; // 地图预设
    /// <summary>
    /// Parent for every spawned map item; found under Scene/SceneItem or created on the fly, and
    /// cleared on release, so the light-probe helpers at the end need a loaded map.
    /// </summary>
    private Transform m_transSceneItem; // 场景物体
    /// <summary>
    /// Scene/Building subtree; building layer, skybox layer and shader replacement are all applied
    /// through it.
    /// </summary>
    private Transform m_transBuilding;
    /// <summary>
    /// Created unparented at each map load, so destroying the map prefab does not remove it.
    /// </summary>
    private Transform m_transEffectRoot; // 所有动态创建的特效物体
    /// <summary>
    /// Created unparented at each map load and placed at a fixed position, which is all that is set
    /// here.
    /// </summary>
    private Transform m_transReclaimRoot; // 进地图前 回收动态创建物体

    /// <summary>
    /// Battle map id, set through curMapId before LoadBattleScene; it picks scene, prefab,
    /// lightmap, light probe and config paths.
    /// </summary>
    private int m_battleSceneID;

    /// <summary>
    /// 预设加载回调即为true
    /// </summary>
    private bool m_bBattleSceneLoaded = false;
    /// <summary>
    /// Set once client-side items are handled; together with m_arrTotalSceneItem it gates
    /// LoadTotalSceneItems.
    /// </summary>
    private bool m_clientSceneItemLoaded = false;
    /// <summary>
    /// Set once the server-listed item models are preloaded; together with m_arrPSceneItemToc it
    /// gates InitializeSceneItems.
    /// </summary>
    private bool m_bSceneItemPreloaded = false;

    private List<GameObject> m_listCombineMesh = null;

    #region Battle Scene

    private ConfigMapRuleLine m_mrl = null;
    /// <summary>
    /// Refreshed by the curMapId setter and returned by curMapItemLine.
    /// </summary>
    private ConfigMapItemLine	m_mapItemLine = null;

    //服务器消息产生的实例
    private p_scene_item_toc[] m_arrPSceneItemToc = null;

    //配置表设定的实例 只需要加载 整个枚举的预设资源 就可以了
    private int[] m_arrTotalSceneItem = null;

    /// <summary>
    /// Server-spawned item instances grouped by config id; kept across InitializeSceneItems calls
    /// so inactive instances can be reused instead of reloaded.
    /// </summary>
    private Dictionary<int, List<GameObject>> m_dicSceneItem = new Dictionary<int, List<GameObject>>();

    /// <summary>
    /// Material type cache keyed by GameObject instance id, filled by AddMatInfo and
    /// GetMaterialType.
    /// </summary>
    private Dictionary<int, EMat> m_dicSceneItemMatType = new Dictionary<int, EMat>();

    /// <summary>
    /// Children of Scene/Effect grouped by name, so several objects with one name are toggled
    /// together by ShowSceneEffect.
    /// </summary>
    private Dictionary<string, List<GameObject>> m_dicSceneEffect = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Spring trigger nodes by name; with a repeated name only the first node is kept.
    /// </summary>
    private Dictionary<string, GameObject> m_dicSceneSpring = new Dictionary<string, GameObject>();

    /// <summary>
    /// Count of building renderers using the lightmap shader; reset to zero on exit and filled in
    /// when the shader load returns.
    /// </summary>
    private VtfIntCls m_lightmapSceneObjCnt = new VtfIntCls();

    //碰撞体引用
    private List<GameObject> m_listColliderGO = null;

    //碰撞体
    private List<Collider> m_listCollider = null;

    /// <summary>
    /// Config/Direction children keyed by the integer parsed from their names.
    /// </summary>
    private Dictionary<int, GameObject> m_dicDirection = new Dictionary<int, GameObject>();
    /// <summary>
    /// Strong point effects attached in PreprocessScenePrefab; cleared before each fill.
    /// </summary>
    public List<Effect> m_daggerEffectList = new List<Effect>();

    /// <summary>
    /// Renderers under Scene/Building, set only after the lightmap shader has loaded and cleared on
    /// exit.
    /// </summary>
    private Renderer[] m_arrSceneRenderer;

    #endregion

    /// <summary>
    /// A second instance logs an error but still takes over the singleton, so the latest Awake
    /// wins.
    /// </summary>
    private void Awake()
    {
        if (SceneManager.singleton != null)
        {
            Logger.Error("SceneManager is singleton!");
        }
        SceneManager.singleton = this;

        Init();
    }

    /// <summary>
    /// Applies layer collision rules to the global physics settings; they persist across scenes, so
    /// one call is enough.
    /// </summary>
    public void Init()
    {
        if (GameSetting.LAYER_MASK_MAIN_PLAYER < 0)
        {
            Debug.LogError("找不到 MainPlayer Layer!");
        }
        if (GameSetting.LAYER_MASK_UI < 0)
        {
            Debug.LogError("找不到 UI Layer!");
        }
        // Covers all 32 Unity layers, so the autotarget and friendly-player layers ignore every
        // layer, their own included.
        for (int i = 0; i <= 31; ++i)
        {
            Physics.IgnoreLayerCollision(GameSetting.LAYER_VALUE_AUTOTARGET, i, true);   //自瞄敌人穿透一切对象
            Physics.IgnoreLayerCollision(GameSetting.LAYER_VALUE_OTHER_PLAYER_FRIEND, i, true); //队友穿透一切对象
            // True for every layer except main player and bullet, so the other-player layer
            // collides only with those two and ignores even its own layer.
            var ignoreBullet = (i != GameSetting.LAYER_VALUE_MAIN_PLAYER && i != GameSetting.LAYER_VALUE_BULLET) ? true : false;
            Physics.IgnoreLayerCollision(GameSetting.LAYER_VALUE_OTHER_PLAYER, i, ignoreBullet); //敌方只与自己和子弹产生碰撞//放入enemy layer中的物体不会和子弹相碰撞
        }
        ConfigGameSetting cgs = ConfigManager.GetConfig<ConfigGameSetting>();
        ConfigGameSettingLine cgsl = cgs.m_dataArr[0];
        // Bullet pairs with autotarget and friend were already ignored by the loop; these lines
        // add air wall and main player and restate the rest.
        Physics.IgnoreLayerCollision(GameSetting.LAYER_VALUE_BULLET, GameSetting.LAYER_VALUE_AIR_WALL, true);  //子弹无视空气墙
        Physics.IgnoreLayerCollision(GameSetting.LAYER_VALUE_BULLET, GameSetting.LAYER_VALUE_MAIN_PLAYER, true);  //子弹无视主角
        Physics.IgnoreLayerCollision(GameSetting.LAYER_VALUE_BULLET, GameSetting.LAYER_VALUE_OTHER_PLAYER_FRIEND, true);  //子弹无视队友   
        Physics.IgnoreLayerCollision(GameSetting.LAYER_VALUE_BULLET, GameSetting.LAYER_VALUE_AUTOTARGET, true);  //子弹无视自瞄层  
    }

    /// <summary>
    /// 退出战斗场景，卸载所有战斗场景资源 和角色资源
    /// </summary>
    public void ReleaseBattleSceneRes()
    {
        // Everything in this method resets per-battle state; the flags come first so the load
        // chain gates are closed again for the next battle.
        UISystem.isMinimizeRoom = false;
        PanelBattleSurvivalScore.TryDeleteBossHPBar();
        PanelBattleDotaScore.TryDeleteBossHPBar();
        //场景物体缓存
        m_bBattleSceneLoaded = false;
        m_clientSceneItemLoaded = false;
        m_bSceneItemPreloaded = false;
        // Only the item caches are reset here; effects, springs, colliders and directions are
        // cleared in ExitBattleScene.
        m_listCombineMesh = null;
        m_dicSceneItem.Clear();
        m_dicSceneItemMatType.Clear();
        m_transSceneItem = null;
        m_arrTotalSceneItem = null;
        m_arrPSceneItemToc = null;
        //主场景
        ResourceManager.Destroy(m_goMapPrefab);
        //灯光
        LightmapSettings.lightmaps = null;
        LightmapSettings.lightProbes = null;
        //战斗相关
        try
        {
            // If any release call throws, the rest of this block is skipped but the error is
            // logged and GarbageCollect below still runs.
            BulletManager.Release();
            EffectManager.singleton.ReleaseAllRes();
            WeaponManager.ReleaseCacheRes();
            WorldManager.singleton.ReleaseAllPlayerRes();
            if (SceneCamera.singleton != null)
            {
                SceneCamera.singleton.Release();
            }
            AudioManager.SetListener(null);
            ProjectileManager.Release();
        }
        catch (System.Exception e)
        {
            Debug.LogError("ReleaseBattleSceneRes Exception : Msg = " + e.Message + " Source = " + e.Source + "\nStack = " + e.StackTrace);
        }
        ResourceManager.GarbageCollect();
    }

    /// <summary>
    /// Deduplicates the server's model id list keeping first-seen order, for example [3, 5, 3, 7]
    /// becomes [3, 5, 7], then tries the preload step, which waits if client items are not done
    /// yet.
    /// </summary>
    internal void Toc_TotalSceneItems( toc_fight_total_scene_items proto )
    {
        List<int> tempList = new List<int>();
        for (int i = 0; i < proto.list.Length; ++i)
        {
            if (tempList.Contains(proto.list[i]) == false)
                tempList.Add(proto.list[i]);
        }

        m_arrTotalSceneItem = tempList.ToArray();
        LoadTotalSceneItems();
    }

    /// <summary>
    /// Stores the instance list and tries to place it; before the preload finishes this returns
    /// early and the preload callback places it later.
    /// </summary>
    internal void Toc_ShowSceneItems( toc_fight_scene_items proto )
    {
        m_arrPSceneItemToc = proto.list;
        InitializeSceneItems();
    }
    /// <summary>
    /// Loads the empty scene; OnLevelWasLoaded then handles the name Empty by clearing battle
    /// resources and dispatching game_hall_scene_loaded.
    /// </summary>
    public void LoadHllScene(System.Action callback = null)
    {
        ResourceManager.LoadScene(PathHelper.GetEmptyScenePath(), callback);
    }

    // 退出
    public static void ReturnToLogin()
    {
        // Web reloads through the platform bridge and PC quits; only other platforms go through
        // the in-game path below.
        if (Driver.m_platform == EnumPlatform.web)
        {
            PlatformAPI.Call("reloadGame", SdkManager.ConvertGameServerID());
        }
        else if (Driver.m_platform == EnumPlatform.pc)
        {
            Application.Quit();
        }
        else
        {
            // Battle resources are released first, but panels are destroyed only after the empty
            // scene has loaded.
            if (UIManager.IsBattle())
            {
                //有些面板依赖于资源预加载,所以这里不销毁面板
                singleton.ReleaseBattleSceneRes();
            }

            singleton.LoadHllScene(delegate () {
                UIManager.DestroyAllPanel();
                GuideManager.DestroyGuide();
                ResourceManager.GarbageCollect();
                UIManager.ShowPanel<PanelLogin>();
            });
        }
        // Runs on every platform right away, without waiting for the scene load callback above.
        clearData();
    }

    // 清理数据
    private static void clearData()
    {
        PanelHallBattle.ClearLimitGift();
        AntiAddictionManager.Instance.isFirstLoading = true;
    }

    // 打开充值
    public void OpenRecharge(string subView = null)
    {
        // Recharge stays open unless the server flag for the current platform is off; platforms
        // not listed are always open.
        bool rechargeOpen = true;
        if (Driver.m_platform == EnumPlatform.ios && !GlobalConfig.serverValue.recharge_open_ios)
        {
            rechargeOpen = false;
        }
        else if (Driver.m_platform == EnumPlatform.web && !GlobalConfig.serverValue.recharge_open_web)
        {
            rechargeOpen = false;
        }
        else if (Driver.m_platform == EnumPlatform.android && !GlobalConfig.serverValue.recharge_open_android)
        {
            rechargeOpen = false;
        }
        else if (Driver.m_platform == EnumPlatform.pc && !GlobalConfig.serverValue.recharge_open_pc)
        {
            rechargeOpen = false;
        }

        if (!rechargeOpen)
        {
            // The tip panel's button opens a notice page, through the platform bridge on web and
            // the system browser elsewhere.
            UIManager.ShowTipPanel("Пополнение счёта ещё не доступно", delegate ()
            {
                if (Driver.m_platform == EnumPlatform.web)
                {
                    PlatformAPI.Call("openURL", "http://news.publisher.example/notice/a000001.html", "_blank");
                }
                else
                {
                    Application.OpenURL("http://news.publisher.example/notice/a000001.html");
                }
            }, null, true, false, "Посмотреть описание");
        }
        else
        {
            if (Driver.isMobilePlatform)
            {
                // subView is passed as a one-element argument array, or null when absent; an open
                // VIP panel is hidden after the recharge panel is shown.
                UIManager.ShowPanel<PanelRechargeMember>(subView == null ? null : new object[] { subView });
                if (UIManager.IsOpen<PanelVip>())
                {
                    //停留在大厅时，关闭VIP面板再进入充值面板
                    //如果战斗中则VIP面板切换界面
                    UIManager.HidePanel<PanelVip>();
                }
            }
            else
            {
                UIManager.ShowPanel<PanelRechargeMember>(subView == null ? null : new object[] { subView });
                if (UIManager.IsOpen<PanelVip>())
                {
                    //停留在大厅时，关闭VIP面板再进入充值面板
                    //如果战斗中则VIP面板切换界面
                    UIManager.HidePanel<PanelVip>();
                }
            }
        }
    }

    //Toc_fight_start 取得战斗场景ID 再加载战斗场景
    public void LoadBattleScene()
    {
        // Model resources are cleared before the scene load starts; m_battleSceneID must already
        // be set through curMapId.
        ResourceManager.Clear(EResType.Model);
        ResourceManager.LoadScene(PathHelper.GetBattleScenePath(m_battleSceneID));
    }

    // 当Scene加载完成时回调
    private void OnLevelWasLoaded(int level)
    {
        // Scene names starting with map_ are battle maps; any other name unlocks the cursor.
        string strSceneName = Application.loadedLevelName;

        //加载的是灯光
        EnableLightProbeKeyWord(false);

        if (strSceneName.StartsWith("map_"))
        {
            Screen.lockCursor = true;
            // Starts the async chain that ends in OnBattleSceneLoaded.
            LoadBattleSceneRes(m_battleSceneID);
        }
        else
        {
            Screen.lockCursor = false;
            if (strSceneName == "Empty")
            {
                // 卸载场景模型资源	
                ResourceManager.Clear(EResType.Battle, true);
                // Persistent resources are cleared only when Util.NeedClearAll says so; battle
                // resources are cleared on every return to Empty.
                if (Util.NeedClearAll())
                {
                    ResourceManager.Clear(EResType.Persistence, true, true);
                    Logger.Warning("卸载所有资源 OnLevelWasLoaded");
                }

                ResourceManager.GarbageCollect();
                GameDispatcher.Dispatch("game_hall_scene_loaded");
                Logger.Warning("ExitBattle RamInfo = " + Util.GetMemoryInfo());
            }
        }
    }

    private void LoadBattleSceneRes(int iSceneID)
    {
        // The callback below compares against this field, not the argument, so a prefab arriving
        // after the id has changed is destroyed.
        m_battleSceneID = iSceneID;

        string strPrefabPath = PathHelper.GetScenePrefabPath(iSceneID);

        ResourceManager.LoadBattlePrefab(strPrefabPath, (GameObject go, uint CRC)=>
        {
            if (go == null) //绝大多数都是这种情况，没有加载到资源，但MgrData里面却存在这个资源
            {
                Debug.LogError("场景预设加载失败, id " + iSceneID);
                return;
            }
            // Prefab name must contain the current id as text; otherwise it is destroyed and the
            // chain stops here.
            if (go.name.Contains(m_battleSceneID.ToString()) == false)
            {
                //场景出问题了，或者服务器返回的不是当前的战斗场景
                ResourceManager.Destroy(go);
                return;
            }

            new SceneCamera();
            SceneCamera.singleton.SetListener();

            // When the map list has no line, the camera keeps its pose and the light probe name is
            // empty, so no probe is loaded.
            ConfigMapListLine line = ConfigManager.GetConfig<ConfigMapList>().GetLine(m_battleSceneID.ToString());
            if (line != null)
            {
                //如果在角色初始化完成后再执行，会覆盖角色摄像机视角
                if (MainPlayer.singleton == null || !MainPlayer.singleton.attachedSceneCamera)
                {
                    SceneCamera.singleton.position = line.SightPos;
                    SceneCamera.singleton.eulerAngles = line.SightRot;
                }
            }

            m_goMapPrefab = go;
            m_transBuilding = go.transform.Find("Scene/Building");
            m_transSceneItem = go.transform.Find("Scene/SceneItem");
            // Item root is created under the map prefab when missing, so items are always
            // destroyed together with the map.
            if (m_transSceneItem == null)
            {
                m_transSceneItem = new GameObject("SceneItem").transform;
                m_transSceneItem.SetParent(m_goMapPrefab.transform);
            }

            GameObject goEffectRoot = new GameObject("EffectRoot");
            m_transEffectRoot = goEffectRoot.transform;

            GameObject goReclaimRoot = new GameObject("ReclaimRoot");
            m_transReclaimRoot = goReclaimRoot.transform;
            m_transReclaimRoot.position = new Vector3(4399, 4399, 4399);


            // Lightmap and light probe load in parallel with the client items; none of these waits
            // for another.
            LoadLightMap();

            // 光照探针
            LoadLightProbe(line == null ? "" : line.LightProbe);

            // The chain continues from here: client items, then LoadTotalSceneItems, then
            // InitializeSceneItems and OnBattleSceneLoaded.
            InitializeClientSceneItem();
            //PS: 创建场景第一时间加载角色预设，进而第一时间创建角色足印
            Singleton<DeadPlayer>.Instance.PreInstantiate();

        }, EResType.Battle, true ,true);

        // On PC and web a shader check object is loaded alongside the map prefab; it does not wait
        // for the map callback.
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            //////判断场景使用lightprobe设置的shader的物体实际上是否勾选了
            ResourceManager.LoadBattlePrefab("SceneItem/CheckShader", delegate (GameObject go, uint crc)
            {
                if (go == null)
                {
                    return;
                }
                // Object is placed at a fixed position and gets a CheckShader component; a failed
                // load is ignored.
                go.transform.position = new Vector3(0, -4399, 0);
                go.AddComponent<CheckShader>();

            }, EResType.Battle, false,false);
        }
    }

    /// <summary>
    /// Only one far lightmap is installed, replacing the whole lightmap array; on failure the array
    /// stays as the release left it.
    /// </summary>
    private void LoadLightMap()
    {
        Logger.RecordTime("LoadLightMap");
        string strLightMapPath = PathHelper.GetLightMapPath(m_battleSceneID);
        ResourceManager.LoadAsset(strLightMapPath, delegate (UnityEngine.Object obj)
        {
            if (obj == null)
            {
                Debug.LogWarning("加载LightMap失败 SceneID " + m_battleSceneID);
                return;
            }
            Texture2D tex = obj as Texture2D;
            LightmapData lightMap = new LightmapData();
            lightMap.lightmapFar = tex;

            LightmapSettings.lightmaps = new LightmapData[] { lightMap };

            Logger.PrintTime("LoadLightMap", "");

        }, true);
    }

    /// <summary>
    /// Empty name returns before any load, leaving the keyword off as set in OnLevelWasLoaded.
    /// </summary>
    private void LoadLightProbe(string lightProbe)
    {
        if (lightProbe.IsNullOrEmpty())
        {
            return;
        }
        Logger.RecordTime("LoadLightProbe");
        string strLightProbePath = PathHelper.GetLightProbePath(m_battleSceneID, lightProbe);
        ResourceManager.LoadAsset(strLightProbePath, delegate (UnityEngine.Object obj)
        {
            // Keyword follows the load result, so shaders switch to probe lighting only when probe
            // data exists.
            EnableLightProbeKeyWord(obj != null);

            if (obj == null)
            {
                Debug.LogWarning("加载LightProbe失败 SceneID " + m_battleSceneID);
                return;
            }
            LightmapSettings.lightProbes = obj as LightProbes;


            Logger.PrintTime("LoadLightProbe", "");

        }, true);
    }

    /// <summary>
    /// 初始化客户端本地创建的酌定物件
    /// </summary>
    private void InitializeClientSceneItem()
    {
        // Loads the client-side items the map config lists for the current game rule, then marks
        // them done and moves on to LoadTotalSceneItems.
        ConfigSceneItem csi = GlobalConfig.configSceneItem;

        ConfigMapItem cmi = ConfigManager.GetConfig<ConfigMapItem>();
        ConfigMapItemLine cmil = cmi.GetLine(m_battleSceneID);
        // Map without an item line still marks client items done, so the chain is not blocked.
        if (cmil == null)
        {
            Debug.LogWarning("躲猫猫没有配置酌定物件 ConfigMapItemLine null, id = " + m_battleSceneID);
            m_clientSceneItemLoaded = true;
            LoadTotalSceneItems();
            return;
        }
        Logger.RecordTime("InitializeClientSceneItem");


        // 导入酌定物件Prefab
        HashSet<ResourceItem> hashResItem = new HashSet<ResourceItem>();
        // GameRules[i] is a pipe-separated list of rules for item i; for example "1|3" with
        // current rule 3 selects the item, and items past the end of GameRules are skipped.
        for (int i = 0; i < cmil.DMMItemID.Length; ++i)
        {
            if (i < cmil.GameRules.Length)
            {
                string[] arrSubGameRule = cmil.GameRules[i].Split('|');
                if (ExtendFuncHelper.IndexOf(arrSubGameRule, WorldManager.singleton.gameRule) != -1)
                {
                    ResourceItem ri = new ResourceItem("SceneItem/" + csi.GetLine(cmil.DMMItemID[i]).Model);
                    ri.SetType(EResType.Battle);
                    // Models go into a set first, so one batched preload covers all selected
                    // items.
                    hashResItem.Add(ri);
                }
            }
        }
        // Loading panel stays up until the batch finishes and is hidden in the callback.
        PanelLoadingTemp loading = UIManager.PopPanel<PanelLoadingTemp>(null, false, null, LayerType.Loading, 0.75f);
        ResourceManager.LoadMulti(ExtendFuncHelper.ToArray(hashResItem), null, delegate ()
        {
            // Same rule filter as above, so only items whose models were preloaded are created.
            for (int i = 0; i < cmil.DMMItemID.Length; ++i)
            {
                if (i < cmil.GameRules.Length)
                {
                    string[] arrSubGameRule = cmil.GameRules[i].Split('|');
                    if (ExtendFuncHelper.IndexOf(arrSubGameRule, WorldManager.singleton.gameRule) != -1)
                    {
                        // Copies the index so each prefab callback reads its own position,
                        // rotation and scale entries.
                        int iIndex = i;
                        ConfigSceneItemLine csil = csi.GetLine(cmil.DMMItemID[iIndex]);
                        ResourceManager.LoadBattlePrefab("SceneItem/" + csil.Model, delegate (GameObject go, uint crc)
                        {
                            Transform trans = go.transform;
                            // Client items go under the item root but not into m_dicSceneItem, so
                            // InitializeSceneItems never hides or reuses them.
                            trans.SetParent(m_transSceneItem);
                            trans.position = cmil.DMMItemPos[iIndex];
                            trans.eulerAngles = cmil.DMMItemRot[iIndex];
                            trans.localScale = cmil.DMMItemScale[iIndex];

                            ProcessSceneItem(go, csil);
                        }, EResType.Battle, false, false);
                    }
                }
            }

            loading.HidePanel();
            Logger.PrintTime("InitializeClientSceneItem", cmil.DMMItemID.Length.ToString());

            // Flag is set once the instantiation requests are issued; it does not wait for each
            // prefab callback.
            m_clientSceneItemLoaded = true;
            LoadTotalSceneItems();
        });
    }

    /// <summary>
    /// 预加载场景物体资源(客户端)
    /// </summary>
    private void LoadTotalSceneItems()
    {
        // Runs only after both client items are done and the server's model list has arrived;
        // whichever comes last calls this successfully.
        if (!m_clientSceneItemLoaded || m_arrTotalSceneItem == null)
            return;

        if (m_arrTotalSceneItem.Length > 0)
        {
            Logger.RecordTime("LoadTotalSceneItems");

            ConfigSceneItem csi = ConfigManager.GetConfig<ConfigSceneItem>();

            List<ResourceItem> listRI = new List<ResourceItem>();
            for (int i = 0; i < m_arrTotalSceneItem.Length; ++i)
            {
                ConfigSceneItemLine csil = csi.GetLine(m_arrTotalSceneItem[i]);
                // Missing config ids are logged and skipped; the rest still load.
                if (csil == null)
                {
                    Logger.Error("策划配表出错 ConfigSceneItem 找不到 ID = " + m_arrTotalSceneItem[i]);
                    continue;
                }
                ResourceItem ri = new ResourceItem("SceneItem/" + csil.Model);
                ri.SetType(EResType.Battle);
                listRI.Add(ri);
            }

            PanelLoadingTemp loading = UIManager.PopPanel<PanelLoadingTemp>(null, false, null, LayerType.Loading, 0.75f);
            ResourceManager.LoadMulti(listRI.ToArray(), null, delegate ()
            {
                Logger.PrintTime("LoadTotalSceneItems", listRI.Count.ToString());
                // Preload flag is set before InitializeSceneItems so that call passes its gate;
                // OnBattleSceneLoaded then runs even if the instance list has not arrived yet.
                m_bSceneItemPreloaded = true;
                InitializeSceneItems();
                loading.HidePanel();

                OnBattleSceneLoaded();
            });

        }
        else
        {
            // Empty model list skips the loading panel but follows the same order of steps.
            m_bSceneItemPreloaded = true;
            InitializeSceneItems();
            OnBattleSceneLoaded();
        }
    }

    private void InitializeSceneItems()
    {
        // Needs both the preload and the server instance list; Toc_ShowSceneItems can call this
        // again later to rebuild the set.
        if (!m_bSceneItemPreloaded || m_arrPSceneItemToc == null)
            return;

        Logger.Log("InitializeSceneItems");
        //隐藏全部场景物体
        foreach (KeyValuePair<int, List<GameObject>> kv in m_dicSceneItem)
        {
            for (int i = 0; i < kv.Value.Count; ++i)
            {
                ExtendFuncHelper.TrySetActive(kv.Value[i], false);
            }
        }
        // 先隐藏所有物件，再创建新的物体
        CreateSceneItem();
    }

    /// <summary>
    /// For each server entry, reuses an inactive cached instance of that id or loads a new one and
    /// caches it.
    /// </summary>
    private void CreateSceneItem()
    {
        // 创建场景物体
        Logger.RecordTime("CreateSceneItem");
        ConfigSceneItem csi = ConfigManager.GetConfig<ConfigSceneItem>();
        int createNum = 0;
        string createInfo = "\n";
        for (int i = 0; i < m_arrPSceneItemToc.Length; ++i)
        {
            // Declared inside the loop, so each load callback captures its own entry.
            var p = m_arrPSceneItemToc[i];
            // Reused instances are reactivated and moved; their layer and material setup from
            // first creation stays.
            GameObject goSceneItem = GetCacheSceneItem(p.id);
            if (goSceneItem != null)
            {
                ExtendFuncHelper.TrySetActive(goSceneItem, true);
                GameObjectHelper.SetSceneItemPos(goSceneItem, p.pos, p.scale);
                continue;
            }

            var csil = GlobalConfig.configSceneItem.GetLine(p.id);
            if (csil == null)
            {
                Logger.Error("找不到配置基 ConfigSceneItem, ID = " + p.id);
                return;
            }
            ResourceManager.LoadBattlePrefab("SceneItem/" + csil.Model, delegate (GameObject _goSceneItem, uint crc)
            {
                Transform transSceneItem = _goSceneItem.transform;
                transSceneItem.SetParent(this.m_transSceneItem);
                GameObjectHelper.SetSceneItemPos(_goSceneItem, p.pos, p.scale);

                List<GameObject> listSceneItem;
                if (!m_dicSceneItem.TryGetValue(p.id, out listSceneItem))
                {
                    listSceneItem = new List<GameObject>();
                    m_dicSceneItem.Add(p.id, listSceneItem);
                }
                listSceneItem.Add(_goSceneItem);
                ProcessSceneItem(_goSceneItem, csil);

                // Counter and log text are updated in callbacks, so the summary printed below
                // counts only creations whose callbacks have already run.
                ++createNum;
                createInfo += "ID = " + p.id + " pos = " + ExtendFuncHelper.ToStr(p.pos, " ") + " scale = " + ExtendFuncHelper.ToStr(p.scale, " ") + "\n";
            }, EResType.Battle, false ,false);
        }

        Logger.PrintTime("CreateSceneItem", "NeedNum:" + m_arrPSceneItemToc.Length + "CreanteNum = " + createNum + createInfo);
    }

    /// <summary>
    /// Shared setup for client and server items: building layer, material info on colliders, and
    /// light probe use.
    /// </summary>
    private void ProcessSceneItem(GameObject goSceneItem, ConfigSceneItemLine csil)
    {
        Transform transSceneItem = goSceneItem.transform;
        ExtendFuncHelper.ApplyLayer(goSceneItem, GameSetting.LAYER_VALUE_BUILDING);
        AddMatInfo(transSceneItem, (EMat)csil.Material, (ESceneItemType)csil.Type);
        GameObjectHelper.UseLightProbe(transSceneItem);
    }

    ////战斗场景成功加载
    private void OnBattleSceneLoaded()
    {
        Logger.Log("OnBattleSceneLoaded");
        // Flag is set before the prefab is processed, so battleSceneLoaded already reads true
        // while PreprocessScenePrefab runs.
        m_bBattleSceneLoaded = true;

        PreprocessScenePrefab(m_goMapPrefab);

        GameDispatcher.Dispatch("game_battle_scene_loaded");
    }

    /// <summary>
    /// Prepares the map prefab's subtrees by fixed path names; a missing path is logged or skipped
    /// and the rest continues.
    /// </summary>
    private void PreprocessScenePrefab(GameObject go)
    {
        Transform transScene = go.transform;
        if (m_transBuilding != null)
        {
            //EventSystem 会点击到不可见的物体 ugui - event - EventTrigger
            ExtendFuncHelper.ApplyLayer(m_transBuilding.gameObject, GameSetting.LAYER_VALUE_BUILDING);
        }
        else
        {
            Logger.Error("策划场景问题 Can't find Scene Child: Scene/Building, SceneName: " + go.name);
        }
        // Collider building group gets the same layer as the visible buildings.
        Transform transCollider1 = transScene.Find("ColliderGroup/building");
        if (transCollider1 != null)
        {
            ExtendFuncHelper.ApplyLayer(transCollider1.gameObject, GameSetting.LAYER_VALUE_BUILDING);
        }
        else
        {
            Logger.Error("策划场景问题 Can't find Scene Child: ColliderGroup/building, SceneName: " + go.name);
        }


        //进入场景之前先动态设置下층 此过程比较耗时
        if (m_transBuilding != null)
        {
            //skybox 不能移除掉 上层会控制一层
            Transform transSkyBox = ExtendFuncHelper.Find2(m_transBuilding, "skybox");
            if (transSkyBox != null)
            {
                transSkyBox.gameObject.layer = GameSetting.LAYER_VALUE_SKYBOX;
            }
        }

        // Air wall layer is ignored by bullets through Init's rules.
        Transform transCollider2 = transScene.Find("ColliderGroup/airwall");
        if (transCollider2 != null)
        {
            ExtendFuncHelper.ApplyLayer(transCollider2.gameObject, GameSetting.LAYER_VALUE_AIR_WALL);
        }

        //梯子 根节点运动层 unlayer 创建碰撞体 fps layer
        Transform transCollider3 = transScene.Find("ColliderGroup/ladder");
        if (transCollider3 != null)
        {
            // Every visited node becomes a trigger with a LadderEvent on the default layer.
            GameObjectHelper.VisitChildByTraverse(transCollider3, delegate (GameObject g)
            {
                g.layer = GameSetting.LAYER_VALUE_DEFAULT;
                BoxCollider boxCollider = GameObjectHelper.GetComponent<BoxCollider>(g);
                boxCollider.isTrigger = true;
                ExtendFuncHelper.AddMissingComponent<LadderEvent>(g);
            }, false);
        }

        //设置弹簧范围 自有层
        ConfigMapRuleLine mrl = ConfigManager.GetConfig<ConfigMapRule>().GetRule(singleton.curMapId, WorldManager.singleton.gameRule);
        if (mrl != null && mrl.UseStrongPoint == 1)
        {
            Transform transSP = transScene.FindChild("Config/JDPoint");
            if (transSP != null)
            {
                var cmil = ConfigManager.GetConfig<ConfigMapList>().GetLine(singleton.curMapId.ToString());
                // Radii and effect colors are semicolon lists read by child index, for example
                // "3;4.5" gives child 0 radius 3 and child 1 radius 4.5, so each list needs at
                // least as many entries as there are children.
                string[] values = cmil.StrongPointDistance.Split(';');
                string[] colorArr = cmil.StrongPointEffect.Split(';');
                if (values == null)
                {
                    Logger.Log("刀锋据点地图 据点半径配置错误");
                }
                m_daggerEffectList.Clear();
                for (int i = 0; i < transSP.childCount; i++)
                {
                    var goChildBp = transSP.GetChild(i).gameObject;
                    var transNum = goChildBp.transform.FindChild("JDPointTip");
                    var radius = float.Parse(values[i]);
                    if (transNum != null)
                    {
                        //传入第几个的id
                        var banner = new ThroughTheWallProp
                        {
                            imgProp = new RectTransformProp()
                            {
                                scale = new Vector3(2f, 2f, 1)
                            },
                            isShowDistance = true,
                            distancePos = new Vector2(0, 60f),
                            targetRadius = radius,
                            distance = (WorldManager.singleton.gameRuleLine.MapIconVisibleRange <= 0 ? float.MaxValue : WorldManager.singleton.gameRuleLine.MapIconVisibleRange)
                        };
                        // Child names "1" to "5" become marker ids "a" to "e"; any other name
                        // gives an empty id.
                        string idName = "";
                        if (goChildBp.name == "1")
                        {
                            idName = "a";
                        }
                        else if (goChildBp.name == "2")
                        {
                            idName = "b";
                        }
                        else if (goChildBp.name == "3")
                        {
                            idName = "c";
                        }
                        else if (goChildBp.name == "4")
                        {
                            idName = "d";
                        }
                        else if (goChildBp.name == "5")
                        {
                            idName = "e";
                        }

                        UIThroughTheWall.createUI().play("Battle", idName, transNum, Vector3.zero, banner);
                    }
                    if (cmil != null)
                    {
                        //默认存在 配置文件修改过就以配置文件为准
                        SphereCollider sphere = goChildBp.GetComponent<SphereCollider>();
                        if (sphere == null)
                        {
                            sphere = goChildBp.AddComponent<SphereCollider>();
                            sphere.radius = radius;
                        }
                        sphere.isTrigger = true;                      
                        ///挂载点信息
                        PointTriggerEvent kf = ExtendFuncHelper.AddMissingComponent<PointTriggerEvent>(goChildBp);
                        kf.type = PointTriggerType.Dagger_ow.ToString();
                        // Trigger ids are 1-based: child 0 gets id 1.
                        kf.id = i + 1;
                        // Point object starts inactive; the effect callback still attaches to it.
                        ExtendFuncHelper.TrySetActive(goChildBp, false);
                        string effectOne = getDaggerPointEffectName(colorArr[i]); //daofengzhandian_bai daofengzhandian_lan daofengzhandian_cheng
                        EffectManager.singleton.GetEffect<Effect>(effectOne, delegate (Effect effect)
                        {
                            if (effect == null || goChildBp == null)
                                return;
                            effect.Attach(goChildBp.transform);
                            //根据配置设置特效缩放比
                            var scale = radius / 2;
                            effect.transform.localScale = new Vector3(scale, scale, scale);
                            effect.transform.localPosition = new Vector3(0, -0.3f, 0);
                            m_daggerEffectList.Add(effect);// add the effect list
                        });

                    }
                }
            }
        }

        mrl = ConfigManager.GetConfig<ConfigMapRule>().GetRule(singleton.curMapId, WorldManager.singleton.gameRule);
        // Springs are set up only when the rule has UseSpring equal to 1.
        if (mrl != null && mrl.UseSpring == 1)
        {
            Transform transSpring = transScene.Find("ColliderGroup/spring");
            if (transSpring != null)
            {
                GameObjectHelper.VisitChildByTraverse(transSpring, delegate (GameObject g)
                {
                    g.layer = GameSetting.LAYER_VALUE_DEFAULT;
                    // Nodes named slot... get the default layer but no trigger or spring setup.
                    if (g.name.StartsWith("slot"))
                    {
                        return;
                    }
                    BoxCollider boxCollider = GameObjectHelper.GetComponent<BoxCollider>(g);
                    boxCollider.isTrigger = true;
                    SpringEvent springEvent = ExtendFuncHelper.AddMissingComponent<SpringEvent>(g);
                    // Name format is effect-diameter-height offset-jump with optional forced flag
                    // and speed; for example fx-4-0.5-10 gives diameter 4, offset 0.5, jump 10 and
                    // no forced push.
                    string[] values = g.name.Split('-');
                    if (values == null || (values.Length != 4 && values.Length != 6))
                    {
                        Logger.Error("弹簧名称【" + g.name + "】格式错误，名称格式：特效名-直径-特效高度位移-跳跃高度[-强制方向-速度]");
                        return;
                    }
                    string effect = values[0];
                    float diameter = 0;
                    // Unparsable numbers stay 0, so a bad diameter or jump is rejected by the
                    // check below.
                    float.TryParse(values[1], out diameter);
                    float effectDist = 0;
                    float.TryParse(values[2], out effectDist);
                    float jump = 0;
                    float.TryParse(values[3], out jump);
                    if (string.IsNullOrEmpty(effect) || diameter <= 0 || jump <= 0)
                    {
                        Logger.Error("弹簧名称【" + g.name + "】输入有误，名称格式：特效名-直径-特效高度位移-跳跃高度[-强制方向-速度]");
                        return;
                    }
                    int isForWard = 0;
                    float force = 0;
                    // With six parts, fx-4-0.5-10-1-8 pushes along the node's forward direction
                    // with force 8; any flag other than 1 means not forced.
                    if (values.Length == 6)
                    {
                        int.TryParse(values[4], out isForWard);
                        float.TryParse(values[5], out force);
                    }
                    // Spring name is the dictionary key; ShowSceneSpring toggles springs by these
                    // names.
                    if (!m_dicSceneSpring.ContainsKey(g.name))
                    {
                        m_dicSceneSpring.Add(g.name, g);
                    }

                    springEvent.Init(effect, diameter, effectDist, jump, isForWard == 1, g.transform.forward, force);
                }, false);
            }
        }

        Transform transCollider4 = transScene.Find("ColliderGroup/deathbox");
        if (transCollider4 != null)
        {
            // Each visited node becomes a trigger, if it has a collider, on the death box layer.
            ExtendFuncHelper.VisitChild(transCollider4, delegate (GameObject db)
            {
                Collider deathBoxCollider = db.GetComponent<Collider>();
                if (deathBoxCollider != null)
                {
                    deathBoxCollider.isTrigger = true;
                }
                db.layer = GameSetting.LAYER_VALUE_DEATH_BOX;
            }, false);
        }

 
        Transform transSceneLight = transScene.Find("Scene/LightGroup");
        if (transSceneLight != null)
        {
            //不隐藏2017年超低视觉路径灯光隐藏
            if (curMapId < 9000)
            {
                ExtendFuncHelper.TrySetActive(transSceneLight.gameObject, false);
            }
        }
        else
        {
            Logger.Error("策划场景问题 Can't find Scene Child: Scene/LightGroup, SceneName: " + go.name);
        }

        Transform transSceneEffect = transScene.Find("Scene/Effect");
        if (transSceneEffect != null)
        {
            // Layer is applied to the whole effect subtree, but only direct children are grouped
            // by name.
            ExtendFuncHelper.ApplyLayer(transSceneEffect.gameObject, GameSetting.LAYER_VALUE_SCENE_EFFECT);
            for (int i = 0, iChildCount = transSceneEffect.childCount; i < iChildCount; ++i)
            {
                List<GameObject> listEffect = null;
                var transChild = transSceneEffect.GetChild(i);
                if (!m_dicSceneEffect.TryGetValue(transChild.name, out listEffect))
                {
                    listEffect = new List<GameObject>();
                    m_dicSceneEffect.Add(transChild.name, listEffect);
                }
                listEffect.Add(transChild.gameObject);
            }
        }

        // load texture lightmap tri shader
        ResourceManager.LoadShader("FPS/Texture_Lightmap", delegate (UnityEngine.Shader newShader)
        {
            if (m_transBuilding != null)
            {
                List<string> listOldShader = new List<string>(GameConst.SHADER_LIST_PARTICLE);
                listOldShader.Add("FPS/SkyBox");    //场景中可能会有天空盒子
                listOldShader.Add("FPS/Texture");   //2015年1月11日需求，为了使用示例光照(光照预设中使用光照点生的效果)场景编辑组的同事特将半场景物体中的shader修改为texturelightmap
                ExtendFuncHelper.ReplaceShader(m_transBuilding.gameObject, "", listOldShader, newShader, false, true, true);
                m_arrSceneRenderer = m_transBuilding.gameObject.GetComponentsInChildren<Renderer>();
                m_lightmapSceneObjCnt.val = 0;
                for (int i = 0; i < m_arrSceneRenderer.Length; ++i)
                {
                    // Counted after replacement, so this includes renderers that were just
                    // switched to the lightmap shader.
                    if (m_arrSceneRenderer[i].sharedMaterial.shader.name == "FPS/Texture_Lightmap")
                    {
                        ++m_lightmapSceneObjCnt.val;
                    }
                }
            }
        }, false);

        // Two lists are filled in step, so the same index holds a GameObject and its Collider;
        // ShowSceneCollider matches both by name.
        Transform transColliders = transScene.Find("ColliderGroup");     //碰撞体参考点
        m_listColliderGO = new List<GameObject>();
        m_listCollider = new List<Collider>();
        if (transColliders != null)
        {
            Collider collider = null;
            ExtendFuncHelper.VisitChild(transColliders, delegate (GameObject goCollider)
            {
                collider = goCollider.GetComponent<Collider>();
                if (collider != null)
                {
                    m_listColliderGO.Add(goCollider);
                    m_listCollider.Add(collider);
                }
            }, false);
        }

        m_dicDirection.Clear();
        Transform transDir = transScene.Find("Config/Direction");
        if (transDir != null)
        {
            ExtendFuncHelper.VisitChild(transDir, delegate (GameObject goDirection)
            {
                if (goDirection != null)
                {
                    int key = -1;
                    // int.TryParse sets key to 0 on failure, so a non-numeric name maps to 0
                    // despite the -1 start value; repeated keys keep the first node.
                    int.TryParse(goDirection.name, out key);
                    if (!m_dicDirection.ContainsKey(key))
                    {
                        m_dicDirection.Add(key, goDirection);
                    }
                }
            }, false);
        }
    }

    /// <summary>
    /// Codes "0", "1" and "2" select one of three effects; any other value falls back to the effect
    /// for "0".
    /// </summary>
    private string getDaggerPointEffectName(string value)
    {
        switch (value)
        {
            case "0":
                return "daofengzhandian_bai";
            case "1":
                return "daofengzhandian_lan";
            case "2":
                return "daofengzhandian_cheng";
            default:
                return "daofengzhandian_bai";
        }
    }

    /// <summary>
    /// Every collider under root gets a MatInfo and a cache entry, so GetMaterialType finds the
    /// type without a component lookup.
    /// </summary>
    private void AddMatInfo(Transform root, EMat mat, ESceneItemType itemType)
    {
        ExtendFuncHelper.VisitChild(root, delegate (GameObject child)
        {
            Collider collider = child.GetComponent<Collider>();
            if (collider != null)
            {
                MatInfo matInfo = ExtendFuncHelper.AddMissingComponent<MatInfo>(child);
                matInfo.matValue = mat;
                m_dicSceneItemMatType[matInfo.gameObject.GetInstanceID()] = mat;
            }
        }, true);
    }

    /// <summary>
    /// Returns null when no direction node has that id.
    /// </summary>
    public GameObject GetDireciton(int id)
    {
        GameObject go = null;
        m_dicDirection.TryGetValue(id, out go);
        return go;
    }

    /// <summary>
    /// Returns the first inactive cached instance of the id, or null when none is free; active
    /// instances are never handed out twice.
    /// </summary>
    private GameObject GetCacheSceneItem(int id)
    {
        GameObject goSceneItem = null;

        List<GameObject> listSceneItem;
        if (m_dicSceneItem.TryGetValue(id, out listSceneItem))
        {
            for (int j = 0; j < listSceneItem.Count; ++j)
            {
                if (!listSceneItem[j].activeSelf)
                {
                    goSceneItem = listSceneItem[j];
                    break;
                }
            }
        }

        return goSceneItem;
    }

    /// <summary>
    /// Player input is disabled first, then scene-specific caches not covered by
    /// ReleaseBattleSceneRes are cleared before the release and hall load.
    /// </summary>
    public void ExitBattleScene()
    {
        //关闭游戏
        if (MainPlayerControlInputReceiver.singleton != null)
        {
            MainPlayerControlInputReceiver.singleton.enabled = false;
        }

        m_listCollider = null;
        m_listColliderGO = null;
        m_dicSceneEffect.Clear();
        m_dicSceneSpring.Clear();
        m_dicDirection.Clear();
        m_arrSceneRenderer = null;
        m_lightmapSceneObjCnt.val = 0;


        ReleaseBattleSceneRes();
        LoadHllScene();
        // Event is dispatched right after the empty scene load is requested, before that scene's
        // OnLevelWasLoaded.
        GameDispatcher.Dispatch("game_exit_battle_scene");
    }

    /// <summary>
    /// Resolution order: instance cache, then MatInfo, then name keywords; whatever is found is
    /// cached by instance id.
    /// </summary>
    public static int GetMaterialType(GameObject go)
    {
        if (go == null)
        {
            Logger.Error("GetMaterialEffect arg 'go' is null");
            return (int)EMat.EMat_Default;
        }
        EMat mat;
        // On a miss TryGetValue leaves default(EMat) in mat, which is what a name matching no
        // keyword returns.
        if (singleton.m_dicSceneItemMatType.TryGetValue(go.GetInstanceID(), out mat))
        {
            return (int)mat;
        }

        MatInfo matInfo = go.GetComponent<MatInfo>();
        if (matInfo != null)
        {
            mat = matInfo.matValue;
        }
        else
        {
            string strName = go.name.ToLower();
            // Keywords are checked in order on the lowercase name, so a name containing both head
            // and hand counts as head.
            if (strName.Contains("head"))
            {
                mat = EMat.EMat_Head;
            }
            // 注意用Hand 或者 Arm 会匹配到Model1_7.Standard_HDR_Skin，但是还没有找到根本原因
            else if (strName.Contains("arm") || strName.Contains("hand") ||
                strName.Contains("leg") || strName.Contains("foot"))
            {
                mat = EMat.EMat_Limb;
            }
            else if (strName.Contains("chest"))
            {
                mat = EMat.EMat_Chest;
            }
            else if (strName.Contains("break"))
            {
                mat = EMat.EMat_Break;
            }
        }

        // Result is cached, so later changes to the object's name or MatInfo do not affect it.
        singleton.m_dicSceneItemMatType[go.GetInstanceID()] = mat;
        return (int)mat;
    }

    public static Vector3 GetGroundPoint(Vector3 pos)
    {
        RaycastHit hit;
        // Casts 100 units straight down against building and DMM player layers; a hit at y=0 under
        // (0, 5, 0) returns (0, 0.01, 0), and a miss returns pos unchanged.
        if (Physics.Raycast(pos, Vector3.down, out hit, 100,
                GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_DMM_PLAYER))
        {
            return hit.point + new Vector3(0, 0.01f, 0);
        }
        else
        {
            return pos;
        }
    }

    public void ClearBattleSceneLoadedTag()
    {
        m_bBattleSceneLoaded = false;
    }

    /// <summary>
    /// Shows or hides every object in each named effect group; unknown names are ignored.
    /// </summary>
    public void ShowSceneEffect(string[] effects, bool isShow)
    {
        if (effects == null || m_dicSceneEffect.Count == 0)
        {
            return;
        }
        List<GameObject> effectList = null;
        for (int i = 0; i < effects.Length; ++i)
        {
            if (m_dicSceneEffect.TryGetValue(effects[i], out effectList))
            {
                if (effectList != null)
                {
                    for (int j = 0, jCnt = effectList.Count; j < jCnt; ++j)
                    {
                        ExtendFuncHelper.TrySetActive(effectList[j], isShow);
                    }
                }
            }
        }
    }

    public void ShowSceneSpring(string[] springs, bool isShow)
    {
        if (springs == null || m_dicSceneSpring.Count == 0)
        {
            return;
        }
        GameObject spring = null;
        for (int i = 0; i < springs.Length; ++i)
        {
            if (m_dicSceneSpring.TryGetValue(springs[i], out spring) && spring != null)
            {
                ExtendFuncHelper.TrySetActive(spring, isShow);
            }
        }
    }

    /// <summary>
    /// For each name, toggles matching GameObjects active and matching Colliders enabled; both
    /// lists come from PreprocessScenePrefab.
    /// </summary>
    public void ShowSceneCollider(string[] collider, bool isShow)
    {
        if (collider == null || m_listColliderGO == null || m_listColliderGO.Count == 0)
        {
            return;
        }

        GameObject go = null;
        for (int i = 0; i < collider.Length; ++i)
        {
            for (int j = 0; j < m_listColliderGO.Count; ++j)
            {
                go = m_listColliderGO[j];
                if (go != null && go.name == collider[i])
                {
                    ExtendFuncHelper.TrySetActive(go, isShow);
                }
            }
            if (m_listCollider.Count > 0)
            {
                Collider c = null;
                for (int k = 0; k < m_listCollider.Count; ++k)
                {
                    c = m_listCollider[k];
                    if (c != null && c.name == collider[i])
                    {
                        c.enabled = isShow;
                    }
                }
            }
        }
    }

    #region Property
    /// <summary>
    /// True from OnBattleSceneLoaded until ReleaseBattleSceneRes or ClearBattleSceneLoadedTag.
    /// </summary>
    public bool battleSceneLoaded
    {
        get
        {
            return this.m_bBattleSceneLoaded;
        }
    }

    /// <summary>
    /// 动态创建的 特效根节点
    /// </summary>
    public Transform effectRoot
    {
        get
        {
            return this.m_transEffectRoot;
        }
    }

    public Transform reclaimRoot
    {
        get
        {
            return this.m_transReclaimRoot;
        }
    }

    /// <summary>
    /// Setting the id also refreshes curMapItemLine from ConfigMapItem.
    /// </summary>
    public int curMapId
    {
        get
        {
            return this.m_battleSceneID;
        }
        set
        {
            this.m_battleSceneID = value;
            this.m_mapItemLine = ConfigManager.GetConfig<ConfigMapItem>().GetLine(this.m_battleSceneID);
        }
    }

    public GameObject curSceneGo
    {
        get
        {
            return m_goMapPrefab;
        }
    }

    public List<Collider> sceneCollider
    {
        get
        {
            return m_listCollider;
        }
    }

    public Renderer[] sceneRenderer
    {
        get
        {
            return m_arrSceneRenderer;
        }
    }

    public int lightmapSceneObjCnt
    {
        get
        {
            return m_lightmapSceneObjCnt.val;
        }
    }

    /// <summary>
    /// 场景中的碰撞体
    /// </summary>
    public List<GameObject> sceneColliderGO
    {
        get
        {
            return m_listColliderGO;
        }
    }

    /// <summary>
    /// 取得 场景物体 (战斗场景)
    /// </summary>
    public ConfigMapItemLine curMapItemLine
    {
        get
        {
            return m_mapItemLine;
        }
    }
    #endregion

    /// <summary>
    /// Logs renderers under the item root that lack the light probe shader or probe use, then sets
    /// useLightProbes on all of them to value.
    /// </summary>
    public void EnableUseLightProbe(bool value)
    {
        Renderer[] arrRenderer = m_transSceneItem.GetComponentsInChildren<Renderer>();
        Logger.Warning("CheckDMMItem Renderer Cnt = " + arrRenderer.Length);
        for (int i = 0; i < arrRenderer.Length; ++i)
        {
            Renderer r = arrRenderer[i];
            if (r.sharedMaterial.shader.name != "FPS/LightProbe_Texture")
            {
                Logger.Error("DMMItem Shader is " + r.sharedMaterial.shader.name);
            }
            if (!r.useLightProbes)
            {
                Logger.Error("DMMItem useLightProbe is false! " + r.name);
            }
        }

        for (int i = 0; i < arrRenderer.Length; ++i)
        {
            Renderer r = arrRenderer[i];
            r.useLightProbes = value;
        }
    }

    /// <summary>
    /// Gives each item renderer its own copy of its shared material and turns light probes on.
    /// </summary>
    public void RefreshItemMat()
    {
        Logger.Warning("RefreshItemMat");
        Renderer[] arrRenderer = m_transSceneItem.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < arrRenderer.Length; ++i)
        {
            Renderer r = arrRenderer[i];
            r.material = new Material(r.sharedMaterial);
            r.useLightProbes = true;
        }
    }

    public void ShowLPMsg()
    {
        Logger.Warning("LightProbe = " + (LightmapSettings.lightProbes == null ? "null" : LightmapSettings.lightProbes.name));
        Renderer[] arrRenderer = m_transSceneItem.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < arrRenderer.Length; ++i)
        {
            Renderer r = arrRenderer[i];
            string strInfo = "";
            MeshFilter mesh = r.gameObject.GetComponent<MeshFilter>();
            if (mesh != null && mesh.mesh != null)
            {
                strInfo += "MeshName = " + mesh.mesh.name;
            }

            strInfo += " MatName = " + r.sharedMaterial.name + " Shader = " + r.sharedMaterial.shader.name;
            Logger.Log(strInfo);
        }
    }

    /// <summary>
    /// Exactly one of the two global keywords is enabled at a time.
    /// </summary>
    public void EnableLightProbeKeyWord(bool value)
    {
        if (value)
        {
            Shader.EnableKeyword("LIGHTPROBE_ON");
            Shader.DisableKeyword("LIGHTPROBE_OFF");
        }
        else
        {
            Shader.EnableKeyword("LIGHTPROBE_OFF");
            Shader.DisableKeyword("LIGHTPROBE_ON");
        }
    }
}
