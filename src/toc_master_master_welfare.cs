/*
 * Decodes a server message listing p_master_welfare_toc entries, each with a nested list of Int32
 * welfare ids, into welfares, then reads the inherited sid.
 */
using System.IO;

public class p_master_welfare_toc
{
  public long player_id;
  public int[] welfare_ids;
  public int gold;
}

internal class toc_master_master_welfare : toc_base
{
  public p_master_welfare_toc[] welfares;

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
      return "master_welfare";
    }
  }

  public override string Name
  {
    get
    {
      return "toc_master_master_welfare";
    }
  }

  public override int Id
  {
    get
    {
      return 589832;
    }
  }

  public override void Load(BinaryReader br)
  {
    int num1 = (int) br.ReadUInt16();
    this.welfares = new p_master_welfare_toc[num1];
    for (int index = 0; index < num1; ++index)
    {
      p_master_welfare_toc masterWelfareToc = new p_master_welfare_toc();
      masterWelfareToc.player_id = br.ReadInt64();
      // The nested ids carry their own UInt16 count between player_id and gold; an entry with
      // three ids takes 8 + 2 + 12 + 4 = 26 bytes.
      int num2 = (int) br.ReadUInt16();
      masterWelfareToc.welfare_ids = new int[num2];
      for (int i = 0; i < num2; ++i)
        masterWelfareToc.welfare_ids[i] = br.ReadInt32();
      masterWelfareToc.gold = br.ReadInt32();
      this.welfares[index] = masterWelfareToc;
    }
    this.sid = br.ReadUInt32();
  }
}
