/// <summary>A fighter or spectator in toc_fight_stat_info, in the order its Load reads them.</summary>
class stat_info_actor
{
	public int	id;
	public string	name;
	public int	icon;
	public int	vip_level;
	public bool	alive;
	public int	level;
	public int	kill;
	public int	round_kill;
	public int	death;
	public int	score;
	public int	king_cur_seq;
	public int	king_cur_weapon_kill;
}
