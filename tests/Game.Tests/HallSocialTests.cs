/*
 * Exercises the hall's social, chat, event and error flows by pushing server data and clicking
 * through panels. H1 seeds corps and family data, opens each from the social hub, and backs out
 * one page at a time to the hall's first page. H2 sends a world chat line and receives one. H3
 * moves between event views and then into the mall. H4 checks that an error with a sid no request
 * waits on still shows a tip. H1 ends with a corps quit that clears the joined state it set up.
 */
using Xunit;

public partial class JobTests
{
    /// <summary>
    /// Path of the social hub panel under the content root.
    /// </summary>
    const string Socity = "UIRoot/Content/PanelSocity";

    [Fact]
    public void H1_TheSocialHubReachesTheCorpsMembersAndTheFamilyAndBackEndsOnTheHallsFirstPage()
    {
        // The member list has two entries, so the corps panel shows 2 of max_member 30; the second
        // member, with type 3 and level 7, fills the row checked below.
        game.Push("send toc_corps_data {\"data\":{\"corps_id\":5,\"name\":\"Wolves\",\"max_member\":30,\"member_list\":[{\"id\":1,\"name\":\"tester1\",\"member_type\":1,\"handle\":1},{\"id\":2,\"name\":\"Ann\",\"level\":7,\"member_type\":3,\"handle\":1}]}}");
        game.Push("send toc_family_family_list {\"max_family_cnt\":2,\"family_list\":[{\"relative\":\"\",\"data\":{\"id\":9,\"name\":\"Oleg\"},\"value\":1}]}");
        // Both data sets must be applied before the hub opens: the player counts as in a corps,
        // and the family's open slots equal max_family_cnt 2.
        Assert.True(game.Until(() => CorpsDataManager.IsJoinCorps() && FamilyDataManager.Instance.OpenSlotNum == 2));

        game.Do("click " + Hall + "/btnSocity");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelSocity>()));
        game.Do("click " + Socity + "/corps");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelCorps>()));
        Assert.Contains("info/member text=\"2/30\"", game.Ui("UIRoot/Content/PanelCorps"));
        Assert.Contains("position text=\"Участник\"", game.Ui("UIRoot/Content/PanelCorps/members/content"));
        Assert.Contains("lvl text=\"7 ур\"", game.Ui("UIRoot/Content/PanelCorps/members/content"));

        // The hall's btnBack steps back one page at a time: corps to hub, family to hub, then hub
        // to the battle page.
        game.Do("click " + Hall + "/btnBack");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelSocity>()));
        game.Do("click " + Socity + "/family");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelFamily>()));
        Assert.Contains("member_0/Name/Label text=\"Oleg\"", game.Ui("UIRoot/Content/PanelFamily/list"));

        game.Do("click " + Hall + "/btnBack");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelSocity>()));
        game.Do("click " + Hall + "/btnBack");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        // On the first page, back does nothing: the battle page stays and the login panel does not
        // open.
        game.Do("click " + Hall + "/btnBack");
        Assert.True(UIManager.IsOpen<PanelHallBattle>());
        Assert.False(UIManager.IsOpen<PanelLogin>());
        // Quitting must clear the corps membership this test set up.
        game.Push("send toc_corps_quit {}");
        Assert.True(game.Until(() => !CorpsDataManager.IsJoinCorps()));
    }

    [Fact]
    public void H2_AWorldChatLineTypedInTheHallIsSentAndAPushedOneShows()
    {
        const string Chat = "UIRoot/Chat/PanelChatSmall";
        game.Do("click " + Hall + "/btnChat");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelChatSmall>()));
        game.Drain();
        // The typed text must be sent as msg on the CC_LOCALSERVER channel.
        game.Do("type " + Chat + "/input Всем привет");
        game.Do("click " + Chat + "/send");
        CDict sent = game.Request("tos_player_chat");
        Assert.Equal("Всем привет", sent.Str("msg"));
        Assert.Equal((int)CHAT_CHANNEL.CC_LOCALSERVER, sent.Int("channel"));

        // A message pushed on channel 1 must appear in the small chat's list.
        game.Push("send toc_player_chat_msg {\"channel\":1,\"from\":77,\"name\":\"Vasya\",\"msg\":\"Кто в бой?\",\"level\":5}");
        Assert.True(game.Until(() => game.Ui(Chat + "/list").Contains("Кто в бой?")));
        game.Do("click " + Chat + "/close");
        Assert.False(UIManager.IsOpen<PanelChatSmall>());
    }

    [Fact]
    public void H3_AnEventTabOpensItsViewAndTheHalloweenViewLeadsToTheMall()
    {
        // Events 121 and 131 are marked open, and the test waits on 131 before opening the event
        // panel.
        game.Push("send toc_player_eventlist {\"list\":[{\"id\":121,\"open\":true},{\"id\":131,\"open\":true}]}");
        Assert.True(game.Until(() => ActivityFrameDataManager.isEventOpen(131)));
        game.Do("click " + HallPage + "/icon/imgEvent");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelEvent>()));
        const string Titles = "UIRoot/POP/PanelEvent/titles/content";
        // Each title swaps the view, so only one of the two event views is open at a time.
        game.Do("click " + Titles + "/PanelItemDropDouble");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelItemDropDouble>()));
        Assert.False(UIManager.IsOpen<PanelHalloween1>());

        game.Do("click " + Titles + "/PanelHalloween1");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHalloween1>()));
        Assert.False(UIManager.IsOpen<PanelItemDropDouble>());
        // The buy button must open the mall and close both the event panel and its view.
        game.Do("click UIRoot/POP/PanelHalloween1/btn_buy");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelMall>()));
        Assert.False(UIManager.IsOpen<PanelEvent>());
        Assert.False(UIManager.IsOpen<PanelHalloween1>());

        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }

    [Fact]
    public void H4_AnErrorPushedForARequestWithNoCallbackShowsItsTip()
    {
        // The sid here matches no request the client is waiting on; the tip must still appear from
        // err_code and err_msg.
        game.Push("send toc_player_err_msg {\"err_code\":3,\"err_msg\":\"coin\",\"sid\":9999}");
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip").Contains("text=\"Недостаточно монет\"")));
    }
}
