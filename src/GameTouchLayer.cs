using UnityEngine;

/// <summary>
/// Sits on the scene object "GameTouchLayer", the surface that pinch and tap gestures pick.
/// </summary>
public class GameTouchLayer : MonoBehaviour
{
    /// <summary>
    /// Called once by LowPolyManager.Init. The gesture handlers go on this object, since they only
    /// act on gestures whose pickedObject is their own object.
    /// </summary>
    public void Init()
    {
        gameObject.AddComponent<GameTouchScale>();
        gameObject.AddComponent<GameTouchTap>();
    }
}
