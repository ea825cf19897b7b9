using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture> { }

/// <summary>
/// The game as start/ starts it, on a copy of data/ whose server list names a free loopback port;
/// the server stand-in is started on that port by the tests that need it.
/// </summary>
public class GameFixture : IDisposable
{
    public readonly int Port;
    readonly string root;
    public GameServer.Server Server;
    readonly System.Collections.Generic.List<string> requests = new System.Collections.Generic.List<string>();
    DateTime lastRequest;

    public GameFixture()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        CopyDir(Repo.Data, Path.Combine(root, "data"));
        string list = Path.Combine(root, "data", "serverlistTest");
        File.WriteAllText(list, File.ReadAllText(list).Replace("\t9527\t", "\t" + Port + "\t"));
        Engine.dataPath = Path.Combine(root, "data");
        Engine.persistentDataPath = Path.Combine(root, "persistent");

        new GameObject("Driver").AddComponent<Driver>();
        Assert.True(Until(() => Ui("UIRoot/Content").Contains("PanelLogin/enter_btn")), "the login panel did not show");
    }

    public void StartServer()
    {
        if (Server != null) return;
        Server = GameServer.Server.Start(Port);
        Server.Out = TextWriter.Null;
        Server.Received += (name, fields) => { lock (requests) { requests.Add(name); lastRequest = DateTime.UtcNow; } };
    }

    public string Ui(string path) { return Engine.Execute("ui " + path); }

    public string Do(string command)
    {
        string output = Engine.Execute(command);
        Engine.Frame();
        return output;
    }

    /// <summary>Runs frames until the condition holds (at most ten seconds of real time).</summary>
    public bool Until(Func<bool> condition, int seconds = 10)
    {
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            if (condition()) return true;
            Engine.Frame();
            Thread.Sleep(2);
        }
        return condition();
    }

    /// <summary>Runs frames until the server got a request of that name; its fields.</summary>
    public CDict Request(string name)
    {
        CDict fields = null;
        Until(() => (fields = Server.WaitFor(name, 0)) != null);
        return fields;
    }

    /// <summary>
    /// Pushes a message from the server's console once the client has gone quiet (no request for 150 ms), so
    /// the server's answers to earlier requests don't arrive after it.
    /// </summary>
    public string Push(string line)
    {
        var clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 3)
        {
            Engine.Frame();
            Thread.Sleep(2);
            lock (requests) if ((DateTime.UtcNow - lastRequest).TotalMilliseconds > 150) break;
        }
        return Server.Push(line);
    }

    /// <summary>Forgets the requests the server got so far.</summary>
    public void Drain()
    {
        lock (requests) requests.Clear();
        Server.Forget();
    }

    /// <summary>Runs a few frames; how many requests of that name the server got since the last Drain.</summary>
    public int Count(string name, int frames = 30)
    {
        for (int i = 0; i < frames; i++) { Engine.Frame(); Thread.Sleep(2); }
        lock (requests) return requests.FindAll(r => r == name).Count;
    }

    static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string dir in Directory.GetDirectories(from)) CopyDir(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    public void Dispose()
    {
        if (Server != null) Server.Stop();
        try { Directory.Delete(root, true); } catch (IOException) { }
    }
}
