/// <summary>A friend from the social network's invite list, as the platform SDK reports him.</summary>
public class VkFriendData
{
    public int friendid;
    public string name;
    public string headicon;
    public bool hasInvite;

    private string m_friendIdStr;

    /// <summary>The id as the network gives it; a numeric id also sets friendid.</summary>
    public string friendIdStr
    {
        get { return m_friendIdStr ?? friendid.ToString(); }
        set
        {
            m_friendIdStr = value;
            int id;
            if (int.TryParse(value, out id))
            {
                friendid = id;
            }
        }
    }
}
