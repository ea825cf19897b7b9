/*
 * Decodes a server message carrying one legion's full data from a BinaryReader into a
 * p_legion_data_toc. Load reads the header fields first. It then reads three count-prefixed lists
 * (corps, applications, logs), with a single activeness value between the second and third list.
 * It ends by reading a UInt32 into the inherited sid. The reads follow the wire order exactly, so
 * reordering or skipping one shifts every later field.
 */
using System.IO;

/// <summary>
/// One legion log entry, filled by Load's third loop; each entry on the wire is three strings plus
/// three Int32s, 12 bytes beyond the strings.
/// </summary>
public class p_legion_log_toc
{
  public string log_type;
  public string opr_name;
  public int opr_post;
  public string name;
  public int log_time;
  public int param;
}

internal class toc_legion_create_legion : toc_base
{
  public p_legion_data_toc data;

  public override string Typ
  {
    get
    {
      return "legion";
    }
  }

  public override string Key
  {
    get
    {
      return "create_legion";
    }
  }

  public override string Name
  {
    get
    {
      return "toc_legion_create_legion";
    }
  }

  public override int Id
  {
    get
    {
      return 655361;
    }
  }

  public override void Load(BinaryReader br)
  {
    // The record is built in a local and stored into data only after the last list is read, so if
    // a read throws midway, data keeps whatever it held before.
    p_legion_data_toc pLegionDataToc = new p_legion_data_toc();
    pLegionDataToc.legion_id = br.ReadInt64();
    pLegionDataToc.name = toc_base.LoadString(br);
    pLegionDataToc.logo_icon = br.ReadInt32();
    pLegionDataToc.notice = toc_base.LoadString(br);
    pLegionDataToc.create_time = br.ReadInt32();
    pLegionDataToc.capacity = br.ReadInt32();
    pLegionDataToc.creator_cid = br.ReadInt64();
    pLegionDataToc.creator_pid = br.ReadInt64();
    pLegionDataToc.creator_name = toc_base.LoadString(br);
    pLegionDataToc.leader_cid = br.ReadInt64();
    pLegionDataToc.leader_name = toc_base.LoadString(br);
    // Each list is prefixed by an unsigned 16-bit count, so it holds 0 to 65535 entries; a zero
    // count gives an empty array, not null.
    int num1 = (int) br.ReadUInt16();
    pLegionDataToc.corps_list = new p_legion_corps_toc[num1];
    for (int index = 0; index < num1; ++index)
    {
      p_legion_corps_toc legionCorpsToc = new p_legion_corps_toc();
      // Each corps entry is two Int64s, two strings and seven Int32s, which is 44 bytes beyond the
      // strings.
      legionCorpsToc.corps_id = br.ReadInt64();
      legionCorpsToc.name = toc_base.LoadString(br);
      legionCorpsToc.leader_id = br.ReadInt64();
      legionCorpsToc.leader_name = toc_base.LoadString(br);
      legionCorpsToc.leader_icon = br.ReadInt32();
      legionCorpsToc.member_cnt = br.ReadInt32();
      legionCorpsToc.logo_pannel = br.ReadInt32();
      legionCorpsToc.logo_icon = br.ReadInt32();
      legionCorpsToc.logo_color = br.ReadInt32();
      legionCorpsToc.enter_time = br.ReadInt32();
      legionCorpsToc.legion_post = br.ReadInt32();
      pLegionDataToc.corps_list[index] = legionCorpsToc;
    }
    int num2 = (int) br.ReadUInt16();
    pLegionDataToc.apply_list = new p_legion_apply_toc[num2];
    for (int index = 0; index < num2; ++index)
    {
      p_legion_apply_toc pLegionApplyToc = new p_legion_apply_toc();
      pLegionApplyToc.corps_id = br.ReadInt64();
      pLegionApplyToc.name = toc_base.LoadString(br);
      pLegionApplyToc.leader_id = br.ReadInt64();
      pLegionApplyToc.leader_name = toc_base.LoadString(br);
      pLegionApplyToc.member_cnt = br.ReadInt32();
      pLegionApplyToc.fighting = br.ReadInt32();
      pLegionApplyToc.logo_pannel = br.ReadInt32();
      pLegionApplyToc.logo_icon = br.ReadInt32();
      pLegionApplyToc.logo_color = br.ReadInt32();
      pLegionDataToc.apply_list[index] = pLegionApplyToc;
    }
    // Activeness lies between the application list and the log list on the wire, so it must be
    // read exactly here.
    pLegionDataToc.activeness = br.ReadInt32();
    int num3 = (int) br.ReadUInt16();
    pLegionDataToc.log_list = new p_legion_log_toc[num3];
    for (int index = 0; index < num3; ++index)
    {
      p_legion_log_toc pLegionLogToc = new p_legion_log_toc();
      pLegionLogToc.log_type = toc_base.LoadString(br);
      pLegionLogToc.opr_name = toc_base.LoadString(br);
      pLegionLogToc.opr_post = br.ReadInt32();
      pLegionLogToc.name = toc_base.LoadString(br);
      pLegionLogToc.log_time = br.ReadInt32();
      pLegionLogToc.param = br.ReadInt32();
      pLegionDataToc.log_list[index] = pLegionLogToc;
    }
    this.data = pLegionDataToc;
    // The trailing UInt32 follows all payload fields; a stream that ends early makes BinaryReader
    // throw EndOfStreamException.
    this.sid = br.ReadUInt32();
  }
}
