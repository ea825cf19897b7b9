

/// <summary>
/// Round status record: four Int32 fields read inline by toc_fight_game_info.
/// </summary>
class p_fight_state
{
	public int	state;
	public int	round;
	public int	last_win;
	public int	final_win;
}
