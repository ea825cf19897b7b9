/// <summary>
/// Holds a Unity AsyncOperation together with an Action callback, both set by the constructor.
/// </summary>
internal class AsyncItem
{
    public UnityEngine.AsyncOperation @async;
    public System.Action callBack;

    public AsyncItem(UnityEngine.AsyncOperation @async, System.Action callBack)
    {
        this.@async = @async;
        this.callBack = callBack;
    }
}
