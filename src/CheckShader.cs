/*
 * Checks, at most once every ten seconds, whether other players' material shaders draw a reference
 * scene the expected way. Start points this object's camera at a 512x512 render texture. Check
 * then takes one remote non-AI player per pass, puts each of its material shaders on two test
 * renderers and renders, and CheckShader2 reads six pixels from the result. The first pixel that
 * does not match its expected color is reported through AntiCheatManager.ReportError and ends that
 * check. CheckShaderTest lets the camera draw to the screen instead.
 */
using System;
using System.Linq;
using UnityEngine;
public class CheckShader : MonoBehaviour
{
    /// <summary>
    /// This field is static, so the camera of the last instance to run Start is the one Check
    /// renders.
    /// </summary>
    static Camera _camera;
    Texture2D _tex2D;
    RenderTexture _rt;
    Color _color;

    Texture _img;
    Material m_mat;
    Material[] m_tempMat;

    int m_playerIndex;

    Renderer m_zwriteRole;
    Renderer m_cullRole;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; CheckShaderTest reads the camera through it rather
    /// than through this instance.
    /// </summary>
    public static CheckShader singleton;
    float m_tick;
    private void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// True only when this object and every direct child are active in the hierarchy; with no
    /// children it is just this object's own state.
    /// </summary>
    public bool IsActive()
    {
        bool isActive = gameObject.activeInHierarchy;
        for (int i = 0; i < transform.childCount; i++)
        {
            isActive = isActive && transform.GetChild(i).gameObject.activeInHierarchy;
        }
        return isActive;
    }

    void Start()
    {
        _camera = camera;
        _rt = new RenderTexture(512, 512, 16);
        // Same size as the render texture, so ReadPixels in CheckShader2 copies the whole frame.
        _tex2D = new Texture2D(_rt.width, _rt.height);
        _camera.targetTexture = _rt;
        m_mat = gameObject.GetComponentInChildren<MeshRenderer>().material;
        m_mat.SetInt("_FuckKC", 0);
        // Both children must exist under these names, or Find returns null and GetComponent
        // throws.
        m_zwriteRole = transform.Find("CheckZWriteRoleTest").GetComponent<Renderer>();
        m_cullRole = transform.Find("CheckCullRoleTest").GetComponent<Renderer>();
        Debug.LogWarning("CheckShader SetInt " + m_mat.GetInt("_FuckKC"));
        m_playerIndex = 0;
    }

    void OnDestroy()
    {
        Destroy(_tex2D);
        Destroy(_rt);
        singleton = null;
    }

    public void CheckShaderTest(bool isShow)
    {
        if (singleton.GetComponent<Camera>() != null)
        {
            // Null sends the camera's output to the screen; assigning _rt back resumes off-screen
            // rendering for the checks.
            if (isShow)
                singleton.GetComponent<Camera>().targetTexture = null;
            else
                singleton.GetComponent<Camera>().targetTexture = _rt;
        }
        Debug.LogWarning("CheckShaderTest " + m_mat.GetInt("_FuckKC"));
    }
    void Update()
    {
        Check();
    }

    void Check()
    {
        // m_tick starts at 0, so the first pass runs only once 10 seconds have passed since the
        // level loaded.
        if (Time.timeSinceLevelLoad - m_tick < 10f)
            return;
        m_tick = Time.timeSinceLevelLoad;
        if (!_rt.IsCreated())
            return;
        // Runs outside super-hero mode; inside it, runs only when MainPlayer exists and its
        // InfraSightSkillState is not 1.
        if (!WorldManager.singleton.isSuperHero || (MainPlayer.singleton != null && MainPlayer.singleton.InfraSightSkillState != 1))
        {
            var list = DataHelper.ToList<BasePlayer>(WorldManager.singleton.allPlayer.Values);
            // One player per pass: with 3 players, passes check indexes 0, 1 and 2, then one pass
            // resets to 0 and checks nothing, then 0 again.
            if (m_playerIndex < list.Count)
            {
                if (list[m_playerIndex] is OtherPlayer && !list[m_playerIndex].isAI &&
                    list[m_playerIndex].renderer != null)
                {
                    m_tempMat = list[m_playerIndex].renderer.materials;
                    for (int i = 0; i < m_tempMat.Length; i++)
                    {
                        // Each material is rendered and judged on its own, so a player with 3
                        // materials causes 3 renders and up to 3 reports.
                        m_zwriteRole.material.shader = m_tempMat[i].shader;
                        m_cullRole.material.shader = m_tempMat[i].shader;
                        _camera.Render();
                        CheckShader2();
                    }
                }
                m_playerIndex++;
            }
            else
            {
                m_playerIndex = 0;
            }
        }

    }

    void CheckShader2()
    {
        // The previously active render texture is put back after reading, so other rendering is
        // unaffected.
        RenderTexture pre = RenderTexture.active;
        RenderTexture.active = _rt;
        _tex2D.ReadPixels(new Rect(0, 0, _tex2D.width, _tex2D.height), 0, 0);
        // For 512x512 this gives columns x1 = 168 and x2 = 344 and rows y1 = 426 and y2 = 256; the
        // two low samples sit at (86, 85) and (426, 85).
        var x1 = _tex2D.width / 4 + 40;
        var x2 = _tex2D.width - x1;
        var y1 = _tex2D.height * 5 / 6;
        var y2 = _tex2D.height / 2;
        Color colorzw = _tex2D.GetPixel(x1, y1);
        Color colorCull = _tex2D.GetPixel(x2, y1);
        Color colorRoleZW = _tex2D.GetPixel(x1, y2);
        Color colorRoleCull = _tex2D.GetPixel(x2, y2);
        Color colorRoleTestCull = _tex2D.GetPixel(_tex2D.width / 8 + 22, _tex2D.height / 6);
        Color colorRoleTestZW = _tex2D.GetPixel(_tex2D.width - (_tex2D.width / 8 + 22), _tex2D.height / 6);
        RenderTexture.active = pre;
        // The four upper samples must be red and the two low ones black. The checks run in this
        // order and the first mismatch reports and returns, so each render yields at most one
        // report.
        if (colorzw != Color.red)
        {
            AntiCheatManager.ReportError(47, "ZO!!!", false, false);
            return;
        }
        if (colorCull != Color.red)
        {
            AntiCheatManager.ReportError(46, "CULL!!!", false, false);
            return;
        }
        if (colorRoleCull != Color.red)
        {
            AntiCheatManager.ReportError(46, "ROLE CULL!!!", false, false);
            return;
        }
        if (colorRoleZW != Color.red)
        {
            AntiCheatManager.ReportError(47, "ROLE ZWRITE!!!", false, false);
            return;
        }
        if (colorRoleTestZW != Color.black)
        {
            AntiCheatManager.ReportError(46, "ROLE TEST CULL! shader:" + m_zwriteRole.material.shader.name, false, true);
            return;
        }
        if (colorRoleTestCull != Color.black)
        {
            AntiCheatManager.ReportError(47, "ROLE TEST ZWRITE! shader:" + m_cullRole.material.shader.name, false, true);
            return;
        }
    }

}
