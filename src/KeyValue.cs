/// <summary>A mutable key/value pair (a class, so it can be held in object fields and changed in place).</summary>
public class KeyValue<TKey, TValue>
{
    public TKey key;
    public TValue value;

    public KeyValue()
    {
    }

    public KeyValue(TKey key, TValue value)
    {
        this.key = key;
        this.value = value;
    }

    public override string ToString()
    {
        return "[" + key + ", " + value + "]";
    }
}
