/*
 * Runs the client side of the treasure-robbing mode. It keeps each camp's score and the set of
 * players holding treasure, both updated from server protos. When that set changes it shows tips
 * and swaps the treasure logo on other players. While the local player holds treasure, a timer
 * repeats a points tip. Awake registers the event listeners and the NetLayer handler, and
 * OnDestroy removes each of them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RobTreasureBehavior : MonoBehaviour
{
    /// <summary>
    /// Set in the constructor and cleared in OnDestroy, so it is null whenever no instance is
    /// alive.
    /// </summary>
    public static RobTreasureBehavior singleton;

    /// <summary>
    /// Seconds between points tips. It is also the multiplier in the points figure those tips show.
    /// </summary>
    private const float ADD_INTERVAL = 5f;

    /// <summary>
    /// Camp to score. Each score proto overwrites whole entries, so a camp keeps its last reported
    /// score until the next one arrives.
    /// </summary>
    private Dictionary<int, int> _points;
    /// <summary>
    /// Ids of players who hold treasure. Change messages never add an id twice.
    /// </summary>
    private List<int> _treasurePlayerIds;
    private float _addPointSpeed;

    public RobTreasureBehavior()
    {
        singleton = this;
        _points = new Dictionary<int, int>();
        _treasurePlayerIds = new List<int>();
        // ModeParam is split on ';' and the second field becomes the point rate. For "x;2" the
        // rate is 2, and each tip then shows FloorToInt(2 * 5) = 10. This needs at least two
        // fields and a number in the second.
        string param = ConfigManager.GetConfig<ConfigGameRule>().GetLineByGameRule("treasure").ModeParam;
        string[] paramArray = param.Split(';');
        _addPointSpeed = float.Parse(paramArray[1]);
    }

    public int GetPoint(int camp)
    {
        // A camp with no reported score reads as 0.
        if (!_points.ContainsKey(camp))
        {
            return 0;
        }

        return _points[camp];
    }

    public bool HasTreasure(int playerId)
    {
        return _treasurePlayerIds.Contains(playerId);
    }

    private void Awake()
    {
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.AddEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        NetLayer.AddHandler(this);
    }

    private void OnUpdateBattleState(SBattleState state)
    {
        PanelBattle panel = UIManager.GetPanel<PanelBattle>();
        // Battle states that arrive before the panel is ready are dropped here.
        // OnPanelBattleCreate replays the current state once the panel exists.
        if (panel == null || !panel.IsInited())
        {
            return;
        }

        switch (state.state)
        {
            case (int)BattleState.Playing:
                string noticeName = "rob_treasure_tip";
                if (!string.IsNullOrEmpty(noticeName))
                {
                    UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("Battle", noticeName, 5f, false, new Vector2(0, 50));
                }

                break;
            case (int)BattleState.RoundOver:
                // A new round starts with no holders. The repeating points tip is cancelled so it
                // stops for the local player.
                _treasurePlayerIds.Clear();
                TimerManager.RemoveTimeOut(ShowAddPointTip);
                break;
        }
    }

    private void OnPanelBattleCreate()
    {
        OnUpdateBattleState(Singleton<PlayerBattleModel>.Instance.battle_state);
    }

    private void Toc_fight_treasure_score(toc_fight_treasure_score proto)
    {
        toc_fight_treasure_score.treasure_score[] scores = proto.list;
        foreach (var score in scores)
        {
            _points[score.camp] = score.score;
        }
    }

    private void Toc_fight_treasure_changed(toc_fight_treasure_changed proto)
    {
        // type, 1为获得, 0为失去
        if (proto.type == 0)
        {
            // Tips and logo updates run only when membership actually changes. A repeated gain or
            // loss for the same id does nothing.
            if (_treasurePlayerIds.Contains(proto.id))
            {
                _treasurePlayerIds.Remove(proto.id);
                HandleTreasureTips(proto.id, proto.type);
                // The proto's type value goes straight through as the logo type.
                HandleOPTreasureLogo(proto.id, proto.type);
            }
        }
        else
        {
            if (!_treasurePlayerIds.Contains(proto.id))
            {
                _treasurePlayerIds.Add(proto.id);
                HandleTreasureTips(proto.id, proto.type);
                HandleOPTreasureLogo(proto.id, proto.type);
            }
        }
    }

    private void Toc_fight_treasure_keeper(toc_fight_treasure_keeper proto)
    {
        // Replaces the whole holder list with the server's list and marks each listed player with
        // the treasure logo.
        _treasurePlayerIds = DataHelper.ToList<int>(proto.list);
        for (int i = 0; i < _treasurePlayerIds.Count; i++)
        {
            HandleOPTreasureLogo(_treasurePlayerIds[i], (int)TreasureLogoType.Treasure);
        }
    }

    private void Toc_fight_treasure_add(toc_fight_treasure_add proto)
    {
        TipsManager.Instance.showTips("Нов. сокров. появился");
    }

    private void HandleTreasureTips(int playerId, int type)
    {
        BasePlayer player = WorldManager.singleton.GetPlayerById(playerId);
        if (player == null)
        {
            return;
        }

        // There are three cases. The local player gets a gain or loss tip, which also starts or
        // stops the points timer. A teammate gets a tip prefixed with their name. An enemy gets a
        // tip only on gain. Ids with no known player are ignored.
        if (MainPlayer.singleton != null && player == MainPlayer.singleton)
        {
            if (type == 1)
            {
                TipsManager.Instance.showTips("Получено");
                TimerManager.SetTimeOut(ADD_INTERVAL, ShowAddPointTip);
            }
            else
            {
                TipsManager.Instance.showTips("Потеряно");
                TimerManager.RemoveTimeOut(ShowAddPointTip);
            }
        }
        else if (MainPlayer.singleton != null && (player is OtherPlayer) && player.Camp == MainPlayer.singleton.Camp)
        {
            if (type == 1)
            {
                TipsManager.Instance.showTips(player.PlayerName + "Защити сокров.");
            }
            else
            {
                TipsManager.Instance.showTips(player.PlayerName + "Сокровище потеряно");
            }
        }
        else if (player is OtherPlayer)
        {
            if (type == 1)
            {
                TipsManager.Instance.showTips("Гони врага");
            }
        }
    }

    private void ShowAddPointTip()
    {
        // The tip reschedules itself only while the local player still holds treasure, so losing
        // it ends the chain. With a rate of 1.5 the tip shows FloorToInt(7.5) = 7.
        if (MainPlayer.singleton != null && HasTreasure(MainPlayer.singleton.PlayerId))
        {
            TipsManager.Instance.showTips("Балл+" + Mathf.FloorToInt(_addPointSpeed * ADD_INTERVAL));
            TimerManager.SetTimeOut(ADD_INTERVAL, ShowAddPointTip);
        }
    }

    private void HandleOPTreasureLogo(int playerId, int type)
    {
        BasePlayer player = WorldManager.singleton.GetPlayerById(playerId);
        // A missing player fails the OtherPlayer test, so nothing is changed. The no-treasure case
        // detaches the widget and then attaches one with no argument.
        if ((player is OtherPlayer) && type == (int)TreasureLogoType.Treasure)
        {
            (player as OtherPlayer).setupLogoGO();
            (player as OtherPlayer).AttachWidget(30304);
        }
        else if (player is OtherPlayer && type == (int)TreasureLogoType.NoTreasure)
        {
            (player as OtherPlayer).setupLogoGO();
            (player as OtherPlayer).DetachWidget();
            (player as OtherPlayer).AttachWidget();
        }
    }

    private void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        NetLayer.RemoveHandler(this);
        singleton = null;
    }
}
