using System;
using UnityEngine;
using Xunit;

public partial class JobTests
{
    /// <summary>The game info with a walking speed for the player, as a fight's server gives it.</summary>
    static string WalkingGameInfo()
    {
        return GameInfo(100).Replace("\"MaxHP\":100,", "\"MaxHP\":100,\"StandMoveSpeed\":5,");
    }

    /// <summary>A finger put on the fight's joystick (200,200 from the canvas's bottom-left, screen point 225,225 of 1280x720) and pushed up, which walks the player straight forward.</summary>
    void PushJoystickUp()
    {
        game.Do("touch 1 began 225 225");
        game.Do("touch 1 moved 225 325");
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

        PushJoystickUp();
        int[] moved = null;
        Assert.True(game.Until(() =>
        {
            CDict move = game.Server.WaitFor("tos_fight_move", 0);
            if (move != null) moved = MovePos(move);
            return moved != null && moved[2] > start[2];
        }));
        Assert.Equal(start[0], moved[0]);
        Assert.InRange(moved[1], 0, 4);
        game.Do("touch 1 ended 0 0");

        LeaveFight();
    }

    [Fact]
    public void S2_TheBombHolderWalkingIntoABombSiteGetsThePlantButton()
    {
        // The map's bomb site 1, 5 m ahead of the spawn (a placeholder map holds no sites of its own).
        Transform site = Resources.Load<GameObject>(PathHelper.GetScenePrefabPath(1)).transform.Find("Config/BombPoint/1");
        site.Find("BombPointTip");
        site.localPosition = new Vector3(0, 0, 5);
        EnterModeFight("explode");
        game.Push(WalkingGameInfo());
        game.Push("send toc_fight_state {\"state\":{\"state\":1,\"round\":1,\"last_win\":0,\"final_win\":0}}");
        game.Push("send toc_fight_bomb_info {\"bomb_holder\":1,\"bomb_point\":[0,0,0,0]}");
        Assert.True(game.Until(() => MainPlayer.singleton.isBombHolder && GameObject.Find("map_1_prefab(Clone)/Config/BombPoint/1") != null));
        Assert.DoesNotContain("PlaceBomb", game.Ui(Battle));

        PushJoystickUp();
        Assert.True(game.Until(() => game.Ui(Battle).Contains("PlaceBomb")));
        game.Do("touch 1 ended 0 0");

        LeaveModeFight();
        UnityEngine.Object.DestroyImmediate(site.gameObject, true);
    }
}
