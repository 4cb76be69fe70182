/*
 * Runs one ship from arrival to sinking. ArriveAnimation slides the ship in, pushes it along
 * pushVector and registers it with the current play zone. Hits lower needHitsToDie, and the
 * remaining count decides which masts break off. Perfect and bomb hits also add fire stages. At
 * zero hits KillTarget removes the ship from the zone, sinks and tilts it over GameData timings,
 * destroys it and reports it drowned. predictedNeedHits is lowered separately, so the zone can
 * drop a target before its real hit count runs out.
 */
using System.Collections;
using UnityEngine;

public class Target : MonoBehaviour
{
    [SerializeField]
    private Transform targetTransform;
    [SerializeField]
    private Rigidbody _rigidbody;
    [SerializeField]
    private Transform[] ballSpawnPositions;

    [SerializeField]
    private Vector3 pushVector;
    [SerializeField]
    private float pushPowerMin = 5f;
    [SerializeField]
    private float pushPowerMax = 10f;
    [SerializeField]
    private int needHitsToDie;

    [SerializeField]
    private int fireHits;
    [SerializeField]
    private int predictedNeedHits;

    [Header("Burns")]
    [SerializeField]
    private GameObject burnFire1;
    [SerializeField]
    private GameObject burnFire2;
    [SerializeField]
    private GameObject burnFire3;

    [Header("Mast")]
    [SerializeField]
    private GameObject mast1;
    [SerializeField]
    private GameObject mast2;
    [SerializeField]
    private GameObject mast3;

    private GameData gameData;
    private GameCore gameCore;

    private Transform _transform;

    private Coroutine deathCoroutine;

    /// <summary>
    /// Random.Range with floats can return either end, so the result lies between 5 and 10
    /// inclusive with the defaults.
    /// </summary>
    private float RandomPushPower
    {
        get
        {
            return UnityEngine.Random.Range(pushPowerMin, pushPowerMax);
        }
    }

    public Transform[] SpawnPoints
    {
        get
        {
            return ballSpawnPositions;
        }
    }

    public Transform RandomSpawnPoint
    {
        get
        {
            // The integer Range excludes the upper bound, so every index is valid, but an empty
            // array throws.
            return ballSpawnPositions[UnityEngine.Random.Range(0, ballSpawnPositions.Length)];
        }
    }

