// The host's part: points the engine at data/, creates the object that carries Driver, runs the frame loop.
using System;
using System.IO;
using UnityEngine;

static class Program
{
    static int Main()
    {
        Engine.dataPath = FindData();
        new GameObject("Driver").AddComponent<Driver>();
        return Engine.Run(Console.In, Console.Out);
    }

    static string FindData()
    {
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string data = Path.Combine(dir.FullName, "data");
                if (File.Exists(Path.Combine(data, "GameDefine.txt"))) return data;
            }
        }
        return Path.GetFullPath("data");
    }
}
