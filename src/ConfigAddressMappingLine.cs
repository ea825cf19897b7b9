/*
 * One row pairing a SourceAddress text with a DestAddress text.
 */
using System;

[Serializable]
public class ConfigAddressMappingLine
{
    public string SourceAddress;
    public string DestAddress;
}