    public int NeedHitsToDie
    {
        get
        {
            return needHitsToDie;
        }

        // Resets both counters together so the predicted count starts in step with the real one.
        set
        {
            needHitsToDie = value;
            predictedNeedHits = value;
        }
    }

    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _transform = GetComponent<Transform>();
    }

    void Start()
    {
        StartCoroutine(StopMovementDelayed());
    }

    /// <summary>
    /// Zeroes the velocity 60 seconds after Start no matter what the ship is doing; the coroutine
    /// is not stored, so nothing cancels it.
    /// </summary>
    IEnumerator StopMovementDelayed()
    {
        yield return new WaitForSeconds(60f);

        StopMovement();
    }

    private void StartPush()
    {
        // Adds to the existing velocity rather than replacing it.
        _rigidbody.velocity += pushVector * RandomPushPower;
    }

    private void StopMovement()
    {
        _rigidbody.velocity = Vector3.zero;
    }

    /// <summary>
    /// Only lowers the predicted count; the ship leaves the play zone's list once the count reaches
    /// zero, while needHitsToDie is untouched until ProcessHit.
    /// </summary>
    public void SetAsAGoal()
    {
        predictedNeedHits -= 1;
        if (predictedNeedHits <= 0)
        {
            gameData.CurrentLevel.CurrentPlayZone.RemoveTarget(this);
        }
    }

    public void SetAsAGoalForBomb()
    {
        predictedNeedHits = 0;

        if (predictedNeedHits <= 0)
        {
            gameData.CurrentLevel.CurrentPlayZone.RemoveTarget(this);
        }
    }

    /// <summary>
    /// With NeedHitsToDie 3: the first hit leaves 2 and breaks mast1, the second leaves 1 and
    /// breaks mast2, the third leaves 0, breaks mast3 and kills the ship. With a start of 5, the
    /// hits down to 3 break nothing.
    /// </summary>
    public void ProcessHit()
    {
        needHitsToDie -= 1;
        BreakDown();

        if (needHitsToDie <= 0)
        {
            KillTarget();
        }
    }

    public void PerfectHit()
    {
        fireHits += 1;
        Burn();

        ProcessHit();
    }

    public void BombHit()
    { 
        fireHits = 3;
        Burn();
        // Passes the remaining hit count before it is zeroed on the next line, so the order
        // matters.
        gameCore.BombHitShip(needHitsToDie);

        needHitsToDie = 0;
        BreakDown();

        if (needHitsToDie <= 0)
        {
            KillTarget();
        }
    }

    private void Burn()
    {
        // A value of 0 or above 3 matches no case and leaves the fires as they are.
        switch (fireHits)
        {
            case 1:
                burnFire1.SetActive(true);
                break;

            case 2:
                burnFire1.SetActive(true);
                burnFire2.SetActive(true);
                break;
    
            case 3:
                burnFire1.SetActive(true);
                burnFire2.SetActive(true);
                burnFire3.SetActive(true);
                break;
        }
    }

    private void BreakDown()
    {
        switch (needHitsToDie)
        {
            case 2:
                BreakMast(mast1);
                // Nulling the field makes later calls skip this mast through the null check in
                // BreakMast.
                mast1 = null;
                break;

            case 1:
                BreakMast(mast1);
                mast1 = null;
                BreakMast(mast2);
                mast2 = null;
                break;

            case 0:
                BreakMast(mast1);
                mast1 = null;
                BreakMast(mast2);
                mast2 = null;
                BreakMast(mast3);
                mast3 = null;
                break;
        }
    }

    private void BreakMast(GameObject mast)
    {
        if (mast == null)
        {
            return;
        }

        // Detaching lets the mast fall on its own instead of following the sinking hull; it flies
        // down at 15 and forward or back at 20, spins, and is destroyed after 2 seconds.
        mast.transform.parent = null;
        mast.GetComponent<Collider>().enabled = true;

        Rigidbody mastRigidbody = mast.GetComponent<Rigidbody>();
        mastRigidbody.isKinematic = false;
        mastRigidbody.velocity = Vector3.down * 15f + Vector3.forward * 20f * gameData.RandomSign;
        mastRigidbody.AddTorque(gameData.RandomVector * 10f, ForceMode.Impulse);
        mastRigidbody.useGravity = true;

        Destroy(mast, 2f);
    }

    public void KillTarget()
    {
        // Clearing the constraints lets the body tip freely while it sinks.
        _rigidbody.constraints = RigidbodyConstraints.None;
        StopMovement();
        gameData.CurrentLevel.CurrentPlayZone.RemoveTarget(this);
        Instantiate(gameData.WaterSplashes, _transform.position + Vector3.up * 0.4f, Quaternion.identity);

        // The guard keeps a second kill from starting a second sinking.
        if (deathCoroutine == null)
        {
            deathCoroutine = StartCoroutine(TargetDeathCoroutine());
        }
    }

    private IEnumerator TargetDeathCoroutine()
    {
        float t = 0f;
        Vector3 startPos = _transform.position;
        Vector3 startRot = _transform.rotation.eulerAngles;

        // The do-while runs at least one frame, and Lerp clamps once t passes the timer. With
        // TargetDeathTimer 2, at t = 1 the ship is halfway down.
        do
        {
            t += Time.deltaTime;
            _transform.position = Vector3.Lerp(startPos, startPos + Vector3.down * gameData.TargetDownLength, t / gameData.TargetDeathTimer);
            _transform.rotation = Quaternion.Euler(Vector3.Lerp(startRot, startRot + Vector3.right * gameData.TargetSideRotation, t / gameData.TargetDeathTimer));
            yield return 0;
        }
        while (t < gameData.TargetDeathTimer);

        // Unity destroys the object at the end of the frame, so TargetDrowned still receives a
        // live reference.
        Destroy(gameObject);

        gameData.CurrentLevel.CurrentPlayZone.TargetDrowned(this);
    }

    /// <summary>
    /// Looks up GameData itself rather than relying on Awake having run.
    /// </summary>
    public void ArriveAnimation()
    {
        gameData = FindObjectOfType<GameData>();
        StartCoroutine(ArrivalCoroutine());
    }

    IEnumerator ArrivalCoroutine()
    {
        _transform = GetComponent<Transform>();

        float t = 0f;

        // Example: pushVector (1,0,0), ship at the origin and Boy at x 2: the ship slides from
        // (-100,0,0) to (2,0,0) and is then pushed.
        Vector3 arrivalPos = _transform.position + gameData.Boy.transform.position.x * Vector3.right;
        Vector3 startPos = _transform.position - (pushVector * 100f);

        do
        {
            t += Time.deltaTime;
            _transform.position = Vector3.Lerp(startPos, arrivalPos, t / gameData.ArrivalTimer);
            yield return 0;
        } while (t < gameData.ArrivalTimer);

        StartPush();
        gameData.CurrentLevel.CurrentPlayZone.TargetSpawned(this);
    }
}
