/// <summary>A donation was made: the corps coins it earned.</summary>
internal class toc_corps_donate_tribute : toc_base {
    public int corps_coin;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "donate_tribute"; } }
    public override string Name { get { return "toc_corps_donate_tribute"; } }
    public override int Id { get { return 458774; } }

    public override void Load(System.IO.BinaryReader br) {
        // Consumes exactly eight bytes: corps_coin as a little-endian signed int, then sid as an
        // unsigned int, which every message here reads last.
        corps_coin = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
