// Stand-in for the NiceVibrations plug-in (MoreMountains.NiceVibrations): counts and logs the haptics instead of vibrating.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { HeavyImpact }

    public static class MMVibrationManager
    {
        public static int HapticCount; // test hook

        public static void iOSInitializeHaptics()
        {
            Debug.Log("Haptics initialised");
        }

        public static void Haptic(HapticTypes type)
        {
            HapticCount++;
            Debug.Log("Haptic " + type);
        }
    }
}
