/*
 * Runs one level made of play zones. Each zone needs a number of ball hits, counted per zone, and
 * reaching that number reports ZonePassed to GameCore. NextZone kills the current zone's targets;
 * TargetsDrowned then advances the zone index and either passes the level or activates the next
 * zone. ZoneSpawned, BridgeSpawned, RemoveBridge and BridgeRemoved step the bridge index and move
 * the player, and BridgeRemoved expects both indices to have advanced already. On wake, the level
 * registers itself, its boy and its ball prefab in GameData.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    [SerializeField] private GameObject[] playZones;
    [SerializeField] private Transform[] playerPos;
    [SerializeField] private float[] zoneNeedBallsToHit = new float[3] {3 ,3 ,3};
    [SerializeField] private float[] zoneBallsHitted = new float[3];
    [SerializeField] private GameObject[] bridges;
    [SerializeField] private int currentBridge;
    [SerializeField] private int finalZone = 2;
    [SerializeField] private int currentZone;
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject ball;
    [SerializeField] private Transform onboardingBallSpawnPoint;
    private GameData gameData;
    private GameCore gameCore;
    private Transform _transform;
    public PlayZone CurrentPlayZone
    {
        get
        {
            return playZones[currentZone].GetComponent<PlayZone>();
        }
    }
    public bool isFinalZone
    {
        get
        {
            // With finalZone 2, zone 1 is the final one, since 1 + 1 >= 2.
            return currentZone + 1 >= finalZone;
        }
    }
    public Transform CurrentPlayPos
    {
        get
        {
            return playerPos[currentZone];
        }
    }
    public int CurrentZoneNeedBalls
    {
        get
        {
            // Both values are truncated before subtracting; for example, a need of 4 and 1 hit
            // give 3.
            return (int)zoneNeedBallsToHit[currentZone] - (int)zoneBallsHitted[currentZone];
        }
    }
    public Transform OnBoardingBallSpawnPoint { 
        get
        {
            return onboardingBallSpawnPoint;
        }
    }
    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _transform = GetComponent<Transform>();
        ZoneNeedsBallsToHitTune();
        InitGameData();
    }

    void ZoneNeedsBallsToHitTune()
    {
        if (!gameData.isEasyLevel)
        {
            for (int i = 0; i < zoneNeedBallsToHit.Length; i++)
            {
                // Example: a base of 3 with a modifier of 1.5 gives 3 * 1.5 * 1.1 = 4.95, which is
                // truncated to 4.
                zoneNeedBallsToHit[i] = (int)(zoneNeedBallsToHit[i] * gameData.RateModifierCalculated * 1.1f);
            }
        }
    }

    public float ZoneProgress()
    {
        // Fraction of the zone done; for example, 2 hits of 4 gives 0.5. LevelProgressUI uses this
        // value as a stripe fill.
        return zoneBallsHitted[currentZone] / zoneNeedBallsToHit[currentZone];
    }

    public int GetCurrentStage()
    {
        return currentZone;
    }
    public void BallHitted()
    {
        zoneBallsHitted[currentZone]++;
        if (zoneBallsHitted[currentZone] >= zoneNeedBallsToHit[currentZone])
        {
            gameCore.ZonePassed();
        }
    }
    public void BombExploaded(int shipHits)
    {
        // A bomb can add several hits at once, so the count may overshoot the goal; the >= test
        // still passes the zone.
        zoneBallsHitted[currentZone] += shipHits;
        if (zoneBallsHitted[currentZone] >= zoneNeedBallsToHit[currentZone])
        {
            gameCore.ZonePassed();
        }
    }

    void InitGameData()
    {
        gameData.CurrentLevel = this;
        // The boy is parented to this level and is looked up among the children of the spawned
        // prefab.
        gameData.Boy = Instantiate(gameData.CurrentPlayer, playerPos[0].position, Quaternion.identity, _transform).GetComponentInChildren<Boy>();
        // Balls come either from the boy's own prefab or from this level's default.
        if (gameData.BallsRefToPlayers)
            gameData.BallPrefab = gameData.Boy.BallPrefab;
        else
            gameData.BallPrefab = ball;
    }

    public void SpawnNewBoy()
    {
        // Respawns at the current zone's position rather than the first one.
        gameData.Boy = Instantiate(gameData.CurrentPlayer, playerPos[currentZone].position, Quaternion.identity, _transform).GetComponentInChildren<Boy>();
    }

    public void NextZone()
    {
        CurrentPlayZone.KillTargets();
    }

    public void TargetsDrowned()
    {
        currentZone++;
        // Past the last zone, the level is passed and no further zone is activated.
        if(currentZone >= finalZone)
        {
            gameCore.LevelPassed();
        }
        else
        {
            gameCore.NextStageBar();
            playZones[currentZone].SetActive(true);
            gameData.AudioManager.PlayStageRaise();
        }
    }

    public void ZoneSpawned()
    {
        bridges[currentBridge].SetActive(true);
        currentBridge++;
        gameData.AudioManager.PlayStageRaise();
    }

    public void BridgeSpawned()
    {
        gameCore.MovePlayerToNextZone(playerPos[currentZone].position);
        CurrentPlayZone.SpawnTargets();
    }

    public void RemoveBridge()
    {
        if(bridges.Length >= currentBridge - 1)
            bridges[currentBridge - 1].GetComponent<Bridge>().RemoveBridge();
    }
    public void BridgeRemoved()
    {
        playZones[currentZone - 1].SetActive(false);
        bridges[currentBridge - 1].SetActive(false);
    }

}
