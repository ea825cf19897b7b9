/// <summary>
/// One asset to load: its Resources path, its kind, whether it stays cached across Clear of its
/// kind (persistence above 0), and whether a batch loads it at once or spreads it over the next
/// frames (loadImmediate false). Two items are equal when path and kind are.
/// </summary>
public class ResourceItem
{
    public string path;
    public EResType type;
    public int persistence;
    public bool loadImmediate;
    public EResItemLoadState state = EResItemLoadState.Wait;
    public UnityEngine.Object asset;

    public ResourceItem(string path) : this(path, EResType.None)
    {
    }

    public ResourceItem(string path, EResType type, int persistence = 0, bool loadImmediate = true)
    {
        this.path = path;
        this.type = type;
        this.persistence = persistence;
        this.loadImmediate = loadImmediate;
    }

    public void SetType(EResType type)
    {
        this.type = type;
    }

    public override bool Equals(object obj)
    {
        ResourceItem other = obj as ResourceItem;
        return other != null && other.path == path && other.type == type;
    }

    public override int GetHashCode()
    {
        return (path == null ? 0 : path.GetHashCode()) ^ (int)type;
    }

    public override string ToString()
    {
        return type + ":" + path;
    }
}
