// Stand-in for UnityEngine.AssetBundle and its requests (Unity engine): a .lpab pack is a zip of assets by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, byte[]> _entries = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        // Null when the bytes are not a zip pack, as Unity gives null for a broken bundle.
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle ab = new AssetBundle();
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        using (Stream s = e.Open())
                        using (MemoryStream ms = new MemoryStream())
                        {
                            s.CopyTo(ms);
                            ab._entries[e.FullName] = ms.ToArray();
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("AssetBundle: data is not a pack");
                return null;
            }
            return ab;
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            // The pack is read before this returns and the request reports done at once; in Unity
            // the load runs over later frames.
            return new AssetBundleCreateRequest(LoadFromMemory(binary));
        }

        // The entry named exactly, else one whose name without extension matches. PNG data becomes a
        // Texture2D, anything else a TextAsset; null when it is not of the asked type.
        public Object LoadAsset(string name, Type type)
        {
            string key = null;
            foreach (string entry in _entries.Keys)
            {
                if (entry == name)
                {
                    key = entry;
                    break;
                }
                if (key == null && Path.ChangeExtension(entry, null) == name)
                {
                    key = entry;
                }
            }
            if (key == null)
            {
                return null;
            }
            Object asset;
            if (!_loaded.TryGetValue(key, out asset))
            {
                byte[] data = _entries[key];
                bool png = data.Length > 4 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
                asset = png ? Texture2D.FromPng(data) : (Object)new TextAsset(data);
                if (asset != null)
                {
                    asset.name = Path.ChangeExtension(key, null);
                }
                _loaded[key] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            // Done at once too, whereas Unity may finish this request only on a later frame.
            return new AssetBundleRequest(LoadAsset(name, type));
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
        }

        public AssetBundle assetBundle { get; private set; }

        public override bool isDone { get { return true; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public AssetBundleRequest(Object loaded)
        {
            asset = loaded;
        }

        public Object asset { get; private set; }

        public override bool isDone { get { return true; } }
    }
}
