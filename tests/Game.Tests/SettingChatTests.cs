/*
 * Checks the battle HUD's settings and chat. Both tests enter a fight, push game info, wait for
 * the main player, and finish with LeaveFight, which leaves the kept room for the hall. Cross
 * reads whether one crosshair picture under the battle panel is switched on.
 */
using Xunit;

public partial class JobTests
{
    /// <summary>Back from the fight to the hall, leaving the room the fight kept.</summary>
    void LeaveFight()
    {
        game.Push("json {\"typ\":\"player\",\"key\":\"leave_scene\",\"val\":{}}");
        Assert.True(game.Until(() => game.Ui(Room).Contains("btnStart/Text text=\"Начать\"")));
        Assert.False(UIManager.IsOpen<PanelBattle>());
        LeaveMinimisedRoom();
    }

    /// <summary>Which of the HUD's crosshair pictures is set to show (the crosshair itself waits for a weapon).</summary>
    static bool Cross(string part)
    {
        // activeSelf reads only the child's own flag, so it answers even when the crosshair as a
        // whole is not shown.
        return UnityEngine.GameObject.Find(Battle).transform.Find("CrossHair/" + part).gameObject.activeSelf;
    }

    [Fact]
    public void P1_TheBattleSettingsCrossTypeIsKeptAndTheHudsCrosshairFollowsItUntilTheReturnButtonShowsTheHudAgain()
    {
        const string Param = "UIRoot/POP/PanelParamSetting/basic/CrossType";
        EnterFight();
        game.Push(GameInfo(100));
        Assert.True(game.Until(() => MainPlayer.singleton != null));
        // With the default cross type the circle picture is off.
        Assert.False(Cross("circle"));

        game.Do("click " + Battle + "/Setting");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelSetting>() && UIManager.IsOpen<PanelParamSetting>()));
        // Opening the settings hides the battle panel until return is clicked.
        Assert.False(UIManager.IsOpen<PanelBattle>());
        Assert.Contains("CrossType/0 isOn=True", game.Ui(Param));

        game.Do("click " + Param + "/1");
        Assert.Contains("CrossType/0 isOn=False", game.Ui(Param));
        // Picking option 1 stores 0.3 under battle_param_CrossType in PlayerPrefs, which keeps it
        // past this fight.
        Assert.Equal(0.3f, UnityEngine.PlayerPrefs.GetFloat("battle_param_CrossType"));
        game.Do("click UIRoot/POP/PanelSetting/return");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattle>()));
        Assert.False(UIManager.IsOpen<PanelSetting>());
        Assert.False(UIManager.IsOpen<PanelParamSetting>());
        // The returning HUD applies the stored type, so the circle is on and the up line is off.
        Assert.True(Cross("circle"));
        Assert.False(Cross("up"));

        // Back to the lines, which the next fights start with.
        game.Do("click " + Battle + "/Setting");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelParamSetting>()));
        Assert.Contains("CrossType/1 isOn=True", game.Ui(Param));
        // Option 0 is set back because PlayerPrefs persists and later fights would otherwise start
        // with the circle.
        game.Do("click " + Param + "/0");
        game.Do("click UIRoot/POP/PanelSetting/return");
        Assert.True(game.Until(() => UIManager.IsOpen<PanelBattle>()));
        Assert.True(Cross("up") && !Cross("circle"));

        LeaveFight();
    }

    [Fact]
    public void P2_TheBattleChatSendsTheTypedLineAndShowsAPushedMessageWithItsSender()
    {
        EnterFight();
        game.Push(GameInfo(100));
        Assert.True(game.Until(() => MainPlayer.singleton != null));

        game.Do("type " + Battle + "/Chat/ChatInput hello all");
        CDict sent = game.Request("tos_fight_chat");
        Assert.Equal("hello all", sent.Str("msg"));
        // A typed line goes out with type 0.
        Assert.Equal(0, sent.Int("type"));
        game.Do("type " + Battle + "/Chat/ChatInput дурак и дурак");
        // The chat filter replaces each matching word with a single asterisk and keeps the rest of
        // the line.
        Assert.Equal("* и *", game.Request("tos_fight_chat").Str("msg"));

        // A type 1 message from the player's own id shows the player's name in colour, before the
        // text, under the channel label for type 1.
        game.Push("send toc_fight_chat {\"from\":" + PlayerSystem.roleId + ",\"type\":1,\"msg\":\"go B\",\"command_id\":0,"
            + "\"audio_chat\":{\"audio_id\":0,\"duration\":0,\"content\":[]}}");
        Assert.True(game.Until(() => game.Ui(Battle + "/Chat/list/content").Contains("name text=\"<color='#EAFFFF'>tester1</color>: go B\"")));
        Assert.Contains("channel/Text text=\"Отряд\"", game.Ui(Battle + "/Chat/list/content"));

        LeaveFight();
    }
}
