/*
 * Sets the sound toggle's icon and colour to match GameData.Sound, refreshing whenever the button
 * is enabled or UpdateButton is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{
    [SerializeField]
    private Image soundImage = null;
    [SerializeField]
    private Color soundOnColor;
    [SerializeField]
    private Color soundOffColor;
    [SerializeField]
    private Sprite soundOn = null;
    [SerializeField]
    private Sprite soundOff = null;

    private GameData gameData;

    private void OnEnable()
    {
        gameData = FindObjectOfType<GameData>();

        UpdateButton();
    }

    /// <summary>
    /// Only the look changes here; the sound setting itself is read, not written.
    /// </summary>
    public void UpdateButton()
    {
        if (gameData.Sound)
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }
    }

    private void SoundOn()
    {
        soundImage.sprite = soundOn;
        soundImage.color = soundOnColor;
    }

    private void SoundOff()
    {
        soundImage.sprite = soundOff;
        soundImage.color = soundOffColor;
    }
}
