// The example host's scene: what Unity would load from the project's assets. Builds the game's one scene and
// every prefab in code as engine templates, fills the serialized references and the Inspector values the game's
// scripts read (where their defaults are not usable), sets the layer collision matrix, then loads the scene.
// Missing art is blank placeholders: named sprites, materials and audio clips.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CyveBexSdk.Internal;
using CyveBexSdk.Internal.Ads;

/// <summary>
/// Builds the whole scene in one static pass. Load creates the prefabs first, then the scene roots
/// that reference them, then hands the roots to StandIn.Load. Every serialized reference is filled
/// by field name through StandIn.SetField, so a field renamed in a game script must be renamed in
/// the strings here too.
/// </summary>
public static class GameScene
{
    // The project's layers. 14 is the one the game itself puts struck onboarding balls on.
    public const int PlayerLayer = 8, BallLayer = 9, PickupLayer = 10, BorderLayer = 11, DebrisLayer = 12, StruckBallLayer = 14;

    // Layer pairs that collide; every other pair of these layers is ignored (the project's physics matrix).
    static readonly int[] Layers = { 0, PlayerLayer, BallLayer, PickupLayer, BorderLayer, DebrisLayer, StruckBallLayer };
    /// <summary>
    /// Each pair is unordered: Load checks both orders. Any pair of the Layers list that is not
    /// here is ignored, including a layer with itself. So balls do not hit balls, and the player
    /// does not hit the player.
    /// </summary>
    static readonly (int, int)[] Colliding =
    {
        (PlayerLayer, BallLayer), (PlayerLayer, PickupLayer), (PlayerLayer, BorderLayer),
        (BallLayer, BorderLayer), (BallLayer, 0), (StruckBallLayer, BorderLayer), (StruckBallLayer, 0),
    };

