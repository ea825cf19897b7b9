using System.IO;

// No toc_ twin in NetLayer's table, so the Id is inferred: family ids 1-7 all taken; next after family.open_family_pos (786439).
internal class tos_family_add_family_relation : tos_base
{
    public long id;

    public override string Typ { get { return "family"; } }
    public override string Key { get { return "add_family_relation"; } }
    public override string Name { get { return "tos_family_add_family_relation"; } }
    public override int Id { get { return 786440; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
