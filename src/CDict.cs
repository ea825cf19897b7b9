/*
 * Wraps a string-keyed dictionary of loosely typed values with typed readers that return a default
 * for absent keys. Each reader goes through Get and then a Convert call, a type test or a cast,
 * and nested dictionaries and arrays come back as CDict and typed arrays.
 */
using System;
using System.Collections.Generic;
public class CDict : Dictionary<string, object>
{
    public static CDict Single(string name, object value)
    {
        var dict = new CDict();
        dict.Add(name, value);
        return dict;
    }

    public static CDict FromDict<T>(Dictionary<string, T> dict)
    {
        var retDict = new CDict();
        retDict.Merge(dict);
        return retDict;
    }

    /// <summary>
    /// A key that is present with a null value returns null, not def.
    /// </summary>
    public object Get(string key, object def = null)
    {
        object value;
        if (TryGetValue(key, out value)) return value;
        return def;
    }

    public string Str(string key, string def = "")
    {
        // A missing key yields def, so a null def or a stored null both give null.
        var val = Get(key, def);
        if (val == null) return null;
        return val.ToString();
    }

    public int Int(string key, int def = 0)
    {
        // Convert.ToInt32 turns a stored null into 0; stored text such as "12" gives 12, and "abc"
        // throws.
        return Convert.ToInt32(Get(key, def));
    }
    public uint UInt(string key, uint def = 0)
    {
        return Convert.ToUInt32(Get(key, def));
    }
    public Int64 Int64(string key, Int64 def = 0)
    {
        return Convert.ToInt64(Get(key, def));
    }
    public float Float(string key, float def = 0f)
    {
        return Convert.ToSingle(Get(key, def));
    }
    public bool Bool(string key, bool def = false)
    {
        var val = Get(key, def);
        // Only a real bool counts, so a stored "true" string or 1 returns def.
        if (!(val is bool)) return def;
        return (bool)val;
    }
    public CDict Dict(string key)
    {
        // A plain Dictionary<string, object> is copied into a new CDict, so edits to the result do
        // not reach the stored one.
        var val = Get(key, null) as Dictionary<string, object>;
        if (val == null) return null;
        if (val is CDict) return val as CDict;
        return FromDict(val);
    }
    public Array Ary(string key)
    {
        return Get(key, null) as Array;
    }
    public T[] Ary<T>(string key)
    {
        var objAry = Ary(key);
        // A missing key or a non-array value gives an empty array, not null.
        if (objAry == null) return new T[0];

        var retAry = new T[objAry.Length];
        for (int i = 0; i < objAry.Length; ++i)
        {
            var obj = objAry.GetValue(i);
            if (typeof(T) == typeof(CDict)) obj = FromDict(obj as Dictionary<string, object>);
            else if (typeof(T) == typeof(int)) obj = Convert.ToInt32(obj);
            else if (typeof(T) == typeof(long)) obj = Convert.ToInt64(obj);
            else if (typeof(T) == typeof(float)) obj = Convert.ToSingle(obj);
            else if (typeof(T) == typeof(string)) obj = obj.ToString();
            else if (typeof(T) == typeof(bool)) obj = (bool)obj;

            retAry.SetValue(obj, i);
        }

        return retAry;
    }

    public void Merge<T>(Dictionary<string, T> dict)
    {
        foreach (var key in dict.Keys)
        {
            // Indexer assignment overwrites existing keys instead of throwing like Add.
            this[key] = dict[key];
        }
    }

    public override string ToString()
    {
        string s = "";
        foreach (var key in Keys)
        {
            s += string.Format("  {0}={1}\r\n", key, CJsonHelper.Save(this[key]));
        }
        return s;
    }
}
