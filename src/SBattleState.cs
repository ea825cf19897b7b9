/// <summary>The fight's state as toc_fight_state sends it (p_fight_state); state takes BattleState values.</summary>
public class SBattleState
{
    public int state;
    public int round;
    public int last_win;
    public int final_win;

    internal void updateData(p_fight_state pState)
    {
        if (pState == null)
        {
            return;
        }
        state = pState.state;
        round = pState.round;
        last_win = pState.last_win;
        final_win = pState.final_win;
    }
}
