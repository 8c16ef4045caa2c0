using LitJson;
using UnityEngine;

/// <summary>
/// Wraps one JSON node that holds a text for each language name.
/// </summary>
public class DataLocalization
{
    private JSONNode _json;

    /// <summary>
    /// Must be called before GetText.
    /// </summary>
    public void Load(JSONNode json)
    {
        _json = json;
    }

    public string GetText()
    {
        SystemLanguage systemLanguage = LowPolyDataManager.Instance.dataLocalizationGroup.GetSystemLanguage();

        // Eight languages have their own key. Any other system language uses the "English" entry.
        // A chosen language whose key is missing does not fall back to English here.
        switch (systemLanguage)
        {
            case SystemLanguage.English:
                return (string)_json["English"];
            case SystemLanguage.French:
                return (string)_json["French"];
            case SystemLanguage.German:
                return (string)_json["German"];
            case SystemLanguage.Korean:
                return (string)_json["Korean"];
            case SystemLanguage.Japanese:
                return (string)_json["Japanese"];
            case SystemLanguage.Portuguese:
                return (string)_json["Portuguese"];
            case SystemLanguage.Spanish:
                return (string)_json["Spanish"];
            case SystemLanguage.Russian:
                return (string)_json["Russian"];
            default:
                return (string)_json["English"];
        }
    }
}
