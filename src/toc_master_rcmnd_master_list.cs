/*
 * Decodes a server message holding a list of p_master_base_info_toc records into recommends, then
 * reads the inherited sid. The record layout matches the one read by the apply and apprentice
 * messages.
 */
using System.IO;

internal class toc_master_rcmnd_master_list : toc_base
{
  public p_master_base_info_toc[] recommends;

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
      return "rcmnd_master_list";
    }
  }

  public override string Name
  {
    get
    {
      return "toc_master_rcmnd_master_list";
    }
  }

  public override int Id
  {
    get
    {
      return 589829;
    }
  }

  public override void Load(BinaryReader br)
  {
    // A zero count gives an empty array. Otherwise each record is 53 fixed bytes plus its name
    // string, so three records need 159 bytes beyond the strings.
    int num = (int) br.ReadUInt16();
    this.recommends = new p_master_base_info_toc[num];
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
      // fight takes one byte, and any nonzero value reads as true.
      masterBaseInfoToc.fight = br.ReadBoolean();
      this.recommends[index] = masterBaseInfoToc;
    }
    this.sid = br.ReadUInt32();
  }
}
