/*
 * Swaps a player's skinned mesh between its original mesh and lower-detail meshes taken from
 * alternative models, based on how far the scene camera is from the player. Update checks the
 * distance every third call, divides it by the zoom factor while a gun is scoped, maps it to a
 * level and passes that level to SetLodLevel. Level 0 restores the mesh captured by Init. Higher
 * levels either reuse a pooled item or load the model asynchronously and apply its mesh in a
 * callback. A static pool shared by all instances keeps items that fall out of use, and Init must
 * run before Update or SetLodLevel do anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LodManager
{
    /// <summary>
    /// Update only tests thresholds 0 to MAX_IOD_LEVEL-1, so with 1 only IodLevelDistance[0]
    /// matters and the level is either 0 or 1.
    /// </summary>
    private const int MAX_IOD_LEVEL = 1;
    //距离lod切换
    private static float[] IodLevelDistance;
    public bool enable {
        get;
        set;
    }

    /// <summary>
    /// Set by Release so that a load finishing afterwards is pooled instead of applied.
    /// </summary>
    private bool m_release;
    /// <summary>
    /// 0 means the original mesh; level n uses LodModel[n-1].
    /// </summary>
    private int m_level = 0;
    private BasePlayer m_player;
    private Mesh m_mesh;
    /// <summary>
    /// Item backing the current level above 0; it goes back to the pool when the level changes.
    /// </summary>
    private LodItem m_kLod = null;
    //ios发热问题，每3帧更新
    private const int UPDATE_FRAME_INTERVAL = 3;
    private int m_tick = 0;
    private float m_distance = 0f;

    public LodManager(BasePlayer player)
    {
        m_player = player;
        IodLevelDistance = GameSetting.IodLevelDistance;
    }

    public void Init()
    {
        // Stays false unless the player has LOD models, thresholds exist and the renderer is
        // skinned; while false, SetLodLevel and Update return at once.
        enable = m_player.configData.LodModel != null &&
           m_player.configData.LodModel.Length > 0 &&
           IodLevelDistance != null && IodLevelDistance.Length > 0 &&
           (m_player.renderer as SkinnedMeshRenderer) != null;
        if (enable)
        {
            m_mesh = (m_player.renderer as SkinnedMeshRenderer).sharedMesh;
        }
    }

    public void SetLodLevel(int level)
    {
        if (!enable || m_level == level)
        {
            return;
        }
        //卸载上一个model
        if (m_level != 0 && m_kLod != null)
        {
            Cache(m_kLod);
            m_kLod = null;
        }
         
        m_level = level;

        //0为最高精度
        if (m_level == 0)
        {
            var smr = m_player.renderer as SkinnedMeshRenderer;
            if (smr != null)
            {
                smr.sharedMesh = m_mesh;
            }
            else
            {
                Logger.Error("SetLodLevel level=" + m_level + " sharedMesh=" + m_player.gameObject.name + "  ERR!");
            }
            return;
        }

        // Level 1 loads LodModel[0].
        LoadRes(GetIodModel(m_level - 1));
    }

    private void LoadRes(string modelName)
    {
        if (string.IsNullOrEmpty(modelName))
        {
            return;
        }
        string path = BasePlayer.GetRolePrefablPath(m_player.modelType, modelName);

        // Runs after the load completes, by which time the level may have changed or Release may
        // have run, so it re-checks both before touching the renderer.
        System.Action<GameObject> lodCB = (go) => 
        {
            if (m_player == null || m_player.released)
            {
                Logger.Error("m_player is null or released");
                return;
            }

            if (go == null)
            {
                Logger.Error("Player model load failed, path: " + path);
                return;
            }

            SkinnedMeshRenderer smr = null;
            // Keeps only the first SkinnedMeshRenderer found among the children.
            go.transform.VisitChild(child => 
            {
                if (smr == null)
                {
                    smr = child.GetComponent<SkinnedMeshRenderer>();
                }
            });
            
            m_kLod = new LodItem();
            m_kLod.gameObject = go;
            m_kLod.mesh = smr.sharedMesh;
            
            if (m_release)
            {
                Cache(m_kLod);
                m_kLod = null;
                return;
            }
            //3种基本情况：
            //1.Cache没有，正常加载
            //2.模型已经切换，释放该go
            //3.Cache有，更换mesh
            string nameWithoutClone = GameObjectHelper.GetNameWithoutClone(go.name);
            // The load is stale if the level went back to 0 or now needs another model, so it is
            // pooled unused.
            if (m_level == 0 || nameWithoutClone != GetIodModel(m_level - 1))
            {
                Cache(m_kLod);
                m_kLod = null;
                return;
            }
            
            if (m_player.renderer != null)
            {
                var smrItem = m_player.renderer as SkinnedMeshRenderer;
                if (smrItem != null)
                {
                    smrItem.sharedMesh = m_kLod.mesh;
                }
            }
        };

        //有缓存直接取出使用
        var lod = GetCache(modelName);
        if (lod != null)
        {
            m_kLod = lod;
            (m_player.renderer as SkinnedMeshRenderer).sharedMesh = lod.mesh;
            return;
        }

        ResourceManager.LoadModelRef(path,
        lodCB);
    }

    //得到换模型路径
    private string GetIodModel(int level)
    {
        if (m_player.configData.LodModel.Length >= level)
        {
            return m_player.configData.LodModel[level];
        }
        return string.Empty;
    }

    public void Update()
    {
        if (!enable)
        {
            return;
        }

        //ios发热问题，每3帧更新
        ++m_tick;
        // m_tick resets only after the player checks pass, so while they fail the distance is not
        // measured.
        if (m_tick < UPDATE_FRAME_INTERVAL)
        {
            return;
        }
        if (m_player == null || m_player.released || !m_player.isAlive || m_player.gameObject == null || SceneCamera.singleton == null)
        {
            return;
        }
        m_tick = 0;

        m_distance = Vector3.Distance(
            SceneCamera.singleton.position,
            m_player.position);

        //狙击镜视角，距离变大
        if (m_player.curWeapon != null && m_player.curWeapon is WeaponGun && (m_player.curWeapon as WeaponGun).isZoom )
        {
            // A factor of 4 turns 60 m into 15 m, which can keep a scoped target at full detail.
            m_distance /= m_player.curWeapon.weaponConfigLine.ZoomFactor;
        }

        // Tests thresholds from highest to lowest, and the first one met gives level i+1: with a
        // threshold of 30, 45 m gives level 1 and 20 m gives level 0.
        for (int i = MAX_IOD_LEVEL - 1; i >= 0; i--)
        {
            if (m_distance >= IodLevelDistance[i])
            {
                SetLodLevel(i + 1);
                return;
            }
        }
        SetLodLevel(0);
    }

    public void Release()
    {
        m_release = true;
        if (m_level != 0)
        {
            //卸载上一个model
            if (m_kLod != null)
            {
                Cache(m_kLod);
            }
            m_level = 0;
        }
        enable = false;
    }

    /// <summary>
    /// Shared by all instances; each list acts as a stack of spare items keyed by game object name.
    /// </summary>
    private static Dictionary<string, List<LodItem>> ms_dicCache = new Dictionary<string, List<LodItem>>();
    private void Cache(LodItem item)
    {
        if (item == null)
        {
            return;
        }
        string name = item.gameObject.name;
        List<LodItem> list = null;
        if (!ms_dicCache.TryGetValue(name, out list))
        {
            list = new List<LodItem>();
            ms_dicCache.Add(name, list);
        }
        list.Add(item);
    }

    private LodItem GetCache(string name)
    {
        List<LodItem> list = null;
        ms_dicCache.TryGetValue(name, out list);
        if (list == null || list.Count <= 0)
        {
            return null;
        }
        // Takes the most recently cached item.
        var ret = list[list.Count - 1];
        list.RemoveAt(list.Count - 1);
        return ret;
    }

    /// <summary>
    /// Clears the references and the dictionary; the game objects are not destroyed here.
    /// </summary>
    public static void ReleaseCacheGO()
    {
        foreach( var info in ms_dicCache)
        {
            for(int i=0; i<info.Value.Count; ++i)
            {
                info.Value[i] = null;
            }
        }
        ms_dicCache.Clear();
    }
}
