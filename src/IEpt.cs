/// <summary>
/// Contract with a single member that returns a long value.
/// </summary>
public interface IEpt
{
    long GetLong();
}
