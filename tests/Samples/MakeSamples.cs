// Makes the sample picture packs (start/package and start/cdn): `dotnet run tests/Samples/MakeSamples.cs`.
// A pack is a zip of its assets by name; its level JSON is enciphered with the sample key through the game's own
// AESEncryptTool. The art is blank placeholder PNGs.
#:project ../../src/Game.csproj
#:property PublishAot=false
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

string root = Directory.GetCurrentDirectory();
while (!Directory.Exists(Path.Combine(root, "Resources"))) root = Path.GetDirectoryName(root);
UnityHost.ResourcesPath = Path.Combine(root, "Resources");

string package = Path.Combine(root, "start", "package", "assets", "Image", "Android");
string[] cdnData = { Path.Combine(root, "start", "cdn", "android_1024", "data"), Path.Combine(root, "start", "cdn", "test", "data") };
// TID -> number of pieces; 101 is bundled in the package, the rest are on the CDN (main and test paths).
var pictures = new (string TID, int pieces)[] { ("101", 2), ("102", 3), ("103", 4), ("104", 2), ("105", 3), ("106", 2), ("201", 3), ("202", 2) };
foreach (var (TID, pieces) in pictures)
{
    byte[] pack = MakePack(TID, pieces);
    string[] folders = TID == "101" ? new[] { package } : cdnData;
    foreach (string folder in folders)
    {
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, TID + ".lpab"), pack);
    }
}
Console.WriteLine("packs written");

static byte[] MakePack(string TID, int pieces)
{
    // Pieces stand in a row across the picture; each entry is target x,y, touch w,h, number x,y, index.
    StringBuilder list = new StringBuilder();
    for (int i = 1; i <= pieces; i++)
    {
        int x = -300 + 600 * (i - 1) / Math.Max(1, pieces - 1);
        int y = 200 - 150 * (i % 2);
        list.Append(i > 1 ? "," : "").Append($"[{x},{y},60,60,{x},{y},{i}]");
    }
    string json = "{\"bg_color\":[1,1,1,1],\"print_color\":[0.9,0.9,0.9,1],\"data_list\":[" + list + "]}";
    byte[] cipher = Convert.FromBase64String(AESEncryptTool.Instance.Encrypt(Encoding.UTF8.GetBytes(json)));

    MemoryStream stream = new MemoryStream();
    using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
    {
        Add(zip, TID + "_J.json", cipher);
        Add(zip, TID + "_C", Blank(256, 256));
        Add(zip, TID + "_M", Blank(1024, 1024));
        for (int i = 1; i <= pieces; i++)
        {
            Add(zip, i.ToString(), Blank(120, 120));
        }
    }
    return stream.ToArray();
}

static byte[] Blank(int width, int height)
{
    Texture2D texture = new Texture2D(width, height);
    Color[] white = new Color[width * height];
    Array.Fill(white, Color.white);
    texture.SetPixels(white);
    return texture.EncodeToPNG();
}

static void Add(ZipArchive zip, string name, byte[] bytes)
{
    using Stream entry = zip.CreateEntry(name).Open();
    entry.Write(bytes, 0, bytes.Length);
}
