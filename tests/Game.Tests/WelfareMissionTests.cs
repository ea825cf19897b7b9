/*
 * Drives three jobs reached from the hall: the welfare sign-in, the claim of a daily mission and
 * the replay list. Each job pushes the server's state, checks the UI dump, then clicks the reward
 * or mission control and checks the request that click sends. Every job ends by clicking the
 * battle tab and asserting that its panels closed, so the next job by name starts from the hall's
 * battle page.
 */
using Xunit;

public partial class JobTests
{
    const string RewardTips = "UIRoot/POP/PanelRewardItemTipsWithEffect";

    [Fact]
    public void P4_SignInFromTheWelfareHubSendsTheSignInAndShowsTheReward()
    {
        // The login award icon opens both the reward hub and its sign-in sub panel, so the wait
        // checks both.
        game.Do("click " + HallPage + "/icon/imgLoginAward");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelLoginReward>() && UIManager.IsOpen<PanelSubSignReward>()));
        const string Day1 = "UIRoot/POP/PanelSubSignReward/frame/itemlist/content/item_0";
        // No sign-ins yet (signined_times 0), so day 1 shows its claim button.
        game.Push("send toc_player_signin_data {\"day_signin\":{},\"monthly_signin\":{\"signined_times\":0,\"last_sginin_time\":0},\"cumulate_signin_new\":{}}");
        Assert.True(game.Until(() => game.Ui(Day1).Contains("Button/Text text=\"Взять\"")));

        game.Drain();
        game.Do("click " + Day1 + "/Button");
        // Day 1's button sends type 1, and the pushed answer below echoes that type.
        Assert.Equal(1, game.Request("tos_player_sign_in").Int("type"));
        // signined_times 1 with the current timestamp marks day 1 as signed now, which brings the
        // x300 reward tip.
        game.Push("send toc_player_sign_in {\"type\":1,\"data\":{\"signined_times\":1,\"last_sginin_time\":" + TimeUtil.GetNowTimeStamp() + "}}");
        Assert.True(game.Until(() => game.Ui(RewardTips).Contains("count text=\"x300\"")));
        // Once signed, day 1's row holds neither its claim button nor its unsign child.
        Assert.DoesNotContain(Day1 + "/Button", game.Ui(Day1));
        Assert.DoesNotContain(Day1 + "/unsign", game.Ui(Day1));

        game.Do("click " + RewardTips + "/close");
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        Assert.False(UIManager.IsOpen<PanelSubSignReward>());
        Assert.False(UIManager.IsOpen<PanelRewardItemTipsWithEffect>());
    }

    [Fact]
    public void P5_AClaimedDailyMissionShowsTheMissionComplete()
    {
        // Pushed before the tab opens, so the panel lists data the client already holds; progress
        // 3 shows as "3/3".
        game.Push("send toc_player_mission_data {\"missions\":[{\"id\":1001,\"status\":2,\"progress\":3}]}");
        game.Do("click " + Hall + "/tabbar/mission");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelDailyMission>()));
        const string Row = "UIRoot/POP/PanelDailyMission/frame/missionlist/content/item_0";
        Assert.True(game.Until(() => game.Ui(Row).Contains("progress text=\"3/3\"")));
        Assert.Contains("desc text=\"Сыграйте 3 боя\"", game.Ui(Row));

        game.Drain();
        // The claim button sends the mission's id, 1001.
        game.Do("click " + Row + "/btnGet");
        Assert.Equal(1001, game.Request("tos_player_get_mission_reward").Int("mission_id"));
        Assert.True(game.Until(() => UIManager.IsOpen<PanelMissionComplete>()));
        // The completion popup shows the mission's x300 reward.
        Assert.Contains("Num text=\"x300\"", game.Ui("UIRoot/POP/PanelMissionComplete/Icon/itemGroup"));

        game.Do("click UIRoot/POP/PanelMissionComplete/Icon/sure");
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        Assert.False(UIManager.IsOpen<PanelDailyMission>());
        Assert.False(UIManager.IsOpen<PanelMissionComplete>());
    }

    [Fact]
    public void P6_AReplayListedInTheFightVideoPanelOpensItsTeamInfo()
    {
        game.Drain();
        game.Do("click " + HallPage + "/btnFightVideo");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelFightVideo>()));
        // Opening the panel asks for page 1 of the history.
        Assert.Equal(1, game.Request("tos_record_history_list").Int("page"));
        // One record, id 9001, with two teams of one player each; the row shows the team names
        // joined by " - ".
        game.Push("send toc_record_history_list {\"game_type\":\"pvp\",\"page\":1,\"total_page\":1,\"list\":[{\"id\":9001,\"game_type\":\"team\",\"map\":1,"
            + "\"teams\":[{\"name\":\"Alpha\",\"roles\":[{\"player_id\":1,\"name\":\"Ann\",\"level\":10}]},{\"name\":\"Beta\",\"roles\":[{\"player_id\":2,\"name\":\"Bob\",\"level\":12}]}]}]}");
        const string Row = "UIRoot/Content/PanelFightVideo/frame/recordlist/content/item_0";
        Assert.True(game.Until(() => game.Ui(Row).Contains("teams text=\"Alpha - Beta\"")));

        game.Do("click " + Row);
        // The first team fills the left list and the second team fills the right list.
        Assert.True(game.Until(() => UIManager.IsOpen<PanelFightVideoTeamInfo>()));
        const string Info = "UIRoot/POP/PanelFightVideoTeamInfo";
        Assert.Contains("LeftList/content/ItemTeamMember_0/name text=\"Ann\"", game.Ui(Info));
        Assert.Contains("RightList/content/ItemTeamMember_0/name text=\"Bob\"", game.Ui(Info));
        game.Do("click " + Info + "/playbtn");
        // The id is read as a 64-bit value, so the expected value is written as 9001L.
        Assert.Equal(9001L, game.Request("tos_record_watch_record").Int64("id"));

        game.Do("click " + Info + "/close");
        // No answer to the watch request is pushed, and playback stays off once the info panel is
        // closed.
        Assert.False(FightVideoManager.isPlayFight);
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        Assert.False(UIManager.IsOpen<PanelFightVideo>());
    }
}
