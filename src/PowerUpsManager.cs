/*
 * Decides whether to spawn a power-up, and which kind, when a round starts, after a death and when
 * a new zone comes in. Outside the MixPowerUp cohort the level picks the kind: with the defaults,
 * super bit from level 6, super spin from 13, clones from 18, and a random one of the three from
 * level 24. The cohort gets random kinds at every level. Each check rolls against spawnChance, and
 * a miss counter forces a spawn after too many failed rolls. The two public entry points set the
 * horizontal offset and height before the shared check.
 */
using UnityEngine;

public class PowerUpsManager : MonoBehaviour
{
    [SerializeField]
    private GameObject superBitPowerUp = null;
    [SerializeField]
    private GameObject superSpinPowerUp = null;
    [SerializeField]
    private GameObject clonesPowerUp = null;

    /// <summary>
    /// Counts consecutive failed rolls; any spawn resets it to 0.
    /// </summary>
    [SerializeField]
    private int powerUpNotSpawnedCount = 0;

    [SerializeField]
    private float spawnChance = 1f;
    /// <summary>
    /// With 4, the fifth failed roll in a row spawns anyway: misses raise the counter from 0 to 4,
    /// and a failure at 4 spawns and resets it.
    /// </summary>
    [SerializeField]
    private int powerUpNotSpawnedMaxCount = 4;

    [SerializeField]
    private int superBitPowerUpStartSpawnLevel = 6;
    /// <summary>
    /// Guarantees a spawn on the first check made at exactly the start level; after that the level
    /// falls back to the normal roll. Nothing in this class sets it back to true.
    /// </summary>
    [SerializeField]
    private bool superBitPowerUpFirstSpawn = true;

    [SerializeField]
    private int superSpinPowerUpStartSpawnLevel = 13;
    [SerializeField]
    private bool superSpinPowerUpFirstSpawn = true;

    [SerializeField]
    private int clonesPowerUpStartSpawnLevel = 18;
    [SerializeField]
    private bool clonesPowerUpFirstSpawn = true;

    [SerializeField]
    private int mixingPowerUps = 24;

    private float xModifier = 0f;
    [SerializeField]
    private float spawnDistanceMin = 5f;
    [SerializeField]
    private float spawnDistanceMax = 10f;

    [SerializeField]
    private float spawnYPos = 0.359f;
    /// <summary>
    /// Added to spawnYPos: 0 for start checks, the current play zone's height for next-stage
    /// checks.
    /// </summary>
    [SerializeField]
    private float spawnYPosModifier = 0f;

    [SerializeField]
    private float spawnZPosModifier = 2f;

    private GameData gameData;
    private float RandomSpawnDistance { get { return Random.Range(spawnDistanceMin, spawnDistanceMax); } }

    /// <summary>
    /// Reading this property has a side effect: the first read at the start level clears
    /// superBitPowerUpFirstSpawn. Below the start level it is false. Otherwise it passes when
    /// Random.value is at most spawnChance, which with the default of 1 always holds.
    /// </summary>
    private bool IsSuperBitPowerUp 
    {
        get
        {
            bool isSpawned = false;
            if (gameData.Level >= superBitPowerUpStartSpawnLevel)
            {
                if (gameData.Level == superBitPowerUpStartSpawnLevel)
                {
                    if (superBitPowerUpFirstSpawn)
                    {
                        superBitPowerUpFirstSpawn = false;
                        isSpawned = true;
                    }
                    else
                    {
                        if (Random.value <= spawnChance)
                        {
                            isSpawned = true;
                        }
                    }
                }
                else
                {
                    if (Random.value <= spawnChance)
                    {
                        isSpawned = true;
                    }
                }
            }
            return isSpawned;
        }
    }

    /// <summary>
    /// Same rule as IsSuperBitPowerUp, using the super spin start level and flag.
    /// </summary>
    private bool IsSuperSpinPowerUp
    {
        get
        {
            bool isSpawned = false;
            if (gameData.Level >= superSpinPowerUpStartSpawnLevel)
            {
                if (gameData.Level == superSpinPowerUpStartSpawnLevel)
                {
                    if (superSpinPowerUpFirstSpawn)
                    {
                        superSpinPowerUpFirstSpawn = false;
                        isSpawned = true;
                    }
                    else
                    {
                        if (Random.value <= spawnChance)
                        {
                            isSpawned = true;
                        }
                    }
                }
                else
                {
                    if (Random.value <= spawnChance)
                    {
                        isSpawned = true;
                    }
                }
            }
            return isSpawned;
        }
    }

