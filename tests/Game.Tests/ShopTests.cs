/*
 * Walks the hall's shop flows. Each pushes the bag, money or event data the flow needs, waits for
 * it to be taken in, and then clicks through, checking the requests sent and the tips shown.
 * OpenRenewalOfExpiredAk47 is shared by the purchase and recharge tests. It replaces the bag with
 * a time-limited AK-47 so that the depot's first row opens a renewal purchase.
 */
using Xunit;

/// <summary>The hall's shop jobs: strengthen list, lottery reward, mall purchase, recharge, a mall line sent to a friend.</summary>
public partial class JobTests
{
    const string Strengthen = "UIRoot/Content/PanelStrengthen/weapon_list/content";
    const string Buy = "UIRoot/POP/PanelBuy/frame";

    [Fact]
    public void K1_EnhanceIconListsTheDepotWeaponsAndAPickOpensThatWeaponsDetail()
    {
        // Of the three bag items, 1001 and 1005 get rows in the strengthen list and 5047 gets
        // none.
        game.Push("send toc_player_item_equip_data {\"item_bag\":[{\"uid\":7,\"item_id\":1001,\"item_cnt\":1,\"durability\":100},"
            + "{\"uid\":8,\"item_id\":1005,\"item_cnt\":1,\"durability\":100},{\"uid\":9,\"item_id\":5047,\"item_cnt\":1}],"
            + "\"equip_groups\":[{\"group_id\":1,\"equip_list\":{},\"decorations\":[]}]}");
        // The wait is on item 1005, so the click below sees the new bag.
        Assert.True(game.Until(() => ItemDataManager.GetDepotItem(1005) != null));
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/icon/imgEnhance");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelStrengthen>()));
        // The strengthen panel replaces the hall battle panel and asks for strengthen data.
        Assert.False(UIManager.IsOpen<PanelHallBattle>());
        Assert.NotNull(game.Request("tos_player_weapon_strengthen_data"));
        string list = game.Ui(Strengthen);
        Assert.Contains("item_0/name text=\"AK-47\"", list);
        Assert.Contains("item_1/name text=\"AWM\"", list);
        Assert.DoesNotContain("item_2", list);

        game.Do("click " + Strengthen + "/item_1");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelStrengthenDetail>()));
        Assert.Contains("name_txt text=\"AWM\"", game.Ui("UIRoot/Content/PanelStrengthenDetail/MainFrame"));
        BackToHall();
    }

    [Fact]
    public void K2_ALotteryDrawsPushedRewardShowsItsItemsInTheRewardPopUp()
    {
        const string Reward = "UIRoot/POP/PanelGetItem";
        game.Do("click UIRoot/Content/PanelHallBattle/icon/imgLottery");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelLotteryNew>()));
        game.Push("send toc_player_new_lottery {\"lottery_type\":1,\"time\":1,\"buy_cnt\":4,"
            + "\"items\":[{\"ID\":1001,\"cnt\":1,\"day\":7},{\"ID\":5047,\"cnt\":2,\"day\":0}],\"exists\":[false,false]}");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelGetItem>()));
        string items = game.Ui(Reward + "/item_list/content");
        Assert.Contains("item_0/Text text=\"AK-47(7 д.)\"", items);
        Assert.Contains("item_1/Text text=\"Карта тренировки\"", items);
        Assert.Contains("item_1/Num text=\"X2\"", items);
        Assert.Contains("buy_cnt text=\"4/99\"", game.Ui("UIRoot/Content/PanelLotteryNew/frame/FrameGrid/TopSprize/Sprize_1"));

        game.Do("click " + Reward + "/close_btn");
        Assert.False(UIManager.IsOpen<PanelGetItem>());
        game.Do("click " + Hall + "/btnBack");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }

    [Fact]
    public void K3_RenewingAnExpiredWeaponSendsTheBuyRequestWithTheMallLinesId()
    {
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"add_money\",\"typ\":\"diamond\",\"val\":1000}}");
        // Waiting on the diamond value ensures the buy below is not short of money.
        Assert.True(game.Until(() => PlayerSystem.roleData.diamond == 1000));
        OpenRenewalOfExpiredAk47();
        Assert.Contains("title_txt text=\"Продлить\"", game.Ui(Buy));
        // ItemBuyRender_1 picks the second price, 300, which goes out as price_index 1 with the
        // mall line's id 1.
        game.Do("click " + Buy + "/group/ItemBuyRender_1");
        Assert.Contains("price_txt text=\"300\"", game.Ui(Buy));
        game.Drain();
        game.Do("click " + Buy + "/btnBuy");
        CDict buy = game.Request("tos_player_buy_item");
        Assert.Equal(1, buy.Int("mall_id"));
        Assert.Equal(1, buy.Int("price_index"));
        // The buy panel closes at once, and the success tip comes afterwards.
        Assert.False(UIManager.IsOpen<PanelBuy>());
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip/TipsManager").Contains("tip text=\"Успешная покупка\"")));
        BackToHall();
    }

    [Fact]
    public void K4_ShortOfDiamondsTheRechargeReachesThePlatformSdkWhichAnswersUnpaid()
    {
        // Recharge is switched on for Android and diamonds are set to 0, so the buy has to turn
        // into a recharge offer.
        game.Push("json {\"typ\":\"player\",\"key\":\"server_value\",\"val\":{\"recharge_open_android\":true}}");
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"add_money\",\"typ\":\"diamond\",\"val\":0}}");
        Assert.True(game.Until(() => PlayerSystem.roleData.diamond == 0 && GlobalConfig.serverValue.recharge_open_android));
        OpenRenewalOfExpiredAk47();
        game.Drain();
        game.Do("click " + Buy + "/btnBuy");
        // When short of diamonds, no buy request is sent; the tip offers a recharge instead.
        Assert.Equal(0, game.Count("tos_player_buy_item"));
        Assert.Contains("Мало  алмазов, пополнить?", game.Ui("UIRoot/Tip/PanelTip"));
        game.Do("click UIRoot/Tip/PanelTip/background/btnOk");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelRecharge>()));

        string answer = null;
        // The handler records only the method name. It is removed right after the click, so the
        // check relies on the platform answering during the click itself.
        System.Action<string, string, string> heard = (receiver, method, message) => answer = method;
        PlatformSDK.NativePlatform.MessageToUnity += heard;
        game.Do("click UIRoot/Content/PanelRecharge/recharge_view/good_list/content/Render_0/buy_btn");
        PlatformSDK.NativePlatform.MessageToUnity -= heard;
        Assert.Equal("RusPayFailure", answer);
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip/TipsManager").Contains("tip text=\"Не успешно пополнить\"")));

        // The buy panel is still open under the recharge and is closed before returning.
        game.Do("click " + Buy + "/btnClose");
        BackToHall();
    }

    [Fact]
    public void K5_AMallLinesSendButtonSendsItAtThePickedPriceToThePickedFriend()
    {
        const string Send = "UIRoot/POP/PanelMallSend/frame";
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"level_up\",\"val\":10}}");
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"add_money\",\"typ\":\"diamond\",\"val\":1000}}");
        game.Push("send toc_player_friend_data {\"friend_list\":[{\"id\":2001,\"name\":\"Друг1\"},{\"id\":2002,\"name\":\"Друг2\"}]}");
        game.Push("send toc_player_eventlist {\"list\":[{\"id\":121,\"open\":true},{\"id\":131,\"open\":true}]}");
        // Level 10, the diamonds, both friends and event 131 being open are all awaited before the
        // event path is clicked.
        Assert.True(game.Until(() => PlayerSystem.roleData.diamond == 1000 && PlayerSystem.roleData.level == 10
            && PlayerFriendData.singleton.friendList.Count == 2 && ActivityFrameDataManager.isEventOpen(131)));
        // The level-up panel raised by the level push is hidden directly, so it cannot block the
        // clicks.
        UIManager.HidePanel<PanelRoleLevelup>();
        game.Do("click UIRoot/Content/PanelHallBattle/icon/imgEvent");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelEvent>()));
        game.Do("click UIRoot/POP/PanelEvent/titles/content/PanelHalloween1");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHalloween1>()));
        game.Do("click UIRoot/POP/PanelHalloween1/btn_buy");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelMall>()));
        game.Do("click UIRoot/Content/PanelMall/list/content/item_4/btnSend");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelMallSend>()));
        Assert.Contains("name_txt text=\"AWM\"", game.Ui(Send));
        game.Do("click " + Send + "/group/ItemBuyRender_1");
        game.Do("click " + Send + "/friend_list/content/item_1");
        Assert.Contains("price_txt text=\"360\"", game.Ui(Send));
        game.Drain();
        game.Do("click " + Send + "/btnSend");
        CDict gift = game.Request("tos_player_send_mail_gift");
        Assert.Equal(2002, gift.Int("friend_id"));
        Assert.Equal(5, gift.Int("mall_id"));
        Assert.Equal(1, gift.Int("price_index"));
        // The send panel closes asynchronously, and the gift tip is checked after it does.
        Assert.True(game.Until(() => !UIManager.IsOpen<PanelMallSend>()));
        Assert.Contains("tip text=\"Подарок отправлен\"", game.Ui("UIRoot/Tip/TipsManager"));
        BackToHall();
    }

    /// <summary>From the depot tab, an expired AK-47 opens its renewal purchase.</summary>
    void OpenRenewalOfExpiredAk47()
    {
        game.Do("click " + Hall + "/tabbar/depot");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelDepot>()));
        game.Push("send toc_player_item_equip_data {\"item_bag\":[{\"uid\":7,\"item_id\":1001,\"item_cnt\":1,\"durability\":100,"
            + "\"create_time\":10,\"time_limit\":1000}],\"equip_groups\":[{\"group_id\":1,\"equip_list\":{},\"decorations\":[]}]}");
        // The wait is on time_limit 1000, so the click uses this bag rather than an earlier one
        // holding the same item.
        Assert.True(game.Until(() => ItemDataManager.GetDepotItem(1001) != null && ItemDataManager.GetDepotItem(1001).time_limit == 1000));
        game.Do("click " + Depot + "/right/ScrollDataGrid/content/ItemDepotRender_0/Button");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBuy>()));
    }
}
