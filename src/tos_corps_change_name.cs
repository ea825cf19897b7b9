/*
 * Serializes the corps change_name message: three 4-byte ints (pannel, icon, color), then
 * corps_name through the base SaveString helper, and sid last. A reader must decode them in
 * exactly this order.
 */
using System.IO;

internal class tos_corps_change_name : tos_base
{
    public int pannel;
    public int icon;
    public int color;
    public string corps_name;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "change_name"; } }
    public override string Name { get { return "tos_corps_change_name"; } }
    public override int Id { get { return 458792; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.pannel);
        bw.Write(this.icon);
        bw.Write(this.color);
        SaveString(bw, this.corps_name);
        bw.Write(this.sid);
    }
}
