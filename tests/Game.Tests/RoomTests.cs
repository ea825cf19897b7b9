/*
 * Room helpers shared across the JobTests files, and the basic room tests. RoomInfo builds the
 * room message the server would push, and LeaveMinimisedRoom brings the player back to the hall
 * with no room. Every room test must reach that state so the next test starts outside any room.
 * The fight test also shows that entering a fight keeps the seat, and that leaving the scene
 * returns to the room.
 */
using Xunit;

public partial class JobTests
{
    const string Room = "UIRoot/Content/PanelRoom";

    /// <summary>The room the server puts the player in: channel 1 (PvP), map 1, rule team; the player hosts it alone, or joins the host "Host".</summary>
    static string RoomInfo(bool host, bool ready = false)
    {
        // roleId is the logged-in player's id, so the game recognises its own entry in the player
        // list and, when hosting, in leader.
        string me = PlayerSystem.roleId.ToString();
        // Only the player's entry carries a ready flag. The guest-side Host entry is added only
        // when host is false.
        string players = "{\"id\":" + me + ",\"pos\":0,\"name\":\"tester1\",\"level\":1,\"ready\":" + (ready ? "true" : "false") + ",\"titles\":[],\"area\":\"\"}";
        if (!host)
            players += ",{\"id\":99,\"pos\":1,\"name\":\"Host\",\"level\":3,\"titles\":[],\"area\":\"\"}";
        // leader is the player's id when hosting and 99 otherwise. That is what makes the start
        // button read "Начать" for a host and "Готово" for a guest.
        return "send toc_room_info {\"channel\":1,\"name\":\"Room\",\"map\":1,\"id\":7,\"leader\":" + (host ? me : "99") + ",\"rule\":\"team\","
            + "\"players\":[" + players + "],\"spectators\":[],\"fight\":false,\"max_player\":10,\"round\":[],\"level_limit\":0}";
    }

    /// <summary>A hall tab keeps the seat (the room is minimised); a hall button that needs the room left asks first.</summary>
    void LeaveMinimisedRoom()
    {
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        // The back-to-room button and the absence of a leave request show that switching tabs kept
        // the seat.
        Assert.Contains("btnBackRoom", game.Ui(Hall));
        Assert.Equal(0, game.Count("tos_room_leave"));
        game.Do("click UIRoot/Content/PanelHallBattle/btnPVE");
        // PvE needs the room left, so a confirmation tip comes before any leave request.
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip").Contains("Уже в лобби, покинуть его?")));
        game.Do("click UIRoot/Tip/PanelTip/background/btnOk");
        Assert.NotNull(game.Request("tos_room_leave"));
        // Only the server's leave message clears RoomModel.IsInRoom, after which the back-to-room
        // button is gone from the hall.
        game.Push("send toc_room_leave_room {\"reason\":\"quit\"}");
        Assert.True(game.Until(() => !RoomModel.IsInRoom));
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        Assert.DoesNotContain("btnBackRoom", game.Ui(Hall));
    }

    [Fact]
    public void E1_PvpButtonListsRoomsACreatedRoomShowsItsHostAndLeavingReturnsToTheHall()
    {
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/btnPVP");
        // The PvP click asks for the room subtype adv before the list request.
        Assert.Equal("adv", game.Request("tos_player_subtype_room_list").Str("subtype"));
        Assert.True(game.Until(() => UIManager.IsOpen<PanelPvpRoomList>()));
        Assert.NotNull(game.Request("tos_player_room_list"));

        game.Do("click UIRoot/Content/PanelPvpRoomList/btnCreate");
        Assert.NotNull(game.Request("tos_joinroom_create"));
        game.Push(RoomInfo(true));
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Начать\"")));
        string room = game.Ui(Room);
        Assert.Contains("txtName text=\"tester1\"", room);
        // Map 1 and rule team from RoomInfo show as the map name and mode name.
        Assert.Contains("smallMap/mapname text=\"Склад\"", room);
        Assert.Contains("btnMode/Text text=\"Командный бой\"", room);

        LeaveMinimisedRoom();
    }

    [Fact]
    public void E2_QuickStartPutsAGuestInARoomWhoseButtonTogglesReady()
    {
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/btnQuickStart");
        Assert.NotNull(game.Request("tos_player_quick_join_action"));
        game.Push(RoomInfo(false));
        // As a guest the player sees the ready label and the host's name.
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Готово\"")));
        Assert.Contains("txtName text=\"Host\"", game.Ui(Room));

        game.Do("click " + Room + "/optionframe/btnStart");
        // The click sends ready true. The server's echo with ready true turns the label to
        // "Отмена".
        Assert.True(game.Request("tos_room_ready").Bool("ready"));
        game.Push(RoomInfo(false, true));
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Отмена\"")));

        // The quick start panel is closed explicitly before leaving the room.
        game.Do("click UIRoot/POP/PanelQuickStart/btnClose");
        game.Drain();
        LeaveMinimisedRoom();
    }

    [Fact]
    public void M1_HostStartsTheGameAndTheFightLoadsItsMapKeepingTheSeat()
    {
        HostRoomFromHall();

        game.Do("click " + Room + "/optionframe/btnStart");
        Assert.NotNull(game.Request("tos_room_start_game"));
        game.Push("send toc_fight_enter {\"server_addr\":\"127.0.0.1\",\"server_port\":" + game.Port
            + ",\"map\":1,\"rule\":\"team\",\"type\":\"pvp\",\"myid\":1,\"rhd\":5,\"rid\":6}");
        Assert.True(game.Until(() => UnityEngine.GameObject.Find("map_1_prefab(Clone)/Scene/Building") != null));
        // Entering the fight sends a spectate request carrying the player's own id.
        Assert.Equal(PlayerSystem.roleId, System.Convert.ToInt64(game.Request("tos_fight_spectate").Get("player_id")));
        Assert.True(WorldManager.singleton.fightEntered);
        // During the fight the player is still in the room, and no leave request has been sent.
        Assert.True(RoomModel.IsInRoom);
        Assert.Equal(0, game.Count("tos_room_leave"));
        game.Push("send toc_fight_total_scene_items {\"list\":[]}");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattle>()));

        // Leaving the scene brings back the hall and, under it, the room the player still sits in.
        game.Push("json {\"typ\":\"player\",\"key\":\"leave_scene\",\"val\":{}}");
        // fightEntered clears first, then the room's start button returns beneath the hall.
        Assert.True(game.Until(() => !WorldManager.singleton.fightEntered));
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Начать\"")));
        Assert.True(UIManager.IsOpen<PanelHall>());
        Assert.False(UIManager.IsOpen<PanelBattle>());
        LeaveMinimisedRoom();
    }
}
