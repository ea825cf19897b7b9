/*
 * Runs the client side of the super-hero occupation mode on top of DaggerPointBehavior. It stores
 * occupation data from the server and refreshes the occupation panel and effects. It also turns
 * local weapon-hit events into burst-fire, scope and infrasight reports sent to the server. After
 * the scene loads it builds rectangles for the friendly and enemy spawn areas from scene markers.
 * The static InArea checks then test positions against those rectangles. Battle-state changes play
 * the start notice and clear buffs, or reset the progress panel at round end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SuperHeroBehavior : DaggerPointBehavior
{
    public static SuperHeroBehavior singleton;
    /// <summary>
    /// Each entry holds five points: four rectangle corners in walking order, then the marker's
    /// centre, which supplies the height for InArea.
    /// </summary>
    public static List<Vector3[]> m_bornAreas;
    public static List<Vector3[]> m_enemyBornAreas;

    /// <summary>
    /// Hits counted during the current burst. It is reset each time a burst report is sent.
    /// </summary>
    private int m_hitNum = 0;
    private bool m_burstFireMode;
    public SuperHeroBehavior()
    {
        singleton = this;
    }

    private void Awake()
    {
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.AddEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.AddEventListener<bool, int, bool>("game_battle_superherohit", OnWeaponHit); ;
        NetLayer.AddHandler(this);

        // m_PoiontNum is the number of ';'-separated entries in StrongPointDistance, so "a;b;c"
        // gives 3.
        m_mapListLine = ConfigManager.GetConfig<ConfigMapList>().GetLine(SceneManager.singleton.curMapId.ToString());
        m_PoiontNum = m_mapListLine.StrongPointDistance.Split(';').Length;
    }


    void Toc_fight_occupy(toc_fight_occupy fight_occupy)
    {
        // The occupation data is stored before the panel and effects are refreshed, so both read
        // the new values.
        resources = fight_occupy.resources;
        occupy_infos = fight_occupy.occupy_infos;
        if (m_panelDaggerOW != null && m_panelDaggerOW.IsOpen())
        {
            m_panelDaggerOW.UpdateProgress();
        }
        updateEffectState();
    }

    private void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.RemoveEventListener<bool, int, bool>("game_battle_superherohit", OnWeaponHit);

        NetLayer.RemoveHandler(this);
        // Clears the scene's dagger effect list when this behaviour is destroyed.
        SceneManager.singleton.m_daggerEffectList.Clear();

        singleton = null;
    }

    private void OnWeaponHit(bool usingBurstFire, int hitNum, bool isZoom)
    {
        // A burst starts on the first event with burst fire on. Hits are counted on every event
        // while a burst is active. The first event that arrives without burst fire sends the count
        // and resets it.
        if (usingBurstFire)
        {
            m_burstFireMode = true;
        }
        if (hitNum > 0 && m_burstFireMode)
        {
            m_hitNum++;
        }
        // For the events (true,1), (true,0), (true,2), (false,1), the count goes 1, 1, 2, 3, and 3
        // is sent, because the closing event's hit is counted before sending.
        if (m_burstFireMode && !usingBurstFire)
        {
            Logger.Log("burst fire" + m_hitNum);
            NetLayer.Send(new tos_fight_game_super_hero_burst_fire()
            {
                effective_bullets_counts = m_hitNum
            });
            m_hitNum = 0;
            m_burstFireMode = false;
        }

        if (isZoom)
        {
            NetLayer.Send(new tos_fight_game_super_hero_snipe_mirror_fire()
            {
                effective = hitNum > 0
            });
        }

        // While infrasight is in its start state, every hit event also reports whether it hit
        // anything.
        if (MainPlayer.singleton != null && MainPlayer.singleton.InfraSightSkillState == SkillTipsType.InFraSightSkillStart)
        {
            NetLayer.Send(new tos_fight_game_super_hero_snipe_infrasight()
            {
                effective = hitNum > 0
            });
        }
    }

    protected void OnSceneLoaded()
    {
        base.OnSceneLoaded();
        m_sceneGO = SceneManager.singleton.curSceneGo;

        // In spectator mode, no spawn areas are built and the panel is not popped.
        if (WorldManager.singleton.isViewBattleModel)
        {
            return;
        }
        if (MainPlayer.singleton != null)
        {
            Transform bornArea = m_sceneGO.transform.FindChild("Config/BornArea" + MainPlayer.singleton.Camp);
            // The enemy camp is 2 when the local camp is 1, and 1 otherwise.
            Transform enemyArea = m_sceneGO.transform.FindChild("Config/BornArea" + (MainPlayer.singleton.Camp == 1 ? 2 : 1));
            m_bornAreas = new List<Vector3[]>();
            for (int i = 0; i < bornArea.childCount; i++)
            {
                Transform point = bornArea.GetChild(i);
                Vector3 extents = point.GetComponent<MeshFilter>().sharedMesh.bounds.extents;
                Quaternion rotation = point.rotation;
                // The mesh half-size is scaled by the marker's local x and z scale, while y is
                // ignored. With extents 0.5 by 0.5, a scale of 4 by 2, no rotation and the centre
                // at the origin, x = 2 and z = 1. The corners are then (-2,-1), (2,-1), (-2,1) and
                // (2,1).
                float x = extents.x * point.localScale.x;
                float z = extents.z * point.localScale.z;
                var point1 = point.position + rotation * Vector3.left * x - rotation * Vector3.forward * z;
                var point2 = point.position + rotation * Vector3.right * x - rotation * Vector3.forward * z;
                var point3 = point1 + rotation * Vector3.forward * z * 2;
                var point4 = point2 + rotation * Vector3.forward * z * 2;
                // The corners are stored front-left, front-right, back-right, back-left, then the
                // centre. IsInRect receives them in that order.
                Vector3[] area = new[] { point3, point4, point2, point1, point.position };

                m_bornAreas.Add(area);
            }
            m_enemyBornAreas = new List<Vector3[]>();
            for (int i = 0; i < enemyArea.childCount; i++)
            {
                Transform point = enemyArea.GetChild(i);
                Vector3 extents = point.GetComponent<MeshFilter>().sharedMesh.bounds.extents;
                float x = extents.x * point.localScale.x;
                float z = extents.z * point.localScale.z;
                Quaternion rotation = point.rotation;
                Vector3 point1 = point.position + rotation * Vector3.left * x - rotation * Vector3.forward * z;
                Vector3 point2 = point.position + rotation * Vector3.right * x - rotation * Vector3.forward * z;
                Vector3 point3 = point1 + rotation * Vector3.forward * z * 2;
                Vector3 point4 = point2 + rotation * Vector3.forward * z * 2;
                Vector3[] area = new[] { point3, point4, point2, point1, point.position };

                m_enemyBornAreas.Add(area);
            }
        }

        UIManager.PopPanel<PanelSuperOw>(null, false, null, LayerType.Chat, 0.75f);
    }

    public static bool InBornArea(Vector3 point)
    {
        return InArea(point, m_bornAreas);
    }

    public static bool InEnemyBornArea(Vector3 point)
    {
        return InArea(point, m_enemyBornAreas);
    }

    public static bool InArea(Vector3 point, List<Vector3[]> area)
    {
        // With no local player the answer is always false.
        if (MainPlayer.singleton != null)
        {
            Vector3 displayPoint = point;
            foreach (Vector3[] pointArray in area)
            {
                if (MainPlayer.singleton.skillMgr.IsInRect(displayPoint, pointArray[0], pointArray[1], pointArray[2], pointArray[3]) &&
                    Mathf.Abs(displayPoint.y - pointArray[4].y) < 1)
                {
                    return true;
                }
            }
        }

        return false;
    }

    protected override void OnUpdateBattleState(SBattleState state)
    {
        m_bs = state;
        // State changes are ignored until the scene is loaded. The state is still stored, so it is
        // up to date for later use.
        if (m_sceneGO == null || m_bs == null)
        {
            return;
        }

        switch (m_bs.state)
        {
            case (int)BattleState.Playing:
                UIManager.GetPanel<PanelBattle>().PlayStateEffect("UI_zhandoukaishi");
                TimerManager.SetTimeOut(3f, () =>
                {
                    if (UIManager.IsOpen<PanelBattle>() && !string.IsNullOrEmpty("tips"))
                    {
                        UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("SuperOW", "tips", 5f, false, new Vector2(0, 50), null, Vector3.zero, "", "");
                    }
                });
                ShowOwPointInMap();
                if (MainPlayer.singleton != null)
                {
                    // Every buff on the local player is removed when play begins.
                    MainPlayer.singleton.buffManager.RemoveAllBuff();
                }
                break;
            case (int)BattleState.RoundOver:
                if (m_panelDaggerOW != null && m_panelDaggerOW.IsInited())
                {
                    // At round end the occupation progress is cleared, but only if the panel is
                    // initialised.
                    m_panelDaggerOW.ClearProgress();
                }
                break;
        }
    }

}
