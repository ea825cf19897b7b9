/*
 * Holds thirteen shared static string-to-int dictionaries, map1 through map13, with no methods of
 * its own, so code in the same assembly reads and assigns them directly. Each starts as null and
 * must be assigned before any lookup.
 */
using System.Collections.Generic;
using UnityEngine;

internal class SwitchMaps
{
    internal static Dictionary<string, int> map1;
    internal static Dictionary<string, int> map2;
    internal static Dictionary<string, int> map3;
    internal static Dictionary<string, int> map4;
    internal static Dictionary<string, int> map5;
    internal static Dictionary<string, int> map6;
    internal static Dictionary<string, int> map7;
    internal static Dictionary<string, int> map8;
    internal static Dictionary<string, int> map9;
    internal static Dictionary<string, int> map10;
    internal static Dictionary<string, int> map11;
    internal static Dictionary<string, int> map12;
    internal static Dictionary<string, int> map13;
}
