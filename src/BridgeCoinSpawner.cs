/*
 * Places coin prefabs along one bridge segment, between two points half a bridge length behind and
 * ahead of the bridge body and raised by spawnCoinHeight. SpawnCoins is the public entry. It
 * returns without spawning for the "NoRunner" cohort, when the thin-bridge debug flag is set, or
 * when the wide-bridge coin flag is off. Otherwise it picks one of three layouts from the level
 * and a pattern flag. Every layout spaces coins along the bridge with Vector3.Lerp, adds a
 * sideways offset held in xSpawnPos, gives each coin a random yaw and parents it under
 * coinsParent.
 */
using UnityEngine;

public class BridgeCoinSpawner : MonoBehaviour
{
    [SerializeField] private Transform coinsParent, bridgeBody;
    [SerializeField] private float bridgeLength = 35f, bridgeWidth = 6f;

    [SerializeField] private float spawnCoinHeight = 2f;
    
    /// <summary>
    /// Picks sine (true) or cosine (false) for the sideways offset in the wave layout.
    /// </summary>
    [SerializeField] private bool sin = true;

    /// <summary>
    /// Half-width used by the lane pattern; it is not serialized, so it stays 6 whatever
    /// bridgeWidth is set to in the inspector.
    /// </summary>
    private float newPatternBridgeWidth = 6f;
    
    private Vector3 xSpawnPos;
    
    private GameData gameData;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
    }

    public void SpawnCoins()
    {
        // With bridgeLength 35 and spawnCoinHeight 2, start is 17.5 units back from the bridge
        // centre and finish 17.5 units forward, both 2 units up.
        var startSpawnPosition = 
            bridgeBody.position + Vector3.back * bridgeLength / 2f + Vector3.up * spawnCoinHeight;
        var finishSpawnPosition = 
            bridgeBody.position + Vector3.forward * bridgeLength / 2f + Vector3.up * spawnCoinHeight;
        
        
        
        if (gameData.MyCohort == "NoRunner" || gameData.DEBUG_thinBridge || !gameData.DEBUG_coinsOnWideBridge)
        {
            return;
        }

        // Levels up to and including SpawnCoinsStraightTillLevel get a straight centre line; the
        // pattern flag is only consulted after that.
        if (gameData.Level <= gameData.SpawnCoinsStraightTillLevel)
        {
            SpawnCoinsStraight(startSpawnPosition, finishSpawnPosition);
        }
        
        else if (gameData.CoinSpawnNewPattern)
        {
            SpawnCoinsSubwaySurfer(startSpawnPosition, finishSpawnPosition);
        }
        else
        {
            SpawnCoinsSinCos(startSpawnPosition, finishSpawnPosition);
        }
    }

    private void SpawnCoinsSinCos(Vector3 startSpawnPosition, Vector3 finishSpawnPosition)
    {
        var amount = gameData.RandomCoinSpawnAmountOnPartOfBridge;
        var coinPosition = startSpawnPosition;

        // Because i starts at 1, the first coin sits one step past start and the last lands
        // exactly on finish; for amount 5, t runs 0.2, 0.4 … 1.0, and an amount of 0 spawns
        // nothing.
        for (var i = 1; i <= amount; i++)
        {
            // The offset is 2 × sin or cos of i / bridgeWidth, so it stays within ±2; with width 6
            // and i = 6, sin(1) ≈ 0.84 gives x ≈ 1.68.
            xSpawnPos = sin
                ? new Vector3(Mathf.Sin(i / bridgeWidth), 0, 0) * 2
                : new Vector3(Mathf.Cos(i / bridgeWidth), 0, 0) * 2;

            coinPosition = Vector3.Lerp(startSpawnPosition, finishSpawnPosition, (float) i / amount);
            Instantiate(gameData.CoinPrefab, coinPosition + xSpawnPos,
                Quaternion.Euler(0, Random.value * 360f, 0), coinsParent);
        }
    }

    private void SpawnCoinsStraight(Vector3 startSpawnPosition, Vector3 finishSpawnPosition)
    {
        var amount = gameData.RandomCoinSpawnAmountOnPartOfBridge;
        var coinPosition = startSpawnPosition;
        for (var i = 1; i <= amount; i++)
        {
            xSpawnPos = new Vector3(0f, 0f, 0f);
            coinPosition = Vector3.Lerp(startSpawnPosition, finishSpawnPosition, (float) i / amount);
            Instantiate(gameData.CoinPrefab, coinPosition + xSpawnPos,
                Quaternion.Euler(0, Random.value * 360f, 0), coinsParent);
        }
    }

    /// <summary>
    /// Lays coins in runs, one run per section, with all coins of a run in the same lane; from one
    /// run to the next, the lane index moves by currentDirection and wraps around.
    /// </summary>
    private void SpawnCoinsSubwaySurfer(Vector3 startSpawnPosition, Vector3 finishSpawnPosition)
    {
        var coinPosition = startSpawnPosition;

        var currentDirection = gameData.RandomSignInt;
        var currentSection = Random.Range(0, gameData.CoinSpawnNewPatternXPosSectionsAmount);
        var currentCoin = 0;
        
        for (var i = 0; i < gameData.CoinSpawnNewPatternSectionsAmount; i++)
        {
            currentSection += currentDirection;

            // Keeps the lane index in 1..N by wrapping; with N = 3, a step to 4 becomes 1 and a
            // step to 0 becomes 3.
            if (currentSection > gameData.CoinSpawnNewPatternXPosSectionsAmount)
            {
                currentSection -= gameData.CoinSpawnNewPatternXPosSectionsAmount;
            }
            else if (currentSection <= 0)
            {
                currentSection += gameData.CoinSpawnNewPatternXPosSectionsAmount;
            }
            
            // x = −W + W/N × (lane + 1); with W = 6 and N = 3, lanes 1, 2 and 3 give x = −2, 0 and
            // 2.
            var xPos = - newPatternBridgeWidth + newPatternBridgeWidth / gameData.CoinSpawnNewPatternXPosSectionsAmount;
            xPos += newPatternBridgeWidth / gameData.CoinSpawnNewPatternXPosSectionsAmount * currentSection;

            xSpawnPos = new Vector3(xPos, 0, 0);
            
            for (var j = 0; j < gameData.CoinSpawnNewPatternSectionCoinsAmount; j++)
            {
                // currentCoin counts across all runs, so the runs follow one another along the
                // bridge; the first coin lands exactly on start because the count begins at 0.
                coinPosition = Vector3.Lerp(startSpawnPosition, finishSpawnPosition, (float) currentCoin / gameData.CoinSpawnNewPatternSectionCoinsAmountOverall);
                Instantiate(gameData.CoinPrefab, coinPosition + xSpawnPos,
                    Quaternion.Euler(0, Random.value * 360f, 0), coinsParent);
                currentCoin++;
            }
        }
    }
}
