/// <summary>The default role of each camp.</summary>
internal class toc_player_default_fight_roles : toc_base {
    public role[] roles;
    public int hero_sex;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "default_fight_roles"; } }
    public override string Name { get { return "toc_player_default_fight_roles"; } }
    public override int Id { get { return 131114; } }

    public override void Load(System.IO.BinaryReader br) {
        // Up to 65535 camp/uid pairs of 8 bytes each come before hero_sex. For example, a count of
        // 2 consumes 2 + 16 bytes before hero_sex.
        int __roles1_cnt = br.ReadUInt16();
        role[] __roles1 = new role[__roles1_cnt];
        for (int __i1 = 0; __i1 < __roles1_cnt; ++__i1) {
            role __data2 = new role();
            __data2.camp = br.ReadInt32();
            __data2.uid = br.ReadInt32();
            __roles1[__i1] = __data2;
        }
        roles = __roles1;
        hero_sex = br.ReadInt32();
        sid = br.ReadUInt32();
    }

    /// <summary>
    /// There is one entry per pair as sent; Load does not check that camps are distinct or that
    /// every camp appears.
    /// </summary>
    public class role {
        public int camp;
        public int uid;
    }
}
