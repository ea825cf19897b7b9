/*
 * Spawns one floating text per string under a parent, makes each rise by a set distance, and
 * destroys each text when its rise ends. The texts start one after another, spaced by a fixed
 * interval. The class keeps no state between calls, and its single instance is made on first
 * access.
 */
using UnityEngine;
using System;

//飘动文字效果
class FloatTextUIEffect
{
    static FloatTextUIEffect _instance;
    public static FloatTextUIEffect Instance
    {
        get 
        {
            if (_instance == null)
            {
                _instance = new FloatTextUIEffect();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Each label starts interval seconds after the previous one. For example, delay 0 and interval
    /// 0.5 with three strings start at 0, 0.5 and 1.0 seconds, while the rise itself always lasts
    /// 0.5 seconds.
    /// </summary>
    public void Play(string[] data, Transform trans = null,
        float distance = 18.0f,
        float interval = 0.5f,
        float delay = 0.0f,
        int font_size = 16,
        float max_w = 0.0f,
        Vector2 offset = default(Vector2))
    {
        if (data == null || data.Length == 0)
        {
            return;
        }

        foreach (string txt_data in data)
        {
            // 动态创建一个文本
            var txt = Util.CreateText(trans, offset, font_size, Color.white, null, TextAnchor.MiddleCenter);
            txt.text = txt_data;
            txt.horizontalOverflow = (max_w > 0.0f) ? HorizontalWrapMode.Wrap: HorizontalWrapMode.Overflow;
            float w = (max_w > 0.0f) ? max_w : txt.preferredWidth;
            txt.rectTransform.sizeDelta = new Vector2(w, font_size + 4);
            if (txt.rectTransform.sizeDelta.y < txt.preferredHeight)
            {
                txt.rectTransform.sizeDelta = new Vector2(w + 4, Math.Max(txt.preferredHeight, font_size) + 4);

            }
            var tween = TweenPosition.Begin(
                txt.gameObject,
                0.5f,
                txt.transform.localPosition + new Vector3(0, distance, 0)
                );
            tween.delay = delay;
            tween.SetOnFinished(() =>
                {
                    // 播放完成删除该文本
                    UnityEngine.Object.Destroy(txt.gameObject);
                });
            delay += interval;
        }
    }
}
