/// <summary>
/// Base for client-to-server messages. NetLayer writes Id, then Save writes the fields in the order
/// the server reads them and ends with sid, the session id NetLayer sets before sending.
/// </summary>
internal abstract class tos_base {
    public uint sid;

    public virtual string Typ { get { return null; } }
    public virtual string Key { get { return null; } }
    public virtual string Name { get { return null; } }
    public virtual int Id { get { return 0; } }

    /// <summary>
    /// Subclasses that can be sent must override this. A message type without an override throws
    /// NotSupportedException when it is sent.
    /// </summary>
    public virtual void Save(System.IO.BinaryWriter bw) { throw new System.NotSupportedException(Name); }

    /// <summary>
    /// Writes the form toc_base.LoadString reads: an unsigned 16-bit byte length, then the UTF-8
    /// bytes. null is written as the empty string.
    /// </summary>
    protected static void SaveString(System.IO.BinaryWriter bw, string s) {
        byte[] bs = s == null ? new byte[0] : System.Text.Encoding.UTF8.GetBytes(s);
        Assert(bs.Length <= ushort.MaxValue, "string length out of range:", bs.Length);
        bw.Write((ushort)bs.Length);
        bw.Write(bs, 0, bs.Length);
    }

    /// <summary>
    /// Stops a Save that would put a malformed message on the wire (a null field, a list too long
    /// for its 16-bit count). The message names the field; value, if given, is appended to it.
    /// </summary>
    protected static void Assert(bool condition, string message, object value = null) {
        if (condition) {
            return;
        }
        throw new System.InvalidOperationException(value == null ? message : message + " " + value);
    }
}
