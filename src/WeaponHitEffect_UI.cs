/*
 * Shows a screen-overlay prefab loaded from "UI/Battle/" plus the asset name, under the given
 * parent. The prefab is loaded asynchronously on the first Show and reused after that. If it has a
 * "Time" child, that child shows the remaining whole seconds.
 */
using UnityEngine;

class WeaponHitEffect_UI : WeaponHitEffect
{
    GameObject m_go;
    bool m_loading;
    UIImgNumText m_uiNumText;

    public WeaponHitEffect_UI()
    {
        m_type = WeaponHitEffectManager.TYPE_UI;
    }

    public override void Release()
    {
        base.Release();

        if (m_go != null)
        {
            ResourceManager.Destroy(m_go);
        }
    }

    public override void Show(Transform parent, float time)
    {
        if (parent == null)
        {
            return;
        }

        base.Show(parent, time);

        if (m_go == null)
        {
            // m_loading is never reset, so the load starts once. Later Shows before it finishes
            // only update m_show and the lifetime.
            if (!m_loading)
            {
                m_loading = true;

                string path = "UI/Battle/" + m_assetName;

                ResourceManager.LoadUI(path, (go) =>
                {
                    // A prefab that arrives after Release is destroyed instead of kept.
                    if (go == null || m_released)
                    {
                        ResourceManager.Destroy(go);
                        return;
                    }

                    m_go = go;

                    var transTime = go.transform.Find("Time");
                    if (transTime != null)
                    {
                        m_uiNumText = new UIImgNumText(
                            content: transTime,
                            resPathFormat: "watch",
                            folderName: "Common",
                            width: 0, height: 0);
                    }

                    // Uses the state at the moment loading finishes. If Stop ran during the load,
                    // the object stays hidden until the next Show.
                    if (m_show)
                    {
                        m_go.TrySetActive(true);
                        m_go.transform.SetParent(parent, false);
                    }
                    else
                    {
                        m_go.TrySetActive(false);
                    }
                });
            }
        }
        else
        {
            m_go.TrySetActive(true);
            m_go.transform.SetParent(parent, false);
        }
    }

    public override void Stop()
    {
        // Replaces base.Stop so the object can also be hidden, then returns the effect to the pool
        // the same way.
        m_show = false;
        if (m_go != null)
        {
            m_go.TrySetActive(false);
        }
        m_mgr.Reclaim(this);
    }

    public override void Update()
    {
        base.Update();
        if (!m_show)
        {
            return;
        }

        if(m_uiNumText != null)
        {
            // The cast truncates, so 2.7 seconds left shows as 2.
            m_uiNumText.value = (int)m_lifeTime;
        }
    }
}
