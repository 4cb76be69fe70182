/*
 * Stand-in for the Nice Vibrations haptics plugin (MoreMountains.NiceVibrations.MMVibrationManager,
 * HapticTypes): instead of driving the device's vibration motor it writes each haptic as one
 * "[Haptics] Haptic <type>" line through Debug.Log.
 */
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Selection,
        Success,
        Warning,
        Failure,
        LightImpact,
        MediumImpact,
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            Debug.Log("[Haptics] Haptic " + type);
        }
    }
}
