/*
 * Holds the plain entry into a fight started from the hall, and checks the HUD and the settle
 * screen against pushed server messages. EnterFight goes from the hall through creating and
 * starting a room to the loaded map and the empty item totals, and ends with the battle panel
 * open. GameInfo builds the game info message that creates actor 1 as the local role with a chosen
 * life. Both tests end with a leave_scene message, which brings the room back, followed by
 * LeaveMinimisedRoom.
 */
using Xunit;

public partial class JobTests
{
    /// <summary>
    /// Path of the battle HUD's root, shared by every fight test in the class.
    /// </summary>
    const string Battle = "UIRoot/Content/PanelBattle";

    /// <summary>The player hosts a room and starts it; the server sends the fight (fight id 1, rule team unless named) and the scene's item totals.</summary>
    void EnterFight(string rule = "team")
    {
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/btnPVP");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelPvpRoomList>()));
        game.Do("click UIRoot/Content/PanelPvpRoomList/btnCreate");
        game.Push(RoomInfo(true));
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Начать\"")));
        game.Do("click " + Room + "/optionframe/btnStart");
        Assert.NotNull(game.Request("tos_room_start_game"));
        game.Push("send toc_fight_enter {\"server_addr\":\"127.0.0.1\",\"server_port\":" + game.Port
            + ",\"map\":1,\"rule\":\"" + rule + "\",\"type\":\"pvp\",\"myid\":1,\"rhd\":5,\"rid\":6}");
        // The item totals are pushed only after the map prefab's Building object exists.
        Assert.True(game.Until(() => UnityEngine.GameObject.Find("map_1_prefab(Clone)/Scene/Building") != null));
        game.Push("send toc_fight_total_scene_items {\"list\":[]}");
        // Callers rely on the battle panel being open when EnterFight returns.
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattle>()));
    }

    /// <summary>
    /// The pid is PlayerSystem.roleId, which makes the only listed actor the local player. Only the
    /// life varies; camp 1, 30 armour and a round time of 300 are fixed.
    /// </summary>
    static string GameInfo(int life)
    {
        return "send toc_fight_game_info {\"now\":1000,\"list\":[{\"id\":1,\"pid\":" + PlayerSystem.roleId + ",\"pos\":[0,0,0],\"life\":" + life
            + ",\"last_armor\":30,\"state\":1,\"camp\":1,\"name\":\"tester1\",\"level\":1,\"area\":\"\",\"start_camp\":1,\"buff_list\":[],"
            + "\"prop\":{\"MaxHP\":100,\"MaxArmor\":100,\"DispPart\":[\"4002\"]}}],"
            + "\"spectator_list\":[],\"camps\":[],\"round_time\":300}";
    }

    [Fact]
    public void M2_TheFightsHudShowsThePlayersHealthOnceTheGameInfoCreatesHim()
    {
        EnterFight();
        UnityEngine.Canvas hud = UnityEngine.GameObject.Find(Battle).GetComponent<UnityEngine.Canvas>();
        // The HUD canvas must stay disabled until the game info arrives; it is enabled once the
        // health bar shows the life of 87.
        Assert.False(hud.enabled);
        game.Push(GameInfo(87));
        Assert.True(game.Until(() => game.Ui(Battle + "/SubInfo").Contains("HpProcessBar/Text text=\"87\"")));
        Assert.True(game.Until(() => hud.enabled));
        // Buff 830001, lasting from 0 to 600000, must add a passive skill icon named after its id.
        game.Push("send toc_fight_actor_buff_list {\"id\":1,\"buff_list\":[{\"buff_id\":830001,\"start_time\":0,\"end_time\":600000}]}");
        Assert.True(game.Until(() => game.Ui(Battle + "/PassiveSkill").Contains("PassiveSkill_830001 sprite=buff_rage")));

        // Here leave_scene returns to the room, not to the hall, and closes the battle panel.
        game.Push("json {\"typ\":\"player\",\"key\":\"leave_scene\",\"val\":{}}");
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Начать\"")));
        Assert.False(UIManager.IsOpen<PanelBattle>());
        LeaveMinimisedRoom();
    }

    [Fact]
    public void M3_AGameResultShowsTheSettlePanelAfterTheFightWhoseNextButtonReturnsToTheRoom()
    {
        EnterFight();
        game.Push(GameInfo(100));
        Assert.True(game.Until(() => MainPlayer.singleton != null));
        // Actor 1 is on camp 1, which is also win_camp, so the settle panel must show the win
        // sprite and the player's row with 7 kills.
        game.Push("send toc_fight_game_result {\"players\":[{\"actor_id\":1,\"player_id\":" + PlayerSystem.roleId
            + ",\"name\":\"tester1\",\"camp\":1,\"level\":1,\"kill\":7,\"death\":2,\"score\":70,\"honor\":12,\"item_list\":[],\"area\":\"\"}],"
            + "\"win_camp\":1,\"mvp\":1,\"scene_type\":\"pvp\",\"scene_subtype\":\"\",\"game_type\":\"team\",\"camp_info\":[],\"titles\":[],"
            + "\"win_type\":\"\",\"game_round\":1,\"game_time\":300}");
        // The result first sets the settle flag; the test then waits for the settle panel to open
        // after leave_scene.
        Assert.True(game.Until(() => PanelSettle.isShowSerttle));

        game.Push("json {\"typ\":\"player\",\"key\":\"leave_scene\",\"val\":{}}");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelSettle>()));
        string settle = game.Ui("UIRoot/Content/PanelSettle");
        Assert.Contains("result_img sprite=win_ico", settle);
        Assert.Contains("ItemPlayerSettle_0/name_txt text=\"<color='#86fd83'>tester1</color>\"", settle);
        Assert.Contains("ItemPlayerSettle_0/kill_txt text=\"<color='#86fd83'>7</color>\"", settle);
        // While the settle panel shows, the room panel is closed, and only next_btn brings the
        // room back.
        Assert.False(UIManager.IsOpen<PanelRoom>());

        game.Do("click UIRoot/Content/PanelSettle/next_btn");
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Начать\"")));
        Assert.False(UIManager.IsOpen<PanelSettle>());
        LeaveMinimisedRoom();
    }
}
