/*
 * Follows a new role's guide from sign-in through the practice fight and back to the hall, then
 * checks that the guide does not start again. The test switches the platform account, signs in and
 * waits for the hall. After that, each guide step waits for its imgGuide_ marker to appear before
 * clicking it, since the markers come one at a time. The stage 10000 that quick start asks for is
 * echoed in the room info, the fight is entered with type stage, and the player's kill of a camp-2
 * actor fulfils the guide's task.
 */
using Xunit;

public partial class JobTests
{
    [Fact]
    public void Z_ANewRoleIsGuidedFromTheHallThroughThePracticeFightAndBackAndItsGuideEndsForGood()
    {
        // The player switches account in the platform SDK to a new one, whose new role the server asks to guide.
        SdkManager.SwitchUser();
        // The SDK's signin control must show before the account can be typed.
        Assert.True(game.Until(() => game.Ui("PlatformSDK").Contains("PlatformSDK/signin")));
        game.Do("type PlatformSDK/account novice");
        game.Do("click PlatformSDK/signin");
        Assert.True(game.Until(() => game.Ui("UIRoot/Content").Contains("PanelLogin/enter_btn")));
        game.Do("click " + Login + "/enter_btn");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        game.Drain();
        // The guide starts only on this push, and its first marker sits on the hall's battle tab.
        game.Push("send toc_player_trigger_guide {}");
        Assert.True(game.Until(() => game.Ui(Hall + "/tabbar/battle").Contains("imgGuide_1/txtTitle text=\"Обучение\"")));

        // Markers are clicked where they appear: PVE first, then quick start, whose click must ask
        // to create a room on stage 10000.
        Assert.True(game.Until(() => game.Ui("UIRoot/Content/PanelHallBattle/btnPVE").Contains("imgGuide_2")));
        game.Do("click UIRoot/Content/PanelHallBattle/btnPVE/imgGuide_2");
        Assert.True(game.Until(() => game.Ui("UIRoot/Content/PanelHallBattle/btnQuickStart").Contains("imgGuide_3")));
        game.Do("click UIRoot/Content/PanelHallBattle/btnQuickStart/imgGuide_3");
        Assert.Equal(10000, game.Request("tos_joinroom_create").Int("stage"));

        // The server makes the practice room and its fight, in which the guide asks for a kill.
        game.Push("send toc_room_info {\"channel\":3,\"stage\":10000,\"name\":\"\",\"map\":1,\"id\":9,\"leader\":" + PlayerSystem.roleId + ",\"rule\":\"team\","
            + "\"players\":[{\"id\":" + PlayerSystem.roleId + ",\"pos\":0,\"name\":\"novice\",\"level\":1,\"titles\":[],\"area\":\"\"}],\"spectators\":[],\"max_player\":2,\"round\":[]}");
        // The room info makes the player leader, and the start request must follow from the guide
        // without any click.
        Assert.NotNull(game.Request("tos_room_start_game"));
        game.Push("send toc_fight_enter {\"server_addr\":\"127.0.0.1\",\"server_port\":" + game.Port
            + ",\"map\":1,\"rule\":\"team\",\"type\":\"stage\",\"myid\":1,\"rhd\":5,\"rid\":6}");
        Assert.True(game.Until(() => UnityEngine.GameObject.Find("map_1_prefab(Clone)/Scene/Building") != null));
        // Game info, a single WEAPON2 and the empty item totals follow the scene load, in that
        // order.
        game.Push(GameInfo(100));
        game.Push("send toc_fight_equip_info {\"list\":[{\"type\":\"WEAPON2\",\"itemid\":1008,\"cur_count\":12,\"ext_count\":36,\"max_count\":12,\"awaken_props\":[]}],\"weapon\":\"WEAPON2\",\"weaponVer\":1}");
        game.Push("send toc_fight_total_scene_items {\"list\":[]}");
        Assert.True(game.Until(() => game.Ui(Battle).Contains("txtContent text=\"Уничтожьте противника.\"")));
        // During the fight the guide gives the kill task as text and shows no marker.
        Assert.True(game.Until(() => !game.Ui(Battle).Contains("imgGuide_")));
        game.Push("send toc_fight_join {\"role\":{\"id\":3,\"pid\":3,\"pos\":[5,0,5],\"life\":100,\"last_armor\":30,\"state\":1,\"camp\":2,"
            + "\"name\":\"Бот\",\"level\":1,\"area\":\"\",\"start_camp\":2,\"buff_list\":[],\"prop\":{\"MaxHP\":100,\"MaxArmor\":100,\"DispPart\":[\"4002\"]}}}");
        // Actor 1, the player, kills actor 3 with weapon 1008, the one from the equip info, which
        // ends the fight part of the guide.
        game.Push("send toc_fight_actor_die {\"actor_id\":3,\"killer\":1,\"weapon\":1008,\"atk_type\":0,\"part\":1,\"across_wall\":false,"
            + "\"multi_kill\":1,\"revive_time\":5,\"timeStamp\":1,\"diePos\":[5,0,5],\"killerPos\":[0,0,0]}");
        Assert.True(game.Until(() => game.Ui(Battle + "/KillInfo").Contains("item_0/rightname text=\"<color=#00d2ff>Бот</color>\"")));

        // Back in the hall the chapter ends: done for this role, its resume point cleared, and it starts no more.
        game.Push("json {\"typ\":\"player\",\"key\":\"leave_scene\",\"val\":{}}");
        Assert.True(game.Until(() => game.Ui(Hall).Contains("txtContent text=\"Обучение пройдено. Удачи в боях!\"")));
        Assert.True(game.Until(() => !game.Ui("UIRoot").Contains("imgGuide_")));
        // A second trigger after the end must not bring markers back; the wait command gives the
        // client time to react before the check.
        game.Push("send toc_player_trigger_guide {}");
        game.Do("wait 30");
        Assert.DoesNotContain("imgGuide_", game.Ui("UIRoot"));
    }
}
