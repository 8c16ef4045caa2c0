using System.IO;
using UnityEngine;

/// <summary>
/// Files the game writes at run time (downloads, updated data) beside the shipped resources.
/// </summary>
public class DynamicFileControl
{
    public static void CreateDir(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public static bool IsFileExist(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// Appends to the file when append is true; otherwise the file is created anew.
    /// </summary>
    public static void SaveFileStream(byte[] bytes, string path, bool append)
    {
        using (FileStream stream = new FileStream(path, append ? FileMode.Append : FileMode.Create))
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public static void ReplaceFileStream(byte[] bytes, string path)
    {
        SaveFileStream(bytes, path, false);
    }

    /// <summary>
    /// name is a resource path with its extension, e.g. "DataConfig/ranking_classic.json". The copy
    /// saved under persistentDataPath by an update wins; otherwise the shipped resource is read
    /// (null when there is none).
    /// </summary>
    public static byte[] QueryFileContent(string name)
    {
        string path = Application.persistentDataPath + "/" + name;
        if (File.Exists(path))
        {
            return File.ReadAllBytes(path);
        }
        TextAsset asset = Resources.Load<TextAsset>(Path.ChangeExtension(name, null));
        return asset != null ? asset.bytes : null;
    }
}
