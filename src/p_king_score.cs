
/// <summary>
/// Per-actor score record that toc_fight_score.Load fills, one per entry.
/// </summary>
internal class p_king_score {
    public int actor_id;
    public int score;
    public p_king_score() {
    }
}
