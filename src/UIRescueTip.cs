/*
 * Keeps a screen-space marker over this object's world position. Each live frame it projects the
 * position, plus offsetVec, through the scene camera and places a separate DirectionTip root. That
 * root is built lazily under the battle panel as DirectionTip, then Offset, then a sprite image
 * and optional sec1/sec2 countdown digits. On screen the marker is shown, optionally bobbed by a
 * tween on Offset, and shrunk with distance to the main player; off screen it is pinned to the
 * screen edge when AroundScreen is on, or hidden otherwise. The sprite, its scale and the digit
 * placement are read only when the hierarchy or timer is first built, so those setters should run
 * before then.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 头顶指向与方向指向
/// </summary>
public class UIRescueTip : MonoBehaviour
{
    /// <summary>
    /// Absolute Time.time at which the tip expires; the value -1 means it never expires (see
    /// beAlive).
    /// </summary>
    private float _end_time = -1;

    /// <summary>
    /// 屏幕边界偏移量
    /// </summary>
    private float _offsetX = 44;
    private float _offsetY = 44;
    private string m_tips;
    private bool m_bShowSprites = true;
    private GameObject m_uiDirectionTip;
    /// <summary>
    /// 为了实现箭头的tween动画 需要一个偏移物体  否则还是无法调整sprite位置 寻找位置之后的位置错误问题
    /// </summary>
    private GameObject m_offSet;
    private GameObject m_sprite;
    private GameObject m_sec1;
    private GameObject m_sec2;
    /// <summary>
    /// Local position of the sprite under Offset; it is applied at build and again on every
    /// on-screen frame, so SetPosAndScale can still move it later.
    /// </summary>
    private Vector3 pos = Vector3.zero;
    private Vector3 scale = Vector3.one;
    /// <summary>
    /// pos2 and pos3 place the sec1 and sec2 digit images, and scale2 is shared by both; all three
    /// are read only when the timer is built.
    /// </summary>
    private Vector3 pos2 = Vector3.zero;
    private Vector3 pos3 = Vector3.zero;
    private Vector3 scale2 = Vector3.one;
    private Sprite m_kSprite;
    /// <summary>
    /// World-space offset added to this transform's position before projection, so the marker can
    /// sit away from the object's pivot.
    /// </summary>
    private Vector3 offsetVec = Vector3.zero;
    private ImageDownWatch m_downTimer;
    private int m_sec;
    /// <summary>
    /// When set, targets that are off screen or behind the camera are pinned to the screen edge
    /// instead of hidden.
    /// </summary>
    private bool m_bAroundScreen;
    private bool m_bForceHide;
    private bool m_bShowTimer;

    private bool m_bIsTweenPos;
    private TweenPosition m_tweenPos;

    /// <summary>
    /// The sprite only reaches the Image when the hierarchy is first built, but isTween is read on
    /// every on-screen frame.
    /// </summary>
    public void SetTipSprite(Sprite sprite, bool isTween = false, string tips = null)
    {
        m_kSprite = sprite;
        m_tips = tips;
        m_bIsTweenPos = isTween;
    }

    public void SetPosAndScale(Vector3 pos, Vector3 scale, Vector3 offsetVec = default(Vector3))
    {
        this.pos = pos;
        this.scale = scale;
        this.offsetVec = offsetVec;
    }

    public void SetPosAndScale2(Vector3 pos, Vector3 pos2, Vector3 scale)
    {
        this.pos2 = pos;
        this.pos3 = pos2;
        this.scale2 = scale;
    }

    /// <summary>
    /// Stores an absolute end time: with Time.time 10 and fLiveTime 5, beAlive turns false once
    /// Time.time reaches 15.
    /// </summary>
    public void SetLiveTime(float fLiveTime)
    {
        _end_time = Time.time + fLiveTime;
    }

    private void Update()
    {
        // An expired tip is only deactivated, not destroyed, and Update keeps returning here
        // afterwards.
        if (!beAlive || transform == null)
        {
            if (m_uiDirectionTip != null && m_uiDirectionTip.activeSelf)
            {
                ExtendFuncHelper.TrySetActive(m_uiDirectionTip, false);
            }
            return;
        }


        if (SceneCamera.singleton == null)
            return;

        if (m_uiDirectionTip == null)
        {
             m_uiDirectionTip = new GameObject("DirectionTip");
            // Without a PanelBattle the root stays unparented; SetAsFirstSibling puts it first
            // among the panel's children, so UGUI draws it beneath them.
            PanelBattle panel = UIManager.GetPanel<PanelBattle>();
            if (panel != null)
            {
                panel.AddChild(m_uiDirectionTip.transform, false);
                m_uiDirectionTip.transform.SetAsFirstSibling();
            }


            //创建层级
            m_offSet = new GameObject("Offset");
            m_offSet.transform.SetParent(m_uiDirectionTip.transform, false);
            m_offSet.transform.localPosition = Vector3.zero;
            m_offSet.transform.localScale = Vector3.one;

            ExtendFuncHelper.ApplyLayer(m_uiDirectionTip, GameSetting.LAYER_VALUE_UI);

            m_sprite = new GameObject("sprite");
            m_sprite.transform.SetParent(m_offSet.transform, false);
            m_sprite.transform.localPosition = pos;
            m_sprite.transform.localScale = scale;

            Image sprite = ExtendFuncHelper.AddMissingComponent<Image>(m_sprite);
            ExtendFuncHelper.SetSprite(sprite, m_kSprite);
            sprite.SetNativeSize();
        }

        // Built once, after ShowDownTimer has set the flag; the digits hang under Offset so they
        // bob with the sprite, and m_offSet exists here because the block above runs first.
        if (m_bShowTimer && m_downTimer == null )
        {
            m_sec1 = new GameObject("sec1");
            m_sec2 = new GameObject("sec2");
            m_sec1.transform.SetParent(m_offSet.transform, false);
            m_sec2.transform.SetParent(m_offSet.transform, false);

            m_sec1.transform.localPosition = pos2;
            m_sec2.transform.localPosition =pos3;
            m_sec1.transform.localScale = scale2;
            m_sec2.transform.localScale = scale2;
            m_sec1.AddComponent<Image>();
            m_sec2.AddComponent<Image>();

            m_downTimer = m_offSet.AddComponent<ImageDownWatch>();
            m_downTimer.setNumStyle("Battle",  "time", 1);
            m_downTimer.SetTime = m_sec;
        }

        // The result is in screen pixels with z as depth along the camera; a negative z means the
        // target is behind the camera.
        Vector3 position = SceneCamera.singleton.WorldToScreenPoint(transform.position + offsetVec);

        int height = Screen.height;
        int width = Screen.width;


        if (!m_bForceHide && position.x >= 0 && position.x <= width && position.y >= 0 && position.y <= height && position.z >= 0)
        {
            position.z = 0;//Uguiwin 的z值 始终是0
            TweenPos(m_bIsTweenPos);//调整补间动画
            m_sprite.transform.localPosition = pos;
            m_uiDirectionTip.transform.position = UIManager.m_uiCamera.ScreenToWorldPoint(position);
            ExtendFuncHelper.TrySetActive(m_uiDirectionTip, true);
            // 显示隐藏 图片
            ShowSprites(true);


            //缩放
            float dist = MainPlayer.singleton != null ? Mathf.Min((transform.position - MainPlayer.singleton.position).magnitude, 50) : 0;
            // Scale falls linearly with distance to the main player, capped at 50: at 20 units it
            // is 1 - 20/50 = 0.6, from 32.5 units on it stays at the 0.35 floor, and with no main
            // player it is 1.
            float scale = Math.Max(1f - dist / 50, 0.35f);
            m_uiDirectionTip.transform.localScale = new Vector3(scale, scale, 1);
        }
        else if(!m_bForceHide && m_bAroundScreen)
        {
            //显示位置指向
            TweenPos(false);
            // Edge mode drops the bobbing and the digits and zeroes both offsets, so the sprite
            // sits exactly on the pinned point.
            ExtendFuncHelper.TrySetActive(m_sec1, false);
            ExtendFuncHelper.TrySetActive(m_sec2, false);
            ExtendFuncHelper.TrySetActive(m_sprite, true);
            m_offSet.transform.localPosition = Vector3.zero;
            m_sprite.transform.localPosition = Vector3.zero;

            if (position.z >= 0)
            {
                // In front of the camera the point is clamped into the margin box: with width
                // 1920, x = -300 becomes 44 and x = 2500 becomes 1876.
                position.x = position.x < _offsetX ? _offsetX : position.x > width - _offsetX ? width - _offsetX : position.x;
                position.y = position.y < _offsetY ? _offsetY : position.y > height - _offsetY ? height - _offsetY : position.y;
            }
            else
            {
                // Behind the camera the projection is mirrored, so x is flipped and y is pushed to
                // the top or bottom edge; on a 1920x1080 screen, (500, 300) becomes (1420, 1036).
                if (position.y >= _offsetY && position.y <= height - _offsetY &&
                    position.x >= _offsetX && position.x <= width - _offsetX)
                {
                    position.x = width - position.x;
                    position.y = position.y < height / 2 ? height - _offsetY : _offsetY;
                }
                else
                {
                    // Outside the margins, a point left of the margin goes to the right edge and
                    // one right of it to the left edge; y likewise goes to the opposite edge, or
                    // is chosen by which half of the screen it lies in.
                    position.x = position.x < _offsetX ? width - _offsetX : position.x > width - _offsetX ? _offsetX : width - position.x;
                    position.y = position.y < _offsetY ? height - _offsetY : position.y > height - _offsetY ? _offsetY : position.y < height / 2 ? height - _offsetY : _offsetY;
                }
            }
            position.z = 0;//Uguiwin 的z值 始终是0
            m_uiDirectionTip.transform.position = UIManager.m_uiCamera.ScreenToWorldPoint(position);
            ExtendFuncHelper.TrySetActive(m_uiDirectionTip, true);

            m_uiDirectionTip.transform.localScale = new Vector3(0.8f,0.8f,1);



        }
        else if(m_uiDirectionTip !=  null && !m_bShowTimer )
        {
            // Without a timer the whole root is deactivated; with one, only the images are hidden,
            // so the root and the ImageDownWatch on Offset stay active.
            ExtendFuncHelper.TrySetActive(m_uiDirectionTip, false);
        }else if(m_uiDirectionTip !=  null)
        {
            ShowSprites(false);
        }
    }

    /// <summary>
    /// The null checks matter because the digit objects exist only once the timer is built, and the
    /// sprite only after the first build.
    /// </summary>
    public void ShowSprites(bool isShow)
    {
        if(m_sec1 != null)
        {
            ExtendFuncHelper.TrySetActive(m_sec1, isShow);

        }
        if (m_sec2 != null)
        {
            ExtendFuncHelper.TrySetActive(m_sec2, isShow);

        }
        if (m_sprite != null)
        {
            ExtendFuncHelper.TrySetActive(m_sprite, isShow);

        }
    }

    public void ForceHide(bool force)
    {
        m_bForceHide = force;
    }

    public void AroundScreen(bool isRound)
    {
        m_bAroundScreen = isRound;
    }

    public bool beAlive
    {
        get
        {
            return _end_time == -1 || Time.time < _end_time;
        }
    }


    /// <summary>
    /// The tween on Offset is created on the first enabled call, toward local (0, 40, 0) with a
    /// duration of 1 in linear ping-pong style. Later calls only toggle it, and nothing happens
    /// before Offset exists.
    /// </summary>
    private void TweenPos( bool isEnable)
    {
        if(m_offSet == null)
        {
            return;
        }
        if(isEnable && m_tweenPos == null)
        {
            m_tweenPos = TweenPosition.Begin(m_offSet, 1, new Vector3(0, 40, 0));
            m_tweenPos.style=UITweener.Style.PingPong;
            m_tweenPos.method = UITweener.Method.Linear;
            m_tweenPos.enabled = isEnable;
        }
        else if(m_tweenPos != null )
        {
            m_tweenPos.enabled = isEnable;
        }
    }

    /// <summary>
    /// The root lives under the panel, not under this object, so it has to be shown and hidden by
    /// hand when this component is toggled; it is reshown only while the tip is still alive.
    /// </summary>
    void OnEnable()
    {
        if(m_uiDirectionTip != null)
        {
            ExtendFuncHelper.TrySetActive(m_uiDirectionTip, beAlive);
        }
    }

    void OnDisable()
    {
        if(m_uiDirectionTip != null)
        {
            ExtendFuncHelper.TrySetActive(m_uiDirectionTip, false);
        }
    } 

    /// <summary>
    /// Before the countdown exists, the seconds are stored for Update to build it; afterwards they
    /// go straight to the timer and the tween state is reapplied.
    /// </summary>
    public void ShowDownTimer(int sec)
    {
        if (m_downTimer == null)
        {
            m_bShowTimer = true;
            m_sec = sec;
        }
        else
        {
            m_downTimer.SetTime = sec;
            TweenPos(m_bIsTweenPos);
        }
    }

    /// <summary>
    /// The root is not a child of this object, so it has to be destroyed explicitly; while the tip
    /// is still alive, the next Update rebuilds it.
    /// </summary>
    public void Destroy()
    {
        if (m_uiDirectionTip != null)
        {
            DestroyImmediate(m_uiDirectionTip);
            m_uiDirectionTip = null;
        }
    }

    /// <summary>
    /// Returns the seconds the countdown reports, or 0 before it is built.
    /// </summary>
    public float  LeftTime()
    {
        if(m_downTimer != null)
        {
            return m_downTimer.SetTime;
        }
        return 0;
    }

}
