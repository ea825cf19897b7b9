
/// <summary>
/// Per-camp score record that toc_fight_king_camp.Load fills from the stream.
/// </summary>
internal class p_king_camp_info {
    public int camp;
    public int king_camp_score;
    public p_king_camp_info() {
    }
}
