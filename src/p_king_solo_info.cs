
/// <summary>
/// Per-actor record that toc_fight_king_solo.Load fills with three Int32 values in order.
/// </summary>
internal class p_king_solo_info {
    public int actor_id;
    public int king_cur_seq;
    public int king_cur_weapon_kill;
    public p_king_solo_info() {
    }
}
