/*
 * Player friend_ranklist request. Save passes name to SaveString and then writes sid, so the
 * string always comes before sid in the body.
 */
using System.IO;

internal class tos_player_friend_ranklist : tos_base
{
    public string name;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "friend_ranklist"; } }
    public override string Name { get { return "tos_player_friend_ranklist"; } }
    public override int Id { get { return 131102; } }

    public override void Save(BinaryWriter bw)
    {
        SaveString(bw, this.name);
        bw.Write(this.sid);
    }
}
