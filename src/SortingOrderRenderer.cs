using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lifts a UI node above the canvas it sits in: the node gets its own sorting canvas, ORDER_STEP
/// above the nearest canvas up the tree, and the particle/effect renderers inside it one more, so
/// effects attached to the node show over it. RebuildAll redoes every live node, e.g. after effects
/// were added.
/// </summary>
public class SortingOrderRenderer : MonoBehaviour
{
    public const int ORDER_STEP = 10;

    private static readonly List<SortingOrderRenderer> s_all = new List<SortingOrderRenderer>();

    private bool m_forceRebuildAll;

    /// <summary>
    /// When set, enabling this node redoes every node instead of only this one.
    /// </summary>
    public bool ForceRebuildAll
    {
        get { return m_forceRebuildAll; }
        set
        {
            m_forceRebuildAll = value;
            if (value && isActiveAndEnabled)
            {
                RebuildAll();
            }
        }
    }

    public static void RebuildAll()
    {
        SortingOrderRenderer[] all = s_all.ToArray();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] != null)
            {
                all[i].Rebuild();
            }
        }
    }

    void OnEnable()
    {
        if (!s_all.Contains(this))
        {
            s_all.Add(this);
        }
        if (m_forceRebuildAll)
        {
            RebuildAll();
        }
        else
        {
            Rebuild();
        }
    }

    void OnDisable()
    {
        s_all.Remove(this);
    }

    public void Rebuild()
    {
        int order = ParentOrder() + ORDER_STEP;
        Canvas canvas = gameObject.AddMissingComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = order;

        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingOrder = order + 1;
        }
    }

    private int ParentOrder()
    {
        Transform t = transform.parent;
        while (t != null)
        {
            Canvas[] canvases = t.GetComponents<Canvas>();
            if (canvases.Length > 0)
            {
                return canvases[0].sortingOrder;
            }
            t = t.parent;
        }
        return 0;
    }
}
