using System.IO;
using UnityEngine;

public class CaptureScreenHelper
{
    /// <summary>
    /// Reads a width x height block from the middle of the rendered screen, saves it as PNG at path
    /// and returns it. Call after the frame is drawn, e.g. after WaitForEndOfFrame.
    /// </summary>
    public static Texture2D CaptureScreen(string path, int width, int height)
    {
        Texture2D texture = new Texture2D(width, height);
        texture.ReadPixels(new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height), 0, 0);
        texture.Apply();
        File.WriteAllBytes(path, texture.EncodeToPNG());
        return texture;
    }
}
