/*
 * Checks the welfare hub's level and online reward pages against the state list the server sends.
 * It also checks that a Lua click hook pushed by the server can stop a hall button's click and,
 * once cleared, lets it through.
 */
using Xunit;

/// <summary>The welfare hub's welfare page, and a Lua UI hook that sees a click.</summary>
public partial class JobTests
{
    [Fact]
    public void U1_TheWelfarePageListsTheLevelRewardsWithTheirStateAndItsTabShowsTheBadge()
    {
        game.Do("click " + HallPage + "/icon/imgLoginAward");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelLoginReward>()));
        // welfare_list holds one state per reward. In this test's rows, 2 shows as "Уже получено",
        // 1 as "Взять" and 0 as "Не выполн.". The tab's bubble_tip appears once this list arrives.
        game.Push("send toc_player_welfare_data {\"data\":{\"total_online_time\":0,\"last_online_time\":0,\"welfare_list\":[0,0,0,0,2,1,0,0]}}");
        const string Tab = "UIRoot/Content/PanelLoginReward/frame/welfare";
        Assert.True(game.Until(() => game.Ui(Tab).Contains("welfare/bubble_tip")));

        game.Drain();
        game.Do("click " + Tab);
        Assert.NotNull(game.Request("tos_player_welfare_data"));
        const string Rows = "UIRoot/POP/PanelSubWelfare/frame/itemlist/content";
        // The level rows start at list index 4. item_0 is index 4 (state 2, cond "Ур.5"), item_1
        // is index 5 (state 1) and item_3 is index 7 (state 0).
        Assert.True(game.Until(() => game.Ui(Rows).Contains("item_1/state text=\"Взять\"")));
        string rows = game.Ui(Rows);
        Assert.Contains("item_0/cond text=\"Ур.5\"", rows);
        Assert.Contains("item_0/state text=\"Уже получено\"", rows);
        Assert.Contains("item_3/state text=\"Не выполн.\"", rows);

        // Only a due row asks for its reward, in this page and in the online page.
        game.Drain();
        game.Do("click " + Rows + "/item_0");
        game.Do("click " + Rows + "/item_3");
        Assert.Equal(0, game.Count("tos_player_get_welfare_reward"));
        game.Do("click " + Rows + "/item_1");
        // The request id is the list index plus one. Here item_1 is index 5, giving 6. On the
        // online page item_1 is index 1, giving 2.
        Assert.Equal(6, game.Request("tos_player_get_welfare_reward").Int("id"));
        game.Do("click UIRoot/Content/PanelLoginReward/frame/online");
        // The online rows start at index 0, so in the new list item_0 reads state 2 and item_1
        // reads state 1.
        game.Push("send toc_player_welfare_data {\"data\":{\"total_online_time\":900,\"last_online_time\":0,\"welfare_list\":[2,1,0,0,2,2,0,0]}}");
        const string Online = "UIRoot/POP/PanelOnlineReward/frame/itemlist/content";
        Assert.True(game.Until(() => game.Ui(Online).Contains("item_1/state text=\"Взять\"")));
        game.Drain();
        game.Do("click " + Online + "/item_0");
        Assert.Equal(0, game.Count("tos_player_get_welfare_reward"));
        game.Do("click " + Online + "/item_1");
        Assert.Equal(2, game.Request("tos_player_get_welfare_reward").Int("id"));

        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        Assert.False(UIManager.IsOpen<PanelSubWelfare>());
    }

    [Fact]
    public void U2_ALuaClickHookSeesTheChatButtonsClickAndStopsIt()
    {
        // The hook returns true only for an object named btnChat. While it is set, clicking the
        // chat button does not open PanelChatSmall.
        game.Push("send toc_player_exe_lua {\"code\":\"function UI_Click_Before(p, obj) return obj.name == 'btnChat' end\"}");
        game.Count("none");
        game.Do("click " + Hall + "/btnChat");
        game.Count("none");
        Assert.False(UIManager.IsOpen<PanelChatSmall>());

        // Setting the hook to nil removes it, and the same click then opens the chat panel.
        game.Push("send toc_player_exe_lua {\"code\":\"UI_Click_Before = nil\"}");
        game.Count("none");
        game.Do("click " + Hall + "/btnChat");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelChatSmall>()));
        game.Do("click UIRoot/Chat/PanelChatSmall/close");
        Assert.False(UIManager.IsOpen<PanelChatSmall>());
    }
}
