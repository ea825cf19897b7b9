/// <summary>Kinds of time-limited gift, as gift_id of toc_player_timelimit_gift gives them.</summary>
public enum p_LimitGiftType {
    p_limitCharacter_type = 1,
}
