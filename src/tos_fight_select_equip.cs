/*
 * Serializes the fight select_equip message by writing bagid as a 4-byte int followed by the
 * inherited sid, in that order.
 */
using System.IO;

internal class tos_fight_select_equip : tos_base
{
    public int bagid;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "select_equip"; } }
    public override string Name { get { return "tos_fight_select_equip"; } }
    public override int Id { get { return 262224; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.bagid);
        bw.Write(this.sid);
    }
}
