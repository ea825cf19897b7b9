/*
 * Chooses a quality profile for the device and switches effects and UI parts on or off from the
 * measured frame rate. Init must run first: it picks the config row indexed by the device level,
 * and InitSceneCamera and lowBoneWeightDis read that row. Update counts frames while a battle
 * scene is loaded. It keeps a ring of the last five per-second counts and sets the public enable
 * flags from their average, and outside battle it clears the ring.
 */
using UnityEngine;

/*表现质量管理器   根据硬件质量及现阶段表现质量设置,设置不同分辨率及参数
 * 遮挡剔除的时候筛出来，都与配置表的数据和优化的参数有关系
 */
public class QualityManager 
{
    /// <summary>
    /// These values index ConfigQuality rows; GetDeviceLevel only returns 0, 1 or 2.
    /// </summary>
    private const int LEVEL_SUPER = 0;//是高端机（3GS以及以上）,特性 >= 3.5-512; 0
    private const int LEVEL_NORMAL = 1;//是中端机（除了极低端以外的全部） 1  3.5-512 3.2-512
    private const int LEVEL_LOW = 2;//是低端机（3.2-256或更低）  4.1-768    2

    private const int LEVEL_SHIT= 3;//手机模拟器

    private static ConfigQualityLine m_curQualityLine;//实现一个变量
    private static int m_deviceLevel;//获取这个设备等级,读取本地最后一次表现值

    /// <summary>
    /// Frame counting state: m_tick adds up seconds, m_fpsTmp counts frames in the current second,
    /// and m_fpsCache holds the last five per-second counts.
    /// </summary>
    private static float m_tick = 0;
    private static int m_fps = 0;
    private static int m_fpsTmp = 0;
    public static int m_fpsAvg = 0;
    private static int[] m_fpsCache = new int[5];
    private static int m_fpsCacheIndex = 0;

    //质量优化开关
    //OP开关
    public static bool enableOPFileLine = true;//OP拖尾开关
    public static bool enableOPDanHeng = true;//OP单横开关
    //UI优化开关
    public static bool enableUIWorldAchievement = true;//Hall世界成就与封测UI开关
    public static bool enableUIKillList = true;//战斗中击杀列表UI开关
    //角色刚体开关
    public static bool enableRigRot = true;


    public static void Init()
    {
        // The config must hold a row for every level GetDeviceLevel can return, up to index 2.
        ConfigQualityLine[] dataArr = ConfigManager.GetConfig<ConfigQuality>().m_dataArr;
        m_deviceLevel = GetDeviceLevel();
        m_curQualityLine = dataArr[m_deviceLevel];
    }

    /// <summary>
    /// 实现部分关闭某层功能
    /// </summary>
    /// <param name="camera"></param>
    public static void InitSceneCamera(UnityEngine.Camera camera)
    {
        // One entry per Unity layer; layers left at 0 use farClipPlane as their cull distance.
        float[] arr = new float[32];//32个常量实现物体层的整体功能
        arr[GameSetting.LAYER_VALUE_SKYBOX] = m_curQualityLine.CullDisSkyBox;
        arr[GameSetting.LAYER_VALUE_BUILDING] = m_curQualityLine.CullDisBuilding;
        arr[GameSetting.LAYER_VALUE_OTHER_PLAYER_ENEMY] = m_curQualityLine.CullDisPlayer;
        arr[GameSetting.LAYER_VALUE_OTHER_PLAYER_FRIEND] = m_curQualityLine.CullDisPlayer;
        arr[GameSetting.LAYER_VALUE_DMM_PLAYER] = m_curQualityLine.CullDisPlayer;
        arr[GameSetting.LAYER_VALUE_BATTLE_EFFECT] = m_curQualityLine.CullDisBattleEffect;
        arr[GameSetting.LAYER_VALUE_SCENE_EFFECT] = m_curQualityLine.CullDisSceneEffect;
        camera.layerCullDistances = arr;
        camera.farClipPlane = m_curQualityLine.CullDisFar;//实现在场景中内层的功能 
    }

