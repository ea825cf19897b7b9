/*
 * Keeps the spectator counter button on the battle panel in step with the battle's spectator list.
 * Awake records whether PanelBattle is already inited and otherwise listens for its creation. Init
 * runs from the panel-creation event or, once the panel is inited, from the scene-loaded event.
 * Init finds the button, picks its sprite by platform, hooks a click that opens PanelBattleRecord,
 * and shows the count. Spectator join and leave events refresh the count, and OnDestroy removes
 * the listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BattleSpectatorManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance.
	/// </summary>
	public static BattleSpectatorManager singleton;

	void Awake()
	{
		singleton = this;
        GameDispatcher.AddEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.AddEventListener<long>("spectator_join", OnSpectatorJoin);
		GameDispatcher.AddEventListener<long>("spectator_leave", OnSpectatorLeave);
        m_bIsPanelBattleInited = false;
        // If the battle panel already exists, the scene-loaded event runs Init (at once when the
        // scene has already loaded); otherwise it waits for the panel creation event.
        if (UIManager.IsOpen<PanelBattle>())
        {
            PanelBattle panelBattle = UIManager.GetPanel<PanelBattle>();
            if (panelBattle.IsInited())
            {
                m_bIsPanelBattleInited = true;
            }
        }
        if (!m_bIsPanelBattleInited)
        {
            GameDispatcher.AddEventListener("ui_create_panel_battle", OnCreateBattlePanel);
        }
        if (SceneManager.singleton.battleSceneLoaded)
            OnSceneLoaded();
	}

	void OnDestroy()
	{
        // Prevents a scene-loaded call arriving after destruction from touching the panel.
        m_released = true;
		GameDispatcher.RemoveEventListener<long>("spectator_join", OnSpectatorJoin);
		GameDispatcher.RemoveEventListener<long>("spectator_leave", OnSpectatorLeave);
		GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnCreateBattlePanel);
        GameDispatcher.RemoveEventListener("game_battle_scene_loaded", OnSceneLoaded);
	}

    void Init()
    {
        // If the button is missing, m_spectatorInfoBtn stays null, so a later scene-loaded event
        // retries Init.
        m_spectatorInfoBtn = UIManager.GetPanel<PanelBattle>().spectatorInfo;
        if (m_spectatorInfoBtn == null)
        {
            return;
        }

        m_spectatorInfoImg = m_spectatorInfoBtn.GetComponent<Image>();
		m_spectatorInfoText = m_spectatorInfoBtn.transform.Find("SpectatorInfoTextBG/SpectatorInfoText").GetComponent<Text>();

		UGUIClickHandler.Get(m_spectatorInfoBtn).onPointerClick += OnClickwatchInfo;
		// iOS and Android use the Room atlas sprite; all other platforms use the BattleNew one.
		if (Driver.m_platform == EnumPlatform.ios || Driver.m_platform == EnumPlatform.android)
		{
			m_spectatorInfoImg.SetSprite(ResourceManager.LoadSprite("Room", "dou"));
		}
		else
		{
			m_spectatorInfoImg.SetSprite(ResourceManager.LoadSprite("BattleNew", "douPc"));
		}

		RefreshSpectatorInfo();
    }

    void OnCreateBattlePanel()
    {
        // Unsubscribes itself so that panel creation triggers Init only once.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnCreateBattlePanel);

        m_bIsPanelBattleInited = true;
        Init();
    }

    void OnSceneLoaded()
    {
        if (m_released)
        {
            return;
        }
        // Runs Init only while the button is still unknown, so the click handler is not added
        // twice.
        if (m_bIsPanelBattleInited && m_spectatorInfoBtn == null)
        {
            Init();
        }
    }

	void OnClickwatchInfo(GameObject target, PointerEventData eventData)
	{
		UIManager.PopPanel<PanelBattleRecord>(new object[] { 1 }, true);
	}

	void OnSpectatorJoin(long pid)
	{
		RefreshSpectatorInfo();
	}

	void OnSpectatorLeave(long pid)
	{
		RefreshSpectatorInfo();
	}

	void RefreshSpectatorInfo()
	{
		if (m_spectatorInfoText != null && Singleton<PlayerBattleModel>.Instance.battle_info != null)
		{
			List<SBattleSpectator> spectators = Singleton<PlayerBattleModel>.Instance.battle_info.spectators;
			int count = spectators.Count;
			// With no spectators the button is hidden; otherwise the text shows the count over 50,
			// e.g. 3/50.
			if (count == 0)
			{
				m_spectatorInfoBtn.TrySetActive(false);
				return;
			}
            
            m_spectatorInfoBtn.TrySetActive(true);
			m_spectatorInfoText.text = string.Format("{0}/50", count);
        }
	}

	private GameObject m_spectatorInfoBtn;
	private Image m_spectatorInfoImg;
	private Text m_spectatorInfoText;

	private bool m_bIsPanelBattleInited;
    private bool m_released;
}
