/*
 * Player social_invite_friend request. Save writes friend_id as a four-byte int, then platform
 * through SaveString, then sid. Here friend_id is an int, unlike the eight-byte long ids in the
 * microblog requests.
 */
using System.IO;

internal class tos_player_social_invite_friend : tos_base
{
    public int friend_id;
    public string platform;

    public override string Typ { get { return "player"; } }
    public override string Key { get { return "social_invite_friend"; } }
    public override string Name { get { return "tos_player_social_invite_friend"; } }
    public override int Id { get { return 131243; } }

    public override void Save(BinaryWriter bw)
    {
        bw.Write(this.friend_id);
        SaveString(bw, this.platform);
        bw.Write(this.sid);
    }
}
