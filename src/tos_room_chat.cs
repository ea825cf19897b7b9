using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free room slot 12, before room.chat_msg.
internal class tos_room_chat : tos_base
{
    public string msg;

    public override string Typ { get { return "room"; } }
    public override string Key { get { return "chat"; } }
    public override string Name { get { return "tos_room_chat"; } }
    public override int Id { get { return 393228; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.msg);
        bw.Write(this.sid);
    }
}