    /// <summary>
    /// Same rule as IsSuperBitPowerUp, using the clones start level and flag.
    /// </summary>
    private bool IsClonesPowerUp
    {
        get
        {
            bool isSpawned = false;
            if (gameData.Level >= clonesPowerUpStartSpawnLevel)
            {
                if (gameData.Level == clonesPowerUpStartSpawnLevel)
                {
                    if (clonesPowerUpFirstSpawn)
                    {
                        clonesPowerUpFirstSpawn = false;
                        isSpawned = true;
                    }
                    else
                    {
                        if (Random.value <= spawnChance)
                        {
                            isSpawned = true;
                        }
                    }
                }
                else
                {
                    if (Random.value <= spawnChance)
                    {
                        isSpawned = true;
                    }
                }
            }
            return isSpawned;
        }
    }

    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
    }

    /// <summary>
    /// Presetting the counter to its maximum makes a failed roll spawn at once. So this check
    /// spawns whenever the level is in a power-up band or the cohort is MixPowerUp.
    /// </summary>
    public void PowerUpAfterDeath()
    {
        powerUpNotSpawnedCount = powerUpNotSpawnedMaxCount;
        CheckForStartPowerUp();
    }

    public void CheckForStartPowerUp()
    {
        spawnYPosModifier = 0f;
        // The offset is a random distance between spawnDistanceMin and spawnDistanceMax,
        // multiplied by gameData.RandomSign.
        xModifier = RandomSpawnDistance * gameData.RandomSign;
        CheckForPowerUp();
    }

    public void CheckForNextStagePowerUp()
    {
        spawnYPosModifier = gameData.CurrentLevel.CurrentPlayZone.transform.position.y;
        // The power-up goes to the side opposite the sign of the boy's x. With the boy at x = -3
        // and a drawn distance of 7, it lands at x = 4. A boy at exactly 0 gets a negative offset.
        xModifier = gameData.Boy.transform.position.x < 0f ? RandomSpawnDistance : -RandomSpawnDistance;
        CheckForPowerUp();
    }

    /// <summary>
    /// The bands assume the start levels ascend, as 6, 13 and 18 do. Below the super bit level and
    /// outside the cohort, no check is made and the miss counter is untouched.
    /// </summary>
    private void CheckForPowerUp()
    {
        if (gameData.MyCohort == "MixPowerUp")
        {
            CheckForRandomPowerUp();
        }
        else if (gameData.Level < mixingPowerUps)
        {
            if (gameData.Level >= superBitPowerUpStartSpawnLevel && gameData.Level < superSpinPowerUpStartSpawnLevel)
            {
                CheckForSuperBitPowerUp();
            }
            else if (gameData.Level >= superSpinPowerUpStartSpawnLevel && gameData.Level < clonesPowerUpStartSpawnLevel)
            {
                CheckForSuperSpinPowerUp();
            }
            else if (gameData.Level >= clonesPowerUpStartSpawnLevel)
            {
                CheckForClonesPowerUp();
            }
        }
        else
        {
            CheckForRandomPowerUp();
        }
    }

    /// <summary>
    /// A passing roll or a full miss counter spawns and resets the counter; otherwise the counter
    /// grows by one.
    /// </summary>
    private void CheckForSuperBitPowerUp()
    {
        if (IsSuperBitPowerUp)
        {
            SpawnPowerUp(superBitPowerUp);
            powerUpNotSpawnedCount = 0;
        }
        else
        {
            if (powerUpNotSpawnedCount < powerUpNotSpawnedMaxCount)
            {
                powerUpNotSpawnedCount++;
            }
            else
            {
                SpawnPowerUp(superBitPowerUp);
                powerUpNotSpawnedCount = 0;
            }
        }
    }

    private void CheckForSuperSpinPowerUp()
    {
        if (IsSuperSpinPowerUp)
        {
            SpawnPowerUp(superSpinPowerUp);
            powerUpNotSpawnedCount = 0;
        }
        else
        {
            if (powerUpNotSpawnedCount < powerUpNotSpawnedMaxCount)
            {
                powerUpNotSpawnedCount++;
            }
            else
            {
                SpawnPowerUp(superSpinPowerUp);
                powerUpNotSpawnedCount = 0;
            }
        }
    }

    private void CheckForClonesPowerUp()
    {
        if (IsClonesPowerUp)
        {
            SpawnPowerUp(clonesPowerUp);
            powerUpNotSpawnedCount = 0;
        }
        else
        {
            if (powerUpNotSpawnedCount < powerUpNotSpawnedMaxCount)
            {
                powerUpNotSpawnedCount++;
            }
            else
            {
                SpawnPowerUp(clonesPowerUp);
                powerUpNotSpawnedCount = 0;
            }
        }
    }

    /// <summary>
    /// Uses the same counter rule as the single-kind checks, but draws the kind evenly from the
    /// three. Random.Range with ints excludes 3, so cases 0 to 2 cover every draw.
    /// </summary>
    private void CheckForRandomPowerUp()
    {
        if (Random.value < spawnChance)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    SpawnPowerUp(superBitPowerUp);
                    break;
                case 1:
                    SpawnPowerUp(superSpinPowerUp);
                    break;
                case 2:
                    SpawnPowerUp(clonesPowerUp);
                    break;
            }
            powerUpNotSpawnedCount = 0;
        }
        else
        {
            if (powerUpNotSpawnedCount < powerUpNotSpawnedMaxCount)
            {
                powerUpNotSpawnedCount++;
            }
            else
            {
                switch (Random.Range(0, 3))
                {
                    case 0:
                        SpawnPowerUp(superBitPowerUp);
                        break;
                    case 1:
                        SpawnPowerUp(superSpinPowerUp);
                        break;
                    case 2:
                        SpawnPowerUp(clonesPowerUp);
                        break;
                }
                powerUpNotSpawnedCount = 0;
            }
        }
    }

    private void SpawnPowerUp(GameObject powerUp)
    {
        // x is the boy's x plus the offset, y is the fixed height plus the modifier, and z is
        // spawnZPosModifier less than the current play position's z.
        Vector3 posForPowerUp = new Vector3(gameData.Boy.transform.position.x + xModifier, spawnYPos + spawnYPosModifier, gameData.CurrentLevel.CurrentPlayPos.position.z - spawnZPosModifier);
        
        // The prefab keeps the computed world position but is parented to the current play zone,
        // so it follows that zone as it moves.
        Instantiate(powerUp, posForPowerUp, Quaternion.identity, gameData.CurrentLevel.CurrentPlayZone.transform);

        gameData.PowerUpSpawned++;
    }
}
