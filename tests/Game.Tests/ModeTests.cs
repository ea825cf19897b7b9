/*
 * Drives the game from the hall into fights of several rules, then checks that each rule puts its
 * own script under Driver/BattleModeScript and opens its own panels when the server pushes
 * messages for that mode. Every test wraps its checks in EnterModeFight and LeaveModeFight. It
 * therefore starts in the hall with no room and ends there too, which is the state the other tests
 * of the shared JobTests class expect. Server messages go in through game.Push, and each effect is
 * awaited with game.Until, because the UI reacts on later frames rather than during the push.
 */
using UnityEngine;
using Xunit;

public partial class JobTests
{
    /// <summary>The player hosts a room and starts it; the server sends a fight of that rule on map 1, the game info (then the mode's own state, if given) and the scene's item totals.</summary>
    void EnterModeFight(string rule, string modeState = null)
    {
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/btnPVP");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelPvpRoomList>()));
        game.Do("click UIRoot/Content/PanelPvpRoomList/btnCreate");
        game.Push(RoomInfo(true));
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Начать\"")));
        game.Do("click " + Room + "/optionframe/btnStart");
        Assert.NotNull(game.Request("tos_room_start_game"));
        // The fight server address is loopback at game.Port, so the fight connection goes back to
        // the test's own server. Map 1 in this message is the map whose Building object the next
        // wait looks for.
        game.Push("send toc_fight_enter {\"server_addr\":\"127.0.0.1\",\"server_port\":" + game.Port
            + ",\"map\":1,\"rule\":\"" + rule + "\",\"type\":\"pvp\",\"myid\":1,\"rhd\":5,\"rid\":6}");
        Assert.True(game.Until(() => GameObject.Find("map_1_prefab(Clone)/Scene/Building") != null));
        // Game info is pushed only once the map prefab exists. MainPlayer.singleton appearing is
        // the sign it was taken in, and the mode state is pushed only after that.
        game.Push(GameInfo(100));
        Assert.True(game.Until(() => MainPlayer.singleton != null));
        if (modeState != null)
            game.Push(modeState);
        // The scene item totals come last. PanelBattle opening after them marks the fight as fully
        // entered.
        game.Push("send toc_fight_total_scene_items {\"list\":[]}");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattle>()));
    }

    /// <summary>The scene is left: the mode's script goes with it and the room comes back; then the room is left for the hall.</summary>
    void LeaveModeFight()
    {
        // Leaving the scene is a json message, not a send. The start button showing "Начать" again
        // marks the return to the hosted room.
        game.Push("json {\"typ\":\"player\",\"key\":\"leave_scene\",\"val\":{}}");
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Начать\"")));
        // The mode script must go away with the scene, so that a later test cannot find the script
        // of an earlier rule.
        Assert.Null(GameObject.Find("Driver/BattleModeScript"));
        Assert.False(UIManager.IsOpen<PanelBattle>());
        LeaveMinimisedRoom();
    }

    [Fact]
    public void Q1_AZombieFightRunsTheZombieScriptWhoseSpawnCountdownShowsWhenTheRoundStarts()
    {
        EnterModeFight("zombie");
        GameObject script = GameObject.Find("Driver/BattleModeScript");
        Assert.NotNull(script);
        Assert.NotNull(script.GetComponent<ZombieBehaviour>());

        // A fight state of 2 in round 1 is what makes the zombie script show zombie_cd_tips in the
        // battle panel.
        game.Push("send toc_fight_state {\"state\":{\"state\":2,\"round\":1,\"last_win\":0,\"final_win\":0}}");
        Assert.True(game.Until(() => game.Ui(Battle).Contains("zombie_cd_tips")));

        LeaveModeFight();
    }

    [Fact]
    public void Q2_ABigHeadFightShowsTheBigHeadPanelAndTheFinalStageNotice()
    {
        EnterModeFight("big_head");
        Assert.NotNull(GameObject.Find("Driver/BattleModeScript").GetComponent<BigHeadBehavior>());
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattleBigHead>()));
        string panel = game.Ui("UIRoot/Root/PanelBattleBigHead");
        // Before any energy message, score1 reads 0 and the count reads 0/0.
        Assert.Contains("energy_bar_bg/score1 text=\"0\"", panel);
        Assert.Contains("count_tips/count text=\"0/0\"", panel);
        // Actor 1 is the myid sent in the fight entry, so this energy of 30 belongs to the player
        // and moves score1 from 0 to 30.
        game.Push("send toc_fight_energy {\"list\":[{\"actor_id\":1,\"score\":30}]}");
        Assert.True(game.Until(() => game.Ui("UIRoot/Root/PanelBattleBigHead").Contains("energy_bar_bg/score1 text=\"30\"")));

        // The final time message both shows the last_time_befall notice and sets
        // BigHeadBehavior.singleton.isFinalStage.
        game.Push("send toc_fight_final_time {\"final_time\":240}");
        Assert.True(game.Until(() => game.Ui(Battle).Contains("last_time_befall")));
        Assert.True(BigHeadBehavior.singleton.isFinalStage);

        LeaveModeFight();
        // The big head panel closes with the scene as well as the battle panel.
        Assert.False(UIManager.IsOpen<PanelBattleBigHead>());
    }

    [Fact]
    public void Q3_ASurvivalFightShowsTheSurvivalPanelsWhoseScoreTakesThePushedSurvivalState()
    {
        EnterModeFight("survival");
        Assert.NotNull(GameObject.Find("Driver/BattleModeScript").GetComponent<SurvivalEradicateBehavior>());
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattleSurvival>() && UIManager.IsOpen<PanelBattleSurvivalScore>()));

        // The score panel shows remain_box over total_box, so remain 2 and total 4 read "2/4".
        game.Push("send toc_fight_survival_state {\"revivecoin\":3,\"supplypoint\":150,\"survival_buff\":0,\"total_box\":4,"
            + "\"remain_box\":2,\"total_round\":5,\"stage_level\":1}");
        string score = "UIRoot/POP/PanelBattleSurvivalScore/info";
        Assert.True(game.Until(() => game.Ui(score).Contains("revivecoin/value text=\"3\"")));
        Assert.Contains("supplypoint/value text=\"150\"", game.Ui(score));
        Assert.Contains("box/value text=\"2/4\"", game.Ui(score));

        LeaveModeFight();
        Assert.False(UIManager.IsOpen<PanelBattleSurvivalScore>());
    }
}
