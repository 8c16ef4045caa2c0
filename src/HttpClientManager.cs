/*
 * Keeps one scene-persistent object hosting an HttpClient component, created on first access to
 * Instance, and forwards requests to it; isAvailable reports only whether the device has a network
 * connection.
 */
using UnityEngine;
using UnityEngine.Networking;

public class HttpClientManager : MonoBehaviour
{
    private HttpClient _httpClient;
    private static HttpClientManager _instance;
    
    public static bool isAvailable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public static HttpClientManager Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a fresh one is built.
            if (_instance == null)
            {
                GameObject go = new GameObject("HttpClientManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<HttpClientManager>();
                // Send ignores calls and IsHadRequest requires the client, so Init must run before
                // either; Instance does this.
                _instance.Init();
            }

            return _instance;
        }
    }

    public void Send(string url, string TID, float timeOut, HttpClient.DelegateRequestCallback callback)
    {
        if (_httpClient != null)
        {
            _httpClient.Send(url , TID , timeOut, callback);
        }
    }

    public void Init()
    {
        _httpClient = this.gameObject.AddComponent<HttpClient>();
    }

    public bool IsHadRequest()
    {
        if(_httpClient.pendingRequests.Count>0)
        {
            return true;
        }
        return false;
    }
}
