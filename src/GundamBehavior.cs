/*
 * Drives the gundam morph UI for the local player. Once the battle panel is ready, Init pops
 * PanelBattleGundam and caches PanelBattle and its sub-info. The morph event shows the gundam
 * start UI. The local player's death hides it and clears the static is_morph flag. A revive
 * applies is_morph to the panels and then clears it. Kill and revive handlers use the panels
 * cached by Init, so Init has to run before them.
 */
using UnityEngine;

public class GundamBehavior: MonoBehaviour
{
    public static GundamBehavior singleton;
    public static PanelBattleGundam panelgundam;

    public static bool is_morph = false;
    public bool isGunDam;

    private BasePlayer m_kPlayer;
    private bool m_bIsPanelBattleInited;
    private PanelBattle m_panelbattle;
    private UIBattleSubInfo uibattleinfo;

    /// <summary>
    /// Unity calls this constructor when it creates the component, so the static singleton points
    /// to the newest instance.
    /// </summary>
    public GundamBehavior()
    {
        GundamBehavior.singleton = this;
    }

    protected void Awake()
    {
        NetLayer.AddHandler(this);
    }
    
    protected void Start()
    {
        // The panel-creation listener is added only when the battle panel was not already
        // initialised; the kill, revive and morph handlers are always registered.
        m_bIsPanelBattleInited = false;
        // is_morph is static, so each new behaviour clears any value left over from an earlier
        // one.
        is_morph = false;
        if (UIManager.IsOpen<PanelBattle>())
        {
            PanelBattle panelBattle = UIManager.GetPanel<PanelBattle>();
            if (panelBattle.IsInited())
            {
                m_bIsPanelBattleInited = true;
                Init();
            }
        }
        if (!m_bIsPanelBattleInited)
        {
            GameDispatcher.AddEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        }
        GameDispatcher.AddEventListener("mainplayer_change_gundam", StartChangeGundam);

        GameDispatcher.AddEventListener<string, BasePlayer>("player_revive", onPlayerRevive);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", onPlayerKilled);
    }

    /// <summary>
    /// Reacts only to the local player's death. The panels are hidden and the player's isGunDam
    /// flag is cleared.
    /// </summary>
    private void onPlayerKilled(BasePlayer killer, BasePlayer dier, int hitPart, int weapon)
    {
        if (dier.PlayerId == WorldManager.singleton.myid)
        {
            is_morph = false;
            m_panelbattle.ShowGundamStart(false);
            GundamBehavior.panelgundam.SetInfoUIshow(false);
            m_panelbattle.FixGundamModeUI(false);
            if (MainPlayer.singleton != null)
            {
                MainPlayer.singleton.isGunDam = false;

            }

        }
    }

    /// <summary>
    /// The sub-info is hidden while morphed. is_morph is read before being cleared, so the panels
    /// reflect the state the player had before revive.
    /// </summary>
    private void onPlayerRevive(string name, BasePlayer player)
    {
        if (player.PlayerId == WorldManager.singleton.myid)
        {
            uibattleinfo.onPlayerRevive(is_morph);
            m_panelbattle.ShowGundamStart(is_morph);
            m_panelbattle.FixGundamModeUI(is_morph);
            ExtendFuncHelper.TrySetActive(uibattleinfo.gameObject, !is_morph);
            is_morph = false;
        }
    }

    public void StartChangeGundam()
    {
        if (m_panelbattle != null)
        {
            m_panelbattle.FixGundamModeUI(true);
            m_panelbattle.ShowGundamStart(true);
        }
    }
	/// <summary>
	/// Pops the gundam panel first, then caches the battle panel and its sub-info. Start,
	/// OnPanelBattleCreate and OnSceneLoaded all call this.
	/// </summary>
	protected void Init()
    {
        panelgundam = UIManager.PopPanel<PanelBattleGundam>(null, false, null, LayerType.POP, 0.75f);
        m_panelbattle = UIManager.GetPanel<PanelBattle>();
        uibattleinfo = m_panelbattle.GetUIBattleSubInfo();
    }

    protected void OnPanelBattleCreate()
    {
        // Removing the listener first makes this run once per behaviour.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        Init();
        m_bIsPanelBattleInited = true;
    }

    protected void OnSceneLoaded()
    {
        // Re-initialises after a scene load only if the panels were set up before.
        if (m_bIsPanelBattleInited)
        {
            Init();
        }
    }

    protected void OnDestroy()
    {
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        GameDispatcher.RemoveEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.RemoveEventListener<string, BasePlayer>("player_revive", onPlayerRevive);
        GameDispatcher.RemoveEventListener("mainplayer_change_gundam", StartChangeGundam);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int, int>("player_killed", onPlayerKilled);
        NetLayer.RemoveHandler(this);
    }

    /// <summary>
    /// Registers the scene-loaded listener that OnDestroy removes.
    /// </summary>
    private void InitEvent()
    {
        GameDispatcher.AddEventListener("game_battle_scene_loaded", OnSceneLoaded);

    }
}
