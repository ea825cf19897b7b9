/*
 * Keeps a fixed table of 11 marker spheres, one per slot, addressed by an index wrapped to the
 * table size. The first request for a slot creates a small sphere with its collider disabled and
 * attaches this component; later requests only move that sphere. Each sphere's Awake loads a
 * shader and swaps it in. Destroying a sphere clears its own slot, so the next request creates a
 * new one.
 */
using UnityEngine;

/// <summary>用于场景制作时标记关键位置。
/// 发布时这个脚本及被用到的资源将被删除
/// </summary>
class ScenePosTester : MonoBehaviour
{
    /// <summary>
    /// This is the last slot of the table.
    /// </summary>
    public const int ExplorePointTesterIndex = 10;
    public const int ScenePosTesterCount = 11;

    // 单例模式,方便随时调用访问
    static ScenePosTester[] instance = new ScenePosTester[ScenePosTesterCount];

    Transform m_tran;
    GameObject m_go;

    RotTweener m_tweenRot;


    /// <summary>Sphere位置</summary>
    public static void PutSphereOnScene(int index, Vector3 position, Color color = default(Color))
    {
        // The index is wrapped, so 13 selects slot 2.
        index %= ScenePosTesterCount;

        if (instance[index] == null)
        {
            // 第一次生成
            GameObject tmp = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            // AddComponent runs Awake at once, so the transform and renderer fields are set before
            // SetPosition and SetColor use them.
            instance[index] = tmp.AddComponent<ScenePosTester>();
            instance[index].SetPosition(position);
            instance[index].SetColor(color);
            instance[index].index = index;
            tmp.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            tmp.name = "ScenePosTester_" + index;
            var collider = tmp.GetComponent<Collider>();
            // With the collider disabled, the marker doesn't block physics or raycasts.
            if (collider != null)
                collider.enabled = false;
        }
        else
        {
            // 位置更新
            instance[index].SetPosition(position);
        }
    }

    /// <summary>得到测试点的脚本</summary>
    public static ScenePosTester GetTester(int index)
    {
        index %= ScenePosTesterCount;
        return instance[index];
    }

    /// <summary>
    /// 销毁场景上所有的ScenePosTester
    /// 部署前最好调用一次
    /// </summary>
    public static void DestoryAllTesters()
    {
        for (int i = 0; i < ScenePosTesterCount; i++)
        {
            if (instance[i] != null)
            {
                GameObject.Destroy(instance[i].gameObject);
                // The slot is cleared now because Destroy takes effect later in the frame, so a
                // request made right after still gets a new sphere.
                instance[i] = null;
            }
        }
    }

    public int index { get; set; }

    void Awake()
    {
        // 获取当前场景对象
        m_tran = this.transform;
        m_go = this.gameObject;
        m_renderer = m_go.GetComponent<Renderer>();

        ResourceManager.LoadShader("FPS/Texture_Color", (newShader) =>
        {
            ExtendFuncHelper.ReplaceShader(m_renderer.gameObject, "", null, newShader, false, true, false);
        });
    }

    public void SetPosition(Vector3 position)
    {
        m_tran.position = position;
    }

    public void SetColor(Color color)
    {
        Material mat = m_renderer.material;
        mat.color = color;
    }

    public Renderer m_renderer = null;

    public void SetForward(Vector3 dir)
    {
        m_tran.forward = dir;
    }

    public float m_time;
    public Vector3 m_from;
    public Vector3 m_to;



    void Update()
    {

    }

    void OnDestroy()
    {
        if (instance != null)
        {
            // The index stored at creation frees this marker's slot.
            instance[index] = null;
        }
    }

}
