using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot after fight.reload (262165).
internal class tos_fight_reload_done : tos_base
{
    public int weaponVer;
    public bool onlyOne;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "reload_done"; } }
    public override string Name { get { return "tos_fight_reload_done"; } }
    public override int Id { get { return 262166; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.weaponVer);
        bw.Write(this.onlyOne);
        bw.Write(this.sid);
    }
}
