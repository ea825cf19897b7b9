/*
 * Draws a health bar that follows a world-space target on screen. Create builds the object with a
 * non-interactive CanvasGroup and an empty "root" child, then adds this component, whose Awake
 * fills root with a background and a filled bar image. The object is parented to the battle panel
 * either at once or when that panel's create event fires. BindPlayer supplies the server data that
 * gives the health ratio, and Play sets the target and turns on the per-frame Update. Because
 * interval is never set in this class, playProgress repositions the bar and refreshes its health
 * on every frame until Stop clears the target and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIHpBar : MonoBehaviour
{
    bool m_isDo = true;

    private bool m_isPlaying;
    private Image m_imgHpBar;
    BasePlayer m_kPlayer;
    PlayerServerData m_kServerData;

    private float curTime;			//已走进度（当前进度）
    private float interval; 		//执行间隔（回调间隔）

    private GameObject m_goRoot;
    private Transform m_transRoot;

    Transform m_cacheTransform;
    Transform m_targetTrans;
    Vector3 m_offsetPos = Vector3.zero;

    /// <summary>
    /// Left at float.MaxValue, so the range test in calculatePos never hides the bar at any finite
    /// distance.
    /// </summary>
    float maxDistance = float.MaxValue;

    Sprite m_spRedHp;
    Sprite m_spGreenHp;
    Sprite m_spYellowHp;
    /// <summary>
    /// -1 means no colour band has been applied yet, so the first UpdateHp always sets the sprite
    /// and its native size.
    /// </summary>
    int m_hpBarType = -1;     //0:green 1:yellow 2:red

    private void Awake()
    {
        m_cacheTransform = transform;

        m_goRoot = m_cacheTransform.Find("root").gameObject;
        m_transRoot = m_goRoot.transform;
        // The root stays hidden until calculatePos finds an on-screen position for the target.
        m_goRoot.TrySetActive(false);

        // hpbar bg
        GameObject goBg = new GameObject("HpBarBg");
        goBg.transform.SetParent(m_transRoot);
        goBg.transform.ResetLocal();

        Image imgBg = goBg.AddComponent<Image>();
        imgBg.SetSprite(ResourceManager.LoadSprite("Battle", "life_bar_bg"));
        imgBg.SetNativeSize();

        // hpbar
        GameObject go = new GameObject("Hp");
        go.transform.SetParent(goBg.transform);
        go.transform.ResetLocal();

        m_imgHpBar = go.AddComponent<Image>();
        // A horizontal fill from the left makes fillAmount 0.6 show the left 60% of the sprite.
        m_imgHpBar.type = Image.Type.Filled;
        m_imgHpBar.fillMethod = Image.FillMethod.Horizontal;
        m_imgHpBar.fillOrigin = (int)Image.OriginHorizontal.Left;

        m_spGreenHp = ResourceManager.LoadSprite("Battle", "life_bar_green");
        m_imgHpBar.SetSprite(m_spGreenHp);
        m_imgHpBar.SetNativeSize();
    }


    public void BindPlayer(BasePlayer basePlayer)
    {
        m_kPlayer = basePlayer;
        // A null player clears the server data, and UpdateHp then returns early and leaves the
        // fill as it is.
        if (basePlayer != null)
            m_kServerData = basePlayer.serverData;
        else
            m_kServerData = null;
    }


    /// <summary>
    /// 创建
    /// </summary>
    /// <returns></returns>
    public static UIHpBar Create()
    {
        GameObject go = new GameObject("UIHpBar");
        UIManager.SetClickEvent(go, false);
        RectTransform rt = go.AddComponent<RectTransform>();

        // A non-interactable CanvasGroup that does not block raycasts keeps the bar from catching
        // clicks meant for the UI beneath it.
        CanvasGroup cg = go.AddMissingComponent<CanvasGroup>();
        cg.interactable = false;
        cg.blocksRaycasts = false;

        // The "root" child must exist before AddComponent<UIHpBar>, because Awake runs during that
        // call and looks root up by name.
        GameObject goRoot = new GameObject("root");
        RectTransform rootrt = goRoot.AddComponent<RectTransform>();
        goRoot.transform.SetParent(go.transform, false);

        UIHpBar kScript = go.AddComponent<UIHpBar>();
        kScript.AttachParent();
        return kScript;
    }

    public void AttachParent()
    {
        // If the battle panel is not ready, this waits for its create event. OnPanelBattleCreate
        // removes the listener and calls this again, so the listener fires once for each
        // registration.
        PanelBattle kPanelBattle = UIManager.GetPanel<PanelBattle>();
        if (kPanelBattle != null && kPanelBattle.IsInited())
            UIHelper.SetParent(transform, kPanelBattle.transform);
        else
            GameDispatcher.AddEventListener("ui_create_panel_battle", OnPanelBattleCreate);
    }
    public void OnPanelBattleCreate()
    {
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        AttachParent();
    }

    /// <summary>
    /// 开始改变
    /// </summary>
    public void Play(Transform target, Vector3 offset = new Vector3())
    {
        if (this.gameObject == null)
            return;

        // These lookups refill any cached reference that is still unset, so Play works even if
        // Awake has not assigned it.
        if (m_cacheTransform == null)
            m_cacheTransform = transform;

        if (m_goRoot == null)
            m_goRoot = m_cacheTransform.Find("root").gameObject;

        if (m_transRoot == null)
            m_transRoot = m_goRoot.transform;

        m_offsetPos = offset;
        m_targetTrans = target;

        gameObject.TrySetActive(true);
        m_isPlaying = true; //触发更新
    }

    /// <summary>
    /// 外部强制停止播放
    /// </summary>
    public void Stop()
    {
        // Unity's overloaded equality makes this true once the component has been destroyed, so
        // Stop returns without touching the object.
        if (this == null)
            return;

        m_isPlaying = false; //停止更新
        curTime = 0;
        m_targetTrans = null;
        if (this.gameObject != null)
            this.gameObject.TrySetActive(false);
    }


    /// <summary>
    /// 是否正在进行中
    /// </summary>
    public bool isPlaying
    {
        get { return m_isPlaying; }
    }

    public Vector3 offsetPos
    {
        set { m_offsetPos = value; }
    }

    void Update()
    {
        if (m_isPlaying)
        {
            playProgress();
        }
    }

    void playProgress()
    {
        // With interval 0 the short-circuit skips the time accumulation and refreshes on every
        // frame. With interval 0.1 the delta time would add up and the bar would refresh about
        // every 0.1 seconds.
        if (interval == 0 || (curTime += Time.deltaTime) >= interval)
        {
            //重置当前时间，否则会多出一个周期
            curTime = 0;

            //计算位置
            calculatePos();
            //刷新血
            UpdateHp();
        }
    }

    private void UpdateHp()
    {
        if (m_kServerData == null)
            return;

        // The casts avoid integer division. For example, life 60 with a max of 80 gives 0.75,
        // which is not above 0.75 and so falls in the yellow band, while life 15 gives 0.1875,
        // which is red.
        float a = (float)m_kServerData.life / (float)m_kServerData.maxhp(18);
        int type = -1;
        Sprite sp;
        // The bands are above 0.75 for green, above 0.2 for yellow and red otherwise. Each sprite
        // is loaded on first use and then cached.
        if (a > 0.75f)
        {
            type = 0;
            if (m_spGreenHp == null)
                m_spGreenHp = ResourceManager.LoadSprite("Battle", "life_bar_green");
            sp = m_spGreenHp;
        }
        else if (a > 0.2f)
        {
            type = 1;
            if (m_spYellowHp == null)
                m_spYellowHp = ResourceManager.LoadSprite("Battle", "life_bar_yellow");
            sp = m_spYellowHp;
        }
        else
        {
            type = 2;
            if (m_spRedHp == null)
                m_spRedHp = ResourceManager.LoadSprite("Battle", "life_bar_red");
            sp = m_spRedHp;
        }

        // The sprite and native size change only when the band changes, not on every refresh.
        if (m_hpBarType != type)
        {
            m_imgHpBar.SetSprite(sp);
            m_imgHpBar.SetNativeSize();
            m_hpBarType = type;
        }

        m_imgHpBar.fillAmount = a;
    }

    bool calculatePos()
    {
        // Every path returns true, and playProgress ignores the result.
        if (m_goRoot == null || m_targetTrans == null || m_cacheTransform == null)
            return true;

        BasePlayer kPlayer = WorldManager.singleton.curPlayer;
        // The bar hides whenever the local player or the scene camera is unavailable, because the
        // distance and the projection both need them.
        if (kPlayer == null || kPlayer.released || kPlayer.transform == null || kPlayer.serverData == null || SceneCamera.singleton == null)
        {
            m_goRoot.TrySetActive(false);
            return true;
        }

        Vector3 pos = m_targetTrans.position + m_offsetPos;
        float distance = Vector3.Distance(kPlayer.transform.position, pos);
        if (distance > maxDistance)
        {
            //超过范围，隐藏
            m_goRoot.TrySetActive(false);
            return true;
        }

        Vector3 screenPos = SceneCamera.singleton.WorldToScreenPoint(pos);
        int vh = Screen.height;
        int vw = Screen.width;
        // The point is shown only if it falls inside the screen rectangle and has a non-negative
        // z, which means it lies in front of the camera.
        if (screenPos.x >= 0 && screenPos.x <= vw && screenPos.y >= 0 && screenPos.y <= vh && screenPos.z >= 0)
        {
            //可显示
            screenPos.z = 0;
            // z is zeroed before the point is mapped through the UI camera, so the bar is placed
            // in the UI plane.
            m_cacheTransform.position = UIManager.m_uiCamera.ScreenToWorldPoint(screenPos);
            float scale = 1f;

            // Near the player the scale grows as 14.4 divided by the distance squared, capped at
            // 4.5. At distance 2 this gives 0.324 + 3.6 = 3.924, and at distance 0 the division
            // gives infinity, which the cap turns into 4.5. At distance 4.99 the result is about
            // 0.90, which meets the far branch's 0.9 at distance 5.
            if (distance < 5)
            {
                scale = System.Math.Min(0.324f + 14.4f/ (distance * distance), 4.5f);
            }
            else
            {
                // Far away the scale shrinks linearly with a floor of 0.35. Distance 10 gives 0.8,
                // and distance 40 gives 0.2, which is raised to 0.35.
                scale = System.Math.Max(1 - distance / 50, 0.35f);
            }
            m_cacheTransform.localScale = new Vector3(scale, scale, 1);
            m_goRoot.TrySetActive(true);
        }
        else
        {
            //不可显示，隐藏
            m_goRoot.TrySetActive(false);
        }
        return true;
    }
}
