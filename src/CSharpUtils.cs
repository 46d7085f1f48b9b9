using System.IO;
using UnityEngine;

/// <summary>
/// Helpers shared by the scripts: logging, the writable data folder and asset names.
/// </summary>
public class CSharpUtils
{
    /// <summary>
    /// The writable data folder, ending in "/" so that a relative path can follow it directly.
    /// </summary>
    public static string CacheDataPath
    {
        get { return Application.persistentDataPath + "/"; }
    }

    public static void LogFormat(string format, params object[] args)
    {
        Debug.LogFormat(format, args);
    }

    /// <summary>
    /// The file name without folders and extension: "assets/abres/ui/login.prefab" gives "login".
    /// </summary>
    public static string RemoveRelativePathAndExtension(string path)
    {
        return Path.GetFileNameWithoutExtension(path);
    }
}
