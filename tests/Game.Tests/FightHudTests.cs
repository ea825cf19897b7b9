/*
 * Exercises the in-fight HUD of the team, survival and bomb modes by pushing server messages as
 * text, then reading the UI tree as strings or checking panels and singletons. Every test opens
 * with EnterModeFight, sometimes passing an extra message that sets the mode's state, and closes
 * with LeaveModeFight, so fights never overlap. Anything the client updates asynchronously is
 * awaited with game.Until. Plain asserts are used only after a waited-for sign has shown that the
 * update arrived, or right after a click whose effect the test treats as immediate.
 */
using UnityEngine;
using Xunit;

public partial class JobTests
{
    [Fact]
    public void N1_AJoiningPlayerIsToldAndHisKillOfThePlayerShowsInTheFeedAndOnTheDeathScreen()
    {
        // The joining role is in camp 2, and the feed must announce its entry before any kill is
        // sent.
        EnterModeFight("team");
        game.Push("send toc_fight_join {\"role\":{\"id\":3,\"pid\":3,\"pos\":[5,0,5],\"life\":100,\"last_armor\":30,\"state\":1,\"camp\":2,"
            + "\"name\":\"Novy\",\"level\":1,\"area\":\"\",\"start_camp\":2,\"buff_list\":[],\"prop\":{\"MaxHP\":100,\"MaxArmor\":100,\"DispPart\":[\"4002\"]}}}");
        Assert.True(game.Until(() => game.Ui(Battle + "/KillInfo").Contains("tip text=\"<color=#00d2ff>Novy</color> Вход в игру\"")));

        // Actor 1 is the player and actor 3 the joiner, so this message has the joiner kill the
        // player with a part 1 hit and a revive time of 5. That drives both the feed row and the
        // death screen checked below.
        game.Push("send toc_fight_actor_die {\"actor_id\":1,\"killer\":3,\"weapon\":1001,\"atk_type\":0,\"part\":1,\"across_wall\":false,"
            + "\"multi_kill\":1,\"revive_time\":5,\"timeStamp\":1,\"diePos\":[0,0,0],\"killerPos\":[5,0,5]}");
        Assert.True(game.Until(() => game.Ui(Battle + "/KillInfo").Contains("item_0/rightname text=\"<color=#ff8a00>tester1</color>\"")));
        string feed = game.Ui(Battle + "/KillInfo");
        Assert.Contains("item_0/leftname text=\"<color=#00d2ff>Novy</color>\"", feed);
        // With part 1 in the die message, the feed entry must carry the shothead sprite.
        Assert.Contains("item_0/Icon sprite=shothead", feed);
        string hud = game.Ui(Battle);
        Assert.Contains("HarmList/killer text=\"Novy\"", hud);
        // The death screen names the killer and, with a revive time set, shows the revive progress
        // text.
        Assert.Contains("ProgressBar/Text text=\"Воскрешаем...\"", hud);
        // The record panel's close button is checked without a wait, so closing it must take
        // effect within the click.
        game.Do("click " + Battle + "/ViewBattlingMode");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattleRecord>()));
        game.Do("click UIRoot/POP/PanelBattleRecord/btnClose");
        Assert.False(UIManager.IsOpen<PanelBattleRecord>());

        LeaveModeFight();
    }

    [Fact]
    public void N2_TheSwitchButtonShowsTheNextWeaponOnTheHudAndSendsTheSwitch()
    {
        EnterModeFight("team");
        // Two weapons are listed with WEAPON1 (item 1001) in hand, and the switch control shows
        // the held weapon's name until a switch.
        game.Push("send toc_fight_equip_info {\"list\":[{\"type\":\"WEAPON1\",\"itemid\":1001,\"cur_count\":30,\"ext_count\":90,\"max_count\":30,\"awaken_props\":[]},"
            + "{\"type\":\"WEAPON2\",\"itemid\":1008,\"cur_count\":12,\"ext_count\":36,\"max_count\":12,\"awaken_props\":[]}],\"weapon\":\"WEAPON1\",\"weaponVer\":1}");
        Assert.True(game.Until(() => game.Ui(Battle + "/SwitchGun").Contains("stackitem/name text=\"AK-47\"")));

        // The switch request is read after a Drain, and it must name WEAPON2, the only other slot.
        game.Drain();
        game.Do("click " + Battle + "/SwitchGun");
        Assert.Equal("WEAPON2", game.Request("tos_fight_switch_weapon").Str("weapon"));
        Assert.True(game.Until(() => game.Ui(Battle + "/SwitchGun").Contains("stackitem/name text=\"Пистолет\"")));
        // After the switch, the ammo text is the second weapon's cur_count over its ext_count: 12
        // and 36 give "12 / 36".
        Assert.Contains("bullet_txt text=\"12 / 36\"", game.Ui(Battle + "/SwitchGun"));
        // A press on Shoot must send a fire request, and the up event ends the press begun by
        // down.
        game.Do("down " + Battle + "/Shoot");
        Assert.NotNull(game.Request("tos_fight_fire"));
        game.Do("up " + Battle + "/Shoot");

        LeaveModeFight();
    }

    [Fact]
    public void N3_ASurvivalFightsNewRoundReachesTheScorePanelWithTheRoundsTask()
    {
        // The survival state is pushed as part of entering, with three total rounds and two of
        // four boxes left; the score panel must open with the fight.
        EnterModeFight("survival", "send toc_fight_survival_state {\"revivecoin\":3,\"supplypoint\":150,\"survival_buff\":0,\"total_box\":4,"
            + "\"remain_box\":2,\"total_round\":3,\"stage_level\":1}");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattleSurvivalScore>()));

        // A fight state for round 2 must move the score panel's round value to 2 and set its task
        // text.
        game.Push("send toc_fight_state {\"state\":{\"state\":1,\"round\":2,\"last_win\":0,\"final_win\":0}}");
        const string Score = "UIRoot/POP/PanelBattleSurvivalScore";
        Assert.True(game.Until(() => game.Ui(Score).Contains("info/round/value text=\"2\"")));
        Assert.Contains("task/text text=\"Уничтожьте всех врагов\"", game.Ui(Score));
        // Teammate 2 joins and is then set to life 0 and state 3, after which the HUD's direction
        // tip must show the time0 sprite.
        game.Push(Teammate(2, "Mate", 80));
        game.Push("send toc_fight_actorstate {\"list\":[{\"id\":2,\"life\":0,\"pos\":[2,0,3],\"state\":3,\"camp\":1,\"god_end\":0,\"immune\":0,"
            + "\"actor_type\":0,\"fight_level\":0,\"buff_list\":[]}]}");
        Assert.True(game.Until(() => game.Ui(Battle).Contains("DirectionTip/Offset/sec1 sprite=time0")));

        LeaveModeFight();
    }

    [Fact]
    public void N4_TheControlLayoutFromTheBattleSettingsSavesAMovedControlWhichTheHudTakes()
    {
        // The editor is reached from the HUD's settings button through the settings tab, and it
        // replaces the parameter panel while open.
        const string Editor = "UIRoot/POP/PanelUserDefine";
        EnterModeFight("team");
        game.Do("click " + Battle + "/Setting");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelParamSetting>()));
        game.Do("click UIRoot/POP/PanelSetting/tabBtn/TabBtnSet");
        game.Do("click UIRoot/POP/PanelParamSetting/set/UserDefine");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelUserDefine>()));
        Assert.False(UIManager.IsOpen<PanelParamSetting>());

        game.Do("down " + Editor + "/Shoot");
        // The drag offset of -60 and 40 moves Shoot from its default of (-200, 200), the position
        // checked after the reset below, to (-260, 240).
        game.Do("drag " + Editor + "/Shoot -60 40");
        game.Do("up " + Editor + "/Shoot");
        game.Do("click " + Editor + "/comfirm");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelParamSetting>()));
        Assert.False(UIManager.IsOpen<PanelUserDefine>());
        // The saved layout string holds the control name and its new coordinates separated by the
        // URL-encoded tab %09, stored under this PlayerPrefs key.
        Assert.Contains("Shoot%09-260%09240%09", PlayerPrefs.GetString("user_set_battle_ui_pos_03"));
        game.Do("click UIRoot/POP/PanelSetting/return");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattle>()));
        Assert.True(UIManager.IsOpen<PanelBattleRadar>());
        // The crosshair must still be in the HUD that returns after the settings close, next to
        // the open radar panel.
        Assert.StartsWith(Battle + "/CrossHair", game.Ui(Battle + "/CrossHair"));
        Assert.Equal(new Vector2(-260, 240), GameObject.Find(Battle + "/Shoot").GetComponent<RectTransform>().anchoredPosition);

        // The default layout back, for the fights after this one.
        game.Do("click " + Battle + "/Setting");
        game.Do("click UIRoot/POP/PanelSetting/tabBtn/TabBtnSet");
        game.Do("click UIRoot/POP/PanelParamSetting/set/UserDefine");
        // Reset in the editor brings back the default layout, which the HUD then shows as (-200,
        // 200) for Shoot.
        game.Do("click " + Editor + "/reset");
        game.Do("click UIRoot/POP/PanelSetting/return");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattle>()));
        Assert.Equal(new Vector2(-200, 200), GameObject.Find(Battle + "/Shoot").GetComponent<RectTransform>().anchoredPosition);

        LeaveModeFight();
    }

    [Fact]
    public void N5_ABombFightEnteredWithTheBombSetKnowsTheMapsBombSite()
    {
        // The bomb info is pushed on entry with bomb_holder 1; the test expects it to yield
        // exactly one bomb site, whose z is 1.
        EnterModeFight("explode", "send toc_fight_bomb_info {\"bomb_holder\":1,\"bomb_point\":[1,2,0,3]}");
        // IsC4BombPlaced must turn true from this entry message alone, with no plant happening in
        // the fight.
        Assert.True(game.Until(() => BurstBehavior.singleton.IsC4BombPlaced()));
        Assert.Single(BurstBehavior.singleton.BombPointList);
        Assert.Equal(1f, BurstBehavior.singleton.BombPointList[0].z);

        LeaveModeFight();
    }
}
