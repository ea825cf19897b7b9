using System.IO;

/// <summary>
/// Request with no payload beyond the session id.
/// </summary>
class tos_fight_hide_fight_disguise : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "hide_fight_disguise"; } }
    public override string Name { get { return "tos_fight_hide_fight_disguise"; } }
    public override int Id { get { return 262271; } }
    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
