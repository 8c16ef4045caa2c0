/*
 * Downloads URLs with Unity's WWW inside coroutines run by a persistent singleton. Each result
 * goes back through a callback that also carries the caller's TID. Send wraps the request
 * coroutine in Pending, so the URL stays in pendingRequests while the request runs. An optional
 * timeout polls the request every frame. A separate polling loop checks reachability every five
 * seconds and logs when the connection comes back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HttpClient : MonoBehaviour
{
    public delegate void DelegateRequestCallback(bool success, byte[] data, string TID);
    private bool _isAvailable;
    public readonly List<string> pendingRequests = new List<string>();   // urls under way

    public bool isAvailable
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    private static HttpClient _instance;

    public void Send(string url, string TID, float timeout, DelegateRequestCallback handler)
    {
        // Pending yields the request enumerator, and Unity runs it as a nested coroutine before
        // resuming. A URL sent twice is listed twice, and List.Remove takes out one entry per
        // finished request.
        StartCoroutine(Pending(url, SendCoroutine(url, TID, timeout, handler)));
    }

    private IEnumerator Pending(string url, IEnumerator request)
    {
        pendingRequests.Add(url);
        yield return request;
        pendingRequests.Remove(url);
    }

    private IEnumerator SendCoroutine(string url, string TID, float timeout, DelegateRequestCallback handler)
    {
        WWW www = new WWW(url);

        // A timeout of zero or less skips the polling, so the request waits until WWW finishes.
        if (timeout > 0f)
        {
            while (timeout > 0f)
            {
                if (!www.isDone)
                {
                    // The timeout counts down in seconds of frame time: 2 seconds at 60 fps lasts
                    // about 120 frames.
                    timeout -= Time.deltaTime;
                    yield return null;
                }
                else
                {
                    break;
                }
            }

            // A request still running when the budget is spent reports failure, is disposed, and
            // stops here, so the handler is not called again below.
            if (!www.isDone)
            {
                if (handler != null)
                {
                    handler(false, null, TID);
                }
                www.Dispose();
                www = null;
                yield break;
            }
        }

        yield return www;

        // A non-empty error counts as failure; bytes are handed over only on success.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);

            if (handler != null)
            {
                handler(false, null, TID);
            }
        }
        else
        {
            if (handler != null)
            {
                handler(true, www.bytes, TID);
            }
        }

        www.Dispose();
        www = null;
    }

    private IEnumerator CheckInternetCoroutine()
    {
        while (true)
        {
            bool internetAvailable = isAvailable;

            // Only a change fires. _isAvailable starts false, so the first check that finds the
            // network reachable calls AppearInternet.
            if (_isAvailable != internetAvailable)
            {
                _isAvailable = internetAvailable;

                if (_isAvailable)
                {
                    AppearInternet();
                }
            }

            yield return new WaitForSeconds(5.0f);
        }
    }

    public void AppearInternet()
    {
        Debug.Log("ServerConnected!!!");
    }

    public static HttpClient Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("HttpClient");
                DontDestroyOnLoad(go);

                _instance = go.AddComponent<HttpClient>();
            }

            return _instance;
        }
    }
}
