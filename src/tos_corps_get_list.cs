/*
 * Serializes the corps get_list message: Save writes page as a 4-byte int and then the inherited
 * sid, the same layout as the legion get_list.
 */
using System.IO;

internal class tos_corps_get_list : tos_base
{
	public int page;

	public override string Typ { get { return "corps"; } }
	public override string Key { get { return "get_list"; } }
	public override string Name { get { return "tos_corps_get_list"; } }
	public override int Id { get { return 458757; } }

	public override void Save(BinaryWriter bw)
	{
		bw.Write(this.page);
		bw.Write(this.sid);
	}
}
