/*
 * Checks the hall frame's tab switching and the rank list. The first test counts requests after a
 * Drain to show that returning to the battle page sends the welfare request once and the
 * first-recharge request not at all. The second follows the rank list from its default level list
 * to the kill list.
 */
using Xunit;

public partial class JobTests
{
    const string Hall = "UIRoot/Root/PanelHall";

    [Fact]
    public void C_HallTabsSwapContentPanelsAndInitRunsOnce()
    {
        game.Drain();
        // The depot must replace the battle page and leave the corps flag false.
        game.Do("click " + Hall + "/tabbar/depot");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelDepot>()));
        Assert.False(UIManager.IsOpen<PanelHallBattle>());
        Assert.False(CorpsDataManager.IsOpenByHallBattlePanel);

        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        // Counts taken since the Drain: one welfare request on the return to the battle page, and
        // none for first recharge.
        Assert.Equal(1, game.Count("tos_player_welfare_data"));
        Assert.Equal(0, game.Count("tos_player_first_recharge_data"));

        // Quick start must send its request and open its panel within the click, with no wait.
        game.Do("click UIRoot/Content/PanelHallBattle/btnQuickStart");
        Assert.Equal(1, game.Count("tos_player_quick_join_action"));
        Assert.True(UIManager.IsOpen<PanelQuickStart>());
        game.Do("click UIRoot/POP/PanelQuickStart/btnClose");
        Assert.False(UIManager.IsOpen<PanelQuickStart>());
    }

    [Fact]
    public void D_RankListTitlesComeFromConfigAndAClickedTitleAsksForItsList()
    {
        game.Do("click UIRoot/Content/PanelHallBattle/icon/imgRankList");
        Assert.Equal("level", game.Request("tos_player_rank_list").Str("name"));
        const string Titles = "UIRoot/Content/PanelRankList/Frame/Left/RankTitle/content";
        Assert.True(game.Until(() => game.Ui(Titles).Contains("ItemRankTitle_1/Text text=\"Убийства\"")));
        game.Drain();
        game.Do("click " + Titles + "/ItemRankTitle_1");
        CDict asked = null;
        // WaitFor with 0 is polled inside Until until a rank list request named kill arrives;
        // asked keeps the last one read.
        Assert.True(game.Until(() => (asked = game.Server.WaitFor("tos_player_rank_list", 0)) != null && asked.Str("name") == "kill"));
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }
}
