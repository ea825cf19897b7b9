/// <summary>Lua text for LuaHook to run.</summary>
internal class toc_player_exe_lua : toc_base {
    public string code;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "exe_lua"; } }
    public override string Name { get { return "toc_player_exe_lua"; } }
    public override int Id { get { return 131073; } }

    public override void Load(System.IO.BinaryReader br) {
        // The text is stored unchanged as toc_base.LoadString returns it. Load neither runs nor
        // checks it, and sid follows the string.
        code = toc_base.LoadString(br);
        sid = br.ReadUInt32();
    }
}
