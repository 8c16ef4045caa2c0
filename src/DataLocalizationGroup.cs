using LitJson;
using UnityEngine;

/// <summary>
/// The UI texts: one JSON object in Resources/DataConfig/localization.json mapping each key to its
/// texts by language name, e.g. "cancel": {"English": "Cancel", "French": "Annuler"}.
/// </summary>
public class DataLocalizationGroup
{
    public const string PATH = "DataConfig/localization";

    private JSONNode _json;

    public void Init()
    {
        TextAsset asset = Resources.Load<TextAsset>(PATH);
        _json = JSON.Parse(asset.text);
    }

    /// <summary>
    /// The text for key in the system language. Init must have run.
    /// </summary>
    public string GetText(string key)
    {
        DataLocalization data = new DataLocalization();
        data.Load(_json[key]);
        return data.GetText();
    }

    public SystemLanguage GetSystemLanguage()
    {
        return Application.systemLanguage;
    }
}
