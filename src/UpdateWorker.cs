using System.IO;
using UnityEngine;

/// <summary>
/// Where the app's own files and its writable files live, as paths and as WWW urls.
/// </summary>
public static class UpdateWorker
{
    /// <summary>Folder under the app root that holds GameDefine.txt and the server list: the root itself.</summary>
    public const string InfoDir = "";

    /// <summary>The app's packaged files as a WWW url, ending with '/'.</summary>
    public static string AppRootPathWww
    {
        get { return "file://" + Application.streamingAssetsPath.Replace('\\', '/').TrimEnd('/') + "/"; }
    }

    /// <summary>Writable folder for files the game makes (speech, pictures), ending with '/'.</summary>
    public static string SdRootPath
    {
        get
        {
            string dir = Application.persistentDataPath;
            Directory.CreateDirectory(dir);
            return dir.Replace('\\', '/').TrimEnd('/') + "/";
        }
    }
}
