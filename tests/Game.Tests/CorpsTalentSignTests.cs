/*
 * Drives hall features end to end: hall icons are clicked, server replies are pushed, and the test
 * waits on panels and UI text, then checks the requests the client sent. The corps, talent,
 * seven-day sign-in and rank-list tests each start from the hall battle page and end back on it,
 * through the tab bar or by closing their popups.
 */
using Xunit;

public partial class JobTests
{
    /// <summary>
    /// Root path of the hall battle page, and the hall icons clicked below sit under it.
    /// </summary>
    const string HallPage = "UIRoot/Content/PanelHallBattle";

    [Fact]
    public void G1_CorpsButtonOpensTheCorpsEntryAndAPlayerWithNoCorpsGetsTheCorpsList()
    {
        // The level is raised to 10, and the level-up popup is hidden before the corps button is
        // clicked.
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"level_up\",\"val\":10}}");
        Assert.True(game.Until(() => PlayerSystem.roleData.level == 10));
        UIManager.HidePanel<PanelRoleLevelup>();

        game.Drain();
        game.Do("click " + HallPage + "/btnCorps");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelCorpsEnter>()));
        // Opening the corps entry must send exactly one tos_corpsmatch_stage request, counted from
        // the Drain just before the click.
        Assert.Equal(1, game.Count("tos_corpsmatch_stage"));

        game.Do("click UIRoot/Content/PanelCorpsEnter/frame_battlefield/lvl");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelCorpsList>()));
        // The corps list asks for page 1 first. The pushed reply holds one corps, Wolves, which
        // must then show by name.
        Assert.Equal(1, game.Request("tos_corps_get_list").Int("page"));
        game.Push("send toc_corps_get_list {\"page\":1,\"pages\":1,\"start\":0,\"list\":[{\"corps_id\":77,\"corps_name\":\"Wolves\",\"leader_name\":\"Ann\",\"member_cnt\":3,\"level\":2,\"max_member\":30}]}");
        Assert.True(game.Until(() => game.Ui("UIRoot/Content/PanelCorpsList").Contains("name text=\"Wolves\"")));

        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }

    [Fact]
    public void G2_TalentIconShowsTheTalentTreeAndUpgradingAsksToLearnTheNextLevel()
    {
        game.Do("click " + HallPage + "/icon/imgTalent");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelTalent>()));
        // Opening the talent panel requests the talent data. The reply marks floor 1, index 1 as
        // learned at level 1, so the right side shows "Tough" with +5 health.
        Assert.NotNull(game.Request("tos_player_talent_data"));
        game.Push("send toc_player_talent_data {\"used_talent\":1,\"talent_ids\":[{\"floor\":1,\"index\":1,\"level\":1}]}");
        const string Info = "UIRoot/Content/PanelTalent/Right";
        Assert.True(game.Until(() => game.Ui(Info).Contains("NowEffect text=\"Текущ.ур   +5 health\"")));
        Assert.Contains("TalentInfo/Name text=\"Tough\"", game.Ui(Info));

        // Five talent points arrive as add_money of type talent and must show in TalentPoint/Val
        // before the upgrade click, which asks to learn id 10102.
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"add_money\",\"typ\":\"talent\",\"val\":5}}");
        Assert.True(game.Until(() => game.Ui(Info).Contains("TalentPoint/Val text=\"5\"")));
        game.Do("click " + Info + "/UpgradeBtn");
        Assert.Equal(10102, game.Request("tos_player_learn_talent").Int("id"));

        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }

    [Fact]
    public void G3_SevenDaySignInIconShowsWhileDaysAreLeftAndOpensTheSignInRewards()
    {
        game.Push("send toc_player_signin_data {\"day_signin\":{\"signined_times\":2},\"monthly_signin\":{},\"cumulate_signin_new\":{}}");
        // With 2 of 7 days signed, the seven-day icon shows in icon2.
        Assert.True(game.Until(() => game.Ui(HallPage + "/icon2").Contains("imgSevenDay")));
        game.Count("none");
        game.Drain();
        game.Do("click " + HallPage + "/icon2/imgSevenDay");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelSevenDayReward>()));
        // Opening the panel sends one signin_data request, and it is answered with the same data
        // again.
        Assert.Equal(1, game.Count("tos_player_signin_data"));
        game.Push("send toc_player_signin_data {\"day_signin\":{\"signined_times\":2},\"monthly_signin\":{},\"cumulate_signin_new\":{}}");
        const string Days = "UIRoot/POP/PanelSevenDayReward/frame/daylist/content";
        // With signined_times 2, item_1 reads as already received and item_2 is the one to take,
        // so the items count from item_0.
        Assert.True(game.Until(() => game.Ui(Days).Contains("item_2/state text=\"Взять\"")));
        Assert.Contains("item_1/state text=\"Уже получено\"", game.Ui(Days));
        game.Drain();
        game.Do("click UIRoot/POP/PanelSevenDayReward/frame/btnTake");
        // Taking sends sign-in type 2. The reply raises signined_times to 3 with the current
        // timestamp, and the reward tip then shows x1500 while item_2 turns to received.
        Assert.Equal(2, game.Request("tos_player_sign_in").Int("type"));
        game.Push("send toc_player_sign_in {\"type\":2,\"data\":{\"signined_times\":3,\"last_sginin_time\":" + TimeUtil.GetNowTimeStamp() + "}}");
        Assert.True(game.Until(() => game.Ui("UIRoot/POP/PanelRewardItemTipsWithEffect").Contains("count text=\"x1500\"")));
        Assert.Contains("item_2/state text=\"Уже получено\"", game.Ui(Days));
        game.Do("click UIRoot/POP/PanelRewardItemTipsWithEffect/close");
        game.Do("click UIRoot/POP/PanelSevenDayReward/frame/close");
        Assert.False(UIManager.IsOpen<PanelSevenDayReward>());

        // At 7 signed days none are left, so the icon must disappear.
        game.Push("send toc_player_signin_data {\"day_signin\":{\"signined_times\":7},\"monthly_signin\":{},\"cumulate_signin_new\":{}}");
        Assert.True(game.Until(() => !game.Ui(HallPage + "/icon2").Contains("imgSevenDay")));
    }

    [Fact]
    public void G4_PlayerPickedInTheRankListCanBeAddedAsFriendOnce()
    {
        game.Do("click " + HallPage + "/icon/imgRankList");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelRankList>()));
        game.Push("send toc_player_rank_list {\"name\":\"level\",\"page\":1,\"start\":0,\"size\":1,\"list\":[{\"id\":4242,\"name\":\"Boris\",\"val\":30}]}");
        // First row of the rank grid, filled from the pushed one-entry list with Boris, id 4242.
        const string Row = "UIRoot/Content/PanelRankList/Frame/Right/MiddleList/ScrollDataGrid/content/ItemRankListInfo_0";
        Assert.True(game.Until(() => game.Ui(Row).Contains("name text=\"Boris\"")));

        game.Do("click " + Row);
        // Selecting the row and then clicking AddFriend sends the add request with val 4242, the
        // id of the picked player.
        game.Do("click UIRoot/Content/PanelRankList/Frame/Right/Operate/AddFriend");
        Assert.Equal(4242, game.Request("tos_player_add_friend").Int("val"));

        // Once the friend message makes 4242 a friend, a second AddFriend click only shows the tip
        // that the player is already in the friend list. With Drain before that click, Count
        // proves that no new request was sent.
        game.Push("send toc_player_friend_msg {\"type\":\"friend\",\"friend_data\":{\"id\":4242,\"name\":\"Boris\",\"level\":30}}");
        Assert.True(game.Until(() => PlayerFriendData.singleton.isFriend(4242)));
        game.Drain();
        game.Do("click UIRoot/Content/PanelRankList/Frame/Right/Operate/AddFriend");
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip/TipsManager").Contains("Игрок уже есть в вашем списке друзей!")));
        Assert.Equal(0, game.Count("tos_player_add_friend"));

        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }
}
