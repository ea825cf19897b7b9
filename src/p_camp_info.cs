

/// <summary>
/// Per-camp totals and scores: seven Int32 fields filled by toc_fight_game_info.
/// </summary>
class p_camp_info
{
	public int camp;
	public int win;
	public int kill;
	public int round_begin_kill;
	public int king_camp_score;
	public int king_camp_cur_kill;
	public int score;
}
