/// <summary>The friend got the mall gift (PanelMallSend closes).</summary>
internal class toc_player_send_mail_gift : toc_base {
    public override string Typ { get { return "player"; } }
    public override string Key { get { return "send_mail_gift"; } }
    public override string Name { get { return "toc_player_send_mail_gift"; } }
    public override int Id { get { return 131099; } }

    /// <summary>
    /// There are no payload fields; only the trailing UInt32 sid is consumed, so the message's
    /// arrival is all it conveys.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        sid = br.ReadUInt32();
    }
}