    /// <summary>
    /// 获取设备的某一层的级别---硬件质量从而判断painting
    /// </summary>
    /// <returns></returns>
    private static int GetDeviceLevel()
    {
        // The editor runs at the normal level and desktop players at the top level.
        if (UnityEngine.Application.isEditor)
        {
            return 1;
        }

        if (UnityEngine.Application.platform == RuntimePlatform.WindowsWebPlayer
            || UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer
            || UnityEngine.Application.platform == RuntimePlatform.OSXPlayer
            || UnityEngine.Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            return 0;
        }
        //手机
        int systemLevel = 1;//系统
        int memoryLevel = 1;//内存
        int gpuLevel = 1;//显卡
        int cpuLevel = 1;//中央处理器
        int memSizeMB = SystemInfo.systemMemorySize;//内存大小
        // Only memory is measured; 512 MB or less gives the low level, so other devices return 1
        // or 2.
        if (memSizeMB <= 512)
        {
            memoryLevel = 2;
        }
        //最差配置
        systemLevel = memoryLevel > gpuLevel ? memoryLevel : gpuLevel;
        // Takes the worst of the parts; with GPU and CPU fixed at 1, this equals the memory level.
        systemLevel = systemLevel > cpuLevel ? systemLevel : cpuLevel;
        return systemLevel;
    }

    public static int lowBoneWeightDis 
    {
        get { return m_curQualityLine.LowBoneWeightDis; }
    }

    public static void Update()
    {
        if (SceneManager.singleton == null)
        {
            return;
        }
        if (!SceneManager.singleton.battleSceneLoaded)
        {
            // Leaving battle clears the ring and the average once, so the next battle starts
            // fresh.
            if (m_fpsCache[0] != 0)
            {
                for (int i = 0; i < m_fpsCache.Length; i++)
                {
                    m_fpsCache[i] = 0;
                }
                m_fpsAvg = 0;
            }
            return;
        }
            
        m_fpsTmp ++;
        m_tick += Time.deltaTime;
        // Once a second of frames has built up, the count becomes one sample; time past the full
        // second is dropped.
        if (m_tick >= 1f)
        {
            m_fps = m_fpsTmp;
            m_tick = 0;
            m_fpsTmp = 0;

            // The index moves before the write, so the first sample lands in slot 1.
            m_fpsCacheIndex = (m_fpsCacheIndex + 1) % m_fpsCache.Length;
            m_fpsCache[m_fpsCacheIndex] = m_fps;
            m_fpsAvg = 0;
            int count = 0;
            // Zero slots are not counted, so a partly filled ring averages only its real samples.
            // Example: samples of 40 and 30 give 35.
            for (int i = 0; i < m_fpsCache.Length; i++)
            {
                m_fpsAvg += m_fpsCache[i];
                if (m_fpsCache[i] != 0)
                {
                    count++;
                }
            }
            if (count == 0)
            {
                return;
            }

            m_fpsAvg /= count;

            //OP 
            if (m_fpsAvg >= 35)
            {
                enableOPFileLine = true;
                enableOPDanHeng = true;
                enableUIWorldAchievement = true;
                enableUIKillList = true;
                enableRigRot = true;
            }
            else if (m_fpsAvg >= 30 && m_fpsAvg < 35)
            {
                enableOPFileLine = true;
                enableOPDanHeng = false;
                enableUIWorldAchievement = false;
                enableUIKillList = true;
                enableRigRot = true;
            }

            // Tiers: 35 and up turns everything on, 30 to 34 turns off the single-line and
            // world-achievement switches, 25 to 29 keeps only the kill list, and below 25 turns
            // all of them off.
            if (m_fpsAvg >= 25 && m_fpsAvg < 30)
            {
                enableOPFileLine = false;
                enableOPDanHeng = false;
                enableUIWorldAchievement = false;
                enableUIKillList = true;
                enableRigRot = false;
            }
            else if (m_fpsAvg < 25)
            {
                enableOPFileLine = false;
                enableOPDanHeng = false;
                enableUIWorldAchievement = false;
                enableUIKillList = false;
                enableRigRot = false;
            }
        }
    }
}
