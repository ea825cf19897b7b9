/// <summary>Movement of another actor, in the packed form tos_fight_move sends, then from.</summary>
internal class toc_fight_move : toc_fight_base {
    /// <summary>
    /// Packed coordinates as 16-bit values. The count comes from the wire, so after Load the array
    /// may be empty but is never null.
    /// </summary>
    public short[] pos;
    public byte anglePitch;
    public byte angleY;
    public byte moveState;
    public byte clientSpeed;
    public short time;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "move"; } }
    public override string Name { get { return "toc_fight_move"; } }
    public override int Id { get { return 262148; } }

    public override void Load(System.IO.BinaryReader br) {
        // A UInt16 prefix gives the element count, from 0 to 65535. For 3 elements the body is 2+6
        // bytes, then 6 bytes of angles, state, speed and time, then 4-byte from and 4-byte sid:
        // 22 bytes in all.
        int __pos1_cnt = br.ReadUInt16();
        short[] __pos1 = new short[__pos1_cnt];
        for (int __i1 = 0; __i1 < __pos1_cnt; ++__i1) {
            __pos1[__i1] = br.ReadInt16();
        }
        pos = __pos1;
        anglePitch = br.ReadByte();
        angleY = br.ReadByte();
        moveState = br.ReadByte();
        clientSpeed = br.ReadByte();
        time = br.ReadInt16();
        from = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
