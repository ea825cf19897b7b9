/*
 * Creates one TipsManager on first access, under the Tip layer or as a persistent root object when
 * that layer is missing, and keeps a list of live tips. showTips builds a 600x40 Text object and
 * records how it should move. Update moves each tip on unscaled time, so tips still move while
 * Time.timeScale is 0, and destroys each tip once its time is up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short floating texts on the Tip layer. pos holds the start (x, y) and end (z, w) of a tip's
/// float; zero floats it up from the middle. scale holds its start and end scale; zero keeps 1.
/// A tip is gone after time seconds.
/// </summary>
public class TipsManager : MonoBehaviour
{
    private const float FLOAT_HEIGHT = 60f;

    private class Tip
    {
        public RectTransform rect;
        public Vector2 from;
        public Vector2 to;
        public Vector2 scale;
        public float startTime;
        public float time;
    }

    private static TipsManager s_instance;
    private readonly List<Tip> m_tips = new List<Tip>();

    public static TipsManager Instance
    {
        get
        {
            // Also true after the object has been destroyed, because Unity overloads equality, so
            // a new manager is built on the next access.
            if (s_instance == null)
            {
                GameObject go = new GameObject("TipsManager", typeof(RectTransform));
                Transform layer = UIManager.GetLayer(LayerType.Tip);
                if (layer != null)
                    go.transform.SetParent(layer, false);
                else
                    DontDestroyOnLoad(go);
                s_instance = go.AddComponent<TipsManager>();
            }
            return s_instance;
        }
    }

    public void showTips(string msg, Vector4 pos = default(Vector4), Vector2 scale = default(Vector2), float time = 3f)
    {
        if (string.IsNullOrEmpty(msg))
            return;
        Debug.Log("Tips: " + msg);
        GameObject go = new GameObject("tip", typeof(RectTransform));
        RectTransform rect = (RectTransform)go.transform;
        rect.SetParent(transform, false);
        rect.sizeDelta = new Vector2(600f, 40f);
        Text text = go.AddComponent<Text>();
        text.text = msg;
        text.alignment = TextAnchor.MiddleCenter;

        Tip tip = new Tip();
        tip.rect = rect;
        tip.from = new Vector2(pos.x, pos.y);
        // Only an all-zero pos picks the default float. A pos of (100,0,0,0) moves from (100,0) to
        // (0,0), not upward.
        tip.to = pos == Vector4.zero ? new Vector2(0f, FLOAT_HEIGHT) : new Vector2(pos.z, pos.w);
        // Likewise, only an all-zero scale keeps 1. A scale of (0.5,0) starts at half size and
        // shrinks to nothing.
        tip.scale = scale == Vector2.zero ? Vector2.one : scale;
        tip.startTime = Time.unscaledTime;
        // Zero or negative falls back to 3 seconds, which also keeps Update's division away from
        // zero.
        tip.time = time > 0f ? time : 3f;
        m_tips.Add(tip);
        // Placed at once, so the tip does not show for a frame at its default position and scale.
        Place(tip, 0f);
    }

    private void Update()
    {
        float now = Time.unscaledTime;
        // Walks backwards so RemoveAt does not skip the tip after a removed one.
        for (int i = m_tips.Count - 1; i >= 0; i--)
        {
            Tip tip = m_tips[i];
            float t = (now - tip.startTime) / tip.time;
            // Also drops tips whose object was destroyed elsewhere, for example with the layer.
            if (t >= 1f || tip.rect == null)
            {
                if (tip.rect != null)
                    Destroy(tip.rect.gameObject);
                m_tips.RemoveAt(i);
                continue;
            }
            Place(tip, t);
        }
    }

    private static void Place(Tip tip, float t)
    {
        tip.rect.anchoredPosition = Vector2.Lerp(tip.from, tip.to, t);
        // Scale finishes at a quarter of the lifetime: with time 3, the scale settles at 0.75 s
        // while the position keeps moving until 3 s.
        float s = Mathf.Lerp(tip.scale.x, tip.scale.y, Mathf.Clamp01(t * 4f));
        tip.rect.localScale = new Vector3(s, s, 1f);
    }
}
