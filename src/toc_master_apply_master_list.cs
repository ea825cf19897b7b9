/*
 * Decodes a server message holding a list of p_master_base_info_toc records into applies, then
 * reads a UInt32 into the inherited sid.
 */
using System.IO;

internal class toc_master_apply_master_list : toc_base
{
  public p_master_base_info_toc[] applies;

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
      return "apply_master_list";
    }
  }

  public override string Name
  {
    get
    {
      return "toc_master_apply_master_list";
    }
  }

  public override int Id
  {
    get
    {
      return 589830;
    }
  }

  public override void Load(BinaryReader br)
  {
    // The count is a little-endian UInt16, so bytes 02 00 mean two records. Each record is an
    // Int64, a string, eleven Int32s and a Boolean, which is 53 bytes beyond the string.
    int num = (int) br.ReadUInt16();
    // The array is assigned before it is filled, so a read that throws leaves null slots after the
    // last complete record.
    this.applies = new p_master_base_info_toc[num];
    for (int index = 0; index < num; ++index)
    {
      p_master_base_info_toc masterBaseInfoToc = new p_master_base_info_toc();
      masterBaseInfoToc.id = br.ReadInt64();
      masterBaseInfoToc.name = toc_base.LoadString(br);
      masterBaseInfoToc.sex = br.ReadInt32();
      masterBaseInfoToc.icon = br.ReadInt32();
      masterBaseInfoToc.honor = br.ReadInt32();
      masterBaseInfoToc.vip_level = br.ReadInt32();
      masterBaseInfoToc.level = br.ReadInt32();
      masterBaseInfoToc.handle = br.ReadInt32();
      masterBaseInfoToc.room = br.ReadInt32();
      masterBaseInfoToc.team = br.ReadInt32();
      masterBaseInfoToc.mvp = br.ReadInt32();
      masterBaseInfoToc.gold_ace = br.ReadInt32();
      masterBaseInfoToc.silver_ace = br.ReadInt32();
      masterBaseInfoToc.fight = br.ReadBoolean();
      this.applies[index] = masterBaseInfoToc;
    }
    this.sid = br.ReadUInt32();
  }
}
