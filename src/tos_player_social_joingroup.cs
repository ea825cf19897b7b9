using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot after player.social_join_media.
internal class tos_player_social_joingroup : tos_base
{
    public string platform;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "social_joingroup"; } }
    public override string Name { get { return "tos_player_social_joingroup"; } }
    public override int Id { get { return 131236; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.platform);
        bw.Write(this.sid);
    }
}
