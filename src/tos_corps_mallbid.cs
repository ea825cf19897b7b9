/*
 * Serializes the corps mallbid message: box_id, mall_id and bid_price go out as three consecutive
 * 4-byte ints, twelve bytes in all, followed by the inherited sid.
 */
using System.IO;

internal class tos_corps_mallbid : tos_base
{
    public int box_id;
    public int mall_id;
    public int bid_price;

    public override string Typ { get { return "corps"; } }
    public override string Key { get { return "mallbid"; } }
    public override string Name { get { return "tos_corps_mallbid"; } }
    public override int Id { get { return 458783; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.box_id);
        bw.Write(this.mall_id);
        bw.Write(this.bid_price);
        bw.Write(this.sid);
    }
}
