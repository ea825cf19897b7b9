/*
 * Decodes a server message listing id and rest_num pairs into masters, then reads the inherited
 * sid.
 */
using System.IO;

public class p_master_double_exp_toc
{
  public long id;
  public int rest_num;
}

internal class toc_master_double_exp : toc_base
{
  public p_master_double_exp_toc[] masters;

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
      return "double_exp";
    }
  }

  public override string Name
  {
    get
    {
      return "toc_master_double_exp";
    }
  }

  public override int Id
  {
    get
    {
      return 589836;
    }
  }

  public override void Load(BinaryReader br)
  {
    // Entries are a fixed 12 bytes each (an Int64 and an Int32). A count of 2 makes the whole body
    // 2 + 24 + 4 = 30 bytes, counting the trailing UInt32.
    int num = (int) br.ReadUInt16();
    this.masters = new p_master_double_exp_toc[num];
    for (int index = 0; index < num; ++index)
    {
      p_master_double_exp_toc masterDoubleExpToc = new p_master_double_exp_toc();
      masterDoubleExpToc.id = br.ReadInt64();
      masterDoubleExpToc.rest_num = br.ReadInt32();
      this.masters[index] = masterDoubleExpToc;
    }
    this.sid = br.ReadUInt32();
  }
}
