/*
 * Serializes the fight vote_kick message: pro_or_con goes out as a 4-byte int, not a bool, and the
 * inherited sid follows it.
 */
using System.IO;

internal class tos_fight_vote_kick : tos_base
{
    public int pro_or_con;

    public override string Typ { get { return "fight"; } }
    public override string Key { get { return "vote_kick"; } }
    public override string Name { get { return "tos_fight_vote_kick"; } }
    public override int Id { get { return 262188; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.pro_or_con);
        bw.Write(this.sid);
    }
}
