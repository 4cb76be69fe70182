/*
 * Switches the game's screens between main menu, in-game, level passed, continue and game over by
 * activating and deactivating the sub-panels it holds. DEBUG_noUI, DEBUG_showScore,
 * DEBUG_showLevelBar and DEBUG_showPerfects in GameData gate which score, level and perfect panels
 * each screen touches. The settings, game-over and level-passed panels are switched without those
 * checks. It also shows the next-skin progress bar, delays the unlocked-character screen by half a
 * second, and pairs the no-ads screen with CyveBex cross-promo calls.
 */
using System.Collections;
using UnityEngine;

public class GameUI : MonoBehaviour
{
    [SerializeField] private LevelProgressUI levelProgressUI;
    [SerializeField] private OnBoardingBar onBoardingBar;
    [SerializeField] private ScoreUI scoreUI;
    [SerializeField] private BestScoreUI bestScoreUI;
    [SerializeField] private LevelPassedUI levelPassedUI;
    [SerializeField] private GameOverUI gameOverUI;
    [SerializeField] private MainUI mainUI;
    [SerializeField] private FlashUI flashUI;
    [SerializeField] private OnBoardingUI onBoardingUI;
    [SerializeField] private PerfectScoringUI perfectScoringUI;
    [SerializeField] private SettingsUI settingsUI;
    [SerializeField] private NextCharacterBarUI nextCharacterBarUI;
    [SerializeField] private UnlockedCharacterScreenUI unlockedCharacterScreenUI;
    [SerializeField] private GameObject noAdsScreen;
    [SerializeField] private GameObject noAdsButtonMainScreen;

    private GameData gameData;
    private GameCore gameCore;

    /// <summary>
    /// Pending half-second timer for the unlocked-character screen, kept so that a new request can
    /// cancel it.
    /// </summary>
    private Coroutine showUnlockedCharacterTabDelayed;

    public LevelProgressUI LevelProgressUI { get => levelProgressUI;}
    public OnBoardingBar OnBoardingBar { get => onBoardingBar;}
    public ScoreUI ScoreUI { get => scoreUI;}
    public PerfectScoringUI PerfectScoringUI { get => perfectScoringUI;}

