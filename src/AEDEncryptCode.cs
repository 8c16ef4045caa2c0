/*
 * Holds the AES key and IV strings that AESEncryptTool reads.
 */
using UnityEngine;

public class AEDEncryptCode : MonoBehaviour
{
    public string CryptIV = string.Empty;

    public string CryptKey = string.Empty;
}
