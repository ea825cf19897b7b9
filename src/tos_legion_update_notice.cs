/*
 * Serializes the legion update_notice message: notice is written through the base SaveString
 * helper, and the inherited sid follows it.
 */
using System.IO;

internal class tos_legion_update_notice : tos_base
{
    public string notice;

    public override string Typ { get { return "legion"; } }
    public override string Key { get { return "update_notice"; } }
    public override string Name { get { return "tos_legion_update_notice"; } }
    public override int Id { get { return 655372; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.notice);
        bw.Write(this.sid);
    }
}
