/*
 * Gives access to the server URLs. Init loads a prefab through ResourceHelper and keeps its
 * AwsSignedUrl component, and both getters forward to that component, so Init must run first.
 */
using UnityEngine;

public class AwsManager : MonoBehaviour
{
    public const string path = "Aws/AwsSingedUrl";

    private AwsSignedUrl _awsSignedUrl;

    private static AwsManager _instance;

    public void Init()
    {
        GameObject go = ResourceHelper.Load(path);

        _awsSignedUrl = go.GetComponent<AwsSignedUrl>();
    }

    public string GetVersionUrl()
    {
        return _awsSignedUrl.GetVersionUrl();
    }

    public string GetImageUrl(string TID)
    {
        return _awsSignedUrl.GetImageUrl(TID);
    }

    public static AwsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AwsManager");
                // DontDestroyOnLoad keeps this object, and the component reference it holds,
                // across scene loads.
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AwsManager>();
            }

            return _instance;
        }
    }
}
