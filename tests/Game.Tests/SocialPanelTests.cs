/*
 * Drives the hall's social and profile screens end to end. Each test pushes server messages as the
 * game would receive them, clicks UI paths, reads the request the client sends and checks the
 * rendered panel text. Every test ends by going back to the battle tab and waiting for
 * PanelHallBattle. Corps state set up at the start of L2 and L5 is replaced by an empty
 * toc_corps_data before they leave.
 */
using Xunit;

/// <summary>The social and profile jobs: a corps' details, creating a legion, renaming the role.</summary>
public partial class JobTests
{
    [Fact]
    public void L1_LookingUpACorpsOfTheCorpsRankingShowsItsDetails()
    {
        // Rank is the frame root of the ranking panel, and the row path and the LookUp button are
        // both built from it.
        const string Rank = "UIRoot/Content/PanelRankList/Frame";
        game.Do("click UIRoot/Content/PanelHallBattle/icon/imgRankList");
        // The test waits until the corps tab, ItemRankTitle_2 labelled "Отряды", is listed,
        // because it cannot be clicked before that.
        Assert.True(game.Until(() => game.Ui(Rank + "/Left/RankTitle/content").Contains("ItemRankTitle_2/Text text=\"Отряды\"")));
        game.Drain();
        game.Do("click " + Rank + "/Left/RankTitle/content/ItemRankTitle_2");
        // Choosing the tab asks for the ranking named corps. The reply pushed next answers it with
        // a single row for id 77, so the list shows one entry.
        Assert.Equal("corps", game.Request("tos_player_rank_list").Str("name"));
        game.Push("send toc_player_rank_list {\"name\":\"corps\",\"page\":1,\"start\":0,\"size\":1,\"list\":[{\"id\":77,\"name\":\"Wolves\",\"val\":12000}]}");
        const string Row = Rank + "/Right/MiddleList/ScrollDataGrid/content/ItemRankListInfo_0";
        Assert.True(game.Until(() => game.Ui(Row).Contains("name text=\"Wolves\"")));

        // The row is selected first so that LookUp has a corps to act on, and the lookup request
        // then carries that row's id, 77.
        game.Do("click " + Row);
        game.Do("click " + Rank + "/Right/Operate/LookUp");
        Assert.Equal(77, game.Request("tos_corps_view_info").Int("corps_id"));
        // The member field shows member_cnt over max_member, so 3 and 30 give "3/30". The flag
        // sprite name comes out as f1_c2, matching logo_pannel 1 and logo_color 2, and logo_icon 4
        // does not appear in it.
        game.Push("send toc_corps_view_info {\"corps_id\":77,\"name\":\"Wolves\",\"leader_name\":\"Ann\",\"member_cnt\":3,\"level\":2,"
            + "\"max_member\":30,\"fighting\":12000,\"logo_pannel\":1,\"logo_icon\":4,\"logo_color\":2,\"notice\":\"Набор открыт\"}");
        const string View = "UIRoot/POP/PanelCorpsView";
        // The test waits on the leader name, then reads the whole view once, so the later Contains
        // checks run against a filled panel.
        Assert.True(game.Until(() => game.Ui(View).Contains("leader/value text=\"Ann\"")));
        string view = game.Ui(View);
        Assert.Contains("member/value text=\"3/30\"", view);
        Assert.Contains("notice/content text=\"Набор открыт\"", view);
        Assert.Contains("flag sprite=f1_c2", view);

        // The popup's close is checked at once, without waiting, before the test returns to the
        // battle tab.
        game.Do("click " + View + "/close");
        Assert.False(UIManager.IsOpen<PanelCorpsView>());
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }

    [Fact]
    public void L2_ACorpsLeaderCreatesALegionWithItsNameAndBadge()
    {
        // leader_id is set to the player's own roleId so that CorpsDataManager.IsLeader() holds,
        // and a player attribute message adds 100000 coins. The wait covers both before the social
        // panel is opened.
        game.Push("send toc_corps_data {\"data\":{\"corps_id\":77,\"name\":\"Wolves\",\"leader_id\":" + PlayerSystem.roleId + ",\"fighting\":20000}}");
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"add_money\",\"typ\":\"coin\",\"val\":100000}}");
        Assert.True(game.Until(() => CorpsDataManager.IsLeader() && PlayerSystem.roleData.coin >= 100000));

