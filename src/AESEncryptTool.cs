/*
 * Runs AES-CBC with PKCS7 padding from one shared object. The first read of Instance creates a
 * GameObject that survives scene loads and calls Init once. Init loads the key and IV from a
 * Resources prefab. Encrypt returns Base64 text, but Decipher takes raw cipher bytes, so callers
 * must Base64-decode its output before deciphering.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Text;

public class AESEncryptTool : MonoBehaviour
{
    private static AESEncryptTool _instance = null;

    /// <summary>
    /// Filled by Init. Their UTF-8 byte lengths must suit AES (16, 24 or 32 for the key, 16 for the
    /// IV), or setting them on the cipher throws.
    /// </summary>
    byte[] _keyBytes = new byte[0];
    byte[] _ivBytes = new byte[0];

    public string Encrypt(byte[] contentBytes)
    {
        using RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = _keyBytes;
        rijndaelManaged.IV = _ivBytes;
        rijndaelManaged.Mode = CipherMode.CBC;
        rijndaelManaged.Padding = PaddingMode.PKCS7;

        using ICryptoTransform cTransform = rijndaelManaged.CreateEncryptor();
        // TransformFinalBlock pads and encrypts the whole input in one call, so an empty input
        // still gives one full block.
        byte[] resultArray = cTransform.TransformFinalBlock(contentBytes, 0, contentBytes.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public string Decipher(byte[] contentBytes)
    {
        using RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.Key = _keyBytes;
        rijndaelManaged.IV = _ivBytes;
        rijndaelManaged.Mode = CipherMode.CBC;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        using ICryptoTransform cTransform = rijndaelManaged.CreateDecryptor();
        // Padding is checked and removed here, so a wrong key or IV usually throws instead of
        // returning text.
        byte[] resultArray = cTransform.TransformFinalBlock(contentBytes, 0, contentBytes.Length);
        return Encoding.UTF8.GetString(resultArray);
    }

    public void Init()
    {
        // Expects a prefab at this Resources path carrying an AEDEncryptCode component.
        GameObject prefab = Resources.Load("EncryptData/AESEncryptCode") as GameObject;
        AEDEncryptCode encryptCode = prefab.GetComponent<AEDEncryptCode>();
        _keyBytes = Encoding.UTF8.GetBytes(encryptCode.CryptKey);
        _ivBytes = Encoding.UTF8.GetBytes(encryptCode.CryptIV);
    }

    public static AESEncryptTool Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameObject = new GameObject("AESEncryptTool");
                // Keeps the single instance alive across scene changes, so Init runs only on first
                // access.
                DontDestroyOnLoad(gameObject);
                _instance = gameObject.AddComponent<AESEncryptTool>();
                _instance.Init();
            }
            return _instance;
        }
    }

}
