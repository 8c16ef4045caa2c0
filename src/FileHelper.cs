/*
 * Reads a text file as a list of lines or as one string, and replaces a file's contents with a
 * string plus a line terminator. A missing file gives null from ReadFileList, after a warning, and
 * an empty string from ReadFile.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class FileHelper
{
    public static string ReadFile(string path)
    {
        List<string> info = ReadFileList(path);
        string result = string.Empty;
        if (info == null)
            return result;
        foreach (string line in info)
        {
            // Line breaks are dropped: lines "a" and "b" give "ab".
            result += line;
        }
        return result;
    }

    public static List<string> ReadFileList(string path)
    {
        StreamReader reader;
        if (File.Exists(path))
        {
            reader = File.OpenText(path);
        }
        else
        {
            Debug.LogWarning("Not find files! " + path);
            return null;
        }
        List<string> result = new List<string>();
        string text;
        while ((text = reader.ReadLine()) != null)
        {
            result.Add(text);
        }
        reader.Close();
        reader.Dispose();
        return result;
    }

    public static void WriteFile(string path, string info)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        StreamWriter sw = File.CreateText(path);
        sw.WriteLine(info);
        sw.Close();
        sw.Dispose();
    }
}
