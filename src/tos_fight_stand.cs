/*
 * Serializes the fight stand message; the class has no fields, so Save writes the inherited sid
 * alone.
 */
using System.IO;

internal class tos_fight_stand : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "stand"; } }
    public override string Name { get { return "tos_fight_stand"; } }
    public override int Id { get { return 262168; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
