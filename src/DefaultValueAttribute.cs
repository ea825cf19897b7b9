using System;

/// <summary>
/// A message field's declared default (protocol "default:") and whether an empty value may be left out ("ignore_empty:").
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
public class DefaultValueAttribute : Attribute
{
    public readonly object Value;
    public readonly bool IgnoreEmpty;

    public DefaultValueAttribute(object value, bool ignoreEmpty = false)
    {
        Value = value;
        IgnoreEmpty = ignoreEmpty;
    }
}
