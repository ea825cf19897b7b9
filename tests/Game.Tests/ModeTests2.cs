/*
 * Carries the mode checks on to the bomb, hide and mech rules, using the same enter and leave
 * helpers. The bomb and hide tests also check that their behaviour's singleton is cleared once the
 * scene is left.
 */
using UnityEngine;
using Xunit;

public partial class JobTests
{
    [Fact]
    public void Q4_ABombFightRunsTheBurstScriptWhichPlacesTheC4WhereThePushedBombInfoSaysItWasSet()
    {
        EnterModeFight("explode");
        Assert.NotNull(GameObject.Find("Driver/BattleModeScript").GetComponent<BurstBehavior>());

        // The test expects this bomb_point list to leave bomb_placed_point at 1 and IsC4BombPlaced
        // true.
        game.Push("send toc_fight_bomb_info {\"bomb_holder\":1,\"bomb_point\":[1,2,0,3]}");
        Assert.True(game.Until(() => BurstBehavior.singleton != null && BurstBehavior.singleton.IsC4BombPlaced()));
        Assert.Equal(1, BurstBehavior.singleton.bomb_placed_point);

        LeaveModeFight();
        // The singleton is cleared on leaving, so a later bomb fight starts with no placed C4.
        Assert.Null(BurstBehavior.singleton);
    }

    [Fact]
    public void Q5_AHideFightRunsTheHideScriptWhoseInitStateShowsTheCampNotice()
    {
        EnterModeFight("hide");
        Assert.NotNull(GameObject.Find("Driver/BattleModeScript").GetComponent<HideBehavior>());

        game.Push("send toc_fight_state {\"state\":{\"state\":2,\"round\":1,\"last_win\":0,\"final_win\":0}}");
        // The hide state comes after the fight state. Only then does the notice show the
        // hide_init_camp sprite.
        game.Push("send toc_fight_hide_state {\"state\":0}");
        Assert.True(game.Until(() => game.Ui(Battle).Contains("NoticePanel/Img sprite=hide_init_camp")));

        LeaveModeFight();
        Assert.Null(HideBehavior.singleton);
    }

    [Fact]
    public void Q6_AMechFightWhoseGameInfoFollowsTheLoadedSceneOpensTheMechPanel()
    {
        // Here game info is pushed after EnterFight returns, so the mech panel must open from game
        // info that arrives after the scene has loaded.
        EnterFight("gundam");
        game.Push(GameInfo(100));
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattleGundam>()));
        LeaveModeFight();
    }
}
