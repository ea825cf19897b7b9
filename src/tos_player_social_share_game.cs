using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot before player.social_join_media.
internal class tos_player_social_share_game : tos_base
{
    public string platform;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "social_share_game"; } }
    public override string Name { get { return "tos_player_social_share_game"; } }
    public override int Id { get { return 131234; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.platform);
        bw.Write(this.sid);
    }
}
