/*
 * Covers the PvP room list, quick start, story stages and the room's invite list. It checks the
 * requests each click sends and the panels each pushed reply opens. Every flow that ends in a room
 * leaves it through LeaveMinimisedRoom, so the next test starts in the hall with no room.
 * HostRoomFromHall gives the tests in other files the same hosted room as the PvP create path
 * here.
 */
using Xunit;

public partial class JobTests
{
    const string RoomList = "UIRoot/Content/PanelPvpRoomList/roomlist/content";

    /// <summary>The PvP button's list creates a room, which the server makes with the player as host.</summary>
    void HostRoomFromHall()
    {
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/btnPVP");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelPvpRoomList>()));
        game.Do("click UIRoot/Content/PanelPvpRoomList/btnCreate");
        // The create request must have gone out before the room reply is pushed.
        Assert.NotNull(game.Request("tos_joinroom_create"));
        game.Push(RoomInfo(true));
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Начать\"")));
    }

    [Fact]
    public void J1_APushedRoomListShowsTheRoomsAndARowJoinsItsRoom()
    {
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/btnPVP");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelPvpRoomList>()));
        Assert.NotNull(game.Request("tos_player_room_list"));
        // Two rows follow the list order. Room 11 is an open team room with 3 of 10 players; room
        // 12 is a zombie room with a password.
        game.Push("send toc_player_room_list {\"channel\":1,\"list\":["
            + "{\"id\":11,\"name\":\"Бойцы\",\"leader_id\":99,\"leader\":\"Host\",\"map\":1,\"rule\":\"team\",\"player_count\":3,\"max_player\":10,\"password\":false},"
            + "{\"id\":12,\"name\":\"Тайная\",\"leader_id\":98,\"leader\":\"Other\",\"map\":2,\"rule\":\"zombie\",\"player_count\":1,\"max_player\":10,\"password\":true}]}");
        Assert.True(game.Until(() => game.Ui(RoomList).Contains("ItemRoom_1/name text=\"Тайная\"")));
        string rooms = game.Ui(RoomList);
        Assert.Contains("ItemRoom_0/name text=\"Бойцы\"", rooms);
        // The team rule is shown by its mode name, not by the rule key.
        Assert.Contains("ItemRoom_0/mode text=\"Командный бой\"", rooms);
        Assert.Contains("ItemRoom_0/players text=\"3/10\"", rooms);
        // The lock shows only on the row whose password flag is true.
        Assert.DoesNotContain("ItemRoom_0/lock", rooms);
        Assert.Contains("ItemRoom_1/lock", rooms);

        // A wrong password, answered with the join's sid, shows its tip.
        game.Drain();
        game.Do("click " + RoomList + "/ItemRoom_1");
        // A tip comes up before the password box and is accepted first.
        game.Do("click UIRoot/Tip/PanelTip/background/btnOk");
        game.Do("type UIRoot/POP/PanelPassword/background/InputPassword 1234");
        game.Do("click UIRoot/POP/PanelPassword/background/btnOk");
        CDict locked = game.Request("tos_joinroom_join");
        Assert.Equal("1234", locked.Str("password"));
        // The error carries the join's sid, so it is tied to this join and its tip is the one
        // shown.
        game.Push("send toc_player_err_msg {\"err_code\":100005,\"err_msg\":\"\",\"sid\":" + locked.Int("sid") + "}");
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip").Contains("tip text=\"Неверный пароль лобби\"")));

        game.Drain();
        game.Do("click " + RoomList + "/ItemRoom_0");
        CDict join = game.Request("tos_joinroom_join");
        Assert.Equal(1, join.Int("channel"));
        Assert.Equal(11, join.Int("room"));
        // An open room is joined with an empty password.
        Assert.Equal("", join.Str("password"));
        // The bag has no main weapon: the warning does not hold the join back.
        game.Do("click UIRoot/Tip/PanelTip/background/btnOk");
        // A full room offers to join as a spectator.
        game.Drain();
        game.Push("send toc_player_err_msg {\"err_code\":100003,\"err_msg\":\"\",\"sid\":" + join.Int("sid") + "}");
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip").Contains("Лобби переполнено, хотите стать зрителем?")));
        game.Do("click UIRoot/Tip/PanelTip/background/btnOk");
        // Two confirmations go by before the join is sent again, this time with spectator set to
        // true.
        game.Do("click UIRoot/Tip/PanelTip/background/btnOk");
        Assert.True(game.Request("tos_joinroom_join").Bool("spectator"));
        game.Push(RoomInfo(false));
        Assert.True(game.Until(() => game.Ui(Room).Contains("txtName text=\"Host\"")));
        game.Drain();
        LeaveMinimisedRoom();
    }

    [Fact]
    public void J2_QuickStartSendsTheChosenModeWithTheOtherModesOfItsType()
    {
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/btnQuickStart");
        const string Modes = "UIRoot/POP/PanelQuickStart/modelist/content";
        Assert.True(game.Until(() => game.Ui(Modes).Contains("ItemMode_1/name text=\"Зомби\"")));
        Assert.Contains("ItemMode_1/type text=\"Развлечения\"", game.Ui(Modes));
        game.Do("click " + Modes + "/ItemMode_1");
        CDict quick = game.Request("tos_joinroom_quick_join");
        Assert.Equal("zombie", quick.Str("rule"));
        // rulelist holds the chosen rule followed by the other modes of its type, in the order
        // zombie, big_head.
        Assert.Equal(new[] { "zombie", "big_head" }, quick.Ary<string>("rulelist"));
        Assert.Equal(1, quick.Int("channel"));
        // The quick start panel closes as soon as a mode is picked.
        Assert.False(UIManager.IsOpen<PanelQuickStart>());
        game.Push(RoomInfo(false));
        Assert.True(game.Until(() => game.Ui(Room).Contains("txtName text=\"Host\"")));
        game.Drain();
        LeaveMinimisedRoom();
    }

    [Fact]
    public void J3_AStageOfTheStoryCreatesItsRoom()
    {
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/btnPVE");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelPVE>()));
        game.Do("click UIRoot/Content/PanelPVE/frame_lvl/lvl");
        const string Stages = "UIRoot/Content/PanelLvlPass/stages";
        Assert.True(game.Until(() => game.Ui(Stages).Contains("item_1 sprite=mission_status_2")));
        Assert.Contains("item_2 sprite=mission_status_0", game.Ui(Stages));
        // Stage 2 is beyond the next one: nothing is asked.
        game.Do("click " + Stages + "/item_2");
        // A count of zero shows the click on the locked stage sent no create.
        Assert.Equal(0, game.Count("tos_joinroom_create"));
        game.Do("click " + Stages + "/item_1");
        CDict create = game.Request("tos_joinroom_create");
        // Story rooms are created on channel 3 with the stage number.
        Assert.Equal(3, create.Int("channel"));
        Assert.Equal(1, create.Int("stage"));
        // The reply reuses RoomInfo and swaps channel 1 for channel 3 plus stage 1. This depends
        // on RoomInfo's exact "channel":1 text, and it opens PanelPassRoom instead of PanelRoom.
        game.Push(RoomInfo(true).Replace("\"channel\":1", "\"channel\":3,\"stage\":1"));
        Assert.True(game.Until(() => UIManager.IsOpen<PanelPassRoom>()));
        game.Drain();
        LeaveMinimisedRoom();
    }

    [Fact]
    public void J4_TheRoomsInviteButtonListsThePushedFriends()
    {
        HostRoomFromHall();

        game.Drain();
        game.Do("click " + Room + "/optionframe/btnInviteFriend");
        // The invite button asks for friends only, with is_friend true.
        Assert.True(game.Request("tos_player_room_invitelist").Bool("is_friend"));
        game.Push("send toc_player_room_invitelist {\"list\":["
            + "{\"id\":201,\"name\":\"Друг\",\"level\":7,\"handle\":1,\"hero_cards\":[],\"set_titles\":[]},"
            + "{\"id\":202,\"name\":\"Боец\",\"level\":12,\"handle\":1,\"room\":3,\"hero_cards\":[],\"set_titles\":[]}]}");
        const string Friends = "UIRoot/POP/PanelInviteFriend/friendlist/content";
        Assert.True(game.Until(() => game.Ui(Friends).Contains("ItemFriend_1/name text=\"Боец\"")));
        string friends = game.Ui(Friends);
        Assert.Contains("ItemFriend_0/name text=\"Друг\"", friends);
        Assert.Contains("ItemFriend_0/state text=\"В сети\"", friends);
        Assert.Contains("ItemFriend_1/state text=\"В лобби\"", friends);
        game.Do("click UIRoot/POP/PanelInviteFriend/btnClose");
        Assert.False(UIManager.IsOpen<PanelInviteFriend>());
        game.Drain();
        LeaveMinimisedRoom();
    }
}
