/*
 * Runs one round loop of the game: finds the shared data, input, camera and UI objects, then
 * builds a level, starts a round, reacts to hits, perfect hits, bombs and player damage, and ends
 * the round as passed or failed. Nearly all state lives on the GameData object, and this class
 * mutates it and tells the camera, input, UI and spawner what to do. The usual cycle is
 * ClearScene, InitScene, StartGame, then a run of hit callbacks, and finally LevelPassed or
 * GameOver, after which a button calls ResetGame to begin the cycle again. Round, fail and unlock
 * events go to gameData._Talritix, and CyveBex is told when rounds start and finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameCore : MonoBehaviour
{
    [SerializeField] int level = 50;
    GameData gameData;
    GameInput gameInput;
    GameCamera gameCamera;
    GameUI gameUI;

    /// <summary>
    /// Holds the running time-recovery coroutine so a new SlowMotion call can stop it and restart
    /// from the slow value, instead of two loops both raising timeScale.
    /// </summary>
    Coroutine slowMotionBackToNormalCoroutine;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = -1;
        // These references are cached once here and used everywhere else without null checks, so
        // each of the four objects must be present in the scene. Unity runs every Awake before any
        // Start, so Start can rely on them.
        gameData = FindObjectOfType<GameData>();
        gameCamera = FindObjectOfType<GameCamera>();
        gameInput = FindObjectOfType<GameInput>();
        gameUI = FindObjectOfType<GameUI>();
    }
    void Start()
    {
        gameData._Talritix.StartGameTimer();
        gameData.UpdateCohort();

        // InitScene has to run before ShowMainScreen because it instantiates the Level that later
        // calls read through gameData.CurrentLevel.
        InitScene();

        gameUI.ShowMainScreen();

        CyveBex.SetInterstitialAdsDisplayConditions(30, 30, 3);
        CyveBex.ShowBanner();
    }

    public void InitScene()
    {
        // check if onboarding
        if (gameData.Level < 2) gameData.isOnBoardingLevel = !gameData.OnBoardingPassed;
        else gameData.isOnBoardingLevel = false;

        // init level
        if (!gameData.isOnBoardingLevel || gameData.DEBUG_noOnboarding)
        {
            // Normal path: used when onboarding is done, or when DEBUG_noOnboarding forces it. UI
            // calls are gated by both DEBUG_showLevelBar and !DEBUG_noUI, a pattern repeated
            // throughout this class.
            gameUI.OnBoardingBar.DeactivateTab();

            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
                gameUI.LevelProgressUI.ActivateTab();

            // isEasyLevel picks which prefab is instantiated, and the instance must carry a Level
            // component for the assignment to work.
            gameData.CurrentLevel = gameData.isEasyLevel ? Instantiate(gameData.CurrentEasyLevelPrefab).GetComponent<Level>() : Instantiate(gameData.CurrentLevelPrefab).GetComponent<Level>();

            //reset progress
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI) gameUI.LevelProgressUI.ResetProgress();

            // Lives are refilled on every scene build, whichever path is taken.
            gameData.BoyCurrentLifes = gameData.BoyBasicLifes;

            //refresh boy with powerups
            if (gameData.boyWasKilled)
            {
                // boyWasKilled is set by GameOver, so a rebuild after a death gets
                // PowerUpAfterDeath instead of the start power-up check. The flag is then cleared
                // so only the next rebuild sees it.
                gameData.PowerUpsManager.PowerUpAfterDeath();
                gameData.boyWasKilled = false;
            }
            else
                gameData.PowerUpsManager.CheckForStartPowerUp();
        }
        else
        {
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI) gameUI.LevelProgressUI.DeactivateTab();

            // Onboarding path: the onboarding level replaces the normal prefab, and PlayButton
            // below starts the round straight away instead of waiting for a tap.
            gameData.CurrentLevel = Instantiate(gameData.OnBoardingLevel).GetComponent<Level>();
            gameData.BoyCurrentLifes = gameData.BoyBasicLifes;

            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI) gameUI.OnBoardingBar.ActivateTab();
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI) gameUI.OnBoardingBar.UpdateProgress(0);

            PlayButton();
        }
    }

    public void ClearScene()
    {
        // Clones are destroyed only when a Boy exists. Counters are then zeroed before the next
        // round fires events.
        if (gameData.Boy != null) gameData.Boy.DestroyClones();
        ClearAnalytics();

        gameData.TargetsReadyToShot = false;
        gameData.BallSpawner.StopBallSpawning();
        gameData.BallSpawner.HardRemoveExistingBalls();
        gameUI.PerfectScoringUI.ClearScreen();

        gameCamera.StopMoveAfterBoy();

        // Unity's Destroy takes effect at the end of the frame, so in ResetGame the old level
        // still exists briefly while InitScene creates the new one.
        Destroy(gameData.CurrentLevel.gameObject);

        // Sweeps up every active Ball in the scene, not just the spawner's, so balls that are not
        // under the level object are removed as well.
        DeleteAllBallsHard();
    }

    void ClearAnalytics()
    {
        //analytics part
        gameData.PerfectHitCount = 0;
        // These counters feed the round end and fail events, so they must be reset here or they
        // would carry into the next round.
        gameData.HitCount = 0;
        gameData.UserHitCount = 0;
        gameData.BallsSpawned = 0;
        gameData.BombsSpawned = 0;
        gameData.SequenceShotSpawned = 0;
        gameData.PowerUpSpawned = 0;
        gameData.PowerUpPicked = 0;
        gameData.ReasonPlayerDied = "null";
        gameData.PowerUpName = gameData.PowerUpNameNull;
        gameData.UnlockedCharacterName = "null";
        gameData.UnlockedCharacterID = 0;
    }



    public void DeleteAllBallsHard()
    {
        Ball[] allBalls =  FindObjectsOfType<Ball>();
        foreach(Ball ball in allBalls)
        {
            Destroy(ball.gameObject);
        }
    }

    public void StartGame()
    {
        // Starts the round timer that GetRoundSeconds later reads when LevelPassed or GameOver
        // fire their events.
        gameData._Talritix.StartRoundTimeStamp();
        gameData.boyIsAlive = true;

        
        //analytics part
        gameData.Session++;
        

        // Session is incremented once per started round and sent with the round start, end and
        // fail events.
        if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI) gameUI.LevelProgressUI.ResetProgress();

        gameUI.ShowInGameUI();

        gameData.BoyIsPlaying = true;
        // Input is connected and spawning started only after BoyIsPlaying is true. ZonePassed and
        // GameOver undo all three.
        gameInput.ConnectController();
        gameData.BallSpawner.StartBallSpawning();

        gameCamera.StartMoveAfterBoy();

        if (!gameData.isOnBoardingLevel)
            gameData._Talritix.FireRoundStartEvent(gameData.Level, gameData.Session);
        else
            gameData._Talritix.FireRoundStartOnBoardingEvent();

        CyveBex.OnGameStarted();
    }

    /// <summary>
    /// Shared scoring path for a ball hit, called after PerfectHit or NotPerfectHit has already set
    /// the Perfect multiplier.
    /// </summary>
    public void BallHit(Vector3 worldPosition)
    {
        gameData.AudioManager.PlayBitHit();
        gameData.VibrationManager.VibrateHit();

        if (!gameData.isOnBoardingLevel)
        {
            gameData.HitCount++;
            gameData.CurrentLevel.BallHitted();
            // Normal score is Level times the current Perfect streak. For example, Level 3 with
            // Perfect 4 adds 12.
            int score = gameData.Level * gameData.Perfect;
            gameData.Score += score;
            if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI) gameUI.ScoreUI.UpdateScore();
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI) gameUI.LevelProgressUI.UpdateProgress();
            if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI) gameUI.PerfectScoringUI.SpawnFloatingScore(score.ToString(), worldPosition);
        }
        else
        {
            gameData.HitCount++;
            // In onboarding the score is just Perfect, and progress counts toward
            // NeedBallsToPassOnBoarding.
            gameData.HittedBallsInOnboarding++;
            if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI)
                gameUI.OnBoardingBar.UpdateProgress(gameData.HittedBallsInOnboarding / gameData.NeedBallsToPassOnBoarding);

            int score = gameData.Perfect;
            gameData.Score += score;
            if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI) gameUI.ScoreUI.UpdateScore();
            if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI) gameUI.PerfectScoringUI.SpawnFloatingScore(score.ToString(), worldPosition);

            // Reaching the threshold ends the zone and the whole level at once. LevelPassed then
            // clears HittedBallsInOnboarding and sets OnBoardingPassed.
            if (gameData.HittedBallsInOnboarding >= gameData.NeedBallsToPassOnBoarding)
            {
                ZonePassed();
                LevelPassed();
            }
        }
    }

    /// <summary>
    /// The three power-up entry points share the same feedback, then record a name that GameOver
    /// sends with its fail event. PowerUpOver sets the name back to PowerUpNameNull.
    /// </summary>
    public void SuperBitPowerUp()
    {
        PowerUpFeeling();
        gameData.Boy.SuperBitPowerUp();
        gameData.PowerUpName = gameData.PowerUpNameBigBat;
    }

    public void SuperSpinPowerUp()
    {
        PowerUpFeeling();
        gameData.Boy.SuperSpinPowerUp();
        gameData.PowerUpName = gameData.PowerUpNameSuperSpin;
    }

    public void SuperClonesPowerUp()
    {
        PowerUpFeeling();
        gameData.Boy.SuperClonesPowerUp();
        gameData.PowerUpName = gameData.PowerUpNameClons;
    }

    void PowerUpFeeling()
    {
        gameData.AudioManager.PlayPowerUp();
        gameData.VibrationManager.VibratePerfect();
        gameUI.Flash();
    }

    public void PowerUpOver()
    {
        gameData.PowerUpName = gameData.PowerUpNameNull;
        gameData.AudioManager.PlayPowerUpOver();
        gameData.VibrationManager.VibrateHit();
        gameUI.Flash();
    }

    public void TargetsOnPosition()
    {
        // Set here when the targets arrive, and cleared by ClearScene, ZonePassed and GameOver.
        // ResurrectBoy sets it directly.
        gameData.TargetsReadyToShot = true;
    }

    public void BombHitShip(int shipHits)
    {
        gameData.VibrationManager.VibrateHit();
        gameData.AudioManager.PlayBombExplosion();

        // The level receives one less than the number of ships hit.
        gameData.CurrentLevel.BombExploaded(shipHits - 1);

        // A bomb scores Level × Perfect × shipHits × 2. For example, Level 3, Perfect 2 and 2
        // ships give 24, and BombExploaded gets 1.
        int score = gameData.Level * gameData.Perfect * shipHits * 2;
        gameData.Score += score;
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI) gameUI.ScoreUI.UpdateScore();
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI) gameUI.PerfectScoringUI.SpawnFloatingScore(score.ToString() + "!", gameData.Boy.transform.position);
        if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI) gameUI.LevelProgressUI.UpdateProgress();
    }

    /// <summary>
    /// Damage from a ball: the streak is broken, a life is lost unless DEBUG_godMode is on, and the
    /// round ends at zero lives.
    /// </summary>
    public void BoyHit()
    {
        ResetPerfect();
        gameCamera.PlayerHit();

        if (!gameData.DEBUG_godMode)
            gameData.BoyCurrentLifes--;

        //analytics part
        gameData.UserHitCount++;

        gameData.AudioManager.PlayMaleHurt();
        gameData.AudioManager.PlayBitHit();
        gameData.VibrationManager.VibrateHurt();

        if (gameData.BoyCurrentLifes <= 0)
        {
            GameOver();
        }
        else
        {
            // In god mode the boy only flashes through StaggerColor instead of the full Stagger.
            if (!gameData.DEBUG_godMode)
            {
                gameData.Boy.Stagger();
            }
            else
            {
                gameData.Boy.StaggerColor();
            }
        }
    }

    /// <summary>
    /// Bomb damage lowers lives without checking DEBUG_godMode, unlike BoyHit.
    /// </summary>
    public void BombBoyHit()
    {
        ResetPerfect();
        gameCamera.PlayerHit();

        gameData.BoyCurrentLifes--;

        //analytics part
        gameData.UserHitCount++;

        gameData.AudioManager.PlayMaleHurt();
        gameData.AudioManager.PlayBombExplosion();
        gameData.VibrationManager.VibrateHurt();

        if (gameData.BoyCurrentLifes <= 0)
        {
            GameOver();
        }
        else
        {
            gameData.Boy.Stagger();
        }
    }

    /// <summary>
    /// In onboarding a hit costs no life and never ends the round. It only breaks the streak and
    /// gives feedback.
    /// </summary>
    public void BoyHitOnBoarding()
    {
        ResetPerfect();
        gameData.UserHitCount++;
        gameCamera.PlayerHit();
        gameData.AudioManager.PlayMaleHurt();
        gameData.AudioManager.PlayBitHit();
        gameData.VibrationManager.VibrateHurt();
        gameData.Boy.StaggerColor();
    }

    /// <summary>
    /// Perfect is incremented before BallHit, so the hit already scores with the raised multiplier.
    /// For example, Level 2 with Perfect going from 1 to 2 adds 4.
    /// </summary>
    public void PerfectHit(Vector3 worldPosition)
    {
        // SlowMotion also runs for FinalHitCam, and each call restarts the recovery from 0.03.
        SlowMotion();

        //analytics part
        gameData.PerfectHitCount++;

        gameData.AudioManager.PlayPerfect();
        gameData.VibrationManager.VibratePerfect();

        gameData.Perfect++;
        gameData.Boy.UpdatePerfect();

        gameInput.StopPlayWoosh();

        //score text
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI) gameUI.ScoreUI.UpdatePerfect();
        //floating text
        if (gameData.DEBUG_showPerfects && !gameData.DEBUG_noUI) gameUI.PerfectScoringUI.SpawnFloatingPerfect(gameData.Perfect);
        BallHit(worldPosition);
    }

    public void NotPerfectHit(Vector3 worldPosition)
    {
        // Any non-perfect hit or miss drops the streak back to 1 before scoring.
        ResetPerfect();
        BallHit(worldPosition);
    }

    public void MissHit()
    {
        ResetPerfect();
        gameCamera.MissHit();
    }

    public void ResetPerfect()
    {
        // Boy.UpdatePerfect runs only when the value actually changes, so a reset while already at
        // 1 skips it. The score display is refreshed either way.
        int perfect = gameData.Perfect;
        gameData.Perfect = 1;
        if (perfect != gameData.Perfect)
            gameData.Boy.UpdatePerfect();
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI) gameUI.ScoreUI.UpdatePerfect();
    }

    public void ZonePassed()
    {
        // Ending a zone refills lives, stops input and spawning, and clears remaining balls
        // through the spawner's soft removal rather than the hard one.
        gameData.BoyCurrentLifes = gameData.BoyBasicLifes; // reset boy life after zone complete
        gameData.BoyIsPlaying = false;
        gameInput.DisconnectController();
        gameData.Boy.ResetMovement();
        gameData.TargetsReadyToShot = false;
        gameData.BallSpawner.StopBallSpawning();
        gameData.BallSpawner.RemoveExistingBalls();
    }

    public void LastBallHitted()
    {
        // isFinalZone is read before NextZone runs, so the check applies to the zone that was just
        // finished.
        bool isFinal = gameData.CurrentLevel.isFinalZone;
        gameData.CurrentLevel.NextZone();
        if (!isFinal) // No need to move player and rotate camera
        {
            gameCamera.BridgeRotation();
        }
    }

    public void NextStageBar()
    {
        if (gameData.DEBUG_showLevelBar && !gameData.DEBUG_noUI) gameUI.LevelProgressUI.NextStage();
    }

    public void FinalHitCam(Transform ball, Transform target)
    {
        SlowMotion();
        gameCamera.LastHitCam(ball, target);
    }

    public void MovePlayerToNextZone(Vector3 nextPlayPos)
    {

        // In the NoRunner cohort, or under either debug bridge setting, input is cut and the bat
        // frozen during the walk. Otherwise input stays connected while BoyIsPlaying is false.
        if (gameData.MyCohort == "NoRunner" || gameData.DEBUG_thinBridge || !gameData.DEBUG_coinsOnWideBridge)
        {
            gameData.BoyIsPlaying = false;
            gameInput.DisconnectController();
            gameData.Boy.FreezeBit();
        }
        else
        {
            gameData.BoyIsPlaying = false;
            gameInput.ConnectController();
        }

        gameData.AudioManager.StartPlayFootstep();
        gameData.Boy.MoveToNextZone(nextPlayPos);
    }

    public void PlayerMovedToNextStage()
    {
        // This must use the same condition as MovePlayerToNextZone so that only a frozen,
        // disconnected boy gets unfrozen and reconnected here.
        if (gameData.MyCohort == "NoRunner" || gameData.DEBUG_thinBridge || !gameData.DEBUG_coinsOnWideBridge)
        {
            gameData.Boy.UnfreezeBit();
            gameInput.ConnectController();
        }

        gameData.AudioManager.StopPlayFootstep();
        gameCamera.MainRotation();
        gameData.BoyIsPlaying = true;
        gameData.BallSpawner.StartBallSpawning();

        // Spawning restarts only after the walk finishes and the camera returns to its main
        // rotation.
        gameData.CurrentLevel.RemoveBridge();
    }

    public void LevelPassed()
    {
        if (!gameData.isOnBoardingLevel)
        {
            gameData.AudioManager.PlayLevelPassedDelayed();

            // Skin progress is shown only outside onboarding and while some skins are still
            // locked. PassThisLevelUnlockScreen chooses between the progress bar and the unlock
            // reveal.
            if (!gameData.isAllSkinsUnlocked)
            {
                if (!gameData.PassThisLevelUnlockScreen) gameUI.ShowNextSkinWinsBar();
                else gameUI.ShowUnlockedCharacterDelayed();
            }
        }
        else
        {
            gameData.HittedBallsInOnboarding = 0;
            gameData.AudioManager.PlayLevelPassedDelayed();
            // Marks onboarding as done, so the next InitScene takes the normal path even though
            // Level is still below 2.
            gameData.OnBoardingPassed = true;
        }

        gameData.VibrationManager.VibrateLevelPassed(); // trable on level passed

        // ProcessScore runs before ShowLevelPassed so that NewRecord is triggered before the
        // result screen appears.
        ProcessScore();
        gameUI.ShowLevelPassed();
        gameUI.Flash();

        if (!gameData.isOnBoardingLevel)
        {
            // The round end event sends GetCurrentStage as it is, while GameOver sends it plus
            // one.
            gameData._Talritix.FireRoundEndEvent(gameData.Level, gameData.Session, gameData.Score, gameData.CurrentLevel.GetCurrentStage(), gameData.PerfectHitCount, gameData.HitCount, gameData.BallsSpawned, gameData.BombsSpawned, gameData.SequenceShotSpawned, gameData._Talritix.GetRoundSeconds(), gameData.PowerUpSpawned, gameData.PowerUpPicked);
        }
        else
        {
            gameData._Talritix.FireRoundOnBoardingEndEvent(gameData.HitCount, gameData.UserHitCount, gameData._Talritix.GetRoundSeconds(), gameData.BallsSpawned, gameData.PerfectHitCount);
        }

        CyveBex.OnGameFinished(true, (float)gameData.Score);

        CyveBex.TryToShowAppRater();
    }

    public void GameOver()
    {
        // The fail event is sent first, while the round counters and PowerUpName still hold this
        // round's values.
        gameData._Talritix.FireRoundFailEvent(gameData.Level, gameData.Session, gameData.Score, gameData.CurrentLevel.GetCurrentStage() + 1, gameData.PerfectHitCount, gameData.HitCount, gameData._Talritix.GetRoundSeconds(), gameData.ReasonPlayerDied, gameData.BallsSpawned, gameData.BombsSpawned, gameData.SequenceShotSpawned, gameData.PowerUpName, gameData.PowerUpSpawned, gameData.PowerUpPicked);

        CyveBex.OnGameFinished(false, (float)gameData.Score);

        gameData.boyIsAlive = false;
        // boyWasKilled makes the next InitScene call PowerUpAfterDeath. ResurrectBoy clears it
        // again if the player continues.
        gameData.boyWasKilled = true;
        gameData.TargetsReadyToShot = false;
        gameData.BallSpawner.StopBallSpawning();
        gameData.BallSpawner.RemoveExistingBalls();

        gameData.VibrationManager.VibrateLevelFail(); // trable on level fail

        ProcessScore();
        // Time is restored to normal before the death animation so it does not play in slow
        // motion.
        NormalTime();
        gameData.Boy.DeathAnim();
        gameCamera.DeathRotation();
        gameData.BoyIsPlaying = false;
        gameInput.DisconnectController();

        // A continue is offered only once per run, when a rewarded video is available, enough time
        // has passed and DEBUG_showAds is on. Otherwise ContinueUsed is cleared so the next run
        // can offer it again.
        if(!gameData.ContinueUsed && CyveBex.IsRewardedVideoAvailable() && gameData.IsTimePassToShowRV && gameData.DEBUG_showAds)
        {
            gameUI.ShowContinue();
        }
        else
        {
            gameUI.ShowGameOver();
            gameData.ContinueUsed = false;
        }

    }

    public void ShowGameOverTabAfterContinue()
    {
        gameUI.ShowGameOver();
    }

    void ProcessScore()
    {
        // Records a new best when beaten, then resets Perfect to 1 directly, without the
        // Boy.UpdatePerfect call that ResetPerfect makes.
        if (gameData.BestScore < gameData.Score)
        {
            gameData.BestScore = gameData.Score;
            gameUI.NewRecord();
        }
        gameData.Perfect = 1;
    }

    /// <summary>
    /// Full restart: camera first, then tear down, rebuild and start a round. Score is not touched
    /// here, so NextLevelButton keeps it and RestartButton zeroes it beforehand.
    /// </summary>
    void ResetGame()
    {
        gameCamera.StopMoveAfterBoy();
        gameCamera.ResetPositionHard();
        ClearScene();
        InitScene();
        StartGame();
        gameUI.Flash();
    }

    void SlowMotion()
    {
        // Physics steps are scaled with time, keeping fixedDeltaTime at 0.02 times timeScale, so
        // 0.03 gives 0.0006.
        Time.timeScale = 0.03f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        if (slowMotionBackToNormalCoroutine != null)
            StopCoroutine(slowMotionBackToNormalCoroutine);
        slowMotionBackToNormalCoroutine = StartCoroutine(SlowMotionBackToNormalCoroutine());
    }

    IEnumerator SlowMotionBackToNormalCoroutine()
    {
        // Each frame raises timeScale by 0.005 plus one fiftieth of its current value. The first
        // step goes from 0.03 to 0.0356, so the increase speeds up as it nears 1, and the value is
        // clamped at 1. Yielding 0 waits one frame, which timeScale does not slow.
        while (Time.timeScale < 1)
        {
            Time.timeScale += (0.005f + Time.timeScale / 50);
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            if (Time.timeScale >= 1)
            {
                Time.timeScale = 1;
                Time.fixedDeltaTime = 0.02f * Time.timeScale;
            }
            yield return 0;
        }

        NormalTime();
    }

    void NormalTime()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    public void PlayButton()
    {
        gameData.AudioManager.PlayTap();
        gameData.VibrationManager.VibrateTap(); // vibro on start game
        StartGame();

        // StartGame comes before the camera reset, so a round is already running while the camera
        // eases back.
        gameCamera.ResetPositionSmooth();
    }

    public void NextLevelButton()
    {
        gameData.AudioManager.PlayTap();
        gameData.VibrationManager.VibrateTap(); // vibro on go to next level
        if (!gameData.isOnBoardingLevel)
        {
            // Level advances only for normal levels. After onboarding, Level stays put and
            // OnBoardingPassed keeps InitScene off the onboarding path.
            gameData.Level++; // NEXT LEVEL, NOT ON BOARDING
            CheckCharacterUnlocked();
        }

        // With DEBUG_showAds on, ResetGame is handed to CyveBex.ShowInterstitial as the callback
        // instead of being called here.
        if(gameData.DEBUG_showAds) CyveBex.ShowInterstitial(ResetGame, false);
        else ResetGame();
    }

    public void GetUnlockedCharacterButton()
    {
        gameData._Talritix.FireCharacterUnlocked(gameData.UnlockedCharacterID, gameData.UnlockedCharacterName, gameData.Session);
    }

    void CheckCharacterUnlocked()
    {
        int unlockedCharacterIndex = gameData.CurrentUnlockedCharacterIndex;
        // An index of 0 sends no event.
        if (unlockedCharacterIndex != 0)
        {
            gameData._Talritix.FireSingleEvent("character_unlocked",unlockedCharacterIndex);
        }
    }

    public void RestartButton()
    {
        gameData.AudioManager.PlayTap();
        gameData.VibrationManager.VibrateTap();// vibro on restart
        // Clearing Score before ResetGame means a restart begins from zero, unlike moving to the
        // next level.
        gameData.Score = 0;
        if(gameData.DEBUG_showAds) CyveBex.ShowInterstitial(ResetGame, false);
        else ResetGame();
    }

    public void SoundButton()
    {
        gameData.Sound = !gameData.Sound;
        gameUI.UpdateButtons();
        gameData.AudioManager.PlayTap();
        gameData.VibrationManager.VibrateTap(); // vibro on switch sound
    }

    public void VibrationButton()
    {
        gameData.Vibration = !gameData.Vibration;
        gameUI.UpdateButtons();
        gameData.AudioManager.PlayTap();
        gameData.VibrationManager.VibrateTap(); // vibro on switch vibration
    }

    public void SettingsButton()
    {
        gameData.AudioManager.PlayTap();
        gameUI.ToggleSettings();
    }

    public void NoAdsButton()
    {
        gameData.AudioManager.PlayTap();
    }

    public void RestorePurchasesButton()
    {
        gameData.AudioManager.PlayTap();
        CyveBex.RestorePurchases();
    }

    public void GDPRButton()
    {
        gameData.AudioManager.PlayTap();
        CyveBex.ShowGDPRSettings(null);
    }

    public void ResurrectBoy()
    {
        gameUI.Flash();
        
        // The boy's parent object is destroyed, then the level spawns a new one, which
        // gameData.Boy is expected to point to before ResetMovement below.
        Destroy(gameData.Boy.gameObject.transform.parent.gameObject);
        gameData.CurrentLevel.SpawnNewBoy();
        
        // Revives the player in the same round, restoring lives, input, camera follow and spawning
        // without clearing the scene or the round counters.
        gameData.BoyCurrentLifes = gameData.BoyBasicLifes; // Resetting life
        
        gameData.BoyIsPlaying = true;
        gameData.boyIsAlive = true;
        gameData.boyWasKilled = false;
        gameInput.ConnectController();
        gameData.Boy.ResetMovement();
        gameCamera.StartMoveAfterBoy();
        gameCamera.RessurrectRotation();
        gameData.TargetsReadyToShot = true;
        gameData.BallSpawner.StartBallSpawning();
        gameUI.ShowInGameUI();
    }

    public void ShowRewardedVideoResurrect()
    {
        gameData.AudioManager.PlayTap();
        CyveBex.ShowRewardedVideo(RewardedReviveWatched);
    }

    public void RewardedReviveWatched(bool isWatched)
    {
        // ContinueUsed is set after a watched video so the next GameOver shows the game over
        // screen instead of offering another continue. If the video is not watched, the run
        // restarts.
        if (isWatched) // if in rewardext we done watch video we do next
        {
            ResurrectBoy();
            gameData.ContinueUsed = true;
        }
        else
        {
            RestartButton();
        }
    }
    // ==========================================   DEBUG FUNCTIONS   ==============================================

    public void DEBUG_ResetData()
    {
        // Wipes saved progress and the debug freeze flags, recomputes the cohort, and rebuilds the
        // level, stopping at the main screen without starting a round.
        gameData.Level = 1;
        gameData.OnBoardingPassed = false;
        gameData.BestScore = 0;
        gameData.Score = 0;
        gameData.DEBUG_freezeCameraRotation = false;
        gameData.DEBUG_freezeBallIndex = false;
        gameData.DEBUG_freezeBoyIndex = false;
        gameData.DEBUG_freezeEnvIndex = false;
        gameData.DEBUG_freezeBallRate = false;
        gameData.DEBUG_freezeBallSpeed = false;

        gameCamera.StopMoveAfterBoy();
        gameCamera.ResetPositionHard();

        gameData.UpdateCohort();
       
        ClearScene();
        InitScene();
        gameUI.ShowMainScreen();
    }

    public void DEBUG_ResetLevel()
    {
        // Rebuilds the current level and returns to the main screen, keeping level, score and
        // onboarding state.
        gameCamera.StopMoveAfterBoy();
        gameCamera.ResetPositionHard();
        ClearScene();
        InitScene();
        gameUI.ShowMainScreen();
    }

    public void DEBUG_SetCameraFov(float newFov)
    {
        gameCamera.DEBUG_SetFov(newFov);
    }

    public void DEBUG_SetCameraRotation(Vector3 rot)
    {
        // Each rotation setter sets DEBUG_freezeCameraRotation before applying the angle.
        gameData.DEBUG_freezeCameraRotation = true;
        gameCamera.DEBUG_SetRotation(rot);
    }

    public void DEBUG_SetCameraRotation_x(float x_rot)
    {
        gameData.DEBUG_freezeCameraRotation = true;
        gameCamera.DEBUG_SetRotation_x(x_rot);
    }

    public void DEBUG_SetCameraRotation_y(float y_rot)
    {
        gameData.DEBUG_freezeCameraRotation = true;
        gameCamera.DEBUG_SetRotation_y(y_rot);
    }

    public void DEBUG_SetCameraRotation_z(float z_rot)
    {
        gameData.DEBUG_freezeCameraRotation = true;
        gameCamera.DEBUG_SetRotation_z(z_rot);
    }
}
