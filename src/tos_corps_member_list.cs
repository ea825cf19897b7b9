/*
 * Encodes a corps member_list request: Save writes page as a 4-byte little-endian Int32, then sid,
 * and nothing else.
 */
using System.IO;

internal class tos_corps_member_list : tos_base
{
	public int page;

	public override string Typ
	{
		get
		{
			return "corps";
		}
	}

	public override string Key
	{
		get
		{
			return "member_list";
		}
	}

	public override string Name
	{
		get
		{
			return "tos_corps_member_list";
		}
	}

	public override int Id
	{
		get
		{
			return 458793;
		}
	}

	public override void Save(BinaryWriter bw)
	{
		bw.Write(this.page);
		bw.Write(this.sid);
	}
}
