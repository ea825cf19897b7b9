/*
 * Checks two mode features end to end through the shared fight and room helpers. The first test
 * confirms that the spy and dota fights each attach their own behaviour to the same
 * Driver/BattleModeScript object. The second confirms that a hosted room's mode picker lists
 * several rules and sends the one chosen, and that a pushed invite leads to a join request and a
 * room view showing the inviter. Each part leaves its fight or room before the next begins.
 */
using UnityEngine;
using Xunit;

public partial class JobTests
{
    [Fact]
    public void R1_SpyAndDotaFightsLoadTheirSceneAndRunTheirModesScript()
    {
        // The same object path is checked in both modes, and a different component type is
        // expected on it each time, so the fight must be left before the next mode is entered.
        EnterModeFight("spy");
        Assert.NotNull(GameObject.Find("Driver/BattleModeScript").GetComponent<SpyModeBehavior>());
        LeaveModeFight();

        EnterModeFight("dota");
        Assert.NotNull(GameObject.Find("Driver/BattleModeScript").GetComponent<DotaBehavior>());
        LeaveModeFight();
    }

    [Fact]
    public void R2_TheRoomsModeListOffersSeveralModesAndAnInvitedRoomCanBeJoined()
    {
        game.Drain();
        game.Do("click UIRoot/Content/PanelHallBattle/btnPVP");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelPvpRoomList>()));
        game.Do("click UIRoot/Content/PanelPvpRoomList/btnCreate");
        game.Push(RoomInfo(true));
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnMode/Text text=\"Командный бой\"")));
        game.Do("click " + Room + "/optionframe/btnMode");
        string modes = "UIRoot/POP/PanelModeSelect/frame/normalgridlayout";
        Assert.True(game.Until(() => game.Ui(modes).Contains("team/Background/Checkmark/Text text=\"Командный бой\"")));
        Assert.Contains("explode/Background/Checkmark/Text text=\"Подрыв\"", game.Ui(modes));
        game.Do("click " + modes + "/explode");
        game.Do("click UIRoot/POP/PanelModeSelect/frame/ButtonSure");
        // Confirming the picker after choosing explode must send that rule in a tos_room_rule
        // request, and must close the picker without waiting.
        Assert.Equal("explode", game.Request("tos_room_rule").Str("rule"));
        Assert.False(UIManager.IsOpen<PanelModeSelect>());
        LeaveMinimisedRoom();

        game.Drain();
        // The room number 7 in this invite is the value the accept request must carry back after
        // OK is clicked.
        game.Push("send toc_room_invite {\"inviter\":\"Host\",\"channel\":1,\"room\":7,\"rule\":\"team\",\"name\":\"\",\"type\":\"pvp\",\"stage\":0}");
        Assert.True(game.Until(() => game.Ui("UIRoot/Tip").Contains("Host приглашает вас в Десматч[Командный бой]\"")));
        game.Do("click UIRoot/Tip/PanelTip/background/btnOk");
        // The room value goes through Convert.ToInt64, so the check holds whatever numeric type
        // Get hands back.
        Assert.Equal(7L, System.Convert.ToInt64(game.Request("tos_joinroom_accept_invite").Get("room")));
        game.Push(RoomInfo(false));
        Assert.True(game.Until(() => game.Ui(Room).Contains("txtName text=\"Host\"")));
        LeaveMinimisedRoom();
    }
}
