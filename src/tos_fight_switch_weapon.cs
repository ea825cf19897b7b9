using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: free slot between fight.move and fight.equip_info.
internal class tos_fight_switch_weapon : tos_base
{
    public string weapon;
    public int atk_type;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "switch_weapon"; } }
    public override string Name { get { return "tos_fight_switch_weapon"; } }
    public override int Id { get { return 262149; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.weapon);
        bw.Write(this.atk_type);
        bw.Write(this.sid);
    }
}
