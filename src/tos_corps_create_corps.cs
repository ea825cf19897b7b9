/*
 * Encodes a create-corps request as a name string followed by four ints and sid. The Id matches
 * the toc_corps_create_corps reply.
 */
using System.IO;
internal class tos_corps_create_corps :tos_base
{
	public string corps_name;
	public int pannel;
	public int icon;
	public int color;
	public int money_type;

	public override string Typ{ get{return "corps";}}
	public override string Key{ get{return "create_corps";}}
	public override string Name{ get{return "tos_corps_create_corps";}}
	public override int Id{ get{return 458753;}}
	/// <summary>
	/// BinaryWriter writes the ints little-endian. The write order here is the wire order, and sid
	/// goes last.
	/// </summary>
	public override void Save(BinaryWriter bw)
	{
		SaveString(bw,corps_name);
		bw.Write(pannel);
		bw.Write(icon);
		bw.Write(color);
		bw.Write(money_type);
		bw.Write(sid);
	}
}
