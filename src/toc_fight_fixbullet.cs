/// <summary>Corrects the local ammo counts by the given differences.</summary>
internal class toc_fight_fixbullet : toc_base {
    public int weaponVer;
    public int atkType;
    public int bulletCountD;
    public int relyBulletCountD;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "fixbullet"; } }
    public override string Name { get { return "toc_fight_fixbullet"; } }
    public override int Id { get { return 262170; } }

    public override void Load(System.IO.BinaryReader br) {
        weaponVer = br.ReadInt32();
        atkType = br.ReadInt32();
        // bulletCountD and relyBulletCountD are signed ints, so each can be negative as well as
        // positive. With weaponVer and atkType, the payload is sixteen bytes.
        bulletCountD = br.ReadInt32();
        relyBulletCountD = br.ReadInt32();
        sid = br.ReadUInt32();
    }
}
