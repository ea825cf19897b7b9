/*
 * Shows a screen-space marker (sprite, label, optional stars and distance text) that follows a
 * world target, keeping it drawn even when walls block the target. createUI builds the object and
 * its "root" child, and AttachParent puts it under the battle panel, now or once that panel is
 * created. play stores the target and settings, builds or updates the child widgets and turns the
 * marker on. Update then calls playProgress each frame, which blinks the marker by interval and
 * lets calculatePos project the target to the UI camera. stop hides it and clears the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIThroughTheWall : MonoBehaviour
{
    /// <summary>
    /// Zero means the check in Update passes every frame.
    /// </summary>
    private const float UPDATE_INTERVAL = 0f;
    private event Action timerOverHandler;
    private bool m_isPlaying;
    private float m_maxDistance = float.MaxValue;
    /// <summary>
    /// Blink phase: true while the marker is in its visible half of the interval.
    /// </summary>
    private bool m_isDo = true;
    private float m_curTime;
    private float m_interval;
    private Transform m_cacheTransform;
    private GameObject m_goRoot;
    private Transform m_transRoot;
    private GameObject m_goBgImg;
    private GameObject m_goLabelTxt;
    private Transform m_targetTrans;
    private string m_imgInfo;
    private Vector3 m_offsetPos;
    private float m_targetRadius;            //怪物半径
    private ThroughTheWallProp m_prop;
    private Sprite m_sprite;
    private TweenPosition m_tweenPos;
    private Text m_txtDistance;
    private GameObject m_goStarLevel;        //星星等级
    private List<Image> m_lstStat;
    private float m_updateTick;

    public bool isPlaying
    {
        get { return m_isPlaying; }
    }

    /// <summary>
    /// Builds the object with a CanvasGroup that is not interactable and does not block raycasts,
    /// so the marker never catches clicks. The "root" child must exist because play finds it by
    /// that name.
    /// </summary>
    public static UIThroughTheWall createUI() {
        var go = new GameObject("UIThroughTheWall");
        UIManager.SetClickEvent(go, false);
        go.AddComponent<RectTransform>();
        CanvasGroup comp = ExtendFuncHelper.AddMissingComponent<CanvasGroup>(go);
        comp.interactable = false;
        comp.blocksRaycasts = false;

        var goRoot = new GameObject("root");
        goRoot.AddComponent<RectTransform>();
        goRoot.transform.SetParent(go.transform, false);

        var tw = go.AddComponent<UIThroughTheWall>();
        tw.AttachParent();
        return tw;
    }

    /// <summary>
    /// If the battle panel is not yet ready, this waits for its creation event and tries again from
    /// OnPanelBattleCreate.
    /// </summary>
    public void AttachParent()
    {
        PanelBattle panel = UIManager.GetPanel<PanelBattle>();
        if (panel != null && panel.IsInited())
        {
            UIHelper.SetParent(this.transform, panel.transform);
        }
        else
        {
            GameDispatcher.AddEventListener("ui_create_panel_battle", new EventCallback(this.OnPanelBattleCreate));
        }
    }

    public void OnPanelBattleCreate()
    {
        // Removes itself first so the listener runs only once per wait.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", new EventCallback(this.OnPanelBattleCreate));
        AttachParent();
    }

    /// <summary>
    /// Loads the sprite by atlas and name without waiting. Stored fields are set before loading, so
    /// a second call with the same target, image and equal prop returns early even while the first
    /// load is still pending.
    /// </summary>
    public void play(string atlas, string name, Transform target, Vector3 offset = default(Vector3), ThroughTheWallProp prop = null)
    {
        var imageInfo = atlas + "/" + name;
        // ThroughTheWallProp.Compare only checks textPos, msg and starLevel, so changes to other
        // prop fields alone do not restart the marker.
        if (target == m_targetTrans && imageInfo.CompareTo(m_imgInfo) == 0 && ThroughTheWallProp.Compare(m_prop, prop))
        {
            return;
        }
        m_imgInfo = imageInfo;
        m_targetTrans = target;
        m_prop = prop;
        ResourceManager.LoadSprite(atlas, name, (sprite) =>
        {
            // Drops a late load if another play call changed the target, image or prop (by
            // reference) meanwhile.
            if (m_targetTrans != target || m_imgInfo != imageInfo || m_prop != prop)
            {
                return;
            }
            // Passes compare false because the target and prop were already stored above, so the
            // equality guard could otherwise skip the first real setup.
            play(sprite, target, offset, prop, false);
        });
    }

    public void play(Sprite sprite, Transform target, Vector3 offset = default(Vector3), ThroughTheWallProp prop = null, bool compare = true)
    {
        if (sprite == null || this.gameObject == null)
        {
            return;
        }
        if (compare && sprite == m_sprite && target == m_targetTrans && ThroughTheWallProp.Compare(m_prop, prop))
        {
            return;
        }
        // Lazily caches the transform and the "root" child; createUI must have made "root" or the
        // Find below returns null.
        if (m_cacheTransform == null)
        {
            m_cacheTransform = this.transform;
        }
        if (m_goRoot == null)
        {
            m_goRoot = m_cacheTransform.Find("root").gameObject;
        }
        if (m_transRoot == null)
        {
            m_transRoot = m_goRoot.transform;
        }
        m_sprite = sprite;
        m_offsetPos = offset;
        m_targetTrans = target;

        var msg = "";
        var isTweenPos = false;
        var isShowDistance = false;
        var distancePos = Vector2.zero;
        var textPos = Vector2.zero;
        TextProp textProp = null;
        RectTransformProp imgProp = null;
        // Without a prop, the marker keeps m_maxDistance, m_interval and m_targetRadius from the
        // last prop given, while the text and distance settings fall back to defaults.
        if (prop != null)
        {
            isTweenPos = prop.isTweenPos;
            m_maxDistance = prop.distance;
            m_interval = prop.interval;
            textProp = prop.textProp;
            imgProp = prop.imgProp;
            textPos = prop.textPos;
            msg = prop.msg;
            isShowDistance = prop.isShowDistance;
            distancePos = prop.distancePos;
            m_targetRadius = prop.targetRadius;
        }
        ExtendFuncHelper.TrySetActive(this.gameObject, true);
        UIHelper.ShowSprite(ref m_goBgImg, "Sprite", sprite, Vector2.zero, true, imgProp, m_transRoot);
        UIHelper.ShowText(ref m_goLabelTxt, msg, true, textPos, textProp, m_transRoot);
        if (prop != null)
        {
            ShowStarLevel(prop.starLevel, prop.starSprite, prop.starPos);
        }
        else
        {
            ShowStarLevel(0);
        }
        TweenPos(isTweenPos);
        ShowDistance(isShowDistance, distancePos);
        m_isPlaying = true;
        m_isDo = true;
        // Runs one step now so the marker is placed on this frame rather than the next.
        playProgress();
    }

    /// <summary>
    /// Only changes the image if a "Sprite" child exists, that is after play has run; the sprite
    /// comes from the "Battle" atlas.
    /// </summary>
    public void ChangeSprite(string name)
    {
        if (m_transRoot != null && m_transRoot.Find("Sprite"))
        {
            var imageComponent = m_transRoot.Find("Sprite").GetComponent<Image>();
            if (imageComponent != null)
            {
                ExtendFuncHelper.SetSprite(imageComponent, ResourceManager.LoadSprite("Battle", name));
            }
        }
    }

    public void stop()
    {
        if (this == null)
        {
            return;
        }
        // Clearing the target makes calculatePos return early until play sets a new one.
        m_isPlaying = false;
        m_curTime = 0f;
        m_targetTrans = null;
        if (this.gameObject != null)
        {
            ExtendFuncHelper.TrySetActive(this.gameObject, false);
        }
    }

    private void Update()
    {
        m_updateTick += Time.smoothDeltaTime;
        if (m_updateTick >= UPDATE_INTERVAL)
        {
            m_updateTick = 0f;
            if(m_isPlaying)
            {
                playProgress();
            }
        }
    }

    /// <summary>
    /// Blinks by toggling m_isDo every m_interval seconds; with interval 0.5 the marker shows for
    /// 0.5 s, hides for 0.5 s, and so on. An interval of 0 or less keeps it always shown.
    /// </summary>
    private void playProgress()
    {
        m_curTime += Time.deltaTime;
        if (m_interval > 0f && m_curTime >= m_interval)
        {
            m_isDo = !m_isDo;
            m_curTime = 0f;
        }
        if (m_isDo)
        {
            calculatePos();
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goRoot, false);
        }
    }

    /// <summary>
    /// Hides the root when there is no player, no scene camera, the target is farther than
    /// m_maxDistance, or it projects off screen; otherwise places and scales the marker. Every path
    /// returns true.
    /// </summary>
    private bool calculatePos()
    {
        if (m_goRoot == null || m_targetTrans == null || m_cacheTransform == null)
        {
            return true;
        }
        // Falls back to MainPlayer.singleton when the world has no current player.
        var mainPlayer = WorldManager.singleton.curPlayer;
        if (mainPlayer == null)
        {
            mainPlayer = MainPlayer.singleton;
        }
        if (mainPlayer == null || mainPlayer.released || mainPlayer.transform == null || mainPlayer.serverData == null || SceneCamera.singleton == null)
        {
            ExtendFuncHelper.TrySetActive(m_goRoot, false);
            return true;
        }
        Vector3 worldPosition = m_targetTrans.position + m_offsetPos;
        var distance = Vector3.Distance(mainPlayer.transform.position, worldPosition);
        if (distance > m_maxDistance)
        {
            ExtendFuncHelper.TrySetActive(m_goRoot, false);
            return true;
        }
        //显示距离
        if (m_txtDistance != null && m_txtDistance.enabled)
        {
            // Shows distance to the target's edge, clamped at 0: distance 12.7 with radius 1.5
            // gives (int)11.2 = 11, shown as "11m".
            var realDistance = (int)(distance - m_targetRadius);
            m_txtDistance.text = string.Format("{0}m", realDistance >= 0 ? realDistance : 0);
        }
        var cameraDistance = Vector3.Distance(SceneCamera.singleton.position, worldPosition);
        Vector3 screenPosition = SceneCamera.singleton.WorldToScreenPoint(worldPosition);
        int screenHeight = Screen.height;
        int screenWidth = Screen.width;
        // A negative z means the point is behind the camera, so it is hidden even if x and y fall
        // on screen.
        if (screenPosition.x >= 0 && screenPosition.x <= screenWidth && screenPosition.y >= 0 && screenPosition.y <= screenHeight && screenPosition.z >= 0)
        {
            screenPosition.z = 0.0f;
            m_cacheTransform.position = UIManager.m_uiCamera.ScreenToWorldPoint(screenPosition);
            var ratio = 1.0f;
            // Both branches give 0.9 at a camera distance of 5, so scale is continuous there and
            // the upward shift ratio - 0.9 starts at 0. At distance 2, ratio is 0.324 + 14.4/4 =
            // 3.924 and the marker moves up 3.024.
            if (cameraDistance < 5.0f)
            {
                ratio = Math.Min(0.324f + 14.4f / (cameraDistance*cameraDistance), 4.5f);
                m_cacheTransform.position += new Vector3(0, ratio - 0.9f, 0);
            }
            else
            {
                // Shrinks with distance down to a floor: 20 gives 0.6, and 40 would give 0.2,
                // clamped to 0.35.
                ratio = Math.Max(1f - (cameraDistance/50.0f), 0.35f);
            }
            m_cacheTransform.localScale = new Vector3(ratio, ratio, 1);
            ExtendFuncHelper.TrySetActive(m_goRoot, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goRoot, false);
        }
        return true;
    }

    /// <summary>
    /// The tween is made once, bobbing root 40 units up and back over one second; later calls only
    /// enable or disable it.
    /// </summary>
    private void TweenPos(bool isEnable)
    {
        if (m_goRoot == null)
        {
            return;
        }
        if (isEnable && m_tweenPos == null)
        {
            m_tweenPos = TweenPosition.Begin(m_goRoot, 1, new Vector3(0, 40, 0));
            m_tweenPos.style = UITweener.Style.PingPong;
            m_tweenPos.method = UITweener.Method.Linear;
            m_tweenPos.enabled = isEnable;
        }
        else if (m_tweenPos != null)
        {
            m_tweenPos.enabled = isEnable;
        }
    }

    /// <summary>
    /// The distance text is made once with font size 45 and placed at the offset given then; later
    /// calls only turn it on or off, and calculatePos fills it only while it is enabled.
    /// </summary>
    private void ShowDistance(bool isShow, Vector2 offset)
    {
        if (m_goRoot == null)
        {
            return;
        }
        if (isShow && m_txtDistance == null)
        {
            GameObject goTest = null;
            UIHelper.ShowText(ref goTest, "", true, offset, new TextProp { fontSize = 45 }, m_transRoot, false);
            m_txtDistance = goTest.GetComponent<Text>();
        }
        else if (m_txtDistance != null)
        {
            m_txtDistance.enabled = isShow;
        }
    }

    /// <summary>
    /// Stars are pooled: the list only grows, and a lower level hides the extra images. The sprite
    /// name is applied only to newly made stars, so stars already made keep their first sprite.
    /// </summary>
    private void ShowStarLevel(int startLevel, string sprite="", Vector2 offect = default(Vector2))
    {
        if (m_goRoot == null)
        {
            return;
        }
        if (startLevel > 0)
        {
            if (m_goStarLevel == null)
            {
                m_goStarLevel = new GameObject("StarLevel");
                m_goStarLevel.transform.SetParent(m_transRoot);
                ExtendFuncHelper.ResetLocal(m_goStarLevel.transform);
                // Last sibling makes the stars draw over the sprite and label.
                m_goStarLevel.AddComponent<RectTransform>().SetAsLastSibling();

                GridLayoutGroup layoutGroup = m_goStarLevel.AddComponent<GridLayoutGroup>();
                layoutGroup.cellSize = new Vector2(24, 22);
                layoutGroup.spacing = new Vector2(2, 0);
                layoutGroup.startCorner = GridLayoutGroup.Corner.UpperLeft;
                layoutGroup.startAxis = GridLayoutGroup.Axis.Horizontal;
                layoutGroup.childAlignment = TextAnchor.MiddleCenter;
                layoutGroup.constraint = GridLayoutGroup.Constraint.Flexible;

                m_lstStat = new List<Image>();
            }
            m_goStarLevel.GetComponent<RectTransform>().anchoredPosition = offect;
            var curCount = m_lstStat.Count;
            if (curCount < startLevel)
            {
                for (int i = 0; i < curCount; i++)
                {
                    ExtendFuncHelper.TrySetActive(m_lstStat[i].gameObject, true);
                }
                for (int i = curCount; i < startLevel; i++)
                {
                    var imgItem = new GameObject("star").AddComponent<Image>();
                    imgItem.transform.SetParent(m_goStarLevel.transform);
                    imgItem.transform.localScale = Vector3.one;
                    imgItem.transform.localPosition = Vector3.zero;
                    ExtendFuncHelper.SetSprite(imgItem, ResourceManager.LoadSprite("Battle", sprite));
                    imgItem.SetNativeSize();
                    m_lstStat.Add(imgItem);
                }
            }
            else
            {
                for (int i = 0; i < curCount; i++)
                {
                    ExtendFuncHelper.TrySetActive(m_lstStat[i].gameObject, i < startLevel);
                }
            }
            ExtendFuncHelper.TrySetActive(m_goStarLevel, true);
        }
        else
        {
            if (m_goStarLevel != null)
            {
                ExtendFuncHelper.TrySetActive(m_goStarLevel, false);
            }
        }
    }

    void OnDestroy()
    {
        // Removes the panel listener in case the marker is destroyed while still waiting for the
        // battle panel.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", new EventCallback(this.OnPanelBattleCreate));
        if (m_lstStat != null) 
        {
            m_lstStat.Clear();
        }
    }
}

/// <summary>
/// Options passed to play; defaults give no blinking, no range limit and no stars.
/// </summary>
public class ThroughTheWallProp
{
    public float interval;
    public TextProp textProp;
    public RectTransformProp imgProp;
    public bool isTweenPos;
    public bool isShowDistance;
    public string msg = "";
    public Vector2 textPos = Vector2.zero;
    public float distance = float.MaxValue;
    public Vector2 distancePos = Vector2.zero;
    public float targetRadius;
    public string starSprite = "pentagram_icon";
    public Vector2 starPos = Vector2.zero;
    public int starLevel;

    /// <summary>
    /// Treats two props as equal when textPos, msg and starLevel match; other fields are ignored,
    /// and null never matches.
    /// </summary>
    public bool Compare(ThroughTheWallProp prop)
    {
        if (prop != null && textPos == prop.textPos && msg == prop.msg && starLevel == prop.starLevel)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool Compare(ThroughTheWallProp propA, ThroughTheWallProp propB)
    {
        if (propA == null && propB == null)
            return true;
        if (propA != null)
            return propA.Compare(propB);
        // Here propA is null and propB is not, so this returns false.
        return propB.Compare(propA);
    }

}
