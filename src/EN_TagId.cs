/// <summary>Ids of the player's client tags (toc_player_tag_list): first marks the legion introduction as seen.</summary>
public enum EN_TagId
{
    first = 1,
}
