/*
 * Handles rescuing downed teammates. Starting a rescue shows a timed progress bar on the battle
 * panel and sends a start request; stopping hides the bar and sends a stop request. Server
 * messages maintain the list of players being rescued and toggle dying-direction tips, but only
 * when the actor is in the same camp as the viewed player. Player-state and kill events remove
 * revived players from the list and stop the local rescue when the main player dies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RescueBehavior : MonoBehaviour
{
    public static RescueBehavior singleton;
    /// <summary>
    /// Seconds taken from the ConfigGameRule line for the current game rule, and passed as the
    /// progress bar's duration.
    /// </summary>
    private readonly int RESCUE_NEED_TIME_SEC;

    /// <summary>
    /// Guards StopRescue, so one stop request is sent per started rescue.
    /// </summary>
    private bool isRescuing;
    /// <summary>
    /// Set by each rescued message: true only when the rescued actor is the main player.
    /// </summary>
    public bool isRescueRevive;
    /// <summary>
    /// 被救列表
    /// </summary>
    public List<int> beRescuedList;
    /// <summary>
    /// Layout for the rescue bar, built on first use and then reused.
    /// </summary>
    private ProgressBarProp prop;

    /// <summary>
    /// Runs when the component is created, so WorldManager.singleton.gameRule must already be set
    /// for the config lookup.
    /// </summary>
    public RescueBehavior()
    {
        singleton = this;
        beRescuedList = new List<int>();
        var conf = ConfigManager.GetConfig<ConfigGameRule>();
        var line = conf.GetLine(WorldManager.singleton.gameRule);
        RESCUE_NEED_TIME_SEC = line.RescueNeedTime;
    }

    void Awake()
    {
        GameDispatcher.AddEventListener<BasePlayer>("player_set_state", OnPlayerSetState);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
        NetLayer.AddHandler(this);
    }

    void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<BasePlayer>("player_set_state", OnPlayerSetState);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
        NetLayer.RemoveHandler(this);
        beRescuedList.Clear();
        beRescuedList = null;
        singleton = null;
    }

    /// <summary>
    /// Does nothing unless the battle panel is open; hiding stops the bar tagged "Rescue".
    /// </summary>
    private void ControlProcess(Transform parent, bool isShow, string msg = "")
    {
        if (UIManager.IsOpen<PanelBattle>()) {
            if (!isShow) {
                UIManager.GetPanel<PanelBattle>().StopProgressBar("Rescue");
                return;
            }

            if (prop == null) {
                // The bar sits at y -115 with its text above it at -85.
                var pos = new Vector2(0, -115);
                prop = new ProgressBarProp() {
                    bgPos = pos,
                    progressPos = pos,
                    txtPos = new Vector2(0, -85),
                    textProp = new TextProp() {
                        fontSize = 22,
                        rect = new RectTransformProp() {
                            size = new Vector2(200, 40),
                        }
                    },
                };
            }
            UIManager.GetPanel<PanelBattle>().PlayProgressBar(
                "Battle", 
                "battle_pb_bg", 
                "Battle", 
                "battle_pb_value", 
                msg, 
                RESCUE_NEED_TIME_SEC, 
                prop, 
                "Rescue");
        }
    }

    void Update()
    {
    }

    private void OnPlayerSetState(BasePlayer player)
    {
        if (player != null && player.serverData != null) {
            // A player who is alive or reviving is no longer being rescued; List.Remove drops only
            // the first matching id.
            if (player.serverData.state == (int)EPlayerState.PS_Live || 
                player.serverData.state == (int)EPlayerState.PS_Revive) {
                if (beRescuedList.Contains(player.PlayerId)) {
                    beRescuedList.Remove(player.PlayerId);
                }
            }
        }
    }

    protected virtual void OnPlayerDie(BasePlayer killer, BasePlayer who, int iLastHitPart, int weapon)
    {
        // Only the main player's own death stops its rescue; subclasses extend this handler.
        if (who == MainPlayer.singleton) {
            StopRescue();
        }
    }

    public virtual void StartRescue(Transform parent, int playerId)
    {
        BasePlayer player = WorldManager.singleton.GetPlayerById(playerId);
        // An unknown player id returns without setting the flag or sending anything.
        if (player == null)
            return;
        isRescuing = true;
        string msg = string.Format("<color='{0}'>{1}</color><color='{2}'>{3}</color>", "#ffffff", "Спасает", "#ff8a00", player.PlayerName);
        ControlProcess(parent, true, msg);
        NetLayer.Send(new tos_fight_start_rescue() { actor = playerId });
    }

    public void StopRescue()
    {
        if (isRescuing) {
            ControlProcess(null, false, null);
            NetLayer.Send(new tos_fight_stop_rescue());
            isRescuing = false;
        }
    }

    void Toc_fight_start_rescue(toc_fight_start_rescue data)
    {
        int from = data.from;
        int actor = data.actor;

        // Added without a duplicate check.
        beRescuedList.Add(actor);

        // In spectator view the watched player is the viewpoint; otherwise the main player is.
        int playerId = WorldManager.singleton.isViewBattleModel ? ChangeTeamView.watchedPlayerID : MainPlayer.singleton.PlayerId;
        BasePlayer mainPlayer = WorldManager.singleton.GetPlayerById(playerId);
        BasePlayer actorPlayer = WorldManager.singleton.GetPlayerById(actor);
        BasePlayer fromPlayer = WorldManager.singleton.GetPlayerById(from);
        // Skips the display when any lookup fails or the actor is in another camp.
        if (mainPlayer == null || actorPlayer == null || fromPlayer == null || mainPlayer.Camp != actorPlayer.Camp) {
            return;
        }

        string msg = string.Empty;
        // If the viewer is the one being rescued, the bar shows the rescuer's name and the
        // viewer's dying tip is hidden. Otherwise the tip is hidden on the other player, or on
        // DeadPlayer when the actor is not an OtherPlayer.
        if (mainPlayer.PlayerId == actor) {
            msg = string.Format("<color='{0}'>{1}</color><color='{2}'>{3}</color>", "#ff8a00", fromPlayer.PlayerName, "#ffffff", "Вас спасают");
            var panel = UIManager.GetPanel<PanelBattle>();
            if (panel != null) {
                ControlProcess(panel.transform, true, msg);
            }
            Singleton<DeadPlayer>.Instance.ShowDyingDrectionTip(false, 0);
        }
        else {
            if (actorPlayer is OtherPlayer) {
                (actorPlayer as OtherPlayer).ShowDyingDrectionTip(false, 0);
                return;
            }
            Singleton<DeadPlayer>.Instance.ShowDyingDrectionTip(false, 0);
        }
    }

    void Toc_fight_stop_rescue(toc_fight_stop_rescue data)
    {
        int actor = data.actor;
        // Time left from the message, passed so the dying tip can show again with that value.
        int time = data.remain_time;

        if (beRescuedList.Contains(actor)) {
            beRescuedList.Remove(actor);
        }

        int playerId = WorldManager.singleton.isViewBattleModel ? ChangeTeamView.watchedPlayerID : MainPlayer.singleton.PlayerId;
        BasePlayer mainPlayer = WorldManager.singleton.GetPlayerById(playerId);
        BasePlayer actorPlayer = WorldManager.singleton.GetPlayerById(actor);
        if (mainPlayer == null || actorPlayer == null || mainPlayer.Camp != actorPlayer.Camp) {
            return;
        }

        if (mainPlayer.PlayerId == actor) {
            var panel = UIManager.GetPanel<PanelBattle>();
            if (panel != null) {
                ControlProcess(panel.transform, false, null);
            }
            Singleton<DeadPlayer>.Instance.ShowDyingDrectionTip(true, time);
        }
        else {
            if (actorPlayer is OtherPlayer) {
                (actorPlayer as OtherPlayer).ShowDyingDrectionTip(true, time);
                return;
            }
            Singleton<DeadPlayer>.Instance.ShowDyingDrectionTip(true, time);
        }
    }

    void Toc_fight_actor_rescued(toc_fight_actor_rescued data)
    {
        // False when there is no main player; the message is then re-dispatched for other
        // listeners.
        isRescueRevive = MainPlayer.singleton != null ? data.actor == MainPlayer.singleton.PlayerId : false;
        GameDispatcher.Dispatch<toc_fight_actor_rescued>("game_battle_rescue_someone", data);
    }
}
