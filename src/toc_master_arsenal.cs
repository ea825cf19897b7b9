/*
 * Decodes a server message listing weapon_attr entries into arsenal, then reads a Boolean into
 * is_master and a UInt32 into the inherited sid.
 */
using System.IO;

public class weapon_attr
{
  public int id;
  public int uid;
  public int expire_time;
  public int status;
  public string apprentice_name;
  public bool is_borrowed;
}

internal class toc_master_arsenal : toc_base
{
  public weapon_attr[] arsenal;
  public bool is_master;

  public override string Typ
  {
    get
    {
      return "master";
    }
  }

  public override string Key
  {
    get
    {
      return "arsenal";
    }
  }

  public override string Name
  {
    get
    {
      return "toc_master_arsenal";
    }
  }

  public override int Id
  {
    get
    {
      return 589844;
    }
  }

  public override void Load(BinaryReader br)
  {
    // Each entry is four Int32s, a string and a one-byte Boolean, where any nonzero byte reads as
    // true; two entries take 34 bytes beyond their strings.
    int num = (int) br.ReadUInt16();
    this.arsenal = new weapon_attr[num];
    for (int index = 0; index < num; ++index)
    {
      weapon_attr weaponAttr = new weapon_attr();
      weaponAttr.id = br.ReadInt32();
      weaponAttr.uid = br.ReadInt32();
      weaponAttr.expire_time = br.ReadInt32();
      weaponAttr.status = br.ReadInt32();
      weaponAttr.apprentice_name = toc_base.LoadString(br);
      weaponAttr.is_borrowed = br.ReadBoolean();
      this.arsenal[index] = weaponAttr;
    }
    this.is_master = br.ReadBoolean();
    this.sid = br.ReadUInt32();
  }
}
