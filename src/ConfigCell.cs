/*
 * Converts between the text of one table cell and a field value, choosing the form by the field's
 * type: string, enum, bool, number, array or List, or a composite with public writable fields.
 * Parse and Format recurse through element and field types, passing depth down so that each nested
 * level splits or joins on a deeper SEPARATORS entry. KeyString gives one canonical text for key
 * values, and FillEmpty replaces null strings, arrays and lists with empty ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// Reads and writes one cell of a config table by the field's type. An array's items are separated
/// by ';' ("1;2;3"); the fields of a Vector2/Vector3 or of a nested class, in declaration order, by
/// ',' ("1.5,0,2", an ItemInfo as "ID,cnt"); so a Vector3[] or ItemInfo[] is "1,2;3,4". Each level
/// deeper takes the next separator of SEPARATORS.
/// </summary>
public static class ConfigCell
{
    /// <summary>
    /// Indexed by nesting depth; depths past the end reuse '|', so a fifth level splits on the same
    /// character as the fourth.
    /// </summary>
    public static readonly char[] SEPARATORS = { ';', ',', ':', '|' };

    public static object Parse(string text, Type type, int depth)
    {
        // A string is returned untrimmed and unsplit, so a lone string field may hold separators;
        // every other type is trimmed first.
        if (type == typeof(string))
            return text;
        string s = text.Trim();
        // Names match ignoring case; Enum.Parse also accepts a number such as "2".
        if (type.IsEnum)
            return Enum.Parse(type, s, true);
        if (type == typeof(bool))
            return ParseBool(s);
        if (IsNumber(type))
            return ParseNumber(s, type);
        // e.g. an int[] cell "1;2;3" at depth 0 splits on ';', and each item parses at depth 1.
        if (type.IsArray)
        {
            Type elem = type.GetElementType();
            List<object> items = ParseItems(s, elem, depth);
            Array arr = Array.CreateInstance(elem, items.Count);
            for (int i = 0; i < items.Count; i++)
                arr.SetValue(items[i], i);
            return arr;
        }
        if (IsList(type))
        {
            Type elem = type.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in ParseItems(s, elem, depth))
                list.Add(item);
            return list;
        }
        if (IsComposite(type))
            return ParseComposite(s, type, depth);
        throw new FormatException("no cell form for type " + type.Name);
    }

    public static string Format(object value, Type type, int depth)
    {
        // Null writes as empty text, which Parse reads back as an empty array or list, or as a
        // composite with default fields.
        if (value == null)
            return "";
        if (type == typeof(string))
            return (string)value;
        if (type.IsEnum)
            return value.ToString();
        if (type == typeof(bool))
            return (bool)value ? "true" : "false";
        if (IsNumber(type))
        {
            // Round-trip format, so a float or double reads back bit for bit.
            if (value is float)
                return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        // Joins with the same separator that ParseItems splits on at this depth, e.g. {1,2,3}
        // gives "1;2;3".
        if (type.IsArray || IsList(type))
        {
            Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach (object item in (IEnumerable)value)
            {
                if (!first)
                    sb.Append(SEPARATORS[Math.Min(depth, SEPARATORS.Length - 1)]);
                sb.Append(Format(item, elem, depth + 1));
                first = false;
            }
            return sb.ToString();
        }
        if (IsComposite(type))
        {
            // A composite never joins on ';': at depth 0 and at depth 1 alike it uses ',', so a
            // lone Vector3 cell and a Vector3[] item both read "1,2,3".
            int level = Math.Max(depth, 1);
            FieldInfo[] fields = CompositeFields(type);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0)
                    sb.Append(SEPARATORS[Math.Min(level, SEPARATORS.Length - 1)]);
                sb.Append(Format(fields[i].GetValue(value), fields[i].FieldType, level + 1));
            }
            return sb.ToString();
        }
        return value.ToString();
    }

    /// <summary>
    /// A key as text, the same for the key column's value and for the value a caller looks it up
    /// with: numbers in invariant form, an enum by name when the column is an enum or a string and
    /// by number otherwise.
    /// </summary>
    public static string KeyString(object key, Type columnType)
    {
        if (key == null)
            return null;
        if (key is Enum)
        {
            if (columnType.IsEnum || columnType == typeof(string))
                return key.ToString();
            // e.g. an enum key with value 3, looked up in an int column, gives "3".
            return Convert.ToInt64(key, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
        if (columnType.IsEnum)
        {
            try
            {
                // A string or number key for an enum column becomes the member's name, so for a
                // member Fire the keys "fire", "Fire" and its number all give the same text.
                if (key is string)
                    return Enum.Parse(columnType, ((string)key).Trim(), true).ToString();
                if (IsNumber(key.GetType()))
                    return Enum.ToObject(columnType, key).ToString();
            }
            catch (Exception)
            {
                // Text that names no member, or a number type that Enum.ToObject refuses, such as
                // float, falls back to ToString.
                return key.ToString();
            }
        }
        if (key is string)
            return (string)key;
        if (key is float)
            return ((float)key).ToString("R", CultureInfo.InvariantCulture);
        return Convert.ToString(key, CultureInfo.InvariantCulture);
    }

    public static object NewObject(Type type)
    {
        return Activator.CreateInstance(type, true);
    }

    /// <summary>
    /// Leaves no string, array or list field of a line null, as Unity's serializer does.
    /// </summary>
    public static void FillEmpty(object line)
    {
        foreach (FieldInfo f in line.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Readonly fields are left alone, and fields of other types, such as a null nested
            // class, stay null.
            if (f.IsInitOnly || f.GetValue(line) != null)
                continue;
            if (f.FieldType == typeof(string))
                f.SetValue(line, "");
            else if (f.FieldType.IsArray)
                f.SetValue(line, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            else if (IsList(f.FieldType))
                f.SetValue(line, Activator.CreateInstance(f.FieldType));
        }
    }

    private static List<object> ParseItems(string s, Type elem, int depth)
    {
        List<object> items = new List<object>();
        // An empty cell gives no items, not one default item.
        if (s.Length == 0)
            return items;
        char sep = SEPARATORS[Math.Min(depth, SEPARATORS.Length - 1)];
        string[] parts = s.Split(sep);
        int count = parts.Length;
        // A trailing separator is tolerated: "1;2;" gives two items.
        if (count > 0 && parts[count - 1].Trim().Length == 0)
            count--;
        for (int i = 0; i < count; i++)
        {
            // An empty middle part gives the element's default, e.g. "1;;3" as int[] is 1,0,3 and
            // a class item is null; string items keep the part's own text.
            if (parts[i].Trim().Length == 0 && elem != typeof(string))
                items.Add(elem.IsValueType ? Activator.CreateInstance(elem) : null);
            else
                items.Add(Parse(parts[i], elem, depth + 1));
        }
        return items;
    }

    private static object ParseComposite(string s, Type type, int depth)
    {
        int level = Math.Max(depth, 1);
        char sep = SEPARATORS[Math.Min(level, SEPARATORS.Length - 1)];
        FieldInfo[] fields = CompositeFields(type);
        string[] parts = s.Length == 0 ? new string[0] : s.Split(sep);
        // Fewer parts than fields are allowed and the remaining fields keep their defaults, e.g.
        // "1,2" as a Vector3 leaves z at 0.
        if (parts.Length > fields.Length)
            throw new FormatException(type.Name + " has " + fields.Length + " fields, the cell gives " + parts.Length);
        // obj holds the boxed instance, so SetValue on a struct such as Vector3 changes the value
        // that is returned.
        object obj = NewObject(type);
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i].Trim().Length > 0)
                fields[i].SetValue(obj, Parse(parts[i], fields[i].FieldType, level + 1));
        }
        if (!type.IsValueType)
            FillEmpty(obj);
        return obj;
    }

    /// <summary>
    /// Parse and Format both take their field order from here, so a cell's parts line up with the
    /// same fields in both directions.
    /// </summary>
    private static FieldInfo[] CompositeFields(Type type)
    {
        List<FieldInfo> fields = new List<FieldInfo>();
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!f.IsInitOnly)
                fields.Add(f);
        }
        return fields.ToArray();
    }

    private static bool ParseBool(string s)
    {
        // Accepts 1, 0 and true or false in any case; something like "yes" throws.
        if (s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase))
            return true;
        if (s == "0" || string.Equals(s, "false", StringComparison.OrdinalIgnoreCase))
            return false;
        throw new FormatException("not a bool");
    }

    private static object ParseNumber(string s, Type type)
    {
        CultureInfo c = CultureInfo.InvariantCulture;
        if (type == typeof(int)) return int.Parse(s, NumberStyles.Integer, c);
        if (type == typeof(long)) return long.Parse(s, NumberStyles.Integer, c);
        if (type == typeof(float)) return float.Parse(s, NumberStyles.Float, c);
        if (type == typeof(double)) return double.Parse(s, NumberStyles.Float, c);
        if (type == typeof(uint)) return uint.Parse(s, NumberStyles.Integer, c);
        if (type == typeof(ulong)) return ulong.Parse(s, NumberStyles.Integer, c);
        if (type == typeof(short)) return short.Parse(s, NumberStyles.Integer, c);
        if (type == typeof(ushort)) return ushort.Parse(s, NumberStyles.Integer, c);
        if (type == typeof(byte)) return byte.Parse(s, NumberStyles.Integer, c);
        if (type == typeof(sbyte)) return sbyte.Parse(s, NumberStyles.Integer, c);
        return decimal.Parse(s, NumberStyles.Float, c);
    }

    private static bool IsNumber(Type type)
    {
        return type == typeof(int) || type == typeof(long) || type == typeof(float) || type == typeof(double)
            || type == typeof(uint) || type == typeof(ulong) || type == typeof(short) || type == typeof(ushort)
            || type == typeof(byte) || type == typeof(sbyte) || type == typeof(decimal);
    }

    private static bool IsList(Type type)
    {
        return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
    }

    /// <summary>
    /// A concrete, non-collection type with at least one public writable instance field, such as
    /// Vector3, counts as a composite.
    /// </summary>
    private static bool IsComposite(Type type)
    {
        if (type.IsPrimitive || type.IsEnum || type.IsAbstract || type.IsInterface || type == typeof(string))
            return false;
        // Collections are excluded, so e.g. a Dictionary field has no cell form and Parse throws.
        if (typeof(IEnumerable).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
            return false;
        return CompositeFields(type).Length > 0;
    }
}
