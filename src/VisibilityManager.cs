/*
 * Fades a player's registered renderers toward a visibility degree between 0 and 1. Renderers are
 * tracked by instance id together with the shader they had when added. When the requested degree
 * drops below 1, a transparent shader is loaded asynchronously for each renderer. Once every load
 * has reported, SetVisableDegree sets a target, and Update moves the "_Alpha" material value
 * toward it frame by frame. When the degree returns to 1 the original shaders are put back at
 * once. Update has to run every frame for a fade to progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class VisibilityManager
{
    /// <summary>
    /// Alpha currently written to the materials while a fade runs.
    /// </summary>
    private float m_fcurVisableDegree = 1;
    /// <summary>
    /// Degree the current fade ends at.
    /// </summary>
    private float m_fFinalVisableDegree = 1;
    /// <summary>
    /// Degree most recently requested. It can differ from the final degree while shader loads are
    /// still pending.
    /// </summary>
    private float m_fTargetVisableDegree = 1;
    /// <summary>
    /// Alpha change per second. It is negative during a fade.
    /// </summary>
    private float m_fShadeSpeed;
    /// <summary>
    /// True once a degree below 1 was requested and the transparent-shader path was started.
    /// </summary>
    private bool m_bIsStealth;
    /// <summary>
    /// Seconds left in the fade. -1 means no fade is running, and Update only acts while this is 0
    /// or more.
    /// </summary>
    private float m_fShadeLeftTime = -1;

    /// <summary>
    /// Stored by SetPlayer but not read by the code shown.
    /// </summary>
    private BasePlayer m_player;
    private Dictionary<int, Renderer> m_dicRenderer;
    /// <summary>
    /// Shader each renderer had when added, keyed like m_dicRenderer. RecoverShader restores from
    /// it.
    /// </summary>
    private Dictionary<int, Shader> m_dicOrgShader;
    /// <summary>
    /// The load batch of the current stealth; callbacks of any other batch are ignored.
    /// </summary>
    private LoadShadeCacheData m_curLoadCache;

    public float visableDegree
    {
        // Returns the requested value, not the alpha reached so far by a fade.
        get { return m_fTargetVisableDegree; }
    }

    public int rendererCount
    {
        get { return m_dicRenderer.Count; }
    }

    public VisibilityManager()
    {
        m_dicRenderer = new Dictionary<int, Renderer>();
        m_dicOrgShader = new Dictionary<int, Shader>();
        m_fcurVisableDegree = 1;
        m_fFinalVisableDegree = 1;
        m_fTargetVisableDegree = 1;
        m_fShadeSpeed = 0;
        m_fShadeLeftTime = -1;
        m_bIsStealth = false;
    }

    public void Stop()
    {
        // Requesting full visibility first makes SetVisable restore the original shaders if
        // stealth is on. This has to happen while the renderers are still registered, before the
        // dictionaries are cleared.
        SetVisable(1);
        if (null != m_dicRenderer)
        {
            m_dicRenderer.Clear();
        }
        if (null != m_dicOrgShader)
        {
            m_dicOrgShader.Clear();
        }
        m_fcurVisableDegree = 1;
        m_fFinalVisableDegree = 1;
        m_fShadeSpeed = 0;
        m_fShadeLeftTime = -1;
        m_bIsStealth = false;
    }

    public void Release()
    {
        Stop();
    }

    public void SetPlayer(BasePlayer player)
    {
        m_player = player;
    }

    /// <summary>
    /// 添加需要渐变的Renderer
    /// </summary>
    public void AddRenderer(List<Renderer> rendererList)
    {
        if (null == rendererList)
        {
            return;
        }
        for (int i = 0, imax = rendererList.Count; i < imax; ++i)
        {
            Renderer r = rendererList[i];
            AddRenderer(r);
        }
    }

    /// <summary>
    /// 添加需要渐变的Renderer
    /// </summary>
    public void AddRenderer(Renderer[] renderers)
    {
        if (null == renderers)
        {
            return;
        }

        for (int i = 0; i < renderers.Length; ++i)
        {
            AddRenderer(renderers[i]);
        }
    }

    /// <summary>
    /// 添加需要渐变的Renderer
    /// </summary>
    public void AddRenderer(Renderer renderer)
    {
        if (null == renderer)
        {
            return;
        }

        // Keyed by instance id, so adding the same renderer again replaces its entry. It also
        // re-records whatever shader its material has at that moment.
        int id = renderer.GetInstanceID();
        if (m_dicRenderer.ContainsKey(id) == false)
        {
            m_dicRenderer.Add(id, renderer);
            m_dicOrgShader.Add(id, renderer.material.shader);
        }
        else
        {
            m_dicRenderer[id] = renderer;
            m_dicOrgShader[id] = renderer.material.shader;
        }
    }

    /// <summary>
    /// 移除所有的Renderer
    /// </summary>
    public void RemoveAllRenderer()
    {
        // Stops any fade. In stealth, dropping the load batch makes pending shader callbacks
        // return early. The original shaders are restored before the renderers are forgotten.
        m_fShadeLeftTime = -1;
        if (m_bIsStealth)
        {
            m_curLoadCache = null;
            RecoverShader();
        }
        m_dicRenderer.Clear();
        m_dicOrgShader.Clear();
    }

    /// <summary>
    /// 移除需要渐变的Renderer
    /// </summary>
    public void RemoveRenderer(List<Renderer> rendererList)
    {
        if (null == rendererList)
        {
            return;
        }
        for (int i = 0, imax = rendererList.Count; i < imax; ++i)
        {
            Renderer r = rendererList[i];
            RemoveRenderer(r);
        }
    }

    /// <summary>
    /// 移除需要渐变的Renderer
    /// </summary>
    public void RemoveRenderer(Renderer[] renderers)
    {
        if (null == renderers)
        {
            return;
        }

        for (int i = 0; i < renderers.Length; ++i)
        {
            RemoveRenderer(renderers[i]);
        }
    }

    /// <summary>
    /// 移除需要渐变的Renderer
    /// </summary>
    public void RemoveRenderer(Renderer renderer)
    {
        if (null == renderer)
        {
            return;
        }

        int id = renderer.GetInstanceID();
        // Removal only forgets the renderer. Its current shader and alpha stay as they are.
        if (m_dicRenderer.ContainsKey(id))
        {
            m_dicRenderer.Remove(id);
            m_dicOrgShader.Remove(id);
        }
    }

    /// <summary>
    /// 强制刷新可见度
    /// </summary>
    public void RefreshVisable()
    {
        // force makes SetVisable redo the shader swap for the current target even though the
        // stealth state has not changed. With isFade false the alpha is applied without a fade.
        SetVisable(m_fTargetVisableDegree, 1, false, true);
    }

    /// <summary>
    /// 设置玩家可见度及渐变效果
    /// </summary>
    /// <param name="visableDegree">可见度</param>
    /// <param name="time">变化时间，不为0</param>
    /// <param name="isFade">是否渐变</param>
    public void SetVisable(float visableDegree = 1, float time = 1, bool isFade = true, bool force = false)
    {
        // Recorded first so visableDegree reports the request even when there are no renderers or
        // loads are pending.
        m_fTargetVisableDegree = visableDegree;

        // With nothing to fade, only the final degree is noted and no shader work happens.
        if (m_dicRenderer.Count == 0)
        {
            m_fFinalVisableDegree = visableDegree;
            return;
        }
        // Any degree below 1 counts as stealth. A degree of 1 or more means fully visible.
        bool isstealthDegree = visableDegree < 1;

        {
            // Shaders are swapped only when the stealth state flips or force is set. Otherwise
            // only the fade target changes.
            if (force || m_bIsStealth !=isstealthDegree)
            {
                m_bIsStealth = isstealthDegree;
                if (m_bIsStealth)
                {
                    // A new batch object for each swap. Callbacks compare their batch with
                    // m_curLoadCache, so loads from an earlier swap or a cancelled one are
                    // ignored.
                    var loadCacheData = new LoadShadeCacheData();
                    loadCacheData.loadShadeCount = 0;
                    m_curLoadCache = loadCacheData;
                    {
                        // The fade starts only after every shader load has finished, counted
                        // against this total; renderers that are null or whose load returns null
                        // are counted as finished too.
                        loadCacheData.rendererCount = m_dicRenderer.Count;

                        foreach (var kv in m_dicRenderer)
                        {
                            var cacheData = new LoadShadeCacheData2();
                            cacheData.renderer = kv.Value;

                            var cacheData3 = new LoadShadeCacheData3();
                            cacheData3.cache2 = cacheData;
                            cacheData3.cache1 = loadCacheData;
                            cacheData3.cache0 = new LoadShadeCacheData0
                            {
                                visableDegree = visableDegree,
                                time = time,
                                isFade = isFade,
                                cnw = this,
                            };

                            // A destroyed renderer counts as already loaded. If it is the last one
                            // to report, the fade starts right here. For example, with 3 renderers
                            // and one null, the count reaches 1 here and the last of the two load
                            // callbacks brings it to 3.
                            if (cacheData.renderer == null)
                            {
                                loadCacheData.loadShadeCount++;
                                if (loadCacheData.loadShadeCount == loadCacheData.rendererCount)
                                {
                                    SetVisableDegree(visableDegree, isFade, time);
                                }
                                continue;
                            }
                            {
                                var r = cacheData.renderer;

                                // The callback may run later. It reaches the batch, the request
                                // and the manager through cacheData3, and the renderer through r.
                                ResourceManager.LoadShader("FPS/Transparent_AlphaSet_OneSide", (newShader) =>
                                {
                                    if (cacheData3.cache1 != cacheData3.cache0.cnw.m_curLoadCache)
                                    {
                                        return;
                                    }
                                    // A failed load still counts as done so the fade can start.
                                    // That renderer keeps its current shader.
                                    if (newShader == null)
                                    {
                                        Logger.Error("FPS/Transparent_AlphaSet_OneSide load null");
                                        cacheData3.cache1.loadShadeCount++;
                                        if (cacheData3.cache1.loadShadeCount == cacheData3.cache1.rendererCount)
                                        {
                                            cacheData3.cache0.cnw.SetVisableDegree(cacheData3.cache0.visableDegree, cacheData3.cache0.isFade, cacheData3.cache0.time);
                                        }
                                        return;
                                    }

                                    cacheData3.cache1.loadShadeCount++;
                                    int instanceId = r.GetInstanceID();

                                    // Puts the loaded shader on the renderer's GameObject, passing
                                    // the renderer's useLightProbes as isUseLightMap.
                                    ExtendFuncHelper.ReplaceShader(
                                        go: cacheData.renderer.gameObject,
                                        shaderPath: "",
                                        matPath: null,
                                        newShader: newShader,
                                        isUseLightMap: cacheData.renderer.useLightProbes);

                                    // Only the callback that brings the count up to the total
                                    // starts the fade.
                                    if (cacheData3.cache1.loadShadeCount == cacheData3.cache1.rendererCount)
                                    {
                                        cacheData3.cache0.cnw.SetVisableDegree(cacheData3.cache0.visableDegree, cacheData3.cache0.isFade, cacheData3.cache0.time);
                                    }
                                }, false);
                            }
                        }
                    }
                }
                else
                {
                    // Leaving stealth does not fade. The final degree is set, pending loads are
                    // cancelled and the original shaders return at once.
                    m_fFinalVisableDegree = visableDegree;
                    m_curLoadCache = null;
                    RecoverShader();
                    return;
                }
            }
            else
            {
                if (m_bIsStealth)
                {
                    // Already in stealth with shaders requested, so only a changed target is
                    // passed on.
                    if (visableDegree != m_fFinalVisableDegree)
                    {
                        SetVisableDegree(visableDegree, isFade, time);
                    }
                }
            }
        }
    }

    public void Update()
    {
        // Runs only in stealth while a fade is active.
        if (m_bIsStealth && m_fShadeLeftTime >= 0)
        {
            m_fShadeLeftTime -= Time.deltaTime;
            // When time runs out the alpha snaps to the final degree, so small errors from frame
            // steps do not remain.
            if (m_fShadeLeftTime <= 0)
            {
                m_fcurVisableDegree = m_fFinalVisableDegree;
                m_fShadeLeftTime = -1;
            }
            else
            {
                // Linear step. With current 1, final 0.4 and time 2, the speed is -0.3 per second,
                // so after 1 s the alpha is 0.7 and at 2 s it snaps to 0.4.
                m_fcurVisableDegree += m_fShadeSpeed * Time.deltaTime;
            }
            SetAlpha(m_fcurVisableDegree);
        }
    }

    private void SetVisableDegree(float visableDegree, bool isFade, float time)
    {
        // A time of 0 would divide by zero below, so 1 second is used instead.
        if (time == 0)
        {
            time = 1;
            Logger.Log("可视度时间变化为time  = 0");
        }

        m_fFinalVisableDegree = visableDegree;

        if (isFade)
        {
            // The speed depends on the alpha reached so far, so a new request in mid-fade
            // continues from the current value.
            m_fShadeSpeed = (m_fFinalVisableDegree - m_fcurVisableDegree) / time;
            if (m_fShadeSpeed < 0)   //只有降低可视度才需要渐变
            {
                m_fShadeLeftTime = time;
                return;
            }
        }
        //微调也能接受
        m_fcurVisableDegree = m_fFinalVisableDegree;
        // -1 ends any running fade, so Update stops writing alpha.
        m_fShadeLeftTime = -1;
        SetAlpha(m_fcurVisableDegree);
    }

    void SetAlpha(float visableDegree)
    {
        // Only after a stealth request are the materials expected to have the transparent shader,
        // so alpha is written only then.
        if (m_bIsStealth)
        {
            foreach (var r in m_dicRenderer.Values)
            {
                if (null != r)
                {
                    Material material = r.material;
                    if (null != material)
                    {
                        material.SetFloat("_Alpha", visableDegree);
                    }
                }
            }
        }
    }

    void RecoverShader()
    {
        foreach (var item in m_dicRenderer)
        {
            var r = item.Value;
            if (r == null)
            {
                continue;
            }

            var id = item.Key;
            // The indexer relies on both dictionaries having the same keys. AddRenderer and
            // RemoveRenderer always change them together.
            Shader orgShader = m_dicOrgShader[id];
            ExtendFuncHelper.ReplaceShader(go: r.gameObject, shaderPath: "", matPath: null, newShader: orgShader, isUseLightMap: r.useLightProbes);
        }
    }
    /// <summary>
    /// Counts load results reported so far in one batch against the number of renderers in it.
    /// </summary>
    private class LoadShadeCacheData
    {
        public int loadShadeCount;
        public int rendererCount;
    }
    private class LoadShadeCacheData2
    {
        public Renderer renderer;
    }
    /// <summary>
    /// The request and the manager that a load callback needs to start the fade.
    /// </summary>
    private class LoadShadeCacheData0
    {
        public VisibilityManager cnw;
        public float visableDegree;
        public float time;
        public bool isFade;
    }
    /// <summary>
    /// Per-renderer bundle captured by the load callback: its renderer, its batch and its request.
    /// </summary>
    private class LoadShadeCacheData3
    {
        public LoadShadeCacheData2 cache2;
        public LoadShadeCacheData cache1;
        public LoadShadeCacheData0 cache0;
    }
}
