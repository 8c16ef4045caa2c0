using UnityEngine;

/// <summary>
/// Added to the scene's MainCamera by LowPolyManager.Init. The picture pans and zooms inside the
/// NGUI canvas, so the camera itself stays where the scene put it.
/// </summary>
public class CameraController : MonoBehaviour
{
    public void Init()
    {
    }
}
