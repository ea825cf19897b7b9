/*
 * Drives the visuals and the side panel for a battle mode with occupiable points, on top of the
 * rescue behaviour it extends. Awake reads the current map's config line and counts the points.
 * When the battle scene loads, it pre-creates three effects under each child of Config/JDPoint and
 * opens the panel once the battle panel exists. Battle-state events show the point markers or
 * clear the panel's progress. Server occupy messages store resources and owner data, refresh the
 * panel and switch each point's effects, which live in SceneManager's shared m_daggerEffectList.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Debug = DebugEx;

public class DaggerPointBehavior : RescueBehavior
{
    protected GameObject m_sceneGO = null;
    /// <summary>
    /// Set in the constructor and cleared in OnDestroy, so it refers to the last instance created.
    /// </summary>
    public static DaggerPointBehavior singleton;
    protected PanelDaggerOW m_panelDaggerOW;
    /// <summary>
    /// Last resource array received in an occupy message; it stays null until the first message
    /// arrives.
    /// </summary>
    public int[] resources;
    /// <summary>
    /// Read by position in updateEffectState, so entry i is matched with JDPoint child i.
    /// </summary>
    public p_occupy_info[] occupy_infos;
    protected ConfigMapListLine m_mapListLine;
    protected Transform m_jdPoint;
    /// <summary>
    /// Count of ';'-separated entries in StrongPointDistance; it is also the stride between the
    /// three effect groups in the shared effect list.
    /// </summary>
    public int m_PoiontNum = 0;

    /// <summary>
    /// Latest battle state, kept so Init can replay it once the scene and the panel are ready.
    /// </summary>
    protected SBattleState m_bs;

    public DaggerPointBehavior()
    {
        singleton = this;
    }

    void Awake()
    {
        GameDispatcher.AddEventListener<SBattleState>(GameEvent.PROXY_PLAYER_FIGHT_STATE, OnUpdateBattleState);
        GameDispatcher.AddEventListener(GameEvent.GAME_BATTLE_SCENE_LOADED, OnSceneLoaded);
        NetLayer.AddHandler(this);
        // The config line is looked up by the current map id converted to a string.
        m_mapListLine = ConfigManager.GetConfig<ConfigMapList>().GetLine(SceneManager.singleton.curMapId.ToString());
        // For example "2.5;3;4" splits into three parts, giving 3.
        m_PoiontNum = m_mapListLine.StrongPointDistance.Split(';').Length;

    }

    /// <summary>
    /// m_sceneGO must be assigned before initPointEffect runs, and before any state replay, because
    /// OnUpdateBattleState returns early while it is null.
    /// </summary>
    protected void OnSceneLoaded()
    {
        m_sceneGO = SceneManager.singleton.curSceneGo;
        m_jdPoint = m_sceneGO.transform.FindChild("Config/JDPoint");
        initPointEffect();
        var panel = UIManager.GetPanel<PanelBattle>();
        // If the battle panel is already initialised, setup runs now; otherwise it waits for the
        // panel-creation event.
        if (panel != null && panel.IsInited())
        {
            Init();
        }
        else
        {
            GameDispatcher.AddEventListener(GameEvent.UI_CREATE_PANEL_BATTLE, OnPanelBattleCreate);
        }
    }

    protected void Init()
    {
        // Replays the stored state, because states that arrived before the scene loaded were only
        // recorded.
        OnUpdateBattleState(m_bs);
        if (m_panelDaggerOW == null)
        {
            // An existing panel is reused, so repeated Init calls do not pop a second one.
            m_panelDaggerOW = UIManager.PopPanel<PanelDaggerOW>(null, false, null);
        }
        m_panelDaggerOW.BindBehavior(this);
    }

    protected void OnPanelBattleCreate()
    {
        // The listener removes itself first, so Init runs once per registration.
        GameDispatcher.RemoveEventListener(GameEvent.UI_CREATE_PANEL_BATTLE, OnPanelBattleCreate);
        Init();
    }

    protected virtual void OnUpdateBattleState(SBattleState data)
    {
        // The state is stored even when it cannot be applied yet, so Init can replay it later.
        m_bs = data;
        if ( m_sceneGO == null || m_bs == null) {
            return;
        }

        switch (m_bs.state) {
            case (int)BattleState.Prepare:
            case (int)BattleState.Playing:
                string msg = "tip";
                // popup msg
                if (UIManager.IsOpen<PanelBattle>() && !string.IsNullOrEmpty(msg)) {
                    UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("DaggerOW", msg, 5f, false);
                }
                
                ShowOwPointInMap();
                break;
            // On round over, the panel's progress is cleared, but only once the panel is
            // initialised.
            case (int)BattleState.RoundOver: 
                if (m_panelDaggerOW != null && m_panelDaggerOW.IsInited()) {
                    m_panelDaggerOW.ClearProgress();
                }
                break;
            default:
                // do nothing
                break;
        }

    }

    protected void ShowOwPointInMap()
    {
        // Only maps carrying the "ow" game tag get their point markers shown; each JDPoint child
        // is activated.
        if (WorldManager.singleton.CheckGameTags(new[] { "ow" }))
        {
            Transform onwPoints = m_sceneGO.transform.FindChild("Config/JDPoint");

            if (onwPoints  != null) {
                for (int i = 0; i < onwPoints.childCount; i++) {
                    GameObject go = onwPoints.GetChild(i).gameObject;
                    go.TrySetActive(true);
                }
            }
        }
    }

    protected void initPointEffect()
    {
        // Child j of JDPoint reads entry j of both lists, so each list needs at least as many
        // entries as there are children, or the indexing throws.
        string[] s = m_mapListLine.StrongPointDistance.Split(';');
        string[] effect = m_mapListLine.StrongPointEffect.Split(';');

        Transform bpt = m_sceneGO.transform.FindChild("Config/JDPoint");
        if (bpt != null) {
            string effectName = "";
            // Pads the shared list to three slots per point, so the callbacks below can assign by
            // index; 4 points give 12 slots.
            while (SceneManager.singleton.m_daggerEffectList.Count < 3 * m_PoiontNum) {
                SceneManager.singleton.m_daggerEffectList.Add(null);
            }
            for (int j = 0; j < bpt.childCount; j++) {
                float radius = float.Parse(s[j]);
                int index = int.Parse(effect[j]);
                GameObject goChildBp = bpt.GetChild(j).gameObject;
                // 预创建3种效果
                for (int i = 0; i < 3; i++) {
                    {
                        effectName = getDaggerPointEffectName(i.ToString());
                        // The slot is the colour times the point count plus the point; with 4
                        // points, colour 2 at point 1 is slot 9. updateEffectState reads slots the
                        // same way.
                        int slot = i * m_PoiontNum + j;
                        // An effect is created only when the child has none with that name, so a
                        // repeated run does not duplicate it.
                        if (goChildBp.transform.Find(effectName) == null) {
                            // The callback may run later, so it checks that the point object still
                            // exists; radius and slot are declared inside the loops, so each
                            // closure keeps its own values.
                            EffectManager.singleton.GetEffect<EffectTimeout>(effectName, (g) => {
                                if (g != null && goChildBp != null) {
                                    g.Attach(goChildBp.transform);
                                    // The effect is scaled uniformly to half the radius; a radius
                                    // of 3 gives a scale of 1.5.
                                    float scale = radius / 2f;
                                    g.transform.localScale = new Vector3(scale, scale, scale);
                                    g.transform.localPosition = new Vector3(0, -0.3f, 0);
                                    SceneManager.singleton.m_daggerEffectList[slot] = g;
                                }
                            });
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps "0", "1" and "2" to three effect names; any other value falls back to the name used for
    /// "0".
    /// </summary>
    protected string getDaggerPointEffectName(string value)
    {
        switch (value) {
            case "0": return "daofengzhandian_bai";
            case "1": return "daofengzhandian_cheng";
            case "2": return "daofengzhandian_lan";
        }
        return "daofengzhandian_bai";
    }

    /// <summary>
    /// Stores both arrays from the message, refreshes the panel only while it is open, then updates
    /// the point effects.
    /// </summary>
    void Toc_fight_occupy(toc_fight_occupy fight_occupy)
    {
        resources = fight_occupy.resources;
        occupy_infos = fight_occupy.occupy_infos;
        if (m_panelDaggerOW != null && m_panelDaggerOW.IsOpen())
        {
            m_panelDaggerOW.UpdateProgress();
        }
        updateEffectState();
        
    }

    /// <summary>
    /// Walks occupy_infos by index and pairs each entry with the JDPoint child at the same
    /// position.
    /// </summary>
    protected void updateEffectState()
    {
        p_occupy_info occupy = null;
        for (int i = 0; i < occupy_infos.Length; i++)
        {
            occupy = occupy_infos[i];
            if (occupy == null) {
                Logger.Log("据点数据为空 i = " + i);
            }

                
            GameObject point = null;
            if (m_jdPoint == null || m_jdPoint.GetChild(i) == null)
            {
                continue;
            }
            point = m_jdPoint.GetChild(i).gameObject;
            // All three effect children must exist on the point; if one is missing, the method
            // returns and later points are not updated in this pass.
            if (point.transform.Find(getDaggerPointEffectName("0")) == null || point.transform.Find(getDaggerPointEffectName("1")) == null||
                point.transform.Find(getDaggerPointEffectName("2")) == null)
            {
                return;
            }
            GameObject ma = point.transform.Find(getDaggerPointEffectName("0")).gameObject;
            GameObject lan = point.transform.Find(getDaggerPointEffectName("1")).gameObject;
            GameObject no = point.transform.Find(getDaggerPointEffectName("2")).gameObject;
            // Owner 0 shows colour 0 and plays slot i, owner 1 shows colour 1 at slot N+i, and any
            // other owner shows colour 2 at slot 2N+i. With N=3, point 2 owned by 1 plays slot 5
            // and stops slots 2 and 8.
            if (occupy.owner == 0)
            {
                ma.TrySetActive(true);
                lan.TrySetActive(false);
                no.TrySetActive(false);
                SceneManager.singleton.m_daggerEffectList[i].Play();
                SceneManager.singleton.m_daggerEffectList[m_PoiontNum + i].Stop();
                SceneManager.singleton.m_daggerEffectList[2 * m_PoiontNum + i].Stop();
            }
            else if (occupy.owner == 1)
            {
                ma.TrySetActive(false);
                lan.TrySetActive(true);
                no.TrySetActive(false);
                SceneManager.singleton.m_daggerEffectList[i].Stop();
                SceneManager.singleton.m_daggerEffectList[m_PoiontNum + i].Play();
                SceneManager.singleton.m_daggerEffectList[2 * m_PoiontNum + i].Stop();
            }
            else
            {
                ma.TrySetActive(false);
                lan.TrySetActive(false);
                no.TrySetActive(true);
                SceneManager.singleton.m_daggerEffectList[i].Stop();
                SceneManager.singleton.m_daggerEffectList[m_PoiontNum + i].Stop();
                SceneManager.singleton.m_daggerEffectList[2 * m_PoiontNum + i].Play();
            }
        }
    }

    protected override void OnPlayerDie(BasePlayer killer, BasePlayer who, int iLastHitPart, int weapon)
    {
        // The base call runs first, so the main player's rescue is stopped before the panel bar is
        // reset.
        base.OnPlayerDie(killer, who, iLastHitPart, weapon);
        if (m_panelDaggerOW != null && m_panelDaggerOW.IsInited())
        {
            m_panelDaggerOW.ReSetBar();
        }
    }

    /// <summary>
    /// Returns the stored array itself, or null before the first occupy message.
    /// </summary>
    public int[] ResoureList()
    {
        if (resources == null)
        {
            return null;
        }

        return resources;
    }
	
	public p_occupy_info[] GetOccupyInfoList()
    {
        if (occupy_infos == null)
        {
            return null;
        }
        return occupy_infos;
    }
	
	/// <summary>
	/// Matches on each entry's id field rather than its position; returns null when there is no
	/// data or no match.
	/// </summary>
	public p_occupy_info GetOccupyInfo(int id)
    {
        if (occupy_infos == null)
        {
            return null;
        }
        for (int i = 0; i < occupy_infos.Length; i++)
        {
            if (id == occupy_infos[i].id)
            {
                return occupy_infos[i];
            }
        }
        return null;
    }

    void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<SBattleState>(GameEvent.PROXY_PLAYER_FIGHT_STATE, OnUpdateBattleState);
        GameDispatcher.RemoveEventListener(GameEvent.GAME_BATTLE_SCENE_LOADED, OnSceneLoaded);
        NetLayer.RemoveHandler(this);
        // Clearing the shared list lets the next scene rebuild its slots from scratch.
        SceneManager.singleton.m_daggerEffectList.Clear();

        singleton = null;
    }
}
