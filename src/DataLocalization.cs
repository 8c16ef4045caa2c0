/*
 * Wraps one localized entry, a JSON object keyed by language name. It returns the text for the
 * language that LowPolyDataManager reports.
 */
using LitJson;
using UnityEngine;

public class DataLocalization
{
    private JSONNode _json;

    public void Load(JSONNode json)
    {
        _json = json;
    }

    public string GetText()
    {
        SystemLanguage systemLanguage = LowPolyDataManager.Instance.dataLocalizationGroup.GetSystemLanguage();

        // Only eight languages have cases; any other system language, such as Italian, falls back
        // to the English field, so every entry needs an English key.
        switch (systemLanguage)
        {
            case SystemLanguage.English:
                return _json["English"];
            case SystemLanguage.French:
                return _json["French"];
            case SystemLanguage.German:
                return _json["German"];
            case SystemLanguage.Korean:
                return _json["Korean"];
            case SystemLanguage.Japanese:
                return _json["Japanese"];
            case SystemLanguage.Portuguese:
                return _json["Portuguese"];
            case SystemLanguage.Spanish:
                return _json["Spanish"];
            case SystemLanguage.Russian:
                return _json["Russian"];
            default:
                return _json["English"];
        }
    }
}
