/// <summary>A camp in toc_fight_stat_info, in the order its Load reads them.</summary>
class stat_info_camp
{
	public int	camp;
	public int	win;
	public int	kill;
	public int	round_kill;
	public int	king_camp_score;
	public int	king_camp_cur_kill;
	public int	king_camp_last_win;
	public stat_info_actor[]	players;
	public int	arena_score;
}
