/*
 * Boots the game in two phases. Start initialises the platform, SDK constants, debug and asset
 * managers, loads local data and shows the loading screen, then passes a callback to
 * AssetManager.CheckVersion so the rest waits until the resource check reports back. GameInit then
 * records an app upgrade, starts the remaining managers, switches to the menu stage, loads
 * background audio, logs build details and hides the loading screen. Update turns the Escape key
 * on the menu stage into a quit confirmation.
 */
using System;
using System.Globalization;
using UnityEngine;

public class LowPolyGameInit : MonoBehaviour 
{
    void Start()
    {

        PlatformVersionManager.Instance.Init();

        LowPolySDKConstant.Instance.Init();

        DebugManager.Instance.Init();

        // Local data is loaded here, before any UI exists; the localised exit texts that Update
        // reads later come from this data.
        AssetManager.Instance.Init();

        // 加载本地数据
        LowPolyDataManager.Instance.LoadData();

        // 显示加载中
        LowPolyUIManager.Instance.ShowLoading();

        // 检查资源更新
        AssetManager.Instance.CheckVersion(CheceVersionCallback);
    }

    /// <summary>
    /// AssetManager calls this back once its version check is done, so everything in GameInit,
    /// including hiding the loading screen, waits on that check.
    /// </summary>
    private void CheceVersionCallback()
    {
        GameInit();
    }

    /// <summary>
    /// CheckVersion runs first so the stored version is current before the other managers start.
    /// The switch to MENU comes after the UI and SDK managers are initialised, because SwitchStage
    /// calls into LowPolyUIManager and the ad SDK. HideLoading is last, so the loading screen
    /// covers the whole sequence.
    /// </summary>
    private void GameInit()
    {
        // 版本升级
        CheckVersion();

        SystemInfoManager.Instance.Init();

        DailyManager.Instance.Init();

        UITexturePoolManager.Instance.Load();

        UILabelPoolManager.Instance.Load();

        LowPolyManager.Instance.Init();

        LowPolyUIManager.Instance.Init();

        LowPolySDKManager.Instance.Init();

        TipsManager.Instance.Init();

        LowPolyStageManager.Instance.SwitchStage(LowPolyStageManager.STAGE.MENU);

        AudioBGManager.Instance.Load();
        AndroidReleaseLog();

        LowPolyUIManager.Instance.HideLoading();
    }

    private void AndroidReleaseLog()
    {
        Debug.Log("---------------------Poly_Art_Srart---------------------------");
        string packName = CurrentBundleVersion.packageName;
        // The "N1" format gives one decimal place in the current culture, and the result is joined
        // to the Android version code with '_'; version 1.3 and code 13 log as "1.3_13" where '.'
        // is the decimal separator.
        string appVersion = string.Format("{0:N1}",CurrentBundleVersion.version) + "_" + CurrentBundleVersion.AndroidVersionCode;
        string channel = PlatformVersionManager.Instance.GetVersion().ToString();

        Debug.Log("PackageName:" + packName);
        Debug.Log("Version:" + appVersion);
        Debug.Log("SDKType:" + channel);
        Debug.Log("---------------------Poly_Art_End-----------------------------");
    }

    private void CheckVersion()
    {
        float preVersion = LowPolyPlayer.Instance.GetVersion();
        // The app version's first two parts are compared as one number, e.g. "1.3" or "1.3.2"
        // becomes 1.3, which beats a stored 1.2, whatever the device's decimal separator. The
        // stored default is 0, so a first install counts as an upgrade.
        string[] versionParts = Application.version.Split('.');
        float curVersion = float.Parse (versionParts.Length > 1 ? versionParts[0] + "." + versionParts[1] : versionParts[0], CultureInfo.InvariantCulture);
        // Only a strictly higher value counts. An equal or lower one leaves the stored version
        // alone and skips VersionChange.
        if (curVersion > preVersion) {
            // 新版本
            LowPolyPlayer.Instance.SetVersion (curVersion);
            // 版本变更
            VersionChange ();
        }

        Trace.trace("preVersion : " + preVersion + " curVersion : " + curVersion, Trace.CHANNEL.NORMAL);
    }

    // 版本升级
    private void VersionChange()
    {
        // Only logs; it is the single hook run when a version increase is detected.
        Trace.trace ("upgrade version", Trace.CHANNEL.NORMAL);
    }

    void Update()
    {
        // On Android the system back button is reported as KeyCode.Escape, so this also handles
        // back presses.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            LowPolyStageManager.STAGE stage = LowPolyStageManager.Instance.stage;
            switch (stage)
            {
                // Only the menu stage reacts, and Escape is ignored during GAME. The confirm panel
                // receives OnQuitCallback, so the app quits only if the player confirms.
                case LowPolyStageManager.STAGE.MENU:
                    string title = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("exit_title");
                    string content = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("exit_content");
                    LowPolyUIManager.Instance.ShowUIConfirmPanel(OnQuitCallback, false, title, content);
                    break;
                default:
                    break;
            }
        }
    }

    private void OnQuitCallback()
    {
        Application.Quit();
    }
}
