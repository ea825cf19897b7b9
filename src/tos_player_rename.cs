/*
 * Player rename request. Save passes name to SaveString and then writes sid, so name is the only
 * payload ahead of sid.
 */
using System.IO;

internal class tos_player_rename : tos_base
{
    public string name;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "rename"; } }
    public override string Name { get { return "tos_player_rename"; } }
    public override int Id { get { return 131119; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.name);
        bw.Write(this.sid);
    }
}
