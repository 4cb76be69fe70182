/*
 * Opens and closes a main settings panel and a nested settings panel inside it, and asks the sound
 * and vibration buttons to refresh.
 */
using UnityEngine;

public class SettingsUI : MonoBehaviour
{
    [SerializeField]
    private GameObject mainSettingsTab = null;
    [SerializeField]
    private GameObject settingsTab = null;
    [SerializeField]
    private SoundButton soundButton = null;
    [SerializeField]
    private VibrationButton vibrationButton = null;

    /// <summary>
    /// Opening the main panel always starts with the nested panel closed.
    /// </summary>
    public void ActivateMainTab()
    {
        mainSettingsTab.SetActive(true);
        DeactivateSettingsTab();
    }

    public void ActivateSettingsTab()
    {
        settingsTab.SetActive(true);
    }

    /// <summary>
    /// Toggles the nested panel based on its own active flag.
    /// </summary>
    public void SettingsButton()
    {
        if (settingsTab.activeSelf)
        {
            DeactivateSettingsTab();
        }
        else
        {
            ActivateSettingsTab();
        }
    }

    public void DeactivateSettingsTab()
    {
        settingsTab.SetActive(false);
    }

    /// <summary>
    /// The nested panel is closed first, so both end up hidden.
    /// </summary>
    public void DeactivateTab()
    {
        DeactivateSettingsTab();
        mainSettingsTab.SetActive(false);
    }

    public void UpdateButtonsButton()
    {
        soundButton.UpdateButton();
        vibrationButton.UpdateButton();
    }
}
