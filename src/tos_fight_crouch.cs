/*
 * Serializes the fight crouch message, which declares no fields, so Save emits only the inherited
 * sid; stand uses the same empty layout.
 */
using System.IO;

internal class tos_fight_crouch : tos_base
{
    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "crouch"; } }
    public override string Name { get { return "tos_fight_crouch"; } }
    public override int Id { get { return 262169; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.sid);
    }
}
