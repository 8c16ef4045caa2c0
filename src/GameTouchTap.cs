/*
 * Listens for EasyTouch simple taps only while enabled, and each tap is checked against this
 * GameObject so only taps on it match.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class GameTouchTap : MonoBehaviour
{
    void OnEnable()
    {
        EasyTouch.On_SimpleTap += On_SimpleTap;
    }

    void OnDisable()
    {
        // Both disable and destroy remove the handler, so a disabled or destroyed object stops
        // receiving static EasyTouch events.
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

    void On_SimpleTap(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject)
        {
        }
    }
}
