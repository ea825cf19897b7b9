using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs, in the order a user reaches them; each file of this class holds a part.</summary>
[Collection("game")]
[TestCaseOrderer("ByNameOrderer", "Game.Tests")]
public partial class JobTests
{
    const string Login = "UIRoot/Content/PanelLogin";
    readonly GameFixture game;

    public JobTests(GameFixture game) { this.game = game; }

    [Fact]
    public void A_ServerThatCannotBeReachedGetsTheLoginPanelsTipAndEnterStaysUsable()
    {
        // The platform SDK signs in first, with the account typed in its window.
        Assert.True(game.Until(() => game.Ui("PlatformSDK").Contains("PlatformSDK/signin")));
        game.Do("type PlatformSDK/account tester1");
        game.Do("click PlatformSDK/signin");
        Assert.True(game.Until(() => SdkManager.IsSdkLoginSuccess()));
        game.Do("click " + Login + "/enter_btn");
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip").Contains("Ошибка подключения")));
        Assert.True(GameObject.Find(Login + "/enter_btn").GetComponent<Button>().interactable);
        game.Do("click UIRoot/Tip/PanelTip/background/btnOk");
    }

    [Fact]
    public void B_LogInReachesTheHallShowingThePlayersName()
    {
        game.StartServer();
        game.Do("click " + Login + "/enter_btn");
        Assert.Equal("tester1", game.Request("tos_login_verify").Str("account"));
        Assert.True(game.Until(() => game.Ui("UIRoot/Content").Contains("PanelHallBattle")), "the hall did not open");
        Assert.Contains("playerinfo/name text=\"tester1\"", game.Ui("UIRoot/Root/PanelHall"));
        Assert.NotNull(game.Request("tos_player_signin_data"));
        // tester1 is a new role that the other jobs don't guide: its chapter is started and ended as done, as quitting the guide's fight does.
        GuideManager.TryContinueGuide();
        GuideManager.DestroyGuide(true);
    }
}
