/*
 * Decodes a server message with two lists of p_master_base_info_toc records, masters first and
 * apprentices second. These are followed by an Int32 read into kick_master_time and a UInt32 read
 * into the inherited sid. Both loops read the same record layout as the apply and recommend list
 * messages, so a layout change must be made in all of them.
 */
using System.IO;

internal class toc_master_apprentice_info : toc_base
{
  public p_master_base_info_toc[] masters;
  public p_master_base_info_toc[] apprentices;
  [DefaultValue(0, false)]
  public int kick_master_time;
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
      return "apprentice_info";
    }
  }

  public override string Name
  {
    get
    {
      return "toc_master_apprentice_info";
    }
  }

  public override int Id
  {
    get
    {
      return 589827;
    }
  }

  public override void Load(BinaryReader br)
  {
    // The masters count comes first; an empty list is still two count bytes, 00 00, and yields a
    // zero-length array.
    int num1 = (int) br.ReadUInt16();
    this.masters = new p_master_base_info_toc[num1];
    for (int index = 0; index < num1; ++index)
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
      this.masters[index] = masterBaseInfoToc;
    }
    // The apprentices count is reached only after every master record is consumed, so one misread
    // master field shifts everything after it.
    int num2 = (int) br.ReadUInt16();
    this.apprentices = new p_master_base_info_toc[num2];
    for (int index = 0; index < num2; ++index)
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
      this.apprentices[index] = masterBaseInfoToc;
    }
    // kick_master_time follows both lists, so its value is right only when both lists were parsed
    // in full.
    this.kick_master_time = br.ReadInt32();
    this.sid = br.ReadUInt32();
  }
}
