// Stand-in for the game server: reads and writes the game's own message classes by reflection over
// their public fields (most derived class first, each in declaration order, so sid comes last), the
// order their Load and Save use; and turns them to and from CDict for the console and the memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace GameServer
{
    public static class Codec
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public instance fields in wire order.</summary>
        public static FieldInfo[] Fields(Type type)
        {
            lock (s_fields)
            {
                FieldInfo[] fields;
                if (s_fields.TryGetValue(type, out fields)) return fields;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).OrderBy(f => f.MetadataToken))
                    {
                        if (!list.Any(g => g.Name == f.Name)) list.Add(f);
                    }
                }
                return s_fields[type] = list.ToArray();
            }
        }

        // ---- wire ----

        public static void Write(BinaryWriter bw, Type type, object value)
        {
            if (type == typeof(string))
            {
                byte[] bs = Encoding.UTF8.GetBytes((string)value ?? "");
                bw.Write((ushort)bs.Length);
                bw.Write(bs);
                return;
            }
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
                value = Convert.ChangeType(value, type);
            }
            if (type.IsPrimitive)
            {
                WritePrimitive(bw, type, value);
                return;
            }
            if (type == typeof(CDict))
            {
                Write(bw, typeof(string), CJsonHelper.Save(value));
                return;
            }
            MethodInfo toPrimitive = Cast(type, false);
            if (toPrimitive != null)
            {
                WritePrimitive(bw, toPrimitive.ReturnType, toPrimitive.Invoke(null, new[] { value }));
                return;
            }
            if (type.IsArray)
            {
                var array = (Array)value;
                int n = array == null ? 0 : array.Length;
                if (n > ushort.MaxValue) throw new InvalidOperationException("array too long: " + n);
                bw.Write((ushort)n);
                for (int i = 0; i < n; i++) Write(bw, type.GetElementType(), array.GetValue(i));
                return;
            }
            if (value == null) value = Activator.CreateInstance(type);
            foreach (var f in Fields(type)) Write(bw, f.FieldType, f.GetValue(value));
        }

        public static object Read(BinaryReader br, Type type)
        {
            if (type == typeof(string))
            {
                int n = br.ReadUInt16();
                byte[] bs = br.ReadBytes(n);
                if (bs.Length < n) throw new EndOfStreamException();
                return Encoding.UTF8.GetString(bs);
            }
            if (type.IsEnum) return Enum.ToObject(type, Read(br, Enum.GetUnderlyingType(type)));
            if (type.IsPrimitive) return ReadPrimitive(br, type);
            if (type == typeof(CDict)) return CJsonHelper.Load((string)Read(br, typeof(string))) as CDict;
            MethodInfo fromPrimitive = Cast(type, true);
            if (fromPrimitive != null)
            {
                return fromPrimitive.Invoke(null, new[] { ReadPrimitive(br, fromPrimitive.GetParameters()[0].ParameterType) });
            }
            if (type.IsArray)
            {
                int n = br.ReadUInt16();
                var array = Array.CreateInstance(type.GetElementType(), n);
                for (int i = 0; i < n; i++) array.SetValue(Read(br, type.GetElementType()), i);
                return array;
            }
            object obj = Activator.CreateInstance(type);
            foreach (var f in Fields(type)) f.SetValue(obj, Read(br, f.FieldType));
            return obj;
        }

        static void WritePrimitive(BinaryWriter bw, Type type, object v)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: bw.Write((bool)v); break;
                case TypeCode.Byte: bw.Write((byte)v); break;
                case TypeCode.SByte: bw.Write((sbyte)v); break;
                case TypeCode.Int16: bw.Write((short)v); break;
                case TypeCode.UInt16: bw.Write((ushort)v); break;
                case TypeCode.Int32: bw.Write((int)v); break;
                case TypeCode.UInt32: bw.Write((uint)v); break;
                case TypeCode.Int64: bw.Write((long)v); break;
                case TypeCode.UInt64: bw.Write((ulong)v); break;
                case TypeCode.Single: bw.Write((float)v); break;
                case TypeCode.Double: bw.Write((double)v); break;
                default: throw new NotSupportedException(type.Name);
            }
        }

        static object ReadPrimitive(BinaryReader br, Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return br.ReadBoolean();
                case TypeCode.Byte: return br.ReadByte();
                case TypeCode.SByte: return br.ReadSByte();
                case TypeCode.Int16: return br.ReadInt16();
                case TypeCode.UInt16: return br.ReadUInt16();
                case TypeCode.Int32: return br.ReadInt32();
                case TypeCode.UInt32: return br.ReadUInt32();
                case TypeCode.Int64: return br.ReadInt64();
                case TypeCode.UInt64: return br.ReadUInt64();
                case TypeCode.Single: return br.ReadSingle();
                case TypeCode.Double: return br.ReadDouble();
                default: throw new NotSupportedException(type.Name);
            }
        }

        /// <summary>
        /// A wrapper struct such as EptFloat travels as the primitive it converts to and from: the
        /// implicit or explicit operator from that primitive (fromPrimitive) or to it.
        /// </summary>
        static MethodInfo Cast(Type type, bool fromPrimitive)
        {
            if (!type.IsValueType) return null;
            foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (m.Name != "op_Implicit" && m.Name != "op_Explicit") continue;
                Type arg = m.GetParameters()[0].ParameterType;
                if (fromPrimitive ? (m.ReturnType == type && arg.IsPrimitive) : (arg == type && m.ReturnType.IsPrimitive)) return m;
            }
            return null;
        }

        // ---- CDict form ----

        /// <summary>Fields as a CDict in wire order: classes and structs as CDicts, arrays as object[].</summary>
        public static object ToJson(object value)
        {
            if (value == null || value is string || value is bool || value is CDict) return value;
            Type type = value.GetType();
            if (type.IsEnum) return Convert.ToInt64(value);
            if (type.IsPrimitive) return value is char ? (object)value.ToString() : value;
            MethodInfo toPrimitive = Cast(type, false);
            if (toPrimitive != null) return toPrimitive.Invoke(null, new[] { value });
            if (value is IEnumerable) return ((IEnumerable)value).Cast<object>().Select(ToJson).ToArray();
            var dict = new CDict();
            foreach (var f in Fields(type)) dict[f.Name] = ToJson(f.GetValue(value));
            return dict;
        }

        /// <summary>
        /// Builds a value of type from a JSON value; missing fields and null take their defaults
        /// (empty strings and arrays, nested objects with default fields).
        /// </summary>
        public static object FromJson(Type type, object json)
        {
            if (type == typeof(string)) return json == null ? "" : json is string ? json : CJsonHelper.Save(json);
            if (type == typeof(CDict)) return json as CDict ?? (json is string ? CJsonHelper.Load((string)json) as CDict : null) ?? new CDict();
            if (type.IsEnum) return Enum.ToObject(type, json == null ? 0L : Convert.ToInt64(json, CultureInfo.InvariantCulture));
            if (type.IsPrimitive)
            {
                if (json == null) return Activator.CreateInstance(type);
                return Convert.ChangeType(json, type, CultureInfo.InvariantCulture);
            }
            MethodInfo fromPrimitive = Cast(type, true);
            if (fromPrimitive != null)
            {
                return fromPrimitive.Invoke(null, new[] { FromJson(fromPrimitive.GetParameters()[0].ParameterType, json) });
            }
            if (type.IsArray)
            {
                var items = json as IList ?? new object[0];
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(FromJson(type.GetElementType(), items[i]), i);
                return array;
            }
            return Fill(type, new[] { json });
        }

        /// <summary>
        /// A new object of type whose fields each take the first value the sources give for their
        /// name (a source is a CDict, or for a struct an array of its field values in order).
        /// </summary>
        public static object Fill(Type type, IList<object> sources, Func<FieldInfo, object> fallback = null)
        {
            object obj = Activator.CreateInstance(type);
            var fields = Fields(type);
            for (int i = 0; i < fields.Length; i++)
            {
                var f = fields[i];
                object json = null;
                bool found = false;
                foreach (var source in sources)
                {
                    var dict = source as CDict;
                    var list = source as IList;
                    if (dict != null && dict.TryGetValue(f.Name, out json)) found = true;
                    else if (dict == null && list != null && type.IsValueType && i < list.Count) { json = list[i]; found = true; }
                    if (found) break;
                }
                if (!found && fallback != null) json = fallback(f);
                f.SetValue(obj, FromJson(f.FieldType, json));
            }
            return obj;
        }
    }
}
