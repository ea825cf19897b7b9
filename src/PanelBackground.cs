using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen background on the root layer, under the hall and the settle screens. setupBG(null)
/// puts back the prefab's own picture; a name loads Texture/Background/NAME in its place.
/// </summary>
public class PanelBackground : BasePanel
{
    private RawImage m_bg;
    private Texture m_defaultTexture;
    private string m_bgName;

    public PanelBackground()
    {
        SetPanelPrefabPath("UI/Common/PanelBackground");
        AddPreLoadRes("UI/Common/PanelBackground", EResType.UI);
    }

    public override void Init()
    {
        m_bg = m_tran.Find("bg").GetComponent<RawImage>();
        m_defaultTexture = m_bg.texture;
    }

    public void setupBG(string bgName)
    {
        m_bgName = bgName;
        if (m_bg == null)
            return;
        if (string.IsNullOrEmpty(bgName))
        {
            m_bg.texture = m_defaultTexture;
            return;
        }
        ResourceManager.LoadTexture("Texture/Background/" + bgName, tex =>
        {
            // A later call may have asked for another picture while this one loaded.
            if (tex != null && m_bg != null && m_bgName == bgName)
                m_bg.texture = tex;
        });
    }
}
