using Xunit;

/// <summary>The hall's item jobs: depot, strengthen, lottery, recharge.</summary>
public partial class JobTests
{
    const string Depot = "UIRoot/Content/PanelDepot2";

    [Fact]
    public void F1_DepotListsTheServersItemsAndEquipSendsItsRequest()
    {
        // Clears both the fixture's request log and the server's received list, so the equip-data
        // request checked below is the one this depot opening sends.
        game.Drain();
        game.Do("click " + Hall + "/tabbar/depot");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelDepot>()));
        Assert.NotNull(game.Request("tos_player_item_equip_data"));
        // Push waits for the client to go quiet, so this answer arrives after the server's own
        // replies. The bag's single item, uid 7 and item 1001, is the row the grid shows as
        // "AK-47", and group 1 is the group the equip request later names.
        game.Push("send toc_player_item_equip_data {\"item_bag\":[{\"uid\":7,\"item_id\":1001,\"item_cnt\":1,\"durability\":100}],"
            + "\"equip_groups\":[{\"group_id\":1,\"equip_list\":{},\"decorations\":[]}]}");
        // The depot's dump is the failure message, which shows what the grid held instead.
        Assert.True(game.Until(() => game.Ui(Depot + "/right/ScrollDataGrid/content").Contains("AK-47")), game.Ui(Depot));

        // Instalment notices that come before any item is picked are taken without an error.
        string error = null;
        // Records only messages logged as exceptions, so warnings or errors raised by the phased
        // notices don't fail the job.
        UnityEngine.Application.LogCallback log = (text, stack, type) => { if (type == UnityEngine.LogType.Exception) error = text; };
        UnityEngine.Application.logMessageReceived += log;
        game.Push("send toc_player_phased_item_update {\"item\":{\"item_uid\":7,\"phased_number\":2}}");
        // Waits for uid 7's phased info to be stored before the delete notice, so the delete has
        // something to remove.
        Assert.True(game.Until(() => ItemDataManager.GetPhasedInfoByUid(7) != null));
        game.Push("send toc_player_phased_item_del {\"item_uid\":7}");
        Assert.True(game.Until(() => ItemDataManager.GetPhasedInfoByUid(7) == null));
        UnityEngine.Application.logMessageReceived -= log;
        Assert.Null(error);

        // Row 0 is uid 7, so the equip request must carry uid 7 and the pushed group 1.
        game.Do("click " + Depot + "/right/ScrollDataGrid/content/ItemDepotRender_0/Button");
        CDict equip = game.Request("tos_player_equip_item");
        Assert.Equal(7, equip.Int("uid"));
        Assert.Equal(1, equip.Int("group"));
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip/TipsManager").Contains("tip text=\"Надето\"")));

        // An empty grenade slot lists the depot's grenades under the weapon tab.
        game.Push("send toc_player_item_equip_data {\"item_bag\":[{\"uid\":7,\"item_id\":1001,\"item_cnt\":1,\"durability\":100},"
            + "{\"uid\":8,\"item_id\":1004,\"item_cnt\":3}],\"equip_groups\":[{\"group_id\":1,\"equip_list\":{},\"decorations\":[]}]}");
        // Waits until the new bag with item 1004 (count 3) is stored, else the grenade slot would
        // list the old depot.
        Assert.True(game.Until(() => ItemDataManager.GetDepotItem(1004) != null));
        // Group 1's equip_list is empty, so this slot has nothing equipped.
        game.Do("click " + Depot + "/leftTop/equipSlot/item_3");
        string list = game.Ui(Depot + "/right/ScrollDataGrid/content");
        Assert.Contains("txtEquipName text=\"Граната\"", list);
        Assert.DoesNotContain("AK-47", list);

        // A pick from the armor tab's drop list becomes the tab's caption.
        const string Armor = Depot + "/right/tabbar/tabArmor";
        // Clicks the armor tab at most three times, checking before each click, until the drop
        // list holds its second entry.
        for (int i = 0; i < 3 && !game.Ui(Depot + "/DropList").Contains("ItemDropListRender_1"); i++)
            game.Do("click " + Armor);
        game.Do("click " + Depot + "/DropList/list/content/ItemDropListRender_1");
        Assert.Contains("Text text=\"Шлем-каска\"", game.Ui(Armor));
        // Leaves the battle page open for the next job by name.
        BackToHall();
    }

    [Fact]
    public void F3_LotteryAsksForItsStateADrawSendsItsRequest()
    {
        // The first prize frame, whose buy_cnt label and BtnBuyOne button the job uses.
        const string Prizes = "UIRoot/Content/PanelLotteryNew/frame/FrameGrid/TopSprize/Sprize_1";
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/icon/imgLottery");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelLotteryNew>()));
        // Opening asks with time 0, while a draw sends time 1; that field tells the two requests
        // apart.
        CDict state = game.Request("tos_player_new_lottery");
        Assert.Equal(1, state.Int("lottery_type"));
        Assert.Equal(0, state.Int("time"));
        Assert.DoesNotContain("tabbar", game.Ui(Hall));

        game.Push("send toc_player_new_lottery {\"lottery_type\":1,\"time\":0,\"buy_cnt\":3}");
        Assert.True(game.Until(() => game.Ui(Prizes).Contains("buy_cnt text=\"3/99\"")));
        // Drops the opening request, so WaitFor below can only return requests sent after the buy
        // click.
        game.Drain();
        game.Do("click " + Prizes + "/BtnBuyOne");
        CDict draw = null;
        // Polls each frame until a request with time 1 arrives, skipping any other lottery
        // request.
        Assert.True(game.Until(() => (draw = game.Server.WaitFor("tos_player_new_lottery", 0)) != null && draw.Int("time") == 1));
        Assert.Equal(1, draw.Int("lottery_type"));
        // The hall's frame hides its tab bar while the lottery shows; back leads to the battle page.
        game.Do("click " + Hall + "/btnBack");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
        Assert.Contains("tabbar/battle", game.Ui(Hall));

        // Opened again, it asks for its state again.
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/icon/imgLottery");
        // The reopened panel asks again with time 0.
        Assert.Equal(0, game.Request("tos_player_new_lottery").Int("time"));
        game.Do("click " + Hall + "/btnBack");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }

    /// <summary>Closes a tip box left open and goes back to the battle page.</summary>
    void BackToHall()
    {
        // Clicks OK only when a tip box is in the dump, so a job that left none still works.
        if (game.Ui("UIRoot/Tip").Contains("PanelTip/background/btnOk"))
            game.Do("click UIRoot/Tip/PanelTip/background/btnOk");
        game.Do("click " + Hall + "/tabbar/battle");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }
}