    /// <summary>
    /// References are looked up here, so the screen methods need this object to have woken first.
    /// </summary>
    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
    }

    public void ShowMainScreen()
    {
        if (!gameData.DEBUG_noUI)
        {
            if (gameData.DEBUG_showLevelBar)
                levelProgressUI.ActivateTab();
        }
        // On the onboarding level the main menu stays hidden, and so do the cross-promo and GDPR
        // calls made when it activates.
        if (!gameData.isOnBoardingLevel)
        {
            mainUI.ActivateTab();
        }
        if(gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            bestScoreUI.ActivateTab();
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            bestScoreUI.ShowBestScore();
        // Both result panels are closed, so a menu shown after a win or a loss starts clean.
        gameOverUI.DeactivateTab();
        levelPassedUI.DeactivateTab();
        settingsUI.ActivateMainTab();
        if(!gameData.DEBUG_noUI)
            nextCharacterBarUI.DeactivateTab();
    }

    public void ShowInGameUI()
    {
        if (!gameData.DEBUG_noUI)
        {
            onBoardingUI.ShowOnBoarding();
            if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
                scoreUI.ActivateTab();
        }
        // From here on, every other screen is hidden whatever the debug switches say, except the
        // perfects panel, which needs DEBUG_showPerfects.
        bestScoreUI.DeactivateTab();
        mainUI.DeactivateTab();
        levelPassedUI.DeactivateTab();
        gameOverUI.DeactivateTab();
        if (gameData.DEBUG_showPerfects)
            perfectScoringUI.ActivateTab();
        nextCharacterBarUI.DeactivateTab();
        unlockedCharacterScreenUI.DeactivateTab();
        settingsUI.DeactivateTab();
    }

    public void Flash()
    {
        flashUI.Flash();
    }

    public void DeactivateLevelPassed()
    {
        levelPassedUI.DeactivateTab();
    }

    public void ShowGameOver()
    {
        settingsUI.ActivateMainTab();
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            scoreUI.HidePerfect();
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            bestScoreUI.ActivateTab();
        gameOverUI.ActivateGameOverTab();
        // Perfects are hidden on game over whatever DEBUG_showPerfects says.
        perfectScoringUI.DeactivateTab();
    }

    public void ShowContinue()
    {
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            scoreUI.HidePerfect();
        // Unlike ShowGameOver, this leaves the settings tab and the best score as they are.
        gameOverUI.ActivateContinueTab();
        perfectScoringUI.DeactivateTab();
    }

    public void ShowNextSkinWinsBar()
    {
        if (gameData.DEBUG_noUI)
            return;
        nextCharacterBarUI.ActivateTab();

        // Example: previous skin at level 5, next at 10 and current level 7 give a goal of 3, a
        // current value of 1 and 3 levels remaining.
        int barGoal = gameData.NextSkinOn - gameData.PreviousSkinWasAt - 2;
        int barCurrentValue = gameData.Level - gameData.PreviousSkinWasAt - 1;
        int barRemaining = gameData.NextSkinOn - gameData.Level;

        nextCharacterBarUI.ShowPoints(barGoal, barCurrentValue, barRemaining);
    }
    public void ShowUnlockedCharacterDelayed()
    {
        // A repeat request restarts the half-second wait instead of queuing a second screen.
        if (showUnlockedCharacterTabDelayed != null)
            StopCoroutine(showUnlockedCharacterTabDelayed);
        showUnlockedCharacterTabDelayed = StartCoroutine(ShowUnlockedCharacterTabDelayed());
    }

    private IEnumerator ShowUnlockedCharacterTabDelayed()
    {
        yield return new WaitForSeconds(0.5f);
        ShowUnlockedCharacterTab();
    }

    public void ShowUnlockedCharacterTab()
    {
        unlockedCharacterScreenUI.ActivateTab();
    }
    public void ShowLevelPassed()
    {
        // Settings return to their main tab before the result panels appear.
        settingsUI.ActivateMainTab();
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            scoreUI.UpdateScore();
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            scoreUI.HidePerfect();
        if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
            levelProgressUI.LevelPassed();
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            bestScoreUI.ActivateTab();
        levelPassedUI.ActivateTab();
        if (!gameData.DEBUG_noUI)
            perfectScoringUI.DeactivateTab();
    }

    public void NewRecord()
    {
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            scoreUI.NewRecord();
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
            bestScoreUI.ShowNewRecord();
    }

    public void UpdateButtons()
    {
        settingsUI.UpdateButtonsButton();
    }

    public void HideSettings()
    {
        settingsUI.DeactivateTab();
    }
    public void ToggleSettings()
    {
        settingsUI.SettingsButton();
    }

    public void ShowNoAdsScreen()
    {
        noAdsScreen.SetActive(true);
        // Cross promo is hidden so that it does not show over the no-ads screen.
        CyveBex.HideCrossPromo();
    }

    public void HideNoAdsScreen()
    {
        noAdsScreen.SetActive(false);
        // Cross promo comes back only when the main menu is the visible screen.
        if (mainUI.IsActive)
        {
            CyveBex.ShowCrossPromo();
        }
    }

    public void HideNoAdsButton()
    {
        noAdsButtonMainScreen.SetActive(false);
    }

    /// <summary>
    /// Debug helpers that hide panels directly, bypassing the debug switches used by the screen
    /// methods.
    /// </summary>
    public void DEBUG_HidePerfects()
    {
        perfectScoringUI.DeactivateTab();
    }

    public void DEBUG_HideScore()
    {
        scoreUI.DeactivateTab();
        bestScoreUI.DeactivateTab();
    }
    public void DEBUG_HideInGameUI()
    {
        scoreUI.DeactivateTab();
        bestScoreUI.DeactivateTab();
        mainUI.DeactivateTab();
        levelPassedUI.DeactivateTab();
        gameOverUI.DeactivateTab();
        perfectScoringUI.DeactivateTab();
        nextCharacterBarUI.DeactivateTab();
        unlockedCharacterScreenUI.DeactivateTab();
        settingsUI.DeactivateTab();
        levelProgressUI.DeactivateTab();
    }

}
