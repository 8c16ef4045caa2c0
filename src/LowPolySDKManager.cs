/*
 * Runs SDK start-up in a fixed order and turns a finished picture, identified by TID, into a
 * texture for sharing or saving. Each of the three share methods builds the texture through
 * GetColorTexture and does nothing when that returns null. The manager itself is a lazily created
 * component kept across scene loads.
 */
using UnityEngine;

public class LowPolySDKManager : MonoBehaviour
{
    UniShare _uniShare;

    static private LowPolySDKManager _instance;

    public void Init()
    {
        SDKAppodeal.Instance.Init();
        // The Adjust prefab path comes from LowPolySDKConstant and stays empty until that class's
        // Init has run.
        InitAdjust();
        SubscriptionVip.Instance.Init();
        UTNotificationManager.Instance.Load();
    }

    void InitAdjust()
    {
        ResourceHelper.Load(LowPolySDKConstant.Instance.ADJUST_PREFAB_PATH);
    }

    public void UniShare(string TID)
    {
        // The lookup repeats on every share and needs an object named UniShare in the loaded
        // scene, since GameObject.Find returns null otherwise.
        _uniShare = GameObject.Find("UniShare").GetComponent<UniShare>();
        Texture2D texture2D = GetColorTexture(TID);
        if (texture2D != null)
        {
            _uniShare.createdTexture = texture2D;
            _uniShare.ShareScreenshot();
        }
    }

    public void ShareInsgram(string TID)
    {
        Texture2D texture2D = GetColorTexture(TID);
        if (texture2D != null)
        {
            SA.Common.Pattern.Singleton<SPInstagram>.Instance.Share(texture2D);
        }
    }

    public void SaveToGallery(string TID)
    {
        Texture2D texture2D = GetColorTexture(TID);
        if (texture2D != null)
        {
            CaptureAndSaveSDK.Instance.SaveToGallery(texture2D);
        }
    }


    Texture2D GetColorTexture(string TID)
    {

        // The picture's own texture and the background picked by the picture's bg value are merged
        // by UITexrureHelper.Combine, with 512 passed as its size argument.
        Texture2D texTexture = UITexturePoolManager.Instance.GetTexture2D(TID);
        int bgValue = LowPolyDataManager.Instance.dataPictureGroup.GetImage(TID).bg;
        Texture2D texBackTexture = UITexturePoolManager.Instance.GetBgTexture2D(bgValue);

        return UITexrureHelper.Combine(texTexture, texBackTexture,512);
    }

    static public LowPolySDKManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject instanceGameObject = new GameObject("LowPolySDKManager");
                DontDestroyOnLoad(instanceGameObject);
                _instance = instanceGameObject.AddComponent<LowPolySDKManager>();
            }
            return _instance;
        }
    }
}
