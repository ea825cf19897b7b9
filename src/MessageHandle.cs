/// <summary>
/// Marks a Toc_ handler with the message it takes; decoration only, NetLayer finds handlers by name.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public class MessageHandle : System.Attribute
{
    public MessageHandle(int id) { }
}
