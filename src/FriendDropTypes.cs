/// <summary>The actions of a friend row's menu, each labelled and keyed by its FriendDropST name.</summary>
public class FriendDropTypes
{
    public ItemDropInfo Chat = Make(FriendDropST.Chat);
    public ItemDropInfo Follow = Make(FriendDropST.Follow);
    public ItemDropInfo Del = Make(FriendDropST.Del);
    public ItemDropInfo LookUp = Make(FriendDropST.LookUp);
    public ItemDropInfo Defriend = Make(FriendDropST.Defriend);
    public ItemDropInfo Agree = Make(FriendDropST.Agree);
    public ItemDropInfo Ignore = Make(FriendDropST.Ignore);
    public ItemDropInfo Add = Make(FriendDropST.Add);
    public ItemDropInfo Remove = Make(FriendDropST.Remove);

    private static ItemDropInfo Make(string action)
    {
        return new ItemDropInfo { subtype = action, label = action };
    }
}
