using Xunit;

/// <summary>The social and profile jobs: a corps' details, creating a legion, renaming the role.</summary>
public partial class JobTests
{
    [Fact]
    public void L1_LookingUpACorpsOfTheCorpsRankingShowsItsDetails()
    {
        const string Rank = "UIRoot/Content/PanelRankList/Frame";
        game.Do("click UIRoot/Content/PanelHallBattle/icon/imgRankList");
        Assert.True(game.Until(() => game.Ui(Rank + "/Left/RankTitle/content").Contains("ItemRankTitle_2/Text text=\"Отряды\"")));
        game.Drain();
        game.Do("click " + Rank + "/Left/RankTitle/content/ItemRankTitle_2");
        Assert.Equal("corps", game.Request("tos_player_rank_list").Str("name"));
        game.Push("send toc_player_rank_list {\"name\":\"corps\",\"page\":1,\"start\":0,\"size\":1,\"list\":[{\"id\":77,\"name\":\"Wolves\",\"val\":12000}]}");
        const string Row = Rank + "/Right/MiddleList/ScrollDataGrid/content/ItemRankListInfo_0";
        Assert.True(game.Until(() => game.Ui(Row).Contains("name text=\"Wolves\"")));

        game.Do("click " + Row);
        game.Do("click " + Rank + "/Right/Operate/LookUp");
        Assert.Equal(77, game.Request("tos_corps_view_info").Int("corps_id"));
        game.Push("send toc_corps_view_info {\"corps_id\":77,\"name\":\"Wolves\",\"leader_name\":\"Ann\",\"member_cnt\":3,\"level\":2,"
            + "\"max_member\":30,\"fighting\":12000,\"logo_pannel\":1,\"logo_icon\":4,\"logo_color\":2,\"notice\":\"Набор открыт\"}");
        const string View = "UIRoot/POP/PanelCorpsView";
        Assert.True(game.Until(() => game.Ui(View).Contains("leader/value text=\"Ann\"")));
        string view = game.Ui(View);
        Assert.Contains("member/value text=\"3/30\"", view);
        Assert.Contains("notice/content text=\"Набор открыт\"", view);
        Assert.Contains("flag sprite=f1_c2", view);

        game.Do("click " + View + "/close");
        Assert.False(UIManager.IsOpen<PanelCorpsView>());
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }

    [Fact]
    public void L2_ACorpsLeaderCreatesALegionWithItsNameAndBadge()
    {
        game.Push("send toc_corps_data {\"data\":{\"corps_id\":77,\"name\":\"Wolves\",\"leader_id\":" + PlayerSystem.roleId + ",\"fighting\":20000}}");
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"add_money\",\"typ\":\"coin\",\"val\":100000}}");
        Assert.True(game.Until(() => CorpsDataManager.IsLeader() && PlayerSystem.roleData.coin >= 100000));

        UIManager.ShowPanel<PanelLegion>();
        Assert.True(game.Until(() => game.Ui("UIRoot/Content/PanelLegion").Contains("my_legion/Text text=\"Создать Корпус\"")));
        game.Do("click UIRoot/Content/PanelLegion/frame_legion_list/operation/my_legion");
        const string Create = "UIRoot/POP/PanelLegionCreate";
        Assert.True(game.Until(() => UIManager.IsOpen<PanelLegionCreate>()));
        game.Do("type " + Create + "/name_input Стая");
        game.Do("click " + Create + "/badge_sel/badge_right");
        Assert.Contains("badge sprite=badge_2", game.Ui(Create));
        game.Drain();
        game.Do("click " + Create + "/create");
        CDict create = game.Request("tos_legion_create_legion");
        Assert.Equal("Стая", create.Str("name"));
        Assert.Equal(2, create.Int("logo_icon"));
        Assert.True(game.Until(() => !UIManager.IsOpen<PanelLegionCreate>()));

        game.Push("send toc_corps_data {}");
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }

    [Fact]
    public void L3_ARenameCardSendsTheNewNameAndTheHallShowsIt()
    {
        game.Do("click " + Hall + "/tabbar/depot");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelDepot>()));
        game.Push("send toc_player_item_equip_data {\"item_bag\":[{\"uid\":9,\"item_id\":5201,\"item_cnt\":1}],"
            + "\"equip_groups\":[{\"group_id\":1,\"equip_list\":{},\"decorations\":[]}]}");
        game.Do("click " + Depot + "/right/tabbar/tabOther");
        const string Card = Depot + "/right/ScrollDataGrid/content/ItemDepotRender_0";
        Assert.True(game.Until(() => game.Ui(Card).Contains("Карта смены имени")));
        game.Do("click " + Card + "/Button");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelRename>()));

        game.Do("type UIRoot/POP/PanelRename/name_input Сокол");
        game.Do("click UIRoot/POP/PanelRename/ok");
        Assert.Equal("Сокол", game.Request("tos_player_rename").Str("name"));
        Assert.True(game.Until(() => !UIManager.IsOpen<PanelRename>()));

        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        Assert.Contains("playerinfo/name text=\"Сокол\"", game.Ui(Hall));
        game.Push("send toc_player_rename {\"name\":\"tester1\"}");
        Assert.True(game.Until(() => PlayerSystem.roleData.name == "tester1"));
    }
}
