/*
 * Finds the UIDragTouchLayer child under a UI root, initializes it, and toggles its enabled state;
 * Init must run before SetEnabled.
 */
using UnityEngine;

public class UIDragManager : MonoBehaviour {

    private UIDragTouchLayer _UIDragTouchLayer;

    public UIDragTouchLayer UIDragTouchLayer
    {
        get { return _UIDragTouchLayer; }
    }

    public void Init(Transform uiRoot) 
    {
        _UIDragTouchLayer = uiRoot.Find("UIDragTouchLayer").GetComponent<UIDragTouchLayer>();
        _UIDragTouchLayer.Init();
    }

    public void SetEnabled(bool isEnabled)
    { 
        _UIDragTouchLayer.enabled = isEnabled;
    }

}
