/// <summary>A chat message on some channel.</summary>
internal class toc_player_chat_msg : toc_base {
    public int channel;
    public long from;
    public string name;
    public int icon;
    public int level;
    public int sex;
    public int vip_level;
    public int hero_type;
    public string area;
    public string msg;
    public p_audio_chat audio_chat;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "chat_msg"; } }
    public override string Name { get { return "toc_player_chat_msg"; } }
    public override int Id { get { return 131083; } }

    /// <summary>
    /// Field order is the wire order: eight fixed numbers and three strings, then the nested audio
    /// block, then sid.
    /// </summary>
    public override void Load(System.IO.BinaryReader br) {
        channel = br.ReadInt32();
        from = br.ReadInt64();
        name = toc_base.LoadString(br);
        icon = br.ReadInt32();
        level = br.ReadInt32();
        sex = br.ReadInt32();
        vip_level = br.ReadInt32();
        hero_type = br.ReadInt32();
        area = toc_base.LoadString(br);
        msg = toc_base.LoadString(br);
        // audio_chat is always built, even for a text-only message, so it is never null after
        // Load.
        p_audio_chat __data1 = new p_audio_chat();
        __data1.audio_id = br.ReadInt32();
        __data1.duration = br.ReadInt32();
        // The content length is an unsigned 16-bit count, 0 to 65535 bytes. If the stream ends
        // early, ReadBytes returns fewer bytes without throwing, and the sid read that follows
        // then fails.
        int __content2_cnt = br.ReadUInt16();
        __data1.content = br.ReadBytes(__content2_cnt);
        audio_chat = __data1;
        sid = br.ReadUInt32();
    }
}
