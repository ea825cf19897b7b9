using System.IO;

// Answers toc_family_family_apply_info; its id is the one the invitation carries.
internal class tos_family_agree_family : tos_base
{
    public long id;

    public override string Typ { get { return "family"; } }
    public override string Key { get { return "agree_family"; } }
    public override string Name { get { return "tos_family_agree_family"; } }
    public override int Id { get { return 786434; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.id);
        bw.Write(this.sid);
    }
}
