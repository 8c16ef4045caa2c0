/*
 * Turns two-finger pinches on the object this component sits on into scale changes on the
 * LowPolyManager canvas. OnEnable subscribes handlers to EasyTouch's static events, and OnDisable
 * and OnDestroy remove them. A two-finger touch on this object turns twist off, turns pinch on and
 * blocks canvas UI touch. Pinch end restores twist and re-enables touch one frame later.
 */
using UnityEngine;
using System.Collections;
using HedgehogTeam.EasyTouch;

/// 专门用于处理ngui缩放的问题
public class GameTouchScale : MonoBehaviour {
   
    void OnEnable() {
        EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers;
        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
        EasyTouch.On_PinchEnd += On_PinchEnd;
        EasyTouch.On_TouchUp2Fingers += On_TouchUp2Fingers;
    }

    void OnDisable() {
        UnsubscribeEvent();
    }

    void OnDestroy() {
        UnsubscribeEvent();
    }

    /// <summary>
    /// Both OnDisable and OnDestroy call this. Removing a handler that is no longer subscribed does
    /// nothing, so running it twice is harmless.
    /// </summary>
    void UnsubscribeEvent() {
        EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
        EasyTouch.On_PinchEnd -= On_PinchEnd;
        EasyTouch.On_TouchUp2Fingers -= On_TouchUp2Fingers;
    }

    void On_TouchStart2Fingers(Gesture gesture) {
        if (gesture.pickedObject == gameObject) {
            EasyTouch.SetEnableTwist(false);
            EasyTouch.SetEnablePinch(true);
            LowPolyUIManager.Instance.UISettingPlayOut();
            LowPolyManager.Instance.lowPolyCanvas.SetUITouchEnabled(false);
        }
    }

    void On_PinchIn(Gesture gesture) {
        if (gesture.pickedObject == gameObject) {
            // The step is frame time × pinch delta × 0.2, so 0.016 × 10 × 0.2 = 0.032. It is
            // passed negated here and positive in On_PinchOut, so the two handlers move the scale
            // in opposite directions.
            var value = Time.deltaTime * gesture.deltaPinch * 0.2f;
            LowPolyManager.Instance.lowPolyCanvas.UpdateScale(-value);
        }
    }

    void On_PinchOut(Gesture gesture) {
        if (gesture.pickedObject == gameObject) {
            var value = Time.deltaTime * gesture.deltaPinch * 0.2f;
            LowPolyManager.Instance.lowPolyCanvas.UpdateScale(value);
        }
    }

    /// <summary>
    /// This has no pickedObject check, so any two-finger release re-enables canvas touch and twist.
    /// </summary>
    void On_TouchUp2Fingers(Gesture gesture) {
        LowPolyManager.Instance.lowPolyCanvas.SetUITouchEnabled(true);
        EasyTouch.SetEnableTwist(true);
    }

    void On_PinchEnd(Gesture gesture) {
        if (gesture.pickedObject == gameObject) {
            EasyTouch.SetEnableTwist(true);
            
            StartCoroutine(DelayTouchEnabled());
        }
    }

    IEnumerator DelayTouchEnabled() {
        // Waits one frame before re-enabling canvas touch.
        yield return null;

        LowPolyManager.Instance.lowPolyCanvas.SetUITouchEnabled(true);
    }
}
