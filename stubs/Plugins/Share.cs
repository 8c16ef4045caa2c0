// Stand-in for the sharing plug-ins: UniShare (system share sheet), Stans Assets' Singleton and SPInstagram,
// and CaptureAndSave (saving to the photo gallery, here a folder under persistentDataPath).
using System;
using System.IO;
using UnityEngine;

public class UniShare : MonoBehaviour
{
    public static Texture2D LastShared; // test hook

    public Texture2D createdTexture;

    public void ShareScreenshot()
    {
        LastShared = createdTexture;
        Debug.Log("UniShare: sharing a " + createdTexture.width + "x" + createdTexture.height + " picture");
    }
}

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }
    }
}

public class SPInstagram : SA.Common.Pattern.Singleton<SPInstagram>
{
    public static Texture2D LastShared; // test hook

    public void Share(Texture2D image)
    {
        LastShared = image;
        Debug.Log("Instagram: sharing a " + image.width + "x" + image.height + " picture");
    }
}

public class CaptureAndSaveSDK
{
    public static CaptureAndSaveSDK Instance { get; } = new CaptureAndSaveSDK();

    public void SaveToGallery(Texture2D texture)
    {
        string folder = Path.Combine(Application.persistentDataPath, "Gallery");
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, "Picture_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png");
        File.WriteAllBytes(path, texture.EncodeToPNG());
        Debug.Log("CaptureAndSave: saved " + path);
    }
}
