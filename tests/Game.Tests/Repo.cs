/*
 * Finds the repository's data folder from this source file's compile-time path. From Repo.cs,
 * three parent steps reach the root, and data is added there.
 */
using System.IO;
using System.Runtime.CompilerServices;

static class Repo
{
    public static string Data { get { return Path.GetFullPath(Path.Combine(Here(), "..", "..", "..", "data")); } }

    static string Here([CallerFilePath] string file = "") { return file; }
}
