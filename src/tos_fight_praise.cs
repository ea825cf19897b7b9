/*
 * Serializes the fight praise message: the 8-byte pid goes first, then the inherited sid, and a
 * reader must keep this order.
 */
using System.IO;

internal class tos_fight_praise : tos_base
{
    public long pid;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "praise"; } }
    public override string Name { get { return "tos_fight_praise"; } }
    public override int Id { get { return 262202; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.pid);
        bw.Write(this.sid);
    }
}
