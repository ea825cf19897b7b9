/// <summary>A voice message to play.</summary>
internal class toc_player_audio : toc_base {
    public p_audio_chat audio_chat;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "audio"; } }
    public override string Name { get { return "toc_player_audio"; } }
    public override int Id { get { return 131084; } }

    public override void Load(System.IO.BinaryReader br) {
        p_audio_chat __data1 = new p_audio_chat();
        __data1.audio_id = br.ReadInt32();
        __data1.duration = br.ReadInt32();
        // content is raw bytes with a UInt16 length, so it holds at most 65535 bytes. If the
        // stream ends first, BinaryReader.ReadBytes returns a shorter array, and the following sid
        // read then runs past the end.
        int __content2_cnt = br.ReadUInt16();
        __data1.content = br.ReadBytes(__content2_cnt);
        audio_chat = __data1;
        sid = br.ReadUInt32();
    }
}
