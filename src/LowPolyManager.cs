/*
 * Sets up the camera controller, the touch layer and the UI canvas once in Init, then starts or
 * rebuilds a picture through LowPloyLevel and the canvas. Init must run before Create or
 * DropSinglePieces, because both use the canvas it builds.
 */
using UnityEngine;

public class LowPolyManager : MonoBehaviour
{
    private CameraController _cameraController;
    public CameraController cameraController
    {
        get
        {
            return _cameraController;
        }
    }

    private GameTouchLayer _gameTouchLayer;
    public GameTouchLayer gameTouchLayer
    {
        get
        {
            return _gameTouchLayer;
        }
    }

    private LowPolyUICanvas _lowPolyCanvas;
    public LowPolyUICanvas lowPolyCanvas
    {
        get
        {
            return _lowPolyCanvas;
        }
    }



    /// <summary>
    /// GameObject.Find returns null when no object has that name, so the scene must contain
    /// "MainCamera" and "GameTouchLayer" or the calls on them throw.
    /// </summary>
    public void Init()
    {
        GameObject mainCamera = GameObject.Find("MainCamera");
        _cameraController = mainCamera.AddComponent<CameraController>();
        _cameraController.Init();

        GameObject touchLayer = GameObject.Find("GameTouchLayer");
        _gameTouchLayer = touchLayer.GetComponent<GameTouchLayer>();
        _gameTouchLayer.Init();

        _lowPolyCanvas = gameObject.AddComponent<LowPolyUICanvas>();
        _lowPolyCanvas.Init();
    }

    public void Create(string TID)
    {
        LowPloyLevel.Instance.Create(TID);

        _lowPolyCanvas.Reset();
        _lowPolyCanvas.Create(TID);

        GASDKManager.Instance.StartPaintEvent(TID);
    }

    /// <summary>
    /// Rebuilds the canvas for the current picture without calling LowPloyLevel.Create, so the
    /// level's lists and counts are kept.
    /// </summary>
    public void DropSinglePieces()
    {
        string TID = LowPolyStageManager.Instance.CurrentTID;
        _lowPolyCanvas.Reset();
        _lowPolyCanvas.Create(TID);
    }

    /// <summary>
    /// CurrentTID is set before SwitchStage, and DropSinglePieces later reads that same value.
    /// </summary>
    public void ResetPicture(string TID)
    {
        LowPolyPlayer.Instance.ResetPicture(TID);
        LowPolyUIManager.Instance.UIMenuPanel.UpdateAllMenuItmes();
        LowPolyStageManager.Instance.CurrentTID = TID;
        LowPolyStageManager.Instance.SwitchStage(LowPolyStageManager.STAGE.GAME);
    }

    private static LowPolyManager _instance;
    public static LowPolyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("LowPolyManager").AddComponent<LowPolyManager>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }
}
