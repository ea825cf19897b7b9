/*
 * Player anti_addiction request. Save passes player_name and then id to SaveString, then writes
 * sid. The two strings go in this fixed order, so swapping those lines changes the wire layout.
 */
using System.IO;

internal class tos_player_anti_addiction : tos_base
{
    public string player_name;
    public string id;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "anti_addiction"; } }
    public override string Name { get { return "tos_player_anti_addiction"; } }
    public override int Id { get { return 131196; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.player_name);
        SaveString(bw, this.id);
        bw.Write(this.sid);
    }
}
