/*
 * Maps game events to Nice Vibrations haptic types, each call gated by GameData.Vibration. The
 * setting is read on every call rather than cached, so toggling it takes effect on the next event.
 * Hit and coin share LightImpact, and perfect and stage passed share MediumImpact.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

public class VibrationManager : MonoBehaviour
{
    private GameData gameData;

    void Awake()
    {
        gameData = FindObjectOfType<GameData>();

        InitVibration();
    }

    public void InitVibration()
    {
    }

    public void VibrateTap()
    {
        // When vibration is off, nothing plays; every other method repeats this check.
        if (!gameData.Vibration)
        {
            return;
        }

        MMVibrationManager.Haptic(HapticTypes.Selection);
    }

    public void VibrateHit()
    {
        if (!gameData.Vibration)
        {
            return;
        }

        MMVibrationManager.Haptic(HapticTypes.LightImpact);
    }

    public void VibrateCoin()
    {
        if (!gameData.Vibration)
        {
            return;
        }

        MMVibrationManager.Haptic(HapticTypes.LightImpact);
    }

    public void VibrateHurt()
    {
        if (!gameData.Vibration)
        {
            return;
        }

        MMVibrationManager.Haptic(HapticTypes.Warning);
    }

    public void VibratePerfect()
    {
        if (!gameData.Vibration)
        {
            return;
        }

        MMVibrationManager.Haptic(HapticTypes.MediumImpact);
    }

    public void VibrateLevelPassed()
    {
        if (!gameData.Vibration)
        {
            return;
        }

        MMVibrationManager.Haptic(HapticTypes.Success);
    }

    public void VibrateStagePassed()
    {
        if (!gameData.Vibration)
        {
            return;
        }

        MMVibrationManager.Haptic(HapticTypes.MediumImpact);
    }

    public void VibrateLevelFail()
    {
        if (!gameData.Vibration)
        {
            return;
        }

        MMVibrationManager.Haptic(HapticTypes.Failure);
    }
}
