
/// <summary>
/// Decodes the select_zombie fight message into an Int32 array read from a UInt16-prefixed list,
/// then the trailing sid.
/// </summary>
internal class toc_fight_select_zombie : toc_base {
    public int[] zombies;
    public override string Typ {
        get {
            return "fight";
        }
    }
    public override string Key {
        get {
            return "select_zombie";
        }
    }
    public override string Name {
        get {
            return "toc_fight_select_zombie";
        }
    }
    public override int Id {
        get {
            return 262225;
        }
    }
    public override void Load(System.IO.BinaryReader br) {
        // With 3 ids the loop reads 12 bytes; a count of 0 gives an empty array.
        int count = br.ReadUInt16();
        int[] zombieArray = new int[count];
        for (int i = 0; i < count; i++) {
            zombieArray[i] = br.ReadInt32();
        }
        zombies = zombieArray;
        sid = br.ReadUInt32();
    }
    public toc_fight_select_zombie() {
    }
}
