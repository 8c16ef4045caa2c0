/*
 * Decodes bytes to text and reports whether JsonSplit accepts it as JSON; null input gives false.
 */
using LitJson;
using CYQ.Data.Tool;
using UnityEngine;

public class JsonHelper : MonoBehaviour
{
    
    public static bool VerifyFormat(byte[] bytes)
    {
        bool result = false;
        if (bytes != null)
        {
            string str = StringHelper.ReadFromBytes(bytes, false);
            result = JsonSplit.IsJson(str);
        }
        return result;
    }
}
