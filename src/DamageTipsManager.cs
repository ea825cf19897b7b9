/*
 * Shows floating damage numbers over the UI for hits dealt by the main player. Awake builds a
 * non-interactive container on the tip layer and creates a fixed pool of text objects, sized from
 * the game rule's damage show type. Each "player_be_damage" event is filtered and given a text and
 * colour. PlayTip then takes the next pool slot in round-robin order and restarts that slot's
 * DamageTipsTweener. The tweener scales the text, follows the world hit point in UI space every
 * frame, and calls OnTweenComplete to hide it; OnDestroy removes the listener and destroys the
 * pool and container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI上方的飘字管理器
/// </summary>
class DamageTipsManager : MonoBehaviour
{
    /// <summary>
    /// Next pool slot to hand out; it wraps to 0 on reaching m_maxObjectCount, so when all tips are
    /// busy the oldest one is reused.
    /// </summary>
    private int m_iNextIndex = 0;
    /// <summary>
    /// Gates OnPlayerBeDamaged: false until Awake has built the pool and false again from
    /// OnDestroy, so events outside that window draw nothing.
    /// </summary>
    private bool m_bIsEnable = false;
    /// <summary>
    /// Pool size; GetTipsObject indexes m_listObjects with it, and InitTipsObjects creates exactly
    /// this many entries.
    /// </summary>
    private int m_maxObjectCount = 1;
    /// <summary>
    /// Written only through the damgeShowType setter and read only by the cure-mode test in
    /// OnPlayerBeDamaged.
    /// </summary>
    private int m_damageShowType = 0;
    private List<DamageTipsObject> m_listObjects = new List<DamageTipsObject>();
    private GameObject m_go;
    private RectTransform m_rt;

    private static readonly Vector3 TipsOffSet = new Vector3(0, 1f, 0);
    public DamageTipsManager() : base()
    {
        m_bIsEnable = false;
        
        // The listener is attached at construction, but m_bIsEnable stays false until Awake
        // finishes, so hits reported before that are dropped.
        GameDispatcher.AddEventListener<DamageData>("player_be_damage", OnPlayerBeDamaged);
    }
    private void Awake()
    {
        m_go = new GameObject("BattleDamgeTip");
        // With interactable and blocksRaycasts off, floating numbers never take clicks from UI
        // underneath them.
        var cg = m_go.AddComponent<CanvasGroup>();
        cg.interactable = false;
        cg.blocksRaycasts = false;
        m_rt = m_go.AddComponent<RectTransform>();
        m_rt.sizeDelta = Vector2.zero;    
        m_go.AddComponent<CanvasRenderer>();
        m_go.AddComponent<SortingOrderRenderer>();
        m_go.layer = LayerMask.NameToLayer("UI");
        m_go.transform.SetParent(UIManager.GetLayer(LayerType.Tip));
        m_go.transform.localScale = Vector3.one;
        m_go.transform.localPosition = Vector3.zero;
        SortingOrderRenderer.RebuildAll();

        // Pool size comes from the rule line's show type, not from m_damageShowType.
        m_maxObjectCount = DamageTipsShowType.GetObjCount(WorldManager.singleton.gameRuleLine.DamgeShowType);
        // Must follow the container setup above, because each pooled object is parented to m_rt.
        InitTipsObjects();
        m_iNextIndex = 0;
        m_bIsEnable = true;
    }
    private void OnDestroy()
    {
        m_bIsEnable = false;
        GameDispatcher.RemoveEventListener<DamageData>("player_be_damage", OnPlayerBeDamaged);
        ReleaseTips();
        Destroy(m_go);
    }
    /// <summary>
    /// Stops each tweener's coroutine before destroying its object, so no coroutine keeps driving a
    /// destroyed transform.
    /// </summary>
    private void ReleaseTips()
    {
        for(int i = 0 , count = m_listObjects.Count; i < count; i++)
        {
            if (m_listObjects[i].tweener != null)
            {
                m_listObjects[i].tweener.Stop();
            }
            Destroy(m_listObjects[i].go);
        }
        m_listObjects.Clear();
        m_listObjects = null;
    }

    private void PlayTip(Vector3 pos ,  string damgeValue ,Color color, bool isKnight)
    {
        var tipsObj = GetTipsObject();
        var go = tipsObj.go;
        go.transform.localScale = Vector3.one;

        go.TrySetActive(true);

        var textCmp = tipsObj.tipsText;
        textCmp.text = damgeValue;
        textCmp.color = color;

        // Width is at least 160 and height starts at 30, e.g. preferredWidth 95 gives 160x30 and
        // 210 gives 210x30.
        var size = new Vector2(Math.Max(textCmp.preferredWidth, 160), 30);
        textCmp.rectTransform.sizeDelta = size;

        // Height grows only when the text needs more than 30, for example when it wraps onto a
        // second line.
        if (size.y < textCmp.preferredHeight)
        {
            size = new Vector2(size.x, Math.Max(textCmp.preferredHeight, 30));
            textCmp.rectTransform.sizeDelta = size;
        }

        DamageTipsTweenerParams tweenerParams = new DamageTipsTweenerParams();
        tweenerParams.tweenTime     = GameSetting.DamageTipsTweenTime;
        tweenerParams.totalTime     = GameSetting.DamageTipsTotalTime;
        tweenerParams.pos           = pos;
        // When isKnight is true, randomPos keeps its zero default and the tip sits exactly on the
        // hit point; every call in this class passes false.
        if (!isKnight)
        {
            tweenerParams.randomPos = new Vector2(UnityEngine.Random.Range(GameSetting.DamageTipsPosRamdomX.x, GameSetting.DamageTipsPosRamdomX.y),
                UnityEngine.Random.Range(GameSetting.DamageTipsPosRamdomY.x, GameSetting.DamageTipsPosRamdomY.y));    
        }
        tweenerParams.scaleMin = GameSetting.DamageTipsScaleChange.x;
        tweenerParams.scaleMax = GameSetting.DamageTipsScaleChange.y;
        tweenerParams.onComplete = OnTweenComplete;
        var tweener = tipsObj.tweener;
        // A reused slot may still be animating, so it is stopped first; otherwise two coroutines
        // would move the same transform.
        tweener.Stop();
        tweener.SetData(tweenerParams);
        tweener.Play();
    }
    private void OnPlayerBeDamaged(DamageData damageData)
    {
        // Drops hits not made by the main player and zero damage. In cure show type, only negative
        // damage between players of the same camp gets through.
        if (m_bIsEnable == false || 
            damageData.attacker != MainPlayer.singleton ||
            damageData.damage == 0 ||
            (DamageTipsShowType.IsCure(m_damageShowType) && (damageData.damage >=0 || (damageData.attacker.Camp != damageData.victim.Camp)))
            )
        {            
            return;
        }

        //治疗方式
        if (damageData.damage < 0)
        {
            // Healing arrives as negative damage; it is made positive and bodyPart is set to -1 so
            // GetTextColor returns green, e.g. -25 shows "25" in green.
            damageData.bodyPart = -1;
            damageData.damage = damageData.damage * (-1);
        }
        
        //暴击
        if(damageData.IsCrit())
        {
            // Critical hits are always red with a fixed text prefix and skip the body-part colour.
            PlayTip(damageData.hitPos, "Крит. Удар" + damageData.damage, Color.red, false);
            return;
        }
        
        //其他部位
        PlayTip(damageData.hitPos, string.Format(damageData.damage.ToString()), GetTextColor(damageData.bodyPart), false);    
    }
    private Color GetTextColor(int hitPart)
    {

        // Part 1 is red, parts 2 and 3 and any unknown part are white, and -1 (healing, set above)
        // is green.
        switch (hitPart)
        {
            case 1:
            {
                return Color.red;   
            }
            case 2:
            case 3:
            {
                return Color.white;
            }
            case -1:
            {
                return Color.green;
            }
            default:
            {
                return  Color.white;
            }
        }
    }
    //预先生成飘字
    private void InitTipsObjects()
    {
        m_listObjects.Clear();
        for(int i = 0; i < m_maxObjectCount; i++)
        {
            var go = new GameObject("damge_tips_txt");
            // Passing false keeps the local values, so each tip starts at the container origin at
            // unit scale.
            go.transform.SetParent(m_rt, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            Text newTipsText = new GameObject("Text").AddComponent<Text>();
            // This parenting keeps world position, which is why scale and position are reset right
            // after it.
            newTipsText.rectTransform.SetParent(go.transform);
            newTipsText.rectTransform.localScale = Vector3.one;
            newTipsText.rectTransform.localPosition = new Vector3(0, 0, 0);
            newTipsText.font = ResourceManager.LoadFont("Normal");
            newTipsText.fontSize = GameSetting.DamageTipsFontSize;
            newTipsText.alignment = TextAnchor.MiddleCenter;
            
            var tweener = go.AddMissingComponent<DamageTipsTweener>();

            var tipsObj = new DamageTipsObject();
            tipsObj.go = go;
            tipsObj.tipsText = newTipsText;
            tipsObj.tweener = tweener;
            m_listObjects.Add(tipsObj);
        }
    }
    //获取一个飘字，如果都是活起来的，就组织使用列表的前排对象，并替换这个对象
    private DamageTipsObject GetTipsObject()
    {
        // Round-robin: with 3 slots, calls return 0, 1, 2, 0, 1 and so on; the equality test
        // relies on the index never passing the count.
        if (m_iNextIndex == m_maxObjectCount)
            m_iNextIndex = 0;

        var tipsObj = m_listObjects[m_iNextIndex++];
        return tipsObj;
    }

    /// <summary>
    /// Hides the finished tip but keeps it in the pool for GetTipsObject to hand out again.
    /// </summary>
    private void OnTweenComplete(DamageTipsTweener tween)
    {
        tween.gameObject.TrySetActive(false);
    }

    public int damgeShowType
    {
        set { m_damageShowType = value; }
    }
}
//显示伤害数值
class DamageTipsObject
{
    /// <summary>
    /// Pooled entry that ties a tip's root object to its Text child and to the tweener on the root.
    /// </summary>
    public GameObject go;
    public Text tipsText;
    public DamageTipsTweener tweener;
}
class DamageTipsTweenerParams
{
    public float scaleMin;
    public float scaleMax;
    public Vector3 pos;   //起始点
    /// <summary>
    /// Stays zero unless PlayTip sets a random offset; it is added to the projected position every
    /// frame.
    /// </summary>
    public Vector3 randomPos = Vector3.zero;
    public float tweenTime;
    public float totalTime;
    public System.Action<DamageTipsTweener> onComplete;
}
/// <summary>
/// Animates one pooled tip: PlayTip must call Stop before SetData and Play, because Play starts a
/// new coroutine without ending an old one.
/// </summary>
class DamageTipsTweener : MonoBehaviour
{
    private Vector3 m_screenPos;
    private DamageTipsTweenerParams m_data;
    private float m_curTime;
    private bool  m_bIsPlaying;
    private Coroutine m_coroutine;

    public void SetData(DamageTipsTweenerParams data)
    {
        m_data = data;
    }
    
    public void Play()
    {
        m_bIsPlaying = true;
        m_curTime = 0.0f;
        m_coroutine = StartCoroutine(PlayProgress());
    }
    
    public void Stop()
    {
        m_bIsPlaying = false;
        if (m_coroutine != null)
        {
            StopCoroutine(m_coroutine);
            m_coroutine = null;
        }
    }

    IEnumerator PlayProgress()
    {
        // The loop runs only while SceneCamera.singleton exists; if the camera goes away, the loop
        // ends and onComplete still fires.
        while (SceneCamera.singleton != null)
        {
            m_curTime += Time.deltaTime;

            //变大
            if (m_curTime <= m_data.tweenTime)
            {
                var scale = Vector3.one;
                scale.y = scale.x = EaseMethod.UpdateByEaseOut(m_curTime, m_data.tweenTime, m_data.scaleMax,
                    m_data.scaleMin, Mathf.PI);
                transform.localScale = scale;
            }
            else if (m_curTime > m_data.totalTime)
            {
                break;
            }

            // Projects the hit point every frame, so the tip follows it as the camera moves: world
            // to screen with the scene camera, then screen to world with the UI camera, then the
            // random offset is added.
            m_screenPos = SceneCamera.singleton.WorldToScreenPoint(m_data.pos);
            transform.position = UIManager.m_uiCamera.ScreenToWorldPoint(m_screenPos) + m_data.randomPos;

            yield return null;
        }

        if (m_data.onComplete != null)
        {
            m_data.onComplete(this);
        }

        m_bIsPlaying = false;
    }
}