    /// <summary>
    /// Shared colours: White and Gray are the on/off tints of the settings buttons, Yellow is for
    /// pickups and highlight starts, and Black is for the bomb's body.
    /// </summary>
    static readonly Color White = new Color(1, 1, 1), Gray = new Color(0.5f, 0.5f, 0.5f), Yellow = new Color(1, 0.92f, 0.016f), Black = new Color(0, 0, 0);
    /// <summary>
    /// The order of these eight names matters. Index i picks CharacterColors[i], the player
    /// prefabs, the skins and the debug console's boy names, so both arrays must stay eight long
    /// and in step.
    /// </summary>
    static readonly string[] CharacterNames = { "Rookie", "Sailor", "Pirate", "Captain", "Diver", "Viking", "Admiral", "Kraken" };
    static readonly Color[] CharacterColors =
    {
        new Color(0.9f, 0.8f, 0.6f), new Color(0.2f, 0.4f, 0.9f), new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.1f, 0.3f),
        new Color(0.1f, 0.7f, 0.7f), new Color(0.6f, 0.4f, 0.2f), new Color(0.9f, 0.9f, 0.9f), new Color(0.5f, 0.1f, 0.6f),
    };

    /// <summary>
    /// Has to run before anything reads the scene: it sets physics, builds every object and ends by
    /// loading the roots. Calling it twice would build a second full set of templates.
    /// </summary>
    public static void Load()
    {
        // Loops over 7 × 7 ordered pairs and sets ignore to the opposite of "listed in Colliding".
        // For example, (BallLayer, PlayerLayer) matches (PlayerLayer, BallLayer) reversed and so
        // collides, while (BallLayer, PickupLayer) is absent and so is ignored.
        foreach (int a in Layers)
            foreach (int b in Layers)
                Physics.IgnoreLayerCollision(a, b, !System.Array.Exists(Colliding, p => (p.Item1 == a && p.Item2 == b) || (p.Item1 == b && p.Item2 == a)));

        // Prefabs.
        var fx = new Dictionary<string, GameObject>();
        // One-shot effects: each gets a ParticleStopAction that destroys its instance 1.5 seconds
        // after Start.
        foreach (string n in new[] { "Smoke", "HitVfx", "MissHitVfx", "TargetHitParticle", "WaterSplash", "CoinPickParticle",
                                     "PerfectParticle", "NotPerfectParticle" })
            fx[n] = Particle(n, 1.5f);
        // Duration 0 skips the ParticleStopAction, so these tokens and the hurricane effect stay
        // until the game removes them.
        foreach (string n in new[] { "NotHittedToken", "HittedToken", "LastHitToken", "HurricaneVfx" })
            fx[n] = Particle(n, 0f);

        // The three plain balls share BallPrefab with isBomb false; only the bomb gets isBomb true
        // and a black body material.
        GameObject ball = BallPrefab("Ball", false, fx), fireBall = BallPrefab("FireBall", false, fx);
        GameObject onboardingBall = BallPrefab("OnBoardingBall", false, fx), bomb = BallPrefab("Bomb", true, fx);
        // Coins get a box trigger with its default size, while power-ups get a sphere of radius 1
        // (see Pickup).
        GameObject coin = Pickup("Coin", false);
        coin.AddComponent<CoinBehavior>();
        GameObject[] powerUps = new GameObject[3];
        string[] powerUpNames = { "SuperBitPowerUp", "SuperSpinPowerUp", "ClonesPowerUp" };
        // The buffCode is the index i, so the order of powerUpNames decides each buff: 0 SuperBit,
        // 1 SuperSpin, 2 Clones. The PowerUpsManager fields below use the same indices.
        for (int i = 0; i < 3; i++)
        {
            powerUps[i] = Pickup(powerUpNames[i], true);
            StandIn.SetField(powerUps[i].AddComponent<PowerUpBehavior>(), "buffCode", i);
        }

        // Two materials shared by all sixteen player prefabs: Perfect swaps between them, so a
        // change here affects every character.
        Material normal = Mat("BoyNormal", White), perfect = Mat("BoyPerfect", new Color(1f, 0.6f, 0f));
        var players = new GameObject[8];
        var playersRounded = new GameObject[8];
        var skins = new GameObject[8];
        var skinsRounded = new GameObject[8];
        // Each character gets two in-game prefabs (plain and "(rounded)") and two skins, all with
        // the same colour.
        for (int i = 0; i < 8; i++)
        {
            // Even indexes get the plain ball and odd ones the fire ball. For example, i = 1
            // (Sailor) gives FireBall and i = 2 (Pirate) gives Ball.
            GameObject myBall = i % 2 == 0 ? ball : fireBall;
            players[i] = PlayerPrefab("Player " + CharacterNames[i], myBall, CharacterColors[i], normal, perfect, fx);
            playersRounded[i] = PlayerPrefab("Player " + CharacterNames[i] + " (rounded)", myBall, CharacterColors[i], normal, perfect, fx);
            skins[i] = Skin(CharacterNames[i], CharacterColors[i]);
            skinsRounded[i] = Skin(CharacterNames[i] + " (rounded)", CharacterColors[i]);
        }

        // The onboarding level has one zone with a single ship and the onboarding ball. The second
        // argument is the zone count, which also sets how many bridges the level gets (one fewer).
        GameObject onboardingLevel = LevelPrefab("OnBoarding Level", 1, onboardingBall, true);
        // Easy levels have 2 zones and regular ones 3. These counts match the 2 and 3 stage marks
        // built for the two progress bars in Canvas.
        var easyLevels = new List<GameObject> { LevelPrefab("Easy Lagoon", 2, ball, false), LevelPrefab("Easy Bay", 2, ball, false) };
        // Only these regular levels feed the debug console's environment names, so "Easy Lagoon"
        // and "Easy Bay" are not listed there.
        var levels = new List<GameObject> { LevelPrefab("Harbor", 3, ball, false), LevelPrefab("Reef", 3, ball, false) };

        // Scene.
        GameObject sdk = StandIn.Template("CyveBex");
        // The SDK object is the first root passed to StandIn.Load.
        sdk.AddComponent<CyveBexBehaviour>();

        GameObject data = StandIn.Template("GameData");
        // Kept as a typed reference because its many fields are filled only after every manager,
        // prefab and level exists.
        GameData gameData = data.AddComponent<GameData>();
        GameObject core = StandIn.Template("GameCore");
        core.AddComponent<GameCore>();
        GameObject input = StandIn.Template("GameInput");
        input.AddComponent<GameInput>();

        GameObject audio = StandIn.Template("AudioManager");
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        // Each of these fields gets a two-clip array named with _1 and _2 suffixes. For example,
        // "bitHits" gets bitHits_1 and bitHits_2.
        foreach (string n in new[] { "bitHits", "maleHurts", "wooshs", "targetAttack", "targetHit" })
            StandIn.SetField(audioManager, n, new[] { Clip(n + "_1"), Clip(n + "_2") });
        // Each of these fields takes a single clip named exactly as the field.
        foreach (string n in new[] { "footstep1", "footstep2", "tap", "bridgeFall", "perfect", "stageRaise", "levelPassed1", "levelPassed2",
                                     "backHit", "bombExplosion", "unlockingCharacter", "skinUnlocked", "powerUp", "powerUpOver", "coinCollect" })
            StandIn.SetField(audioManager, n, Clip(n));
        GameObject vibration = StandIn.Template("VibrationManager");
        VibrationManager vibrationManager = vibration.AddComponent<VibrationManager>();

        // An empty root that the spawner uses as ballParent, so spawned balls are grouped under
        // one object.
        GameObject balls = StandIn.Template("Balls");
        GameObject spawner = StandIn.Template("BallSpawner");
        BallSpawner ballSpawner = spawner.AddComponent<BallSpawner>();
        StandIn.SetField(ballSpawner, "ballParent", balls.transform);

        GameObject powerUpsGo = StandIn.Template("PowerUpsManager");
        PowerUpsManager powerUpsManager = powerUpsGo.AddComponent<PowerUpsManager>();
        // The three fields take the power-up templates in buffCode order: index 0 (buff 0), 1
        // (buff 1) and 2 (buff 2).
        StandIn.SetField(powerUpsManager, "superBitPowerUp", powerUps[0]);
        StandIn.SetField(powerUpsManager, "superSpinPowerUp", powerUps[1]);
        StandIn.SetField(powerUpsManager, "clonesPowerUp", powerUps[2]);

        GameObject lookAt = StandIn.Template("CameraLookAt");
        GameObject cam = StandIn.Template("Main Camera");
        // The MainCamera tag is what Unity's Camera.main looks up, so game code using Camera.main
        // finds this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        GameCamera gameCamera = cam.AddComponent<GameCamera>();
        // Start, bridge and ball-follow positions, plus the matching tilt angles in degrees about
        // x. The bridge view sits higher (12) and further back (-14) than the start view (7, -11),
        // and death tilts furthest, to 50°.
        Fields(gameCamera, ("startPosition", new Vector3(0, 7, -11)), ("bridgePosition", new Vector3(0, 12, -14)),
               ("ballFollowPosition", new Vector3(0, 1.5f, -3)), ("lookAtObj", lookAt.transform), ("startRotation", new Vector3(25, 0, 0)),
               ("bridgeRotation", new Vector3(35, 0, 0)), ("deathRotation", new Vector3(50, 0, 0)));

        // All values the game's data object reads are set here in one call. The DEBUG ball list
        // order (Ball, FireBall, OnBoardingBall) matches the console's ballNamesArray, so the same
        // index means the same ball in both.
        Fields(gameData, ("levels", levels), ("easyLevels", easyLevels), ("inGamePlayers", players), ("inGamePlayersRounded", playersRounded),
               ("skins", skins), ("skinsRounded", skinsRounded), ("boyMoveSpeed", 8f), ("boyRotationSpeed", 10f),
               ("boyStaggerColor", new Color(1f, 0.2f, 0.2f)), ("powerUpsManager", powerUpsManager), ("hurricaneVfx", fx["HurricaneVfx"]),
               ("coinPrefab", coin), ("coinPickParticle", fx["CoinPickParticle"]), ("bombPrefab", bomb), ("ballSpawner", ballSpawner),
               ("ballPrefab", ball), ("DEBUG_ballPrefabsList", new List<GameObject> { ball, fireBall, onboardingBall }),
               ("audioManager", audioManager), ("vibrationManager", vibrationManager), ("waterSplashes", fx["WaterSplash"]),
               ("onboardingLevel", onboardingLevel), ("onboardingBall", onboardingBall), ("needBallsToPass", 6f));

        // Created inactive and passed both to the canvas and to the debug console, which is the
        // only code here that receives it.
        GameObject covered = StandIn.Template("CoveredBackground");
        // Sprite is set directly with only a name; nothing here gives it pixels.
        covered.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "rocks_and_trees" };
        covered.SetActive(false);

        // Canvas builds every UI screen under one root and returns it, so the whole UI is a single
        // root in the load list.
        GameObject canvas = Canvas(levels, covered);

        // A separate root from the main canvas: the banner background and the cross-promo widget
        // are not children of Canvas.
        GameObject bannerCanvas = Node("BannerCanvas", null);
        Picture("BannerBackground", bannerCanvas.transform).gameObject.AddComponent<BannerBackground>();
        GameObject crossPromo = Node("CrossPromoWidget", null);
        crossPromo.AddComponent<CrossPromoWidget>();

        // Borders at x = -12 and x = 12. The sign of x also decides isItRightBorder inside Border.
        GameObject left = Border("BorderLeft", -12f), right = Border("BorderRight", 12f);
        GameObject shredder = StandIn.Template("Shredder");
        // The shredder sits 20 below the course. Its 400 × 1 × 800 box, centred at z = 200, spans
        // x from -200 to 200 and z from -200 to 600.
        shredder.transform.position = new Vector3(0, -20, 200);
        shredder.AddComponent<BoxCollider>().size = new Vector3(400, 1, 800);
        // The shredder is left on the default layer 0, which per Colliding touches balls and
        // struck balls.
        shredder.AddComponent<Shrederer>();

        // Only these roots are loaded; the prefabs made above are not in the list and are reached
        // only through the fields that reference them.
        StandIn.Load(sdk, data, core, input, audio, vibration, balls, spawner, powerUpsGo, lookAt, cam, covered, canvas,
                     bannerCanvas, crossPromo, left, right, shredder);
    }

    #region UI
    /// <summary>
    /// Builds each UI screen under one Canvas root, wires each screen's script, then fills GameUI
    /// with all of them.
    /// </summary>
    static GameObject Canvas(List<GameObject> levels, GameObject covered)
    {
        GameObject canvas = Node("Canvas", null);
        RectTransform canvasRect = (RectTransform)canvas.transform;
        // 1080 × 1920 is the reference size the screen positions below (such as the spots at y 300
        // to 800) are laid out against.
        canvasRect.sizeDelta = new Vector2(1080, 1920);
        GameUI gameUI = canvas.AddComponent<GameUI>();
        Transform c = canvas.transform;

        GameObject progress = Node("LevelProgress", c);
        LevelProgressUI progressUI = progress.AddComponent<LevelProgressUI>();
        // The same builder runs twice. The field names are made by inserting "Easy". For example,
        // the false pass sets "currentLevelText" and the true pass sets "currentEasyLevelText".
        foreach (bool easy in new[] { false, true })
        {
            string s = easy ? "Easy" : "";
            GameObject tab = Node("LevelProgress" + s + "Tab", progress.transform);
            Text current = Label("CurrentLevel", tab.transform, "1"), next = Label("NextLevel", tab.transform, "2");
            // Easy bars get 2 stages and normal bars 3, matching the zone counts of the easy and
            // regular level prefabs.
            int stages = easy ? 2 : 3;
            var stripes = new Image[stages];
            var points = new Image[stages];
            for (int i = 0; i < stages; i++)
            {
                // Points and stripes start with fill 0, so progress is drawn by raising
                // fillAmount.
                points[i] = Picture("Point" + (i + 1), tab.transform, 0f);
                stripes[i] = Picture("Stripe" + (i + 1), tab.transform, 0f);
            }
            Fields(progressUI, ("levelProgress" + s + "Tab", tab), ("current" + s + "LevelText", current), ("next" + s + "LevelText", next),
                   ("progress" + s + "Stripes", stripes), ("progress" + s + "Points", points));
        }

        GameObject onBoardingBarGo = Node("OnBoardingBar", c);
        // Created inactive, so the onboarding bar shows nothing until its script turns the tab on.
        GameObject onBoardingBarTab = Node("OnBoardingBarTab", onBoardingBarGo.transform, false);
        Fields(onBoardingBarGo.AddComponent<OnBoardingBar>(), ("onBoardingBarTab", onBoardingBarTab),
               ("progressStripe", Picture("Progress", onBoardingBarTab.transform, 0f)));

        GameObject score = Node("Score", c);
        GameObject scoreTab = Node("ScoreTab", score.transform);
        // Both labels start empty. Their game objects are also passed on as perfectText and
        // scoreText, so the script can toggle them as well as set their text.
        Text levelScore = Label("LevelScore", scoreTab.transform, ""), perfectMod = Label("PerfectMod", scoreTab.transform, "");
        // NEW RECORD starts hidden under the score tab.
        GameObject newRecord = Node("NewRecord", scoreTab.transform, false);
        Label("Title", newRecord.transform, "NEW RECORD");
        Fields(score.AddComponent<ScoreUI>(), ("scoreTab", scoreTab), ("levelScore", levelScore), ("perfectMod", perfectMod),
               ("newRecordScore", Label("NewRecordScore", newRecord.transform, "")), ("perfectText", perfectMod.gameObject),
               ("scoreText", levelScore.gameObject), ("newRecordText", newRecord));

        GameObject best = Node("BestScore", c);
        GameObject bestTab = Node("BestScoreTab", best.transform);
        GameObject bestObj = Node("Best", bestTab.transform);
        Label("Title", bestObj.transform, "BEST");
        // There are two different "NewRecord" objects: the one under ScoreTab and this hidden
        // label under BestScoreTab. Object names are not unique in this scene.
        Fields(best.AddComponent<BestScoreUI>(), ("bestScoreTab", bestTab), ("bestScoreObj", bestObj),
               ("bestScoreText", Label("BestScoreText", bestObj.transform, "")),
               ("newRecordObj", Label("NewRecord", bestTab.transform, "NEW RECORD!", false).gameObject));

        GameObject perfectScoring = Node("PerfectScoring", c);
        GameObject perfectTab = Node("PerfectTab", perfectScoring.transform);
        // Floating words and scores are instantiated from their prefabs under their own parents.
        // They travel from the spawn spot at y 300 to the finish spots at y 600 and 800 local to
        // PerfectScoring.
        Fields(perfectScoring.AddComponent<PerfectScoringUI>(), ("perfectTab", perfectTab), ("perfectPrefab", FloatingPerfectPrefab()),
               ("scorePrefab", FloatingScorePrefab()), ("perfectParent", Node("Perfects", perfectTab.transform).transform),
               ("scoreParent", Node("Scores", perfectTab.transform).transform),
               ("perfectSpawnSpot", Spot("PerfectSpawnSpot", perfectScoring.transform, new Vector3(0, 300, 0))),
               ("perfectFinishSpot", Spot("PerfectFinishSpot", perfectScoring.transform, new Vector3(0, 600, 0))),
               ("scoreFlowFinish", Spot("ScoreFlowFinish", perfectScoring.transform, new Vector3(0, 800, 0))),
               ("perfectWords", new List<string> { "GOOD", "GREAT", "AWESOME", "UNSTOPPABLE" }), ("_rectTransform", canvasRect));

        // The passed tab starts hidden. Its "NextLevelButton" label name is what Host checks for
        // visibility before calling the next-level handler.
        GameObject passed = Node("LevelPassed", c);
        GameObject passedTab = Node("LevelPassedTab", passed.transform, false);
        Label("Title", passedTab.transform, "LEVEL PASSED!");
        Label("NextLevelButton", passedTab.transform, "NEXT LEVEL");
        // Added as a plain child rather than a UI node, so it has no RectTransform of its own.
        GameObject fireworksGo = StandIn.Template("Fireworks", passed.transform);
        fireworksGo.AddComponent<ParticleSystem>();
        Fields(passed.AddComponent<LevelPassedUI>(), ("levelPassedTab", passedTab), ("fireWorks", fireworksGo.GetComponent<ParticleSystem>()));

        GameObject gameOver = Node("GameOver", c);
        GameObject gameOverTab = Node("GameOverTab", gameOver.transform, false);
        Label("Title", gameOverTab.transform, "GAME OVER");
        Label("RestartButton", gameOverTab.transform, "RESTART");
        // A second hidden tab beside the game-over tab. ContinueButton and SkipButton are the
        // names Host's continue and skip buttons look for.
        GameObject continueTab = Node("ContinueTab", gameOver.transform, false);
        Text continueButton = Label("ContinueButton", continueTab.transform, "CONTINUE (watch video)");
        Text skipButton = Label("SkipButton", continueTab.transform, "NO, THANKS");
        Fields(continueTab.AddComponent<ContinueTabScript>(), ("continueButton", continueButton.gameObject), ("skipButton", skipButton.gameObject),
               ("continueTimerImage", Picture("ContinueTimer", continueButton.transform)));
        Fields(gameOver.AddComponent<GameOverUI>(), ("gameOverTab", gameOverTab), ("continueTab", continueTab));

        GameObject main = Node("Main", c);
        // PlayButton and NoAdsButton sit under the hidden main tab, so Host's play and no-ads taps
        // fail until MainUI shows the tab.
        GameObject mainTab = Node("MainTab", main.transform, false);
        Label("PlayButton", mainTab.transform, "TAP TO PLAY");
        GameObject noAdsButton = Label("NoAdsButton", mainTab.transform, "NO ADS").gameObject;
        noAdsButton.AddComponent<NoAdsButtonMainScreen>();
        StandIn.SetField(main.AddComponent<MainUI>(), "mainTab", mainTab);

        GameObject flash = Node("Flash", c);
        // The flash image starts inactive with fill 1. Flash fades its colour from 80% white to
        // fully transparent.
        Image flashImage = Picture("FlashImage", flash.transform, 1f, false);
        Fields(flashImage.gameObject.AddComponent<Flash>(), ("flash", flashImage), ("startColor", new Color(1, 1, 1, 0.8f)),
               ("finishColor", new Color(1, 1, 1, 0)));
        // FlashUI gets the image's game object, not the Image, so it works by toggling that
        // object.
        StandIn.SetField(flash.AddComponent<FlashUI>(), "flash", flashImage.gameObject);

        GameObject onBoarding = Node("OnBoarding", c);
        // The hint label starts hidden. It also carries the touch trigger and an animated Arrows
        // child.
        GameObject hint = Label("OnBoardingHint", onBoarding.transform, "SWIPE TO MOVE, HOLD STILL TO HIT", false).gameObject;
        hint.AddComponent<OnBoardingTouchTrigger>();
        Picture("Arrows", hint.transform).gameObject.AddComponent<ArrowsAnim>();
        StandIn.SetField(onBoarding.AddComponent<OnBoardingUI>(), "onBoarding", hint);

        GameObject settings = Node("Settings", c);
        // The settings entry tab is active, while the panel with its toggles (settingsTab) starts
        // hidden under it.
        GameObject mainSettingsTab = Node("MainSettingsTab", settings.transform);
        Label("SettingsButton", mainSettingsTab.transform, "SETTINGS");
        GameObject settingsTab = Node("SettingsTab", mainSettingsTab.transform, false);
        Image soundImage = Picture("SoundButton", settingsTab.transform);
        SoundButton soundButton = soundImage.gameObject.AddComponent<SoundButton>();
        // Each toggle has both a tint and a sprite for on and off. The sprites exist only as named
        // objects with no image data.
        Fields(soundButton, ("soundImage", soundImage), ("soundOnColor", White), ("soundOffColor", Gray),
               ("soundOn", new Sprite { name = "sound_on" }), ("soundOff", new Sprite { name = "sound_off" }));
        Image vibrationImage = Picture("VibrationButton", settingsTab.transform);
        VibrationButton vibrationButton = vibrationImage.gameObject.AddComponent<VibrationButton>();
        // The vibration button is given the same Image twice: once as the image to swap and once
        // as the one to tint.
        Fields(vibrationButton, ("vibrationImage", vibrationImage), ("vibrationImageColor", vibrationImage), ("vibrationOnColor", White),
               ("vibrationOffColor", Gray), ("vibrationOn", new Sprite { name = "vibration_on" }), ("vibrationOff", new Sprite { name = "vibration_off" }));
        Label("GDPRButton", settingsTab.transform, "PRIVACY").gameObject.AddComponent<GDPRButton>();
        Label("RestorePurchasesButton", settingsTab.transform, "RESTORE PURCHASES");
        // SettingsUI receives both toggle scripts, so it can drive them directly as well as
        // through their own button handlers.
        Fields(settings.AddComponent<SettingsUI>(), ("mainSettingsTab", mainSettingsTab), ("settingsTab", settingsTab),
               ("soundButton", soundButton), ("vibrationButton", vibrationButton));

        GameObject nextCharacter = Node("NextCharacter", c);
        NextCharacterBarUI nextCharacterBarUI = NextCharacterBar(nextCharacter);

        GameObject unlocked = Node("UnlockedCharacter", c);
        // Two hidden stages of the unlock flow: the "unlocking" screen with a shine, then the
        // unlocked screen with the ClaimButton that Host's "unlock character" tap checks for.
        GameObject pre = Node("PreUnlockScreen", unlocked.transform, false);
        Label("Title", pre.transform, "UNLOCKING A NEW CHARACTER...");
        StandIn.SetField(Picture("Shine", pre.transform).gameObject.AddComponent<ShineUnlockAnimator>(), "shineMaterial", Mat("Shine", Yellow));
        GameObject unlockedScreen = Node("UnlockedScreen", unlocked.transform, false);
        Label("Title", unlockedScreen.transform, "NEW CHARACTER UNLOCKED!");
        Label("ClaimButton", unlockedScreen.transform, "GET IT");
        Fields(unlocked.AddComponent<UnlockedCharacterScreenUI>(), ("preUnlockCharacterScreenUI", pre),
               ("unlockedCharacterScteenUI", unlockedScreen), ("characterSpawnPoint", Node("CharacterSpawnPoint", unlockedScreen.transform).transform));

        // Starts inactive. Host's "no ads" tap calls ShowNoAdsScreen on GameUI, and "close no ads"
        // calls HideNoAdsScreen, to toggle it.
        GameObject noAdsScreen = Node("NoAdsScreen", c, false);
        noAdsScreen.AddComponent<NoAdsBannerChecker>();
        Label("Title", noAdsScreen.transform, "REMOVE ADS");
        Label("BuyButton", noAdsScreen.transform, "BUY");
        Label("CloseButton", noAdsScreen.transform, "CLOSE");

        // Receives the regular level list for environment names, and the canvas rect and covered
        // background for its trackers and display.
        DebugConsole(c, levels, canvasRect, covered);

        // GameUI is wired last because it references the scripts of every screen built above.
        Fields(gameUI, ("levelProgressUI", progressUI), ("onBoardingBar", onBoardingBarGo.GetComponent<OnBoardingBar>()),
               ("scoreUI", score.GetComponent<ScoreUI>()), ("bestScoreUI", best.GetComponent<BestScoreUI>()),
               ("levelPassedUI", passed.GetComponent<LevelPassedUI>()), ("gameOverUI", gameOver.GetComponent<GameOverUI>()),
               ("mainUI", main.GetComponent<MainUI>()), ("flashUI", flash.GetComponent<FlashUI>()), ("onBoardingUI", onBoarding.GetComponent<OnBoardingUI>()),
               ("perfectScoringUI", perfectScoring.GetComponent<PerfectScoringUI>()), ("settingsUI", settings.GetComponent<SettingsUI>()),
               ("nextCharacterBarUI", nextCharacterBarUI), ("unlockedCharacterScreenUI", unlocked.GetComponent<UnlockedCharacterScreenUI>()),
               ("noAdsScreen", noAdsScreen), ("noAdsButtonMainScreen", noAdsButton));
        return canvas;
    }

    // The wins bar: bar k shows k + 1 points (the game asks for NextSkinOn - PreviousSkinWasAt - 2, at most 3 with its unlock levels).
    static NextCharacterBarUI NextCharacterBar(GameObject holder)
    {
        // The whole bar tab starts hidden. Bar is its always-active child, whose clip events fire
        // each time it is enabled.
        GameObject tab = Node("NextCharacterTab", holder.transform, false);
        GameObject bar = Node("Bar", tab.transform);
        bar.AddComponent<AnimationHelperNextSkinBar>();
        // Each time Bar is enabled, a method named BarArrived on Bar's own scripts is called 0.6
        // seconds later (see AnimationClipEvents).
        Fields(bar.AddComponent<AnimationClipEvents>(), ("length", 0.6f), ("eventName", "BarArrived"));
        // Four rows: bar k holds k + 1 points. For example, bars[2] has Point1 to Point3. This
        // covers up to 4 points, beyond the at most 3 the game asks for.
        var bars = new NextCharacterNeedLevelBar[4];
        for (int k = 0; k < bars.Length; k++)
        {
            GameObject row = Node("Points" + (k + 1), bar.transform, false);
            var points = new Image[k + 1];
            // Points are created inactive with full fill; each row is inactive too, so the bar
            // script chooses which row and points to show.
            for (int i = 0; i <= k; i++) points[i] = Picture("Point" + (i + 1), row.transform, 1f, false);
            bars[k] = row.AddComponent<NextCharacterNeedLevelBar>();
            Fields(bars[k], ("points", points), ("pointDefaultColor", White), ("animateStartColor", Yellow),
                   ("animateSizeFinishColor", new Color(1f, 0.5f, 0f)), ("pointDefaultScale", new Vector3(1, 1, 1)));
        }
        Text one = Label("NeedWin", tab.transform, "1"), many = Label("NeedWins", tab.transform, "");
        GameObject inOne = Label("NewCharacterIn1Win", tab.transform, "WIN TO UNLOCK A NEW CHARACTER").gameObject;
        GameObject inMany = Label("NewCharacterInXWins", tab.transform, "WINS TO UNLOCK A NEW CHARACTER").gameObject;
        NextCharacterBarUI ui = holder.AddComponent<NextCharacterBarUI>();
        // needWin lists both the single-win label and the many-wins label, and needWins is the
        // many-wins label again. newCharacterInXWins pairs the "1 win" and "X wins" captions in
        // the same order.
        Fields(ui, ("nextCharacterTab", tab), ("pointsBars", bars), ("needWin", new[] { one, many }), ("needWins", many),
               ("newCharacterInXWins", new[] { inOne, inMany }));
        return ui;
    }

    /// <summary>
    /// Builds the console under the canvas. Its DebugControlScreen name is what Host checks before
    /// forwarding a console command, and DebugButton is the name behind Host's "debug" tap.
    /// </summary>
    static void DebugConsole(Transform c, List<GameObject> levels, RectTransform canvasRect, GameObject covered)
    {
        GameObject debug = Node("DebugConsole", c);
        GameObject button = Label("DebugButton", debug.transform, "DEBUG").gameObject;
        // Created active here; any hiding of it is left to the DebugConsole script.
        GameObject screen = Node("DebugControlScreen", debug.transform);
        GameObject content = Node("Content", screen.transform);
        GameObject fingerTracker = Node("FingerTracker", debug.transform);
        StandIn.SetField(fingerTracker.AddComponent<DebugFingerTracker>(), "fingerTrackPoint", Picture("FingerPoint", fingerTracker.transform).gameObject);
        GameObject characterTracker = Node("CharacterTracker", debug.transform);
        Fields(characterTracker.AddComponent<DebugCharacterTracker>(), ("_rectTransform", canvasRect),
               ("trackPoint", Picture("TrackPoint", characterTracker.transform).gameObject));
        var envNames = new List<string>();
        // Names come from the regular levels only, for example "Harbor" and "Reef", in list order.
        foreach (GameObject level in levels) envNames.Add(level.name);
        var boyNames = new List<string>(CharacterNames);
        // The name lists are plain lists of strings. Their index order must match the prefab lists
        // they stand beside, such as CharacterNames for boys and the DEBUG ball list for balls.
        Fields(debug.AddComponent<DebugConsole>(), ("debugControlTab", button), ("debugControlScreen", screen), ("contentTab", content),
               ("coveredBackground", covered), ("boyName", Label("BoyName", content.transform, "")), ("ballName", Label("BallName", content.transform, "")),
               ("envName", Label("EnvName", content.transform, "")), ("ballSpawnSpeedModifierPlaceHolder", Label("BallSpawnSpeed", content.transform, "")),
               ("ballMoveSpeedModifierPlaceHolder", Label("BallMoveSpeed", content.transform, "")), ("boyNamesArray", boyNames),
               ("ballNamesArray", new List<string> { "Ball", "FireBall", "OnBoardingBall" }), ("envNamesArray", envNames),
               ("debugFingerTracker", fingerTracker.GetComponent<DebugFingerTracker>()),
               ("debugCharacterTracker", characterTracker.GetComponent<DebugCharacterTracker>()));
    }

    /// <summary>
    /// Root-level template with no parent; PerfectScoringUI instantiates copies of it under its
    /// Perfects node.
    /// </summary>
    static GameObject FloatingPerfectPrefab()
    {
        Text text = Label("FloatingPerfect", null, "");
        text.gameObject.AddComponent<FloatingPerfect>();
        return text.gameObject;
    }

    static GameObject FloatingScorePrefab()
    {
        Text text = Label("FloatingScore", null, "");
        // FloatingScore gets its own Text through the field, while FloatingPerfect is left to find
        // it itself.
        StandIn.SetField(text.gameObject.AddComponent<FloatingScore>(), "_text", text);
        return text.gameObject;
    }
    #endregion

    #region Prefabs
    // A particle effect; with a duration it removes itself when done (the particle system's stop action).
    static GameObject Particle(string name, float duration)
    {
        // Each effect has a ParticleSystem even when it has no stop action.
        GameObject g = StandIn.Template(name);
        g.AddComponent<ParticleSystem>();
        // Zero or negative durations add no stop action, so those effects are never destroyed by
        // it.
        if (duration > 0) StandIn.SetField(g.AddComponent<ParticleStopAction>(), "duration", duration);
        return g;
    }

    static GameObject BallPrefab(string name, bool isBomb, Dictionary<string, GameObject> fx)
    {
        // All ball kinds share this shape: tag "Ball" on BallLayer, so per the layer matrix they
        // hit the player, borders and layer 0 but not each other.
        GameObject g = StandIn.Template(name);
        g.tag = "Ball";
        g.layer = BallLayer;
        Rigidbody rb = g.AddComponent<Rigidbody>();
        // With gravity off, a ball moves only by the velocity the game gives it.
        rb.useGravity = false;
        g.AddComponent<SphereCollider>().radius = 0.4f;
        TrailRenderer trail = g.AddComponent<TrailRenderer>();
        GameObject body = StandIn.Template("Body", g.transform);
        body.AddComponent<MeshRenderer>().material = Mat(name, isBomb ? Black : White);
        // Fire effect shown only on perfect hits; it starts inactive.
        GameObject fire = StandIn.Template("PerfectFire", g.transform);
        fire.AddComponent<ParticleSystem>();
        fire.SetActive(false);
        Ball b = g.AddComponent<Ball>();
        // _rigidbody and isBomb are set directly on the component, while the remaining references
        // go through SetField by name.
        b._rigidbody = rb;
        b.isBomb = isBomb;
        // Every effect reference points at the shared templates in fx, so the ball instantiates
        // them rather than owning them.
        Fields(b, ("smokeParticle", fx["Smoke"]), ("targetHitParticle", fx["TargetHitParticle"]), ("perfectFire", fire), ("hitVfx", fx["HitVfx"]),
               ("missHitVfx", fx["MissHitVfx"]), ("_trail", trail), ("body", body), ("waterSplash", fx["WaterSplash"]),
               ("notHittedToken", fx["NotHittedToken"]), ("hittedToken", fx["HittedToken"]), ("lastHitToken", fx["LastHitToken"]));
        return g;
    }

    // Coins and power-ups: triggers on the pickup layer, which only the player's layer touches.
    static GameObject Pickup(string name, bool powerUp)
    {
        // Pickups on PickupLayer touch only PlayerLayer, so balls and borders pass through them.
        GameObject g = StandIn.Template(name);
        g.layer = PickupLayer;
        if (powerUp) g.AddComponent<SphereCollider>().radius = 1f;
        else g.AddComponent<BoxCollider>();
        // GetComponent<Collider> finds whichever collider was just added, box or sphere.
        g.GetComponent<Collider>().isTrigger = true;
        g.AddComponent<MeshRenderer>().material = Mat(name, Yellow);
        return g;
    }

    // The player: root > Boy (body, tagged "Boy") > Stick > Bit (the bat's body, tagged "Bit"). The bat reaches
    // 1.2 to 4.5 to each side, 1.4 to 2.8 in front of the body, where the balls come past (the game aims them 3
    // to the side); its perfect zones sit on the outer ends, reaching further forward so a ball enters them first.
    // The engine simulates no joints, so the stick hangs under the Boy and follows it.
    static GameObject PlayerPrefab(string name, GameObject myBall, Color color, Material normal, Material perfect, Dictionary<string, GameObject> fx)
    {
        // The root carries no components; Boy under it is the moving body.
        GameObject root = StandIn.Template(name);
        GameObject boyGo = StandIn.Template("Boy", root.transform);
        boyGo.tag = "Boy";
        boyGo.layer = PlayerLayer;
        Rigidbody body = boyGo.AddComponent<Rigidbody>();
        body.useGravity = false;
        // Locked to its height and never turned by physics, so the body only slides across the
        // water plane.
        body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        // Body sphere of radius 0.8. It collides with balls, pickups and borders per the layer
        // matrix.
        boyGo.AddComponent<SphereCollider>().radius = 0.8f;
        MeshRenderer mesh = boyGo.AddComponent<MeshRenderer>();
        mesh.material = Mat(name, color);

        GameObject perfectGo = StandIn.Template("Perfect", boyGo.transform);
        // Four stages, each a one-element array holding one particle object, because the Perfect
        // fields take arrays.
        var stages = new GameObject[4][];
        for (int i = 0; i < 4; i++)
        {
            GameObject stage = StandIn.Template("Stage" + (i + 1), perfectGo.transform);
            stage.AddComponent<ParticleSystem>();
            stages[i] = new[] { stage };
        }
        Perfect perfectPart = perfectGo.AddComponent<Perfect>();
        Fields(perfectPart, ("perfectParts", new[] { mesh }), ("stage1", stages[0]), ("stage2", stages[1]), ("stage3", stages[2]),
               ("stage4", stages[3]), ("normal", normal), ("perfect", perfect), ("perfectParticle", fx["PerfectParticle"]),
               ("notPerfectParticle", fx["NotPerfectParticle"]));

        GameObject stick = StandIn.Template("Stick", boyGo.transform);
        // The stick sits 2.104 in front of the body. The bat boxes centred on it are 1.4 deep, so
        // they reach from z 1.404 to 2.804.
        stick.transform.localPosition = new Vector3(0, 0, 2.104f);
        GameObject bit = StandIn.Template("Bit", stick.transform);
        bit.tag = "Bit";
        bit.layer = PlayerLayer;
        Rigidbody bitBody = bit.AddComponent<Rigidbody>();
        bitBody.useGravity = false;
        // Frozen entirely so physics cannot move the bat on its own; it moves only with its parent
        // stick.
        bitBody.constraints = RigidbodyConstraints.FreezeAll;
        CharacterJoint stackJoint = bit.AddComponent<CharacterJoint>();
        // Offset -1.604 along z relates to the stick's 2.104 forward position.
        stackJoint.connectedAnchor = new Vector3(0, 0, -1.604f);
        bit.AddComponent<SpringJoint>().spring = 500f;
        bit.AddComponent<SpringJoint>().spring = 50f;
        // The box is 3.3 wide, centred 2.85 out, so it spans 1.2 to 4.5 on the left; BatRight
        // mirrors it.
        Collider batLeft = Box("BatLeft", bit.transform, new Vector3(-2.85f, 0, 0), new Vector3(3.3f, 2f, 1.4f), false, "Bit");
        Collider batRight = Box("BatRight", bit.transform, new Vector3(2.85f, 0, 0), new Vector3(3.3f, 2f, 1.4f), false, "Bit");
        // A thin 9-wide bar spanning -4.5 to 4.5, disabled at first; the Boy gets it as
        // bitDeathCollider to switch on.
        Collider batDeath = Box("BatDeath", bit.transform, Vector3.zero, new Vector3(9f, 0.5f, 0.5f), false, "Bit");
        batDeath.enabled = false;
        // Triggers 0.9 wide at ±4.05, spanning 3.6 to 4.5. Shifted 0.9 forward, they reach z 2.304
        // to 3.704, so a ball coming from ahead enters them before the bat box, which ends at
        // 2.804.
        Box("PerfectLeft", bit.transform, new Vector3(-4.05f, 0, 0.9f), new Vector3(0.9f, 2f, 1.4f), true, "Untagged").gameObject.AddComponent<PerfectPart>();
        Box("PerfectRight", bit.transform, new Vector3(4.05f, 0, 0.9f), new Vector3(0.9f, 2f, 1.4f), true, "Untagged").gameObject.AddComponent<PerfectPart>();

        Boy boy = boyGo.AddComponent<Boy>();
        // bitTransform is the Stick, not the Bit, so the Boy turns the whole stick.
        Fields(boy, ("bitRigidbody", bitBody), ("bitColliders", new[] { batLeft, batRight }), ("bitDeathCollider", batDeath),
               ("perfect", perfectPart), ("allBoyParts", new[] { mesh }), ("myBall", myBall), ("stackJoint", stackJoint),
               ("bitTransform", stick.transform));
        return root;
    }

    /// <summary>
    /// Every box made here is on PlayerLayer, whatever its tag or trigger flag.
    /// </summary>
    static Collider Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger, string tag)
    {
        GameObject g = StandIn.Template(name, parent);
        g.transform.localPosition = position;
        g.tag = tag;
        g.layer = PlayerLayer;
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // The model on the unlock screen.
    static GameObject Skin(string characterName, Color color)
    {
        // The name field is set on CharacterName through SetField, so the unlock screen can read
        // the character's name.
        GameObject g = StandIn.Template(characterName);
        StandIn.SetField(g.AddComponent<CharacterName>(), "name", characterName);
        g.AddComponent<MeshRenderer>().material = Mat(characterName, color);
        return g;
    }

    // A level: zones 60 apart along z, each with its ships 30 ahead of the player's place, and a bridge between
    // zones. Zone 0 is in place from the start; the next ones rise from the water when the previous one is sunk.
    static GameObject LevelPrefab(string name, int zoneCount, GameObject ball, bool onboarding)
    {
        // Zone z sits at z * 60, its ships at z * 60 + 30, and its player spot at (0, 1, z * 60).
        // For three zones: zones at 0, 60 and 120, ships at 30, 90 and 150.
        GameObject root = StandIn.Template(name);
        var zones = new GameObject[zoneCount];
        var playerPos = new Transform[zoneCount];
        for (int z = 0; z < zoneCount; z++)
        {
            zones[z] = StandIn.Template("Zone" + z, root.transform);
            zones[z].transform.position = new Vector3(0, 0, z * 60);
            PlayZone zone = zones[z].AddComponent<PlayZone>();
            StandIn.SetField(zone, "riseFromWater", z > 0);
            var targets = new List<Target>();
            // The onboarding zone has one ship straight ahead; other zones have three, at x -5, 0
            // and 5.
            foreach (float x in onboarding ? new[] { 0f } : new[] { -5f, 0f, 5f })
                targets.Add(Ship(zones[z].transform, new Vector3(x, 0, z * 60 + 30)));
            StandIn.SetField(zone, "targets", targets);
            if (z > 0) zones[z].SetActive(false);
            playerPos[z] = StandIn.Template("PlayerPos" + z, root.transform).transform;
            playerPos[z].position = new Vector3(0, 1, z * 60);
        }
        // One bridge between each pair of neighbouring zones, centred halfway. For three zones:
        // bridges at 30 and 90. A one-zone level gets an empty array.
        var bridges = new GameObject[zoneCount - 1];
        for (int b = 0; b < bridges.Length; b++) bridges[b] = BridgePrefab(root.transform, b * 60 + 30);
        Level level = root.AddComponent<Level>();
        // finalZone is the zone count, not the last index; for example 3 for a level whose zones
        // are 0 to 2.
        Fields(level, ("playZones", zones), ("playerPos", playerPos), ("bridges", bridges), ("finalZone", zoneCount), ("ball", ball));
        if (onboarding)
        {
            GameObject spawnPoint = StandIn.Template("OnBoardingBallSpawnPoint", root.transform);
            // Spawn point at z 28, just short of the onboarding ship at z 30.
            spawnPoint.transform.position = new Vector3(0, 1, 28);
            StandIn.SetField(level, "onboardingBallSpawnPoint", spawnPoint.transform);
        }
        return root;
    }

    // A ship: slides in beside its place and drifts slowly along pushVector (the engine has no water drag).
    static Target Ship(Transform zone, Vector3 position)
    {
        // The ship is placed by world position, so the zone's own offset is already in position.z.
        GameObject g = StandIn.Template("Ship", zone);
        g.transform.position = position;
        Rigidbody rb = g.AddComponent<Rigidbody>();
        rb.useGravity = false;
        // Ships slide only in the water plane and never tip; gravity is off.
        rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        g.AddComponent<MeshRenderer>().material = Mat("Ship", new Color(0.5f, 0.3f, 0.1f));
        var masts = new GameObject[3];
        var fires = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            masts[i] = StandIn.Template("Mast" + (i + 1), g.transform);
            // Masts stand at local z -1, 0 and 1, 3 above the hull.
            masts[i].transform.localPosition = new Vector3(0, 3, i - 1);
            // DebrisLayer is in the layer list but in no colliding pair, so masts touch none of
            // those layers.
            masts[i].layer = DebrisLayer;
            Rigidbody mastBody = masts[i].AddComponent<Rigidbody>();
            mastBody.isKinematic = true;
            mastBody.useGravity = false;
            // Masts start kinematic with their colliders disabled.
            masts[i].AddComponent<BoxCollider>().enabled = false;
            fires[i] = StandIn.Template("Fire" + (i + 1), g.transform);
            fires[i].AddComponent<ParticleSystem>();
            fires[i].SetActive(false);
        }
        var cannons = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            cannons[i] = StandIn.Template("Cannon" + (i + 1), g.transform).transform;
            // Two cannons, at local x -1 and 1, 2 behind the hull's centre.
            cannons[i].localPosition = new Vector3(i == 0 ? -1 : 1, 1, -2);
        }
        Target target = g.AddComponent<Target>();
        // Side ships drift 0.02 toward the centre line. For example, the ship at x = -5 gets +0.02
        // in x, and a centred ship drifts 0.02 along +z.
        Vector3 push = position.x < 0 ? new Vector3(0.02f, 0, 0) : position.x > 0 ? new Vector3(-0.02f, 0, 0) : new Vector3(0, 0, 0.02f);
        Fields(target, ("targetTransform", g.transform), ("_rigidbody", rb), ("ballSpawnPositions", cannons), ("pushVector", push),
               ("burnFire1", fires[0]), ("burnFire2", fires[1]), ("burnFire3", fires[2]), ("mast1", masts[0]), ("mast2", masts[1]), ("mast3", masts[2]));
        // Ships start hidden.
        g.SetActive(false);
        return target;
    }

    // A bridge in two parts that unfold into place (each with its coin spawner spanning 30 along z).
    static GameObject BridgePrefab(Transform level, float z)
    {
        GameObject g = StandIn.Template("Bridge", level);
        // The bridge root sits 1 below the surface, at the midpoint between two zones.
        g.transform.position = new Vector3(0, -1, z);
        var parts = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject part = StandIn.Template(i == 0 ? "PartOne" : "PartTwo", g.transform);
            // Parts sit 6 before and after the centre. Their starting tilts about x differ: -60°
            // for the first part and -90° for the second.
            part.transform.localPosition = new Vector3(0, 0, i == 0 ? -6 : 6);
            part.transform.localRotation = Quaternion.Euler(i == 0 ? -60 : -90, 0, 0);
            GameObject body = StandIn.Template("Body", part.transform);
            // Each body hangs 15 along its part's local z. With bridgeLength 30 each part's coin
            // spawner covers 30 along z.
            body.transform.localPosition = new Vector3(0, 0, i == 0 ? -15 : 15);
            body.AddComponent<MeshRenderer>().material = Mat("Bridge", new Color(0.6f, 0.45f, 0.3f));
            Fields(part.AddComponent<BridgeCoinSpawner>(), ("coinsParent", StandIn.Template("Coins", part.transform).transform),
                   ("bridgeBody", body.transform), ("bridgeLength", 30f));
            parts[i] = part.transform;
        }
        // Both start and remove offsets are 10 below the bridge's place, so it comes up from below
        // and goes back down.
        Fields(g.AddComponent<Bridge>(), ("startPosModifier", new Vector3(0, -10, 0)), ("removePosModifier", new Vector3(0, -10, 0)),
               ("bridgePartOne", parts[0]), ("bridgePartTwo", parts[1]));
        // Bridges start hidden, like zones after the first.
        g.SetActive(false);
        return g;
    }

    // A side border along the whole course: solid for balls and the bat, and a trigger for the body.
    static GameObject Border(string tag, float x)
    {
        // The object's name and tag both come from the argument, so it is "BorderLeft" or
        // "BorderRight".
        GameObject g = StandIn.Template(tag);
        g.tag = tag;
        g.layer = BorderLayer;
        g.transform.position = new Vector3(x, 1, 200);
        // Solid box, 1 × 20 × 500, centred at z = 200, so it covers z from -50 to 450.
        g.AddComponent<BoxCollider>().size = new Vector3(1, 20, 500);
        // A second box of the same size as a trigger, to report the body touching the border as
        // well as colliding with it.
        BoxCollider trigger = g.AddComponent<BoxCollider>();
        trigger.size = new Vector3(1, 20, 500);
        trigger.isTrigger = true;
        // global:: picks the game's Border class, since this method is also named Border. x = 12
        // makes the right border.
        StandIn.SetField(g.AddComponent<global::Border>(), "isItRightBorder", x > 0);
        return g;
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Every UI node gets a RectTransform; Host.Screen walks only roots whose transform is a
    /// RectTransform.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool active = true)
    {
        GameObject g = StandIn.Template(name, parent);
        g.AddComponent<RectTransform>();
        // Active by default. Inactive nodes and everything under them are hidden from Host.Screen
        // and fail Host's visibility check.
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, Transform parent, string text, bool active = true)
    {
        // A label is a Node plus Text, so it carries the same name and active rules.
        Text t = Node(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, float fill = 1f, bool active = true)
    {
        Image image = Node(name, parent, active).AddComponent<Image>();
        // Fill defaults to 1 (full). Progress images pass 0 so their scripts fill them.
        image.fillAmount = fill;
        return image;
    }

    static RectTransform Spot(string name, Transform parent, Vector3 localPosition)
    {
        GameObject g = Node(name, parent);
        // Local position is relative to the parent node, which is how the spots are placed.
        g.transform.localPosition = localPosition;
        return (RectTransform)g.transform;
    }

    static Material Mat(string name, Color color)
    {
        // A named material with only a colour set; no shader data is supplied here.
        var m = new Material((Material)null) { name = name };
        m.color = color;
        return m;
    }

    /// <summary>
    /// Clips exist only as named objects with no sound data, for the audio manager's fields.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Applies the name–value pairs in the order given, each through StandIn.SetField, so a later
    /// pair with the same name overwrites an earlier one.
    /// </summary>
    static void Fields(object target, params (string field, object value)[] values)
    {
        foreach (var (field, value) in values) StandIn.SetField(target, field, value);
    }
    #endregion
}

// Stands for a particle system's duration and its "Destroy" stop action, set on the particle prefabs.
public class ParticleStopAction : MonoBehaviour
{
    /// <summary>
    /// Defaults to 1 second when the field is not set; Particle sets 1.5 for its one-shot effects.
    /// </summary>
    [SerializeField] private float duration = 1f;

    void Start()
    {
        // Destroy is scheduled once, at Start, for duration seconds later.
        Destroy(gameObject, duration);
    }
}

// Stands for an Animator playing a clip with an animation event at its end: each time the object is enabled, the
// event (a method of the object's scripts, by name) fires once after the clip's length.
public class AnimationClipEvents : MonoBehaviour
{
    /// <summary>
    /// Default 0.5 seconds when unset; the next-character bar sets 0.6.
    /// </summary>
    [SerializeField] private float length = 0.5f;
    [SerializeField] private string eventName = "";

    /// <summary>
    /// Runs each time the object becomes enabled, so every enable schedules one more event.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        // Waits in game time, so the event fires only after enough frames have stepped that much
        // time.
        yield return new WaitForSeconds(length);
        // Every MonoBehaviour on this object is searched, including this one. The method must be
        // public, instance or static, and take no parameters; scripts without it are skipped.
        foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
        {
            System.Reflection.MethodInfo m = script.GetType().GetMethod(eventName, System.Type.EmptyTypes);
            try
            {
                if (m != null) m.Invoke(script, null);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                // Rethrows the handler's own exception with its stack preserved, instead of the
                // reflection wrapper. Scripts after the one that threw are then not called.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