        game.Do("click " + Hall + "/btnSocity");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelSocity>()));
        game.Do("click UIRoot/Content/PanelSocity/legion");
        // The test waits for the create label on my_legion, "Создать Корпус", before clicking it,
        // which ties the click to the leader case.
        Assert.True(game.Until(() => game.Ui("UIRoot/Content/PanelLegion").Contains("my_legion/Text text=\"Создать Корпус\"")));
        game.Do("click UIRoot/Content/PanelLegion/frame_legion_list/operation/my_legion");
        const string Create = "UIRoot/POP/PanelLegionCreate";
        Assert.True(game.Until(() => UIManager.IsOpen<PanelLegionCreate>()));
        game.Do("type " + Create + "/name_input Стая");
        // One step right from the starting badge gives badge_2, and the create request then
        // carries logo_icon 2, matching what the form showed.
        game.Do("click " + Create + "/badge_sel/badge_right");
        Assert.Contains("badge sprite=badge_2", game.Ui(Create));
        game.Drain();
        game.Do("click " + Create + "/create");
        CDict create = game.Request("tos_legion_create_legion");
        Assert.Equal("Стая", create.Str("name"));
        Assert.Equal(2, create.Int("logo_icon"));
        // The create form closes after the request, without any toc reply being pushed in this
        // test.
        Assert.True(game.Until(() => !UIManager.IsOpen<PanelLegionCreate>()));

        // The test leaves the same way L5 does: an empty toc_corps_data, then the battle tab.
        game.Push("send toc_corps_data {}");
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }

    [Fact]
    public void L3_ARenameCardSendsTheNewNameAndTheHallShowsIt()
    {
        game.Do("click " + Hall + "/tabbar/depot");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelDepot>()));
        // Item 5201 at uid 9 is what the depot's other tab lists as the rename card. Waiting on
        // GetDepotItemByUid(9) keeps the tab click from running before the bag has arrived.
        game.Push("send toc_player_item_equip_data {\"item_bag\":[{\"uid\":9,\"item_id\":5201,\"item_cnt\":1}],"
            + "\"equip_groups\":[{\"group_id\":1,\"equip_list\":{},\"decorations\":[]}]}");
        Assert.True(game.Until(() => ItemDataManager.GetDepotItemByUid(9) != null));
        game.Do("click " + Depot + "/right/tabbar/tabOther");
        const string Card = Depot + "/right/ScrollDataGrid/content/ItemDepotRender_0";
        Assert.True(game.Until(() => game.Ui(Card).Contains("Карта смены имени")));
        game.Do("click " + Card + "/Button");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelRename>()));

        // Typing a name and pressing ok sends tos_player_rename with the typed name, and the
        // dialog then closes.
        game.Do("type UIRoot/POP/PanelRename/name_input Сокол");
        game.Do("click UIRoot/POP/PanelRename/ok");
        Assert.Equal("Сокол", game.Request("tos_player_rename").Str("name"));
        Assert.True(game.Until(() => !UIManager.IsOpen<PanelRename>()));

        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        // The hall already shows the new name here, before any toc_player_rename reply has been
        // pushed.
        Assert.Contains("playerinfo/name text=\"Сокол\"", game.Ui(Hall));
        // Pushing a rename reply with tester1 and waiting on roleData.name sets the role's name to
        // tester1 before the test ends.
        game.Push("send toc_player_rename {\"name\":\"tester1\"}");
        Assert.True(game.Until(() => PlayerSystem.roleData.name == "tester1"));
    }

    [Fact]
    public void L4_TheLegionButtonShowsTheWarMapAndTheIntroOnceUntilClosed()
    {
        // With an empty tag list, the intro panel PanelLegionFirst opens along with the map.
        game.Push("send toc_player_tag_list {\"tag_list\":[]}");
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/btnLegion");
        Assert.NotNull(game.Request("tos_legionwar_data"));
        game.Push("send toc_legionwar_data {\"legion_list\":[{\"id\":1,\"battle\":5,\"win\":3}],\"territory_list\":[{\"id\":11,\"owner\":1,\"legions\":[1]}],\"cur_season\":3}");
        const string Map = "UIRoot/POP/PanelLegionMap";
        // The row text pairs territory id 11 from territory_list with a name the reply does not
        // carry. The season label comes from cur_season 3.
        Assert.True(game.Until(() => game.Ui(Map).Contains("map/content/ItemLegionWarLine_0/text text=\"Территория 11: Кровавый рассвет\"")));
        Assert.Contains("season text=\"Сезон 3\"", game.Ui(Map));
        Assert.True(UIManager.IsOpen<PanelLegionFirst>());

        // Closing the intro sends tos_player_update_tag with the first tag id and value 1. The
        // local tag list grows to one entry without any toc reply being pushed.
        game.Do("click UIRoot/POP/PanelLegionFirst/close");
        CDict tag = game.Request("tos_player_update_tag");
        Assert.Equal((int)EN_TagId.first, tag.Int("tag_id"));
        Assert.Equal(1, tag.Int("value"));
        Assert.True(game.Until(() => PlayerSystem.m_tagList.Count == 1));
        // A second legion war reply that carries only cur_season 4 refreshes the open map's
        // season. The intro does not come back now that the tag is set.
        game.Push("send toc_legionwar_data {\"cur_season\":4}");
        Assert.True(game.Until(() => game.Ui(Map).Contains("season text=\"Сезон 4\"")));
        Assert.False(UIManager.IsOpen<PanelLegionFirst>());

        // Closing the map leaves PanelHallBattle open underneath, which is checked at once without
        // waiting.
        game.Do("click " + Map + "/close");
        Assert.False(UIManager.IsOpen<PanelLegionMap>());
        Assert.True(UIManager.IsOpen<PanelHallBattle>());
    }

    [Fact]
    public void L5_ACorpsRenameCardSendsTheNewNameAndFlagAndTheReplyIsTaken()
    {
        // The leader setup matches L2, with logo fields added so the rename form starts from icon
        // 4 and color 2.
        game.Push("send toc_corps_data {\"data\":{\"corps_id\":77,\"name\":\"Wolves\",\"leader_id\":" + PlayerSystem.roleId + ",\"logo_pannel\":1,\"logo_icon\":4,\"logo_color\":2}}");
        Assert.True(game.Until(() => CorpsDataManager.IsLeader()));
        game.Do("click " + Hall + "/tabbar/depot");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelDepot>()));
        // Item 5202 at uid 10 is what the other tab lists as the corps rename card.
        game.Push("send toc_player_item_equip_data {\"item_bag\":[{\"uid\":10,\"item_id\":5202,\"item_cnt\":1}],"
            + "\"equip_groups\":[{\"group_id\":1,\"equip_list\":{},\"decorations\":[]}]}");
        Assert.True(game.Until(() => ItemDataManager.GetDepotItemByUid(10) != null));
        game.Do("click " + Depot + "/right/tabbar/tabOther");
        const string Card = Depot + "/right/ScrollDataGrid/content/ItemDepotRender_0";
        Assert.True(game.Until(() => game.Ui(Card).Contains("Карта смены названия клана")));
        game.Do("click " + Card + "/Button");
        const string Motify = "UIRoot/POP/PanelCorpsMotify";
        // The form opens with the current corps name, Wolves, already in its input.
        Assert.True(game.Until(() => game.Ui(Motify).Contains("name_input input=\"Wolves\"")));

        game.Do("type " + Motify + "/name_input Волки");
        // One click on color_sel moves the color from 2 to 3 and leaves the icon at 4, which the
        // rename request checks below.
        game.Do("click " + Motify + "/color_sel");
        game.Drain();
        game.Do("click " + Motify + "/ok");
        CDict rename = game.Request("tos_corps_change_name");
        Assert.Equal("Волки", rename.Str("corps_name"));
        Assert.Equal(3, rename.Int("color"));
        Assert.Equal(4, rename.Int("icon"));
        // PanelDepot and the form both take the reply: a tip, and the form closes.
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip/TipsManager").Contains("Имя отряда успешно изменено")));
        Assert.False(UIManager.IsOpen<PanelCorpsMotify>());

        game.Push("send toc_corps_data {}");
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }
}
