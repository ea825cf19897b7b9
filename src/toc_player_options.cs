/// <summary>Saved option values.</summary>
internal class toc_player_options : toc_base {
    public option[] options;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "options"; } }
    public override string Name { get { return "toc_player_options"; } }
    public override int Id { get { return 131198; } }

    public override void Load(System.IO.BinaryReader br) {
        // Each option is a name string paired with a 32-bit value. Duplicate names are kept as
        // separate entries, since Load builds an array rather than a lookup.
        int __options1_cnt = br.ReadUInt16();
        option[] __options1 = new option[__options1_cnt];
        for (int __i1 = 0; __i1 < __options1_cnt; ++__i1) {
            option __data2 = new option();
            __data2.option_type = toc_base.LoadString(br);
            __data2.option_val = br.ReadInt32();
            __options1[__i1] = __data2;
        }
        options = __options1;
        sid = br.ReadUInt32();
    }

    /// <summary>
    /// option_val is signed, so negative values pass through unchanged.
    /// </summary>
    public class option {
        public string option_type;
        public int option_val;
    }
}
