/*
 * Plays fight and hall features end to end. Each test pushes server messages into game, drives
 * touches and clicks, and then waits with Until for either the dumped UI text or the requests the
 * client sent. A UI check passes when game.Ui returns a dump that contains a child path together
 * with its text or sprite. Drain comes right before any action whose request is checked next. Each
 * test ends by leaving the fight or going back to the hall battle page.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs that a config row used to stop: the rescue, mode scores, aiming, the grenade, awakening, the stone exchange.</summary>
public partial class JobTests
{
    [Fact]
    public void T1_ADyingTeammateBesideTheSurvivorGetsTheRescueButton()
    {
        EnterModeFight("survival");
        game.Push(WalkingGameInfo());
        // Teammate 3 joins in camp 1 at [0,0,4] with 100 life and state 1.
        game.Push("send toc_fight_join {\"role\":{\"id\":3,\"pid\":3,\"pos\":[0,0,4],\"life\":100,\"last_armor\":0,\"state\":1,\"camp\":1,"
            + "\"name\":\"Mate\",\"level\":1,\"area\":\"\",\"start_camp\":1,\"buff_list\":[],\"prop\":{\"MaxHP\":100,\"MaxArmor\":100,\"DispPart\":[\"4002\"]}}}");
        // The next state update drops actor 3 to life 0 with state 3, and its position stays
        // [0,0,4].
        game.Push("send toc_fight_actorstate {\"list\":[{\"id\":3,\"life\":0,\"pos\":[0,0,4],\"state\":3,\"camp\":1,\"buff_list\":[]}]}");
        // Right after the update the rescue button is still absent, and it has to appear only once
        // the joystick has moved the player.
        Assert.DoesNotContain("RescueBtn", game.Ui(Battle));
        PushJoystickUp();
        Assert.True(game.Until(() => game.Ui(Battle).Contains("RescueBtn")));
        game.Do("touch 1 ended 0 0");

        LeaveModeFight();
    }

    [Fact]
    public void T2_AnArenaFightShowsBothCampsWinsAndADaggerFightTheCampsKillsOnTheHud()
    {
        EnterModeFight("arena");
        // Arena counters come from the camps' win values. Camp 1 with win 2 must draw digit b_2
        // under uniondeadcount, and camp 2 with win 1 draws b_1 under rebeldeadcount.
        game.Push(GameInfo(100).Replace("\"camps\":[]", "\"camps\":[{\"camp\":1,\"win\":2},{\"camp\":2,\"win\":1}]"));
        Assert.True(game.Until(() => game.Ui(Battle + "/ViewBattlingMode").Contains("uniondeadcount/UIImgNumText/bit_0 sprite=b_2")));
        Assert.Contains("rebeldeadcount/UIImgNumText/bit_0 sprite=b_1", game.Ui(Battle + "/ViewBattlingMode"));
        LeaveModeFight();

        EnterModeFight("dagger");
        // In the dagger fight the camps carry no win values, so the counters are checked only
        // after the kill pushed next.
        game.Push(GameInfo(100).Replace("\"camps\":[]", "\"camps\":[{\"camp\":1},{\"camp\":2}]"));
        game.Push("send toc_fight_join {\"role\":{\"id\":2,\"pid\":2,\"pos\":[2,0,3],\"life\":100,\"state\":1,\"camp\":2,\"name\":\"Foe\",\"start_camp\":2,"
            + "\"buff_list\":[],\"prop\":{\"MaxHP\":100,\"MaxArmor\":100,\"DispPart\":[\"4002\"]}}}");
        // Killer 1 kills Foe, actor 2 of camp 2. The asserts then expect b_1 under uniondeadcount
        // and b_0 under rebeldeadcount, so in this mode the HUD counts kills per camp.
        game.Push("send toc_fight_actor_die {\"actor_id\":2,\"killer\":1,\"weapon\":1001,\"part\":1,\"multi_kill\":1,\"timeStamp\":1,\"diePos\":[2,0,3],\"killerPos\":[0,0,0]}");
        Assert.True(game.Until(() => game.Ui(Battle + "/ViewBattlingMode").Contains("uniondeadcount/UIImgNumText/bit_0 sprite=b_1")));
        Assert.Contains("rebeldeadcount/UIImgNumText/bit_0 sprite=b_0", game.Ui(Battle + "/ViewBattlingMode"));
        LeaveModeFight();
    }

    [Fact]
    public void T3_AFingerOnTheRightHalfTurnsTheView()
    {
        EnterFight();
        game.Push(GameInfo(100));
        Assert.True(game.Until(() => GameObject.Find(Battle).GetComponent<Canvas>().enabled));
        // Drain runs before the drag, so the move request waited for is one sent during the drag.
        game.Drain();
        // Touch 2 starts at x 900 and moves right by 100 twice at the same y, which is a purely
        // horizontal drag. The wait expects a tos_fight_move whose angleY is not 0.
        game.Do("touch 2 began 900 300");
        game.Do("touch 2 moved 1000 300");
        game.Do("touch 2 moved 1100 300");
        Assert.True(game.Until(() =>
        {
            CDict move = game.Server.WaitFor("tos_fight_move", 0);
            return move != null && move.Int("angleY") != 0;
        }));
        game.Do("touch 2 ended 1000 300");

        LeaveFight();
    }

    [Fact]
    public void T4_TheGrenadeButtonThrowsTheGrenade()
    {
        EnterModeFight("team");
        // The loadout holds rifle 1001 in WEAPON1, which is also the held weapon, and one grenade
        // 1004 in the GRENADE slot with cur_count 1.
        game.Push("send toc_fight_equip_info {\"list\":[{\"type\":\"WEAPON1\",\"itemid\":1001,\"cur_count\":30,\"ext_count\":90,\"max_count\":30,\"awaken_props\":[]},"
            + "{\"type\":\"GRENADE\",\"itemid\":1004,\"cur_count\":1,\"ext_count\":0,\"max_count\":1,\"awaken_props\":[]}],\"weapon\":\"WEAPON1\",\"weaponVer\":1}");
        // Waiting for the AK-47 label on SwitchGun makes sure the equip info is applied before the
        // grenade button is clicked.
        Assert.True(game.Until(() => game.Ui(Battle + "/SwitchGun").Contains("stackitem/name text=\"AK-47\"")));
        game.Drain();
        game.Do("click " + Battle + "/Grenade");
        // The throw is checked as a tos_fight_atk request.
        Assert.NotNull(game.Request("tos_fight_atk"));

        LeaveModeFight();
    }

    [Fact]
    public void T6_AWeaponAtTheLastStrengthenLevelUpgradesToTheAwakeningStateWhichOpensTheAwakening()
    {
        const string Detail = "UIRoot/Content/PanelStrengthenDetail/MainFrame/grid";
        // The level is raised to 20, and the level-up popup is hidden before the hall is clicked.
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"level_up\",\"val\":20}}");
        Assert.True(game.Until(() => PlayerSystem.roleData.level == 20));
        UIManager.HidePanel<PanelRoleLevelup>();
        // Bag item uid 7 holds weapon 1001, and the strengthen data then puts 1001 at level 7 with
        // state 2.
        game.Push("send toc_player_item_equip_data {\"item_bag\":[{\"uid\":7,\"item_id\":1001,\"item_cnt\":1,\"durability\":100}],"
            + "\"equip_groups\":[{\"group_id\":1,\"equip_list\":{},\"decorations\":[]}]}");
        game.Push("send toc_player_weapon_strengthen_data {\"strengthen_list\":[{\"weapon_id\":1001,\"level\":7,\"state\":2}]}");
        game.Do("click UIRoot/Content/PanelHallBattle/icon/imgEnhance");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelStrengthen>()));
        game.Do("click " + Strengthen + "/item_0");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelStrengthenDetail>()));
        game.Do("click " + Detail + "/upgrade_btn");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelWeaponUpgrade>()));
        // The popup lists 9, which matches the "1/9" shown after the upgrade and the level 9 that
        // later counts as full.
        Assert.Contains("prop_txt_0/Text1 text=\"9\"", game.Ui("UIRoot/POP/PanelWeaponUpgrade"));
        game.Drain();
        game.Do("click UIRoot/POP/PanelWeaponUpgrade/upgrade_btn");
        // The upgrade request names the bag uid 7, not the item id 1001.
        Assert.Equal(7, game.Request("tos_player_upgrade_weapon_strengthen_state").Int("weapon_uid"));
        // The server reply moves weapon 1001 to state 3, after which the detail frame must read
        // "ур 1/9".
        game.Push("send toc_player_upgrade_weapon_strengthen_state {\"weapon_id\":1001,\"state\":3}");
        Assert.True(game.Until(() => game.Ui("UIRoot/Content/PanelStrengthenDetail/MainFrame").Contains("info_txt text=\"ур 1/9\"")));
        UIManager.HidePanel<PanelWeaponUpgrade>();

        // Level 9 in state 3 makes IsFullStrengthen(1001) true, and that is waited for before
        // active_btn is clicked.
        game.Push("send toc_player_weapon_strengthen_data {\"strengthen_list\":[{\"weapon_id\":1001,\"level\":9,\"state\":3}]}");
        Assert.True(game.Until(() => StrengthenModel.Instance.IsFullStrengthen(1001)));
        game.Do("click " + Detail + "/active_btn");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelWeaponWakeup>()));
        UIManager.HidePanel<PanelWeaponWakeup>();
        BackToHall();
    }

    [Fact]
    public void T7_TheLotterysTopazExchangeShowsItsDiamondPriceAndSells()
    {
        // 300 diamonds are added before the lottery opens. The topaz exchange then shows a cost of
        // 10, and exchanging sends item_id 5041.
        game.Push("json {\"typ\":\"player\",\"key\":\"attribute\",\"val\":{\"key\":\"add_money\",\"typ\":\"diamond\",\"val\":300}}");
        game.Do("click UIRoot/Content/PanelHallBattle/icon/imgLottery");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelLotteryNew>()));
        game.Do("click UIRoot/Content/PanelLotteryNew/frame/TabBtn/Grid_tab/BtnTab_2/Btn_change");
        Assert.True(game.Until(() => game.Ui("UIRoot/POP/PanelLotteryExchange").Contains("cost_txt text=\"10\"")));
        game.Drain();
        game.Do("click UIRoot/POP/PanelLotteryExchange/frame/btnExchange");
        Assert.Equal(5041, game.Request("tos_player_new_exchange_lottery").Int("item_id"));
        UIManager.HidePanel<PanelLotteryExchange>();
        game.Do("click " + Hall + "/btnBack");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelHallBattle>()));
    }
}
