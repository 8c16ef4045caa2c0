// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): gesture events, raised by the host part or a test through Raise.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public GameObject pickedObject;
        public float deltaPinch;
    }

    public static class EasyTouch
    {
        public enum EvtType { On_TouchStart2Fingers, On_PinchIn, On_PinchOut, On_PinchEnd, On_TouchUp2Fingers, On_SimpleTap }

        public delegate void TouchStart2FingersHandler(Gesture gesture);
        public delegate void PinchInHandler(Gesture gesture);
        public delegate void PinchOutHandler(Gesture gesture);
        public delegate void PinchEndHandler(Gesture gesture);
        public delegate void TouchUp2FingersHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);

        public static event TouchStart2FingersHandler On_TouchStart2Fingers;
        public static event PinchInHandler On_PinchIn;
        public static event PinchOutHandler On_PinchOut;
        public static event PinchEndHandler On_PinchEnd;
        public static event TouchUp2FingersHandler On_TouchUp2Fingers;
        public static event SimpleTapHandler On_SimpleTap;

        private static bool _pinch = true;

        public static void SetEnablePinch(bool enable) { _pinch = enable; }

        public static void SetEnableTwist(bool enable) { } // no twist gesture is raised here, so there is nothing to switch

        // What EasyTouch's recogniser would report for a touch; pinch events are not reported while pinch is off.
        public static void Raise(EvtType type, Gesture gesture)
        {
            bool pinch = type == EvtType.On_PinchIn || type == EvtType.On_PinchOut || type == EvtType.On_PinchEnd;
            if (pinch && !_pinch)
            {
                return;
            }
            switch (type)
            {
                case EvtType.On_TouchStart2Fingers: On_TouchStart2Fingers?.Invoke(gesture); break;
                case EvtType.On_PinchIn: On_PinchIn?.Invoke(gesture); break;
                case EvtType.On_PinchOut: On_PinchOut?.Invoke(gesture); break;
                case EvtType.On_PinchEnd: On_PinchEnd?.Invoke(gesture); break;
                case EvtType.On_TouchUp2Fingers: On_TouchUp2Fingers?.Invoke(gesture); break;
                case EvtType.On_SimpleTap: On_SimpleTap?.Invoke(gesture); break;
            }
        }
    }
}
