/*
 * Two hall flows: opening a friend's player card from the friend list's drop-down, and a PvP room
 * message arriving while a survival room is shown.
 */
using Xunit;

/// <summary>The player card from the friend list; a room of one kind after a room of another.</summary>
public partial class JobTests
{
    [Fact]
    public void C1_AFriendsCheckOptionShowsThePlayerCard()
    {
        game.Do("click " + Hall + "/btnFriend");
        game.Push("send toc_player_friend_data {\"friend_list\":[{\"id\":55,\"name\":\"Друг\",\"level\":5,\"handle\":1}],\"fans_list\":[],\"black_list\":[]}");
        const string Row = "UIRoot/Content/PanelFriend/list/content/item_0";
        Assert.True(game.Until(() => game.Ui(Row).Contains("name text=\"Друг\"")));
        // option2 opens a drop-down list, and its fourth entry sends the view request whose val
        // carries the friend's id 55.
        game.Do("click " + Row + "/optionList/option2");
        game.Drain();
        game.Do("click UIRoot/Content/PanelFriend/DropListEx/list/content/ItemDropListRenderEx_3");
        // Get returns an untyped value, so it is converted to long before comparing with 55L.
        Assert.Equal(55L, System.Convert.ToInt64(game.Request("tos_player_view_player").Get("val")));
        game.Push("send toc_player_view_player {\"id\":55,\"name\":\"Друг\",\"level\":5}");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelMainPlayerInfo>()));

        // After the card closes, the battle tab brings back PanelHallBattle, the panel other tests
        // start from.
        game.Do("click UIRoot/Chat/PanelMainPlayerInfo/close");
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }

    [Fact]
    public void C2_APvpRoomAfterASurvivalRoomShowsItsNewMember()
    {
        // The player leads this room alone. Its rule is survival, so PanelSurvivalRoom shows it
        // instead of PanelRoom.
        game.Push("send toc_room_info {\"channel\":5,\"name\":\"S\",\"map\":1,\"id\":8,\"leader\":" + PlayerSystem.roleId + ",\"rule\":\"survival\",\"level\":1,"
            + "\"players\":[{\"id\":" + PlayerSystem.roleId + ",\"pos\":1,\"name\":\"tester1\",\"level\":1,\"titles\":[],\"area\":\"\"}],"
            + "\"spectators\":[],\"fight\":false,\"max_player\":5,\"round\":[],\"level_limit\":0}");
        Assert.True(game.Until(() => game.Ui("UIRoot/Content/PanelSurvivalRoom/pageframe").Contains("txtName text=\"tester1\"")));

        // A PvP room message replaces the survival room with PanelRoom. The guest version then
        // adds the member "Host", which the new room must list.
        game.Push(RoomInfo(true));
        Assert.True(game.Until(() => UIManager.IsOpen<PanelRoom>()));
        game.Push(RoomInfo(false));
        Assert.True(game.Until(() => game.Ui(Room).Contains("txtName text=\"Host\"")));
        game.Drain();
        LeaveMinimisedRoom();
    }
}
