/*
 * Reads integers or floats from JSON keys or strings, returning 0 for null or empty text.
 */
using LitJson;
using UnityEngine;

public class JsonReaderHelper
{
    public static float Float(JSONNode json , string key)
    {
        string value = json[key];
        if (value == null || value == string.Empty)
            return 0;
        // Non-numeric text throws from Parse rather than returning 0.
        return float.Parse(value);
    }

    public static int Int(JSONNode json , string key)
    {
        string value = json[key];
        if (value == null || value == string.Empty)
            return 0;
        return int.Parse(value);
    }

    public static int Int(string value )
    {
        if (value == null || value == string.Empty)
            return 0;
        return int.Parse(value);
    }
}
