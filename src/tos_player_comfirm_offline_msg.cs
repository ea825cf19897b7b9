using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot after player.offline_chat_msg (131185).
internal class tos_player_comfirm_offline_msg : tos_base
{
    public long player_id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "comfirm_offline_msg"; } }
    public override string Name { get { return "tos_player_comfirm_offline_msg"; } }
    public override int Id { get { return 131186; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.player_id);
        bw.Write(this.sid);
    }
}
