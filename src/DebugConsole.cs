/*
 * Handlers for the debug panel's buttons, text fields and toggles. They write values into
 * GameData's DEBUG fields and call GameCore, GameUI, the two trackers and CyveBex so the change
 * shows at once. Opening the panel refreshes its labels, and closing it resets the level through
 * GameCore. Skin buttons set freeze flags and step an index, and UpdateNames then reads the name
 * lists at those indices. In most numeric handlers the finally block still runs when parsing
 * fails. The value applied then is the one held before.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugConsole : MonoBehaviour
{
    [SerializeField] private GameObject debugControlTab, debugControlScreen, contentTab, coveredBackground;
    
    [SerializeField] private Text boyName, ballName, envName, ballSpawnSpeedModifierPlaceHolder, ballMoveSpeedModifierPlaceHolder;
    
    [SerializeField] private List<string> boyNamesArray = new List<string>();
    [SerializeField] private List<string> ballNamesArray = new List<string>();
    [SerializeField] private List<string> envNamesArray = new List<string>();

    [SerializeField] private DebugFingerTracker debugFingerTracker;
    [SerializeField] private DebugCharacterTracker debugCharacterTracker;

    private GameData gameData;
    private GameCore gameCore;
    private GameUI gameUI;
    
    /// <summary>
    /// x starts at 32 and y and z at 0; each axis handler changes one value and sends all three, so
    /// the other axes keep their last entered values.
    /// </summary>
    private float x_rot = 32f, y_rot, z_rot;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        gameUI = FindObjectOfType<GameUI>();
        CloseTabOnStart();
    }

    /// <summary>
    /// The indices come straight from GameData, so each list needs an entry at the current index or
    /// the indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public void UpdateNames()
    {
        boyName.text = boyNamesArray[gameData.DEBUG_boyIndex];
        ballName.text = ballNamesArray[gameData.DEBUG_ballIndex];
        envName.text = envNamesArray[gameData.DEBUG_envIndex];
        ballSpawnSpeedModifierPlaceHolder.text = gameData.RateModifierCalculated.ToString();
        ballMoveSpeedModifierPlaceHolder.text = gameData.SpeedModifierCalculated.ToString();
    }

    public void OpenTab()
    {
        debugControlScreen.SetActive(true);
        contentTab.transform.localPosition = new Vector3(0f, -5000f, 0f);
        UpdateNames();
    }

    public void CloseTab()
    {
        debugControlScreen.SetActive(false);
        // Closing resets the level, so debug changes made while the panel was open take effect.
        gameCore.DEBUG_ResetLevel();
    }
    
    public void CloseTabOnStart()
    {
        debugControlScreen.SetActive(false);
    }

    public void ResetData()
    {
        gameCore.DEBUG_ResetData();
        UpdateNames();
    }

    public void SetLevel(string level)
    {
        // Seeded with the current level so that, when parsing fails, the finally block writes back
        // the unchanged level.
        var tempLevel = gameData.Level;
        
        try
        {
            tempLevel = int.Parse(level);
        }
        catch (System.Exception)
        {
            return;
        }
        finally
        {
            // Runs even after the catch returns, so a bad entry still resets the level and
            // refreshes the labels.
            gameData.Level = tempLevel;
            gameCore.DEBUG_ResetLevel();
            UpdateNames();
        }
    }

    public void SetBallSpawnSpeed(string spawnSpeed)
    {
        var tempSpawnSpeed = gameData.RateModifierCalculated;

        try
        {
            tempSpawnSpeed = float.Parse(spawnSpeed);
        }
        catch (System.Exception)
        {
            return;
        }
        finally
        {
            // On bad input this still freezes the spawn rate, at the value RateModifierCalculated
            // had before.
            gameData.DEBUG_freezeBallRate = true;
            gameData.DEBUG_ballRate = tempSpawnSpeed;
            UpdateNames();
        }
    }

    public void SetBallMoveSpeed(string moveSpeed)
    {
        var tempMoveSpeed = gameData.SpeedModifierCalculated;
        
        try
        {
            tempMoveSpeed = float.Parse(moveSpeed);
        }
        catch (System.Exception)
        {
            return;
        }
        finally
        {
            // On bad input this still freezes the move speed, at the previous
            // SpeedModifierCalculated value.
            gameData.DEBUG_freezeBallSpeed = true;
            gameData.DEBUG_ballSpeed = tempMoveSpeed;
            UpdateNames();
        }
    }

    public void SetCoveredBackColor(string stringColor)
    {
        Color color = new Color();

        // The background colour changes only when the text parses as an HTML-style colour.
        if (ColorUtility.TryParseHtmlString(stringColor, out color))
        {
            coveredBackground.GetComponent<SpriteRenderer>().color = color;
        }
    }

    public void SetCameraFov(string fov)
    {
        var fieldOfView = float.Parse(fov);
        gameCore.DEBUG_SetCameraFov(fieldOfView);
    }

    public void SetCameraRotation_x(string xRot)
    {
        try
        {
           x_rot = float.Parse(xRot);
        }
        catch (System.Exception)
        {
            return;
        }
        finally
        {
            // A failed parse resends the rotation with the axes unchanged.
            gameCore.DEBUG_SetCameraRotation(new Vector3(x_rot, y_rot, z_rot));
        }
    }

    public void SetCameraRotation_y(string yRot)
    {
        try
        {
            y_rot = float.Parse(yRot);
        }
        catch (System.Exception)
        {
            return;
        }
        finally
        {
            gameCore.DEBUG_SetCameraRotation(new Vector3(x_rot, y_rot, z_rot));
        }
    }
    
    public void SetCameraRotation_z(string zRot)
    {
        try
        {
            z_rot = float.Parse(zRot);
        }
        catch (System.Exception)
        {
            return;
        }
        finally
        {
            gameCore.DEBUG_SetCameraRotation(new Vector3(x_rot, y_rot, z_rot));
        }
    }

    public void ShowDebugABConsole()
    {
        CyveBex.ShowCohortDebugMenu();
    }
    
    
    

    public void NextBallSkin()
    {
        gameData.DEBUG_freezeBallIndex = true;
        gameData.DEBUG_ballIndex++;
        UpdateNames();
    }

    public void PrevBallSkin()
    {
        gameData.DEBUG_freezeBallIndex = true;
        gameData.DEBUG_ballIndex--;
        UpdateNames();
    }
    
    public void NextBoySkin()
    {
        gameData.DEBUG_freezeBoyIndex = true;
        // Changing the boy skin also freezes the ball index.
        gameData.DEBUG_freezeBallIndex = true;
        gameData.DEBUG_boyIndex++;
        UpdateNames();
    }

    public void PrevBoySkin()
    {
        gameData.DEBUG_freezeBoyIndex = true;
        gameData.DEBUG_freezeBallIndex = true;
        gameData.DEBUG_boyIndex--;
        UpdateNames();
    }

    public void NextEnvSkin()
    {
        gameData.DEBUG_freezeEnvIndex = true;
        gameData.DEBUG_envIndex++;
        UpdateNames();
    }

    public void PrevEnvSkin()
    {
        gameData.DEBUG_freezeEnvIndex = true;
        gameData.DEBUG_envIndex--;
        UpdateNames();
    }

    public void Toggle_godMode(bool newValue)
    {
        gameData.DEBUG_godMode = newValue;
    }
    
    public void Toggle_noOnboarding(bool newValue)
    {
        gameData.DEBUG_noOnboarding = newValue;
    }
    
    public void Toggle_showPlayer(bool newValue)
    {
        gameData.DEBUG_showPlayer = newValue;
        
        // The marker tracks the character only while the player is hidden: true stops tracking and
        // false starts it.
        if (gameData.DEBUG_showPlayer)
        {
            debugCharacterTracker.DEBUG_StopTracking();
        }
        else
        {
            debugCharacterTracker.DEBUG_StartTracking();
        }
    }

    public void Toggle_noUI(bool newValue)
    {
        gameData.DEBUG_noUI = newValue;

        if (gameData.DEBUG_noUI)
        {
            gameUI.DEBUG_HideInGameUI();
            gameUI.DEBUG_HideScore();
            gameUI.DEBUG_HidePerfects();
            gameUI.LevelProgressUI.DeactivateTab();
        }
    }

    public void Toggle_showAds(bool newValue)
    {
        gameData.DEBUG_showAds = newValue;

        // Turning ads off hides the banner and the cross-promo right away.
        if (!gameData.DEBUG_showAds)
        {
            CyveBex.HideBanner();
            CyveBex.HideCrossPromo();
        }
    }
    
    
    public void Toggle_showLevelBar(bool newValue)
    {
        gameData.DEBUG_showLevelBar = newValue;

        if (!gameData.DEBUG_showLevelBar)
        {
            gameUI.LevelProgressUI.DeactivateTab();
        }
        else
        {
            // Turning the bar back on also resets its progress.
            gameUI.LevelProgressUI.ActivateTab();
            gameUI.LevelProgressUI.ResetProgress();
        }
    }
    
    public void Toggle_showPerfects(bool newValue)
    {
        gameData.DEBUG_showPerfects = newValue;

        if (!gameData.DEBUG_showPerfects)
        {
            gameUI.DEBUG_HidePerfects();
        }
    }
    public void Toggle_showScore(bool newValue)
    {
        gameData.DEBUG_showScore = newValue;

        if (!gameData.DEBUG_showScore)
        {
            gameUI.DEBUG_HideScore();
        }
    }
    

    public void Toggle_thinBridge(bool newValue)
    {
        // SpawnCoins in BridgeCoinSpawner returns without spawning while this flag is set.
        gameData.DEBUG_thinBridge = newValue;
    }
    
    

    public void Toggle_trackFinger(bool newValue)
    {
        gameData.DEBUG_trackFinger = newValue;

        if (gameData.DEBUG_trackFinger)
        {
            debugFingerTracker.DEBUG_StartFingerTracking();
        }
        else
        {
            debugFingerTracker.DEBUG_StopFingerTracking();
        }
    }
    
    public void Toggle_voxelCharacters(bool newValue)
    {
        gameData.DEBUG_voxelCharacters = newValue;
    }
    
    public void Toggle_coinsOnWideBridge(bool newValue)
    {
        // When this is false, SpawnCoins in BridgeCoinSpawner spawns nothing.
        gameData.DEBUG_coinsOnWideBridge = newValue;
    }
    
            
    public void Toggle_coverBackground(bool newValue)
    {
        gameData.DEBUG_coverBackground = newValue;
        coveredBackground.SetActive(gameData.DEBUG_coverBackground);
    }
}
