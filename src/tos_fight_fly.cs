/*
 * Encodes a request with no payload of its own: Save writes only the sid.
 */
using System.IO;

class tos_fight_fly : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "fly"; } }
    public override string Name { get { return "tos_fight_fly"; } }
    public override int Id { get { return 262272; } }
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
