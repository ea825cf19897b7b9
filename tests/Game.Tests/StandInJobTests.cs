using System;
using Xunit;

public partial class JobTests
{
    /// <summary>The game info with a walking speed for the player, as a fight's server gives it.</summary>
    static string WalkingGameInfo()
    {
        return GameInfo(100).Replace("\"MaxHP\":100,", "\"MaxHP\":100,\"StandMoveSpeed\":5,");
    }

    /// <summary>x, y, z in hundredths of the position that a tos_fight_move tells.</summary>
    static int[] MovePos(CDict move)
    {
        var pos = (object[])move["pos"];
        return new[] { Convert.ToInt32(pos[0]), Convert.ToInt32(pos[1]), Convert.ToInt32(pos[2]) };
    }

    [Fact]
    public void S1_AFingerOnTheJoystickWalksTheMainPlayerOnTheGroundAndTheFightIsToldHisNewPosition()
    {
        EnterFight();
        game.Push(WalkingGameInfo());
        Assert.True(game.Until(() => MainPlayer.singleton != null));
        int[] start = MovePos(game.Request("tos_fight_move"));

        game.Do("touch 1 began 200 200");
        game.Do("touch 1 moved 200 300");
        int[] moved = null;
        Assert.True(game.Until(() =>
        {
            CDict move = game.Server.WaitFor("tos_fight_move", 0);
            if (move != null) moved = MovePos(move);
            return moved != null && (moved[0] != start[0] || moved[2] != start[2]);
        }));
        Assert.InRange(moved[1], 0, 4);
        game.Do("touch 1 ended 200 300");

        LeaveFight();
    }
}
