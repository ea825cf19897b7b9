/*
 * Shows two kinds of battle notice: a game-start notice once the battle scene is loaded, and a
 * one-time join notice for players whose role data carries a nonzero sacred_weapon_id.
 * Constructing an instance releases any previous one, makes the new one the current instance, and
 * subscribes it to dispatcher events. Join events that arrive before PanelBattle is ready are
 * queued in m_waitNoticeList and replayed through OnPlayerJoin when "ui_create_panel_battle"
 * fires. m_hasNoticeSet keeps a player from being announced twice until a leave event removes
 * their Pid, and Release unsubscribes everything and clears both collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleNoticeManager
{
    /// <summary>
    /// Most recently constructed manager; the constructor sets it and Release sets it back to null.
    /// </summary>
    private static BattleNoticeManager _instance = null;
    private bool m_bIsPanelBattleInited;
    private PanelBattle m_battlePanel;
    public static BattleNoticeManager Instance
    {
        get
        {
            return _instance;
        }
    }

    //已通知过的玩家 id
    private HashSet<long> m_hasNoticeSet = new HashSet<long>();
    //待通知的玩家
    private List<BasePlayer> m_waitNoticeList = new List<BasePlayer>();

    public BattleNoticeManager()
    {
        // Release must run before the assignment below, because Release nulls _instance and would
        // otherwise wipe out the new instance; it also removes the old instance's listeners so
        // each join is handled by one manager.
        if (_instance != null)
        {
            _instance.Release();
        }
        _instance = this;

        GameDispatcher.AddEventListener<BasePlayer>("player_join", this.OnPlayerJoin);
        GameDispatcher.AddEventListener<BasePlayer>("player_leave", this.OnPlayerLeave);
        GameDispatcher.AddEventListener("game_battle_scene_loaded", this.OnSceneLoaded);

        m_bIsPanelBattleInited = false;
        // If the battle panel is already open, its own IsInited decides whether joins can be shown
        // at once; if it is not open, joins wait for the panel-creation event.
        if (UIManager.IsOpen<PanelBattle>())
        {
            m_battlePanel = UIManager.GetPanel<PanelBattle>();
            if (m_battlePanel.IsInited())
            {
                m_bIsPanelBattleInited = true;
            }
        }
        else
        {
            GameDispatcher.AddEventListener("ui_create_panel_battle", this.OnCreateBattlePanel);
        }

        // Called here as well as on the scene-loaded event, so a manager created after the scene
        // has already loaded still shows the start notice.
        PlayGameStartNotice();
    }

    public void PlayGameStartNotice()
    {
        // Does nothing until the battle scene is loaded; the first call pops PanelBattleNotice on
        // the POP layer, and later calls reuse the inited panel and trigger its GameStartNotice.
        if (SceneManager.singleton.battleSceneLoaded)
        {
            if (!UIManager.IsInited<PanelBattleNotice>())
            {
                UIManager.PopPanel<PanelBattleNotice>(null, false, null, LayerType.POP, 0.75f);
            }
            else
            {
                (UIManager.GetPanel<PanelBattleNotice>()).GameStartNotice();
            }
        }
    }

    void OnCreateBattlePanel()
    {
        m_bIsPanelBattleInited = true;
        m_battlePanel = UIManager.GetPanel<PanelBattle>();
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", this.OnCreateBattlePanel);
        // Each queued player goes back through OnPlayerJoin now that the flag is true, so the
        // released check and the Pid dedupe still apply.
        for (int i = 0, iMax = m_waitNoticeList.Count; i < iMax; i++)
        {
            OnPlayerJoin(m_waitNoticeList[i]);
        }
    }

    //玩家进入对战
    public void OnPlayerJoin(BasePlayer bp)
    {
        if (bp.released)
        {
            return;
        }
        if (!m_bIsPanelBattleInited)
        {
            m_waitNoticeList.Add(bp);
            return;
        }
        if (m_hasNoticeSet.Contains(bp.Pid))
        {
            return;
        }
        // The Pid is recorded before the weapon check, so a player with weapon id 0 is marked as
        // handled and never gets a notice.
        m_hasNoticeSet.Add(bp.Pid);
        int iWeaponID = bp.serverData.roleData.sacred_weapon_id;
        if (iWeaponID != 0)
        {
            ConfigItemWeaponLine weaponData = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(iWeaponID);
            if (weaponData == null)
            {
                Logger.Error("Can't get ConfigWeaponLine, id " + iWeaponID);
                // A missing weapon config line logs an error and ends the notice; the Pid stays in
                // the set, so later join events for that player are ignored.
                return;
            }
            string icon = weaponData.Icon;

            // 武器和颜色
            string name = bp.ColorName;
            // {0} is the player's ColorName, placed into a fixed notice string.
            string content = String.Format("Владелец {0} входит в бой", name);

            NoticePanelProp proInfo = new NoticePanelProp
            {
                bgAltas = "BattleNew",
                bgName = "join_notice_bg",
                bgSize = new Vector2(380, 56),
                imgPos = new Vector2(-142, 282),
                bgType = Image.Type.Sliced,
                msg = content,
                txtPos = new Vector2(10, 282),
                textProp = new TextProp { fontSize = 18, color = Color.green },
                imgScale = new Vector2(0.5f, 0.5f)
            };

            // image name, icon path, stay, slide
            m_battlePanel.PlayNoticePanelQueue2("Icon",
                icon,
                3f, false, new Vector2(-56, 286), proInfo, new Vector2(56, -50)
            );
        }
    }

    //玩家退出
    public void OnPlayerLeave(BasePlayer player)
    {
        // Removing the Pid lets the same player be announced again if they rejoin.
        if (m_hasNoticeSet.Contains(player.Pid))
        {
            m_hasNoticeSet.Remove(player.Pid);
        }
    }

    private void OnSceneLoaded()
    {
        PlayGameStartNotice();
    }

    /// <summary>
    /// Removes all four listeners, including the panel-creation one that may already have been
    /// removed in OnCreateBattlePanel.
    /// </summary>
    public void Release()
    {
        GameDispatcher.RemoveEventListener<BasePlayer>("player_join", this.OnPlayerJoin);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_leave", this.OnPlayerLeave);
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", this.OnCreateBattlePanel);
        GameDispatcher.RemoveEventListener("game_battle_scene_loaded", this.OnSceneLoaded);
        m_hasNoticeSet.Clear();
        m_waitNoticeList.Clear();
        _instance = null;
    }
}
