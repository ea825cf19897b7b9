/*
 * Decodes a server message holding four lists of master_tree_toc records, read in the fixed order
 * masters, mates, apprentice and second_apprentice, followed by the inherited sid. Each list has
 * its own UInt16 count, and all four loops read the same record layout. A layout change therefore
 * has to be made in all four loops together.
 */
using System.IO;

/// <summary>
/// One relation node: two Int64 ids, a name string, then icon, sex and level as Int32s, which is 28
/// bytes beyond the string.
/// </summary>
public class master_tree_toc
{
  public long master;
  public long apprentice;
  public string name;
  public int icon;
  public int sex;
  public int level;
}

internal class toc_master_tree : toc_base
{
  public master_tree_toc[] masters;
  public master_tree_toc[] mates;
  public master_tree_toc[] apprentice;
  public master_tree_toc[] second_apprentice;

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
      return "tree";
    }
  }

  public override string Name
  {
    get
    {
      return "toc_master_tree";
    }
  }

  public override int Id
  {
    get
    {
      return 589835;
    }
  }

  public override void Load(BinaryReader br)
  {
    // Any list may be empty; four empty lists still cost eight count bytes before the trailing
    // UInt32.
    int num1 = (int) br.ReadUInt16();
    this.masters = new master_tree_toc[num1];
    for (int index = 0; index < num1; ++index)
    {
      master_tree_toc masterTreeToc = new master_tree_toc();
      masterTreeToc.master = br.ReadInt64();
      masterTreeToc.apprentice = br.ReadInt64();
      masterTreeToc.name = toc_base.LoadString(br);
      masterTreeToc.icon = br.ReadInt32();
      masterTreeToc.sex = br.ReadInt32();
      masterTreeToc.level = br.ReadInt32();
      this.masters[index] = masterTreeToc;
    }
    // mates is read only after all masters records, so a wrong count in the first list corrupts
    // the rest of the message.
    int num2 = (int) br.ReadUInt16();
    this.mates = new master_tree_toc[num2];
    for (int index = 0; index < num2; ++index)
    {
      master_tree_toc masterTreeToc = new master_tree_toc();
      masterTreeToc.master = br.ReadInt64();
      masterTreeToc.apprentice = br.ReadInt64();
      masterTreeToc.name = toc_base.LoadString(br);
      masterTreeToc.icon = br.ReadInt32();
      masterTreeToc.sex = br.ReadInt32();
      masterTreeToc.level = br.ReadInt32();
      this.mates[index] = masterTreeToc;
    }
    int num3 = (int) br.ReadUInt16();
    this.apprentice = new master_tree_toc[num3];
    for (int index = 0; index < num3; ++index)
    {
      master_tree_toc masterTreeToc = new master_tree_toc();
      masterTreeToc.master = br.ReadInt64();
      masterTreeToc.apprentice = br.ReadInt64();
      masterTreeToc.name = toc_base.LoadString(br);
      masterTreeToc.icon = br.ReadInt32();
      masterTreeToc.sex = br.ReadInt32();
      masterTreeToc.level = br.ReadInt32();
      this.apprentice[index] = masterTreeToc;
    }
    // second_apprentice is the last list, and sid is read only after it.
    int num4 = (int) br.ReadUInt16();
    this.second_apprentice = new master_tree_toc[num4];
    for (int index = 0; index < num4; ++index)
    {
      master_tree_toc masterTreeToc = new master_tree_toc();
      masterTreeToc.master = br.ReadInt64();
      masterTreeToc.apprentice = br.ReadInt64();
      masterTreeToc.name = toc_base.LoadString(br);
      masterTreeToc.icon = br.ReadInt32();
      masterTreeToc.sex = br.ReadInt32();
      masterTreeToc.level = br.ReadInt32();
      this.second_apprentice[index] = masterTreeToc;
    }
    // A stream that ends before these four bytes makes BinaryReader throw, leaving the four arrays
    // assigned but the last one possibly holding null slots.
    this.sid = br.ReadUInt32();
  }
}
