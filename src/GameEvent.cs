/// <summary>Names of the events that GameDispatcher carries; each is the string that listeners elsewhere use.</summary>
public static class GameEvent
{
    /// <summary>
    /// Every value is the constant's own name in lower case. GameDispatcher matches names exactly
    /// and case-sensitively, so code that registers with a string literal must spell it the same
    /// way. Changing a value here separates the event from such listeners.
    /// </summary>
    public const string GAME_BATTLE_SCENE_LOADED = "game_battle_scene_loaded";
    public const string GAME_BATTLE_SUPERHEROHIT = "game_battle_superherohit";
    public const string GAME_EXIT_BATTLE_SCENE = "game_exit_battle_scene";
    public const string GAME_OBJ_ENTER_BURST_POINT = "game_obj_enter_burst_point";
    public const string GAME_OBJ_LEAVE_BURST_POINT = "game_obj_leave_burst_point";
    public const string GAME_OBJ_STAYIN_BURST_POINT = "game_obj_stayin_burst_point";
    public const string GAME_SWITCH_CAMERA_CHANGE_FIRST_PERSON_VIEW = "game_switch_camera_change_first_person_view";
    public const string GAME_SWITCH_CAMERA_TO_PARTNER = "game_switch_camera_to_partner";
    /// <summary>
    /// These names carry no argument types. The Dispatch overload a sender picks decides which of
    /// the listeners under the name GameDispatcher calls.
    /// </summary>
    public const string INPUT_FIRE_START = "input_fire_start";
    public const string INPUT_FIRE_SUB_START = "input_fire_sub_start";
    public const string INPUT_MOVE_SLOW = "input_move_slow";
    public const string INPUT_SWITCH_WEAPON = "input_switch_weapon";
    public const string MAINPLAYER_GAME_START_DIE = "mainplayer_game_start_die";
    public const string MAINPLAYER_INIT_DONE = "mainplayer_init_done";
    public const string MAINPLAYER_RELOADBULLET_CD_MASK = "mainplayer_reloadbullet_cd_mask";
    public const string MAINPLAYER_SETFREEZE = "mainplayer_setfreeze";
    public const string MAINPLAYER_STOP_AUTOFIRE = "mainplayer_stop_autofire";
    public const string MAINPLAYER_WRONG_ATK = "mainplayer_wrong_atk";
    public const string PROXY_PLAYER_FIGHT_ACHIEVE = "proxy_player_fight_achieve";
    public const string PROXY_PLAYER_FIGHT_STATE = "proxy_player_fight_state";
    /// <summary>
    /// UI and game names share the dispatcher's one table, so two constants given equal values
    /// would become one event with a shared set of listeners.
    /// </summary>
    public const string UI_CREATE_PANEL_BATTLE = "ui_create_panel_battle";
    public const string UI_RESET_WATCH_TYPE = "ui_reset_watch_type";
    public const string UI_SET_GUNSCOPE_BUTTON_STATUS = "ui_set_gunscope_button_status";
    public const string UI_SHOW_GUNSCOPE_BUTTON = "ui_show_gunscope_button";
    public const string UI_SWITCH_PERSON_VIEW = "ui_switch_person_view";
}
