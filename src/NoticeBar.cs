/*
 * Shows queued messages one at a time on a one-line bar. Create builds the bar and a hidden Text
 * child under the given layer. Add queues a message and starts it at once if nothing is showing.
 * Update moves to the next message when the current one's time is up. Whether the Text is active
 * is the only "busy" flag: Next hides it when the queue runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A one-line bar on a UI layer that shows queued messages one after another, each for a few
/// seconds (the loudspeaker and TV notices).
/// </summary>
public class NoticeBar : MonoBehaviour
{
    /// <summary>
    /// Each message shows for eight seconds. Example: Add("a") and Add("b") at time 0 show "a"
    /// until 8, "b" until 16, and then the bar hides.
    /// </summary>
    private const float SHOW_TIME = 8f;

    private readonly Queue<string> m_queue = new Queue<string>();
    private Text m_text;
    private float m_endTime;

    public static NoticeBar Create(Transform layer, string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rect = (RectTransform)go.transform;
        rect.SetParent(layer, false);
        // The bar stretches across the layer's full width, anchored at the top with its pivot on
        // its top edge. It is 40 units high and sits 80 units below the top.
        rect.anchorMin = new Vector2(0f, 1f);
        rect.anchorMax = new Vector2(1f, 1f);
        rect.pivot = new Vector2(0.5f, 1f);
        rect.sizeDelta = new Vector2(0f, 40f);
        rect.anchoredPosition = new Vector2(0f, -80f);

        GameObject goText = new GameObject("Text", typeof(RectTransform));
        goText.transform.SetParent(rect, false);
        NoticeBar bar = go.AddComponent<NoticeBar>();
        bar.m_text = goText.AddComponent<Text>();
        bar.m_text.alignment = TextAnchor.MiddleCenter;
        // The text starts hidden, which marks the bar as idle for the first Add.
        goText.SetActive(false);
        return bar;
    }

    public void Add(string msg)
    {
        m_queue.Enqueue(msg);
        // While a message is showing, the new one only waits in the queue. Update picks it up when
        // the current one ends.
        if (!m_text.gameObject.activeSelf)
            Next();
    }

    private void Update()
    {
        // Unscaled time keeps messages changing when Time.timeScale is 0.
        if (m_text.gameObject.activeSelf && Time.unscaledTime >= m_endTime)
            Next();
    }

    private void Next()
    {
        if (m_queue.Count == 0)
        {
            m_text.gameObject.SetActive(false);
            return;
        }
        m_text.text = m_queue.Dequeue();
        m_text.gameObject.SetActive(true);
        // The end time is set from the moment the message appears, not from when it was added, so
        // a queued message still gets its full time.
        m_endTime = Time.unscaledTime + SHOW_TIME;
    }
}
