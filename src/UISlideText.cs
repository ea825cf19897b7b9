/*
 * Shows queued text labels that slide from a start point toward an edge of the parent.
 * PushSlideText builds a hidden Text under the parent and picks a speed that reaches the parent's
 * edge in the given direction exactly as the label's time runs out. Update then moves entries from
 * the head of the list, starting each one only once the one before it is at least a second ahead,
 * and destroys expired ones from the head. Init must run before PushSlideText, which uses the list
 * Init creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISlideText : MonoBehaviour
{
    private Transform m_Parent;

    /// <summary>
    /// Caps both how many entries move per frame and how many expired ones are removed per frame.
    /// </summary>
    const int WINDOW_SIZE = 5;
    private List<SlideTextInfo> m_queueText;

    public enum SLIDE_DIRC
    {
        TOP = 1,
        BOTTOM,
        LEFT,
        RIGHT,
    }

    public void Init(Transform parent)
    {
        m_Parent = parent;
        m_queueText = new List<SlideTextInfo>();
    }

    /// <summary>
    /// Speed is signed distance over time: TOP with parent height 600, yPos 100 and aliveTime 2
    /// gives (300 - 100) / 2 = 100 units per second upward, while BOTTOM and LEFT give negative
    /// speeds.
    /// </summary>
    public void PushSlideText(string text, SLIDE_DIRC direction, float xPos, float yPos, Color textColor, int fontSize = 18, float aliveTime = 1.0f)
    {
        Text txt;
        txt = Util.CreateText(m_Parent, Vector2.zero, fontSize, textColor);

        GameObject textobj = txt.gameObject;

        if (textobj == null)
            return;

        textobj.name = "slidetext";
        // The label starts inactive, and Update activates it when its turn in the window comes.
        ExtendFuncHelper.TrySetActive(textobj, false);
        RectTransform tran = ExtendFuncHelper.AddMissingComponent<RectTransform>(textobj);
        tran.localPosition = new Vector3(xPos, yPos, 0f);
        Vector3 scale = tran.localScale;
        scale.x = 1;
        scale.y = 1;
        scale.z = 1;
        tran.localScale = scale;

        // Top and bottom labels span the parent's width and left and right ones span its height,
        // leaving the other size unchanged.
        if (direction == SLIDE_DIRC.TOP || direction == SLIDE_DIRC.BOTTOM)
        {
            Vector2 dt = tran.sizeDelta;
            float x = ExtendFuncHelper.AddMissingComponent<RectTransform>(m_Parent.gameObject).rect.width;
            dt.x = x;
            tran.sizeDelta = dt;
        }
        else
        {
            Vector2 dt = tran.sizeDelta;
            float y = ExtendFuncHelper.AddMissingComponent<RectTransform>(m_Parent.gameObject).rect.height;
            dt.y = y;
            tran.sizeDelta = dt;
        }
        txt.alignment = TextAnchor.MiddleCenter;
        txt.text = text;

        SlideTextInfo info = new SlideTextInfo();
        info.m_goText = textobj;
        info.m_aliveTime = aliveTime;
        if (direction == SLIDE_DIRC.TOP)
        {
            float total = ExtendFuncHelper.AddMissingComponent<RectTransform>(m_Parent.gameObject).rect.height / 2f;
            float moveDistance = total - yPos;
            info.m_fMoveSpeed = moveDistance / aliveTime;
        }
        else if (direction == SLIDE_DIRC.BOTTOM)
        {
            float total = -ExtendFuncHelper.AddMissingComponent<RectTransform>(m_Parent.gameObject).rect.height / 2f;
            float moveDistance = total - yPos;
            info.m_fMoveSpeed = moveDistance / aliveTime;
        }
        else if (direction == SLIDE_DIRC.LEFT)
        {
            float total = -ExtendFuncHelper.AddMissingComponent<RectTransform>(m_Parent.gameObject).rect.width / 2f;
            float moveDistance = total - xPos;
            info.m_fMoveSpeed = moveDistance / aliveTime;
        }
        else if (direction == SLIDE_DIRC.RIGHT)
        {
            float total = ExtendFuncHelper.AddMissingComponent<RectTransform>(m_Parent.gameObject).rect.width / 2f;
            float moveDistance = total - xPos;
            info.m_fMoveSpeed = moveDistance / aliveTime;
        }

        info.m_direction = direction;

        m_queueText.Add(info);
    }

    void Update()
    {
        int currIdx = 0;


        if (m_queueText != null)
        {
            for (; currIdx < WINDOW_SIZE && currIdx < m_queueText.Count; currIdx++)
            {
                // SlideTextInfo is a class, so lowering m_aliveTime here updates the entry stored
                // in the list.
                SlideTextInfo tempInfo = m_queueText[currIdx];
                tempInfo.m_aliveTime = tempInfo.m_aliveTime - Time.deltaTime;
                ExtendFuncHelper.TrySetActive(tempInfo.m_goText, true);
                Transform localTran = ExtendFuncHelper.AddMissingComponent<Transform>(tempInfo.m_goText);
                if (tempInfo.m_direction == SLIDE_DIRC.TOP || tempInfo.m_direction == SLIDE_DIRC.BOTTOM)
                {
                    float diistanceMovePerFrame = tempInfo.m_fMoveSpeed * Time.deltaTime;
                    Vector3 pos = localTran.localPosition;
                    pos.y = pos.y + diistanceMovePerFrame;
                    localTran.localPosition = pos;
                }
                else if (tempInfo.m_direction == SLIDE_DIRC.LEFT || tempInfo.m_direction == SLIDE_DIRC.RIGHT)
                {
                    float diistanceMovePerFrame = tempInfo.m_fMoveSpeed * Time.deltaTime;
                    Vector3 pos = localTran.localPosition;
                    pos.x = pos.x + diistanceMovePerFrame;
                    localTran.localPosition = pos;
                }

                // The next entry starts only after the current one is a full second ahead of it in
                // remaining time; with two 3-second entries, the second starts once the first has
                // run for 1 second. Entries past a break keep their time and stay hidden.
                if (currIdx + 1 < m_queueText.Count)
                {
                    SlideTextInfo nextTempInfo = m_queueText[currIdx + 1];
                    if (nextTempInfo.m_aliveTime - tempInfo.m_aliveTime < 1.0f)
                    {
                        break;
                    }
                }
            }

            // Removes expired entries only from the head and stops at the first one still alive,
            // so an expired later entry waits for those before it.
            for (currIdx = 0; currIdx < WINDOW_SIZE; currIdx++)
            {
                if (m_queueText.Count > 0)
                {
                    SlideTextInfo info = m_queueText[0];
                    if (info.m_aliveTime <= 0)
                    {
                        ExtendFuncHelper.TrySetActive(info.m_goText, false);
                        info.m_goText.transform.SetParent(null);
                        Destroy(info.m_goText);
                        m_queueText.RemoveAt(0);
                    }
                    else
                    {
                        break;
                    }
                }
                else if (currIdx >= m_queueText.Count)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Per-label state: the object, its remaining seconds, its signed speed and which axis it moves
    /// on.
    /// </summary>
    class SlideTextInfo
    {
        public GameObject m_goText;
        public float m_aliveTime;
        public float m_fMoveSpeed;
        public SLIDE_DIRC m_direction;
    }
}
