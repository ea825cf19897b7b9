/*
 * Covers the bomb fight's teammate view after the player's death, and the hide-and-seek disguise
 * offer. Teammate builds a join message for a camp-1 role whose pid equals its id and whose x
 * position is the id, so several teammates can join one fight without clashing. N6 kills the
 * player, steps through the teammates with the view's buttons, then revives and hits the player to
 * see the health bar follow the player again.
 */
using Xunit;

public partial class JobTests
{
    static string Teammate(int id, string name, int life)
    {
        // Camp 1 is the camp that the death tests treat as the player's own, and both MaxHP and
        // the joined life are plain numbers for the health bar to show.
        return "send toc_fight_join {\"role\":{\"id\":" + id + ",\"pid\":" + id + ",\"pos\":[" + id + ",0,3],\"life\":" + life + ",\"last_armor\":30,\"state\":1,\"camp\":1,"
            + "\"name\":\"" + name + "\",\"level\":1,\"area\":\"\",\"start_camp\":1,\"buff_list\":[],\"prop\":{\"MaxHP\":100,\"MaxArmor\":100,\"DispPart\":[\"4002\"]}}}";
    }

    [Fact]
    public void N6_AfterHisDeathInABombFightThePlayerWatchesATeammateAndSwitchesWithLeftAndRight()
    {
        const string View = Battle + "/TeamerView/content";
        EnterModeFight("explode");
        game.Push(Teammate(2, "Mate", 80));
        game.Push(Teammate(3, "Drug", 70));
        // The player, actor 1, is first set to life 0 and state 2, then reported killed with
        // revive_time 0; the teammate view then opens on the first teammate who joined.
        game.Push("send toc_fight_actorstate {\"list\":[{\"id\":1,\"life\":0,\"pos\":[0,0,0],\"state\":2,\"camp\":1,\"god_end\":0,\"immune\":0,"
            + "\"actor_type\":0,\"fight_level\":0,\"buff_list\":[]}]}");
        game.Push("send toc_fight_actor_die {\"actor_id\":1,\"killer\":2,\"weapon\":1001,\"atk_type\":0,\"part\":1,\"across_wall\":false,"
            + "\"multi_kill\":1,\"revive_time\":0,\"timeStamp\":1,\"diePos\":[0,0,0],\"killerPos\":[2,0,3]}");
        Assert.True(game.Until(() => game.Ui(View).Contains("Text text=\"Mate\"")));
        // While a teammate is watched, the health bar shows that teammate's 80, not the player's
        // own life.
        Assert.Contains("HpProcessBar/Text text=\"80\"", game.Ui(Battle + "/SubInfo"));

        // With two teammates, NextBtn moves to the second (life 70) and PreBtn back to the first,
        // and the health bar changes with each step.
        game.Do("click " + View + "/NextBtn");
        Assert.True(game.Until(() => game.Ui(View).Contains("Text text=\"Drug\"")));
        Assert.True(game.Until(() => game.Ui(Battle + "/SubInfo").Contains("HpProcessBar/Text text=\"70\"")));
        game.Do("click " + View + "/PreBtn");
        Assert.True(game.Until(() => game.Ui(View).Contains("Text text=\"Mate\"")));

        // State 1 with life 100 brings the player back, so the bar shows 100; the hit that follows
        // lowers it to 64.
        game.Push("send toc_fight_actorstate {\"list\":[{\"id\":1,\"life\":100,\"pos\":[0,0,0],\"state\":1,\"camp\":1,\"buff_list\":[]}]}");
        Assert.True(game.Until(() => game.Ui(Battle + "/SubInfo").Contains("HpProcessBar/Text text=\"100\"")));
        game.Push("send toc_fight_hit {\"hitList\":[{\"actorId\":1,\"bodyPart\":1,\"life\":64,\"armor\":20,\"die\":false,\"hurtType\":0}],\"from\":2}");
        Assert.True(game.Until(() => game.Ui(Battle + "/SubInfo").Contains("HpProcessBar/Text text=\"64\"")));

        LeaveModeFight();
    }

    [Fact]
    public void N7_AHideAndSeekDisguisePickSendsThePickedDisguise()
    {
        const string Offer = "UIRoot/POP/PanelGetHideItem";
        EnterModeFight("hide");
        // Two disguise ids are offered, and the first list item, shown by its name, stands for
        // 4201.
        game.Push("send toc_fight_select_disguise {\"disguise_list\":[4201,4202]}");
        Assert.True(game.Until(() => game.Ui(Offer).Contains("list/item/name text=\"Снайпер\"")));

        game.Drain();
        // Clicking the item must send its id and close the offer panel within the click.
        game.Do("click " + Offer + "/list/item");
        Assert.Equal(4201, game.Request("tos_fight_hide_fight_disguise").Int("disguise"));
        Assert.False(UIManager.IsOpen<PanelGetHideItem>());

        LeaveModeFight();
    }
}
