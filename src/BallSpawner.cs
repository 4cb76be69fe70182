/*
 * Spawns balls or bombs on a timed loop and keeps a list of every ball it creates so they can be
 * cleared later. StartBallSpawning fixes the spawn height from the player's current y and starts
 * one looping coroutine. Each time that coroutine's interval elapses, and targets are ready or the
 * onboarding level is active, it takes one of three branches: a lateral spawn ahead of the player,
 * a burst of sequential shots from one target, or a single ball from a random target.
 * SpawnDirectionToLeft and SpawnDirectionToRight set countdowns that send the next lateral spawns
 * to one edge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallSpawner : MonoBehaviour
{
    [SerializeField]
    private float ballSpawnDistance = 35f;

    [SerializeField]
    private Transform ballParent;

    private GameData gameData;
    private Coroutine ballSpawningCoroutine;
    private List<Ball> balls = new List<Ball>();

    /// <summary>
    /// Countdowns consumed by SpawnBall. Left is checked first, so if both are set, every left
    /// spawn happens before any right one.
    /// </summary>
    private int needToSpawnLeftAmount;
    private int needToSpawnRightAmount;
    [SerializeField]
    private int ifBorderThenSpawnThisAmountToOppositeDirecton = 5;
    /// <summary>
    /// Captured once in StartBallSpawning, so balls keep that height even if the player's y changes
    /// later; target shots receive it as well.
    /// </summary>
    private float ballSpawnHeight;
    [SerializeField]
    private bool isTargetMode = true;
    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
    }

    public void StartBallSpawning()
    {
        // Stopping first keeps a restart from running two spawning loops at once.
        StopBallSpawning();

        ballSpawnHeight = gameData.Boy.transform.position.y;

        ballSpawningCoroutine = StartCoroutine(BallSpawningCoroutine());
    }

    public void StopBallSpawning()
    {
        if (ballSpawningCoroutine != null)
        {
            // Only the main loop is stopped; sequential-shot bursts already started keep running
            // until their count is reached.
            StopCoroutine(ballSpawningCoroutine);
        }
    }

    public void SpawnDirectionToLeft()
    {
        // Assigns rather than adds, so repeated calls reset the countdown instead of stacking it.
        needToSpawnLeftAmount = ifBorderThenSpawnThisAmountToOppositeDirecton;
    }

    public void SpawnDirectionToRight()
    {
        needToSpawnRightAmount = ifBorderThenSpawnThisAmountToOppositeDirecton;
    }

    private void SpawnBall()
    {
        Vector3 spawnPos = new Vector3();

        // With the player at x=2 and BallSpawnMaxWidth 4, the ball appears at x=-2, at the fixed
        // height, and 35 units ahead in z with the default distance.
        if (needToSpawnLeftAmount > 0)
        {
            spawnPos = new Vector3 (gameData.Boy.transform.position.x + gameData.BallSpawnMaxWidth * -1f, ballSpawnHeight, gameData.Boy.transform.position.z + ballSpawnDistance);
            needToSpawnLeftAmount--;
        }
        else if (needToSpawnRightAmount > 0)
        {
            spawnPos = new Vector3(gameData.Boy.transform.position.x + gameData.BallSpawnMaxWidth * 1f, ballSpawnHeight, gameData.Boy.transform.position.z + ballSpawnDistance);
            needToSpawnRightAmount--;
        }
        else
        {
            // With no pending countdown, the x offset is BallSpawnRandomWidth multiplied by
            // RandomSign.
            spawnPos = new Vector3(gameData.Boy.transform.position.x + gameData.BallSpawnRandomWidth * gameData.RandomSign, ballSpawnHeight, gameData.Boy.transform.position.z + ballSpawnDistance);
        }

        Ball ball = ChooseBallOrBomb(spawnPos);

        balls.Add(ball);

        ball.StartPush();
    }

    private Ball ChooseBallOrBomb(Vector3 ballSpawnPos)
    {
        Ball ball;

        // isBombShot picks both the prefab and which spawn counter is incremented.
        if (gameData.isBombShot)
        {
            ball = Instantiate(gameData.BombPrefab, ballSpawnPos, Quaternion.identity, ballParent).GetComponent<Ball>();
            gameData.BombsSpawned++;
        }
        else
        {
            ball = Instantiate(gameData.BallPrefab, ballSpawnPos, Quaternion.identity, ballParent).GetComponent<Ball>();
            gameData.BallsSpawned++;
        }
        return ball;
    }

    public void RemoveBall(Ball ball)
    {
        balls.Remove(ball);
    }

    public void SpawnBallAtRandomTarget()
    {
        // Outside onboarding, an empty target list means no spawn and no sound.
        if (!gameData.isOnBoardingLevel && gameData.CurrentLevel.CurrentPlayZone.Targets.Count <= 0)
            return;

        gameData.AudioManager.PlayTargetAttack();

        Vector3 spawnPos;
        Ball ball;
       
        if (!gameData.isOnBoardingLevel)
        {
            if(gameData.CurrentLevel.CurrentPlayZone.RandomTarget == null)
            {
                return;
            }
            spawnPos = gameData.CurrentLevel.CurrentPlayZone.RandomTarget.RandomSpawnPoint.position;
            ball = ChooseBallOrBomb(spawnPos);

        }
        else
        {
            spawnPos = gameData.CurrentLevel.OnBoardingBallSpawnPoint.position;
            // Onboarding always spawns a plain ball at the level's fixed point, never a bomb.
            ball = Instantiate(gameData.BallPrefab, spawnPos, Quaternion.identity, ballParent).GetComponent<Ball>();
            gameData.BallsSpawned++;
        }
          

        balls.Add(ball);

        ball.StartPushFromTarget(ballSpawnHeight);
    }

    private void SequentialBallSpawn(Transform canon, Vector3 shootDirection)
    {
        if (!gameData.isOnBoardingLevel && gameData.CurrentLevel.CurrentPlayZone.Targets.Count <= 0)
            return;

        gameData.AudioManager.PlayTargetAttack();

        // Burst shots always use the ball prefab, with no bomb check.
        Ball ball = Instantiate(gameData.BallPrefab, canon.position, Quaternion.identity, ballParent).GetComponent<Ball>();

      
        balls.Add(ball);

        // The direction is set before the push starts.
        ball.SequentialShot(shootDirection);
        ball.StartPushFromTarget(ballSpawnHeight);
    }

    private IEnumerator BallSpawningCoroutine()
    {
        float timer = 0f;
        // Because timer starts at 0, the first spawn fires on the first frame where the conditions
        // hold.
        float t = 0;

        while(true)
        {
            t += Time.deltaTime;

            // While the conditions fail, t keeps growing, so a spawn fires as soon as they become
            // true.
            if (t >= timer)
            {
                if (gameData.TargetsReadyToShot || gameData.isOnBoardingLevel)
                {
                    if (!isTargetMode)
                    {
                        SpawnBall();

                    }
                    else if (gameData.isSequentialShot)
                    {
                        // The burst runs on its own coroutine while this loop keeps timing, so
                        // bursts can overlap when the interval is shorter than a burst.
                        StartCoroutine(SequentialShots());
                        gameData.SequenceShotSpawned++;
                    }
                    else
                    {
                        SpawnBallAtRandomTarget();

                    }

                    // Interval is BallSpawnRandomTimer divided by a modifier. Onboarding uses
                    // entry 0, easy levels index by Level, and other levels use
                    // RateModifierCalculated. For example, a timer of 2 and a modifier of 1.25
                    // give 1.6 seconds.
                    timer = gameData.isOnBoardingLevel ? gameData.BallSpawnRandomTimer / gameData.SpeedModifierOnEasyLevels[0] :
                                                 gameData.isEasyLevel ? gameData.BallSpawnRandomTimer / gameData.SpeedModifierOnEasyLevels[gameData.Level] :
                                                 gameData.BallSpawnRandomTimer / gameData.RateModifierCalculated;
                    t = 0;
                }
            }
            yield return null;
        }
    }

    private IEnumerator SequentialShots()
    {
        // The target and aim are fixed once, so every ball in the burst flies the same way.
        Transform spawnPos = gameData.CurrentLevel.CurrentPlayZone.RandomTarget.RandomSpawnPoint;
        var direction = gameData.Boy.transform.position - spawnPos.position;
        // If the spawn point is at x=0 and the player at x=3, sign is -1; with a width of 1, the
        // aim's x drops from 3 to 2 before normalizing.
        int sign = gameData.Boy.transform.position.x > spawnPos.position.x ? -1 : 1;

        Vector3 randomHorizontal = Vector3.right * (gameData.BallSpawnRandomWidth * sign);
        Vector3 verticalOffset = Vector3.forward * gameData.BallSpawnPushVerticalOffset;

        Vector3 shootDirection = (direction + randomHorizontal + verticalOffset).normalized;

        float t = 0;
        int ballsCount = 0;

        // The count is read once, so later changes don't affect a running burst.
        int calculatedCount = gameData.SequentialShotRandomAmount;

        do
        {
            // Unity's null check ends the burst early if the spawn point object was destroyed.
            if (spawnPos == null)
                break;

            t += Time.deltaTime;

            if (t >= gameData.SequentialShotSpawnTimer)
            {
                t = 0;
                SequentialBallSpawn(spawnPos, shootDirection);
              
                ballsCount++;
            }
            yield return 0;
        }
        while (ballsCount < calculatedCount);
    }
    public void RemoveExistingBalls()
    {
        foreach (var ball in balls)
        {
            // The list can hold destroyed balls, such as those removed by Border, and these are
            // skipped.
            if (ball == null)
                continue;

            // Uses the ball's own Destroy method, whereas HardRemoveExistingBalls destroys the
            // GameObject directly.
            ball.Destroy();
        }

        balls.Clear();
    }

    public void HardRemoveExistingBalls()
    {
        foreach (var ball in balls)
        {
            if (ball == null)
                continue;

            Destroy(ball.gameObject);
        }

        balls.Clear();
    }
}
