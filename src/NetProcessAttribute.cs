namespace Net
{
    /// <summary>
    /// Marks a Toc_ handler with the message id it takes; decoration only, NetLayer finds handlers by name.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class NetProcessAttribute : System.Attribute
    {
        public NetProcessAttribute(int id) { }
    }
}
