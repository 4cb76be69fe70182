/*
 * Shows the vibration setting from GameData.Vibration by swapping the icon sprite and tint. It
 * refreshes on every enable, and UpdateButton can be called after a toggle to redraw at once.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

public class VibrationButton : MonoBehaviour
{
    [SerializeField]
    private Image vibrationImage;
    /// <summary>
    /// May be a different Image from vibrationImage, so the sprite and the tint can sit on separate
    /// graphics.
    /// </summary>
    [SerializeField]
    private Image vibrationImageColor;
    [SerializeField]
    private Color vibrationOnColor;
    [SerializeField]
    private Color vibrationOffColor;
    [SerializeField]
    private Sprite vibrationOn;
    [SerializeField]
    private Sprite vibrationOff;

    private GameData gameData;

    void OnEnable()
    {
        gameData = FindObjectOfType<GameData>();

        UpdateButton();
    }

    public void UpdateButton()
    {
        if (gameData.Vibration)
        {
            VibrationOn();
        }
        else
        {
            VibrationOff();
        }
    }

    private void VibrationOn()
    {
        vibrationImage.sprite = vibrationOn;
        vibrationImageColor.color = vibrationOnColor;
    }

    private void VibrationOff()
    {
        vibrationImage.sprite = vibrationOff;
        vibrationImageColor.color = vibrationOffColor;
    }
}
