/// <summary>
/// Body part a shot hit (hitPart of Die), the values of BasePlayer.BODY_PART_ID_*.
/// </summary>
public enum EShotBodyPart
{
    EPBP_HEAD = BasePlayer.BODY_PART_ID_HEAD,
    EPBP_BODY = BasePlayer.BODY_PART_ID_BODY,
}
