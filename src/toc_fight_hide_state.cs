/// <summary>Hide-mode state.</summary>
internal class toc_fight_hide_state : toc_base {
    public int state;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "hide_state"; } }
    public override string Name { get { return "toc_fight_hide_state"; } }
    public override int Id { get { return 262200; } }

    public override void Load(System.IO.BinaryReader br) {
        // state is kept as the raw int read here, with no check against any range, and then sid is
        // read.
        state = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
