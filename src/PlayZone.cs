/*
 * Brings a zone into play and tracks its targets through arrival and drowning. On enable it either
 * sinks by a fixed offset and glides back to its recorded position over moveUpTimer seconds,
 * telling the level when done, or starts spawning targets straight away. Targets are activated one
 * by one, and after the last one the level's needed hits are split among them. Two working lists
 * count down: notSpawnedTargets tells GameCore when every target has reported arriving, and
 * aliveTargets tells the level when every target has drowned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayZone : MonoBehaviour
{
    [SerializeField]
    private Vector3 underWaterPosModifier = new Vector3(0f, -24f, 0f);
    [SerializeField]
    private float moveUpTimer = 1f;
    [SerializeField]
    private bool riseFromWater = true;

    private GameData gameData;
    private GameCore gameCore;
    private Transform _transform;
    private Vector3 startPosition;

    [SerializeField]
    private List<Target> targets = null;
    [SerializeField]
    private List<Target> aliveTargets = null;
    [SerializeField]
    private List<Target> notSpawnedTargets = null;

    private Coroutine moveUpAnimCoroutine = null;

    public List<Target> Targets { get { return targets; } }
    public List<Target> AliveTargets { get { return aliveTargets; } }

    /// <summary>
    /// Picks uniformly from targets, or returns null when the list is empty.
    /// </summary>
    public Target RandomTarget {
        get {
            if (targets.Count > 0)
                return targets[Random.Range(0, targets.Count)];
            else return null;
        }
    }

    private void OnEnable()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _transform = GetComponent<Transform>();
        // aliveTargets is rebuilt from targets each time the zone is enabled, so drown counting
        // restarts with each appearance.
        aliveTargets = new List<Target>(targets);

        if (riseFromWater)
        {
            // The rest position is taken before sinking, so the rise ends exactly where the zone
            // was placed.
            startPosition = _transform.position;
            MoveUnderWater();
            MoveUpAnim();
        }
        else
        {
            SpawnTargets();
        }
    }

    private void DeactivateTargets()
    {
        foreach (Target target in targets)
        {
            target.gameObject.SetActive(false);
        }
    }

    private void ActivateTargets()
    {
        foreach (Target target in targets)
        {
            target.gameObject.SetActive(true);
        }
    }

    private void MoveUnderWater()
    {
        _transform.position += underWaterPosModifier;
        // A next-stage power-up check runs each time the zone sinks before rising.
        gameData.PowerUpsManager.CheckForNextStagePowerUp();
    }

    private void MoveUpAnim()
    {
        moveUpAnimCoroutine = StartCoroutine(MoveUpAnimCoroutine());
    }

    private IEnumerator MoveUpAnimCoroutine()
    {
        Vector3 underWaterPos = _transform.position;

        float t = 0f;
        do
        {
            // t starts at 0, so the first frame sits at the sunken position. The loop ends once t
            // reaches moveUpTimer, and the assignment after it snaps to the exact start, since the
            // last lerp used a t below the timer.
            _transform.position = Vector3.Lerp(underWaterPos, startPosition, t / moveUpTimer);
            t += Time.deltaTime;

            yield return null;
        } while (t < moveUpTimer);

        _transform.position = startPosition;
        gameData.CurrentLevel.ZoneSpawned();
    }

    public void SpawnTargets()
    {
        // The pending list is refilled here, so TargetSpawned counts only the arrivals of this
        // round.
        notSpawnedTargets = new List<Target>(targets);
        StartCoroutine(SpawnTargetsCoroutine());
    }

    public void KillTargets()
    {
        StartCoroutine(KillTargetsCoroutine());
    }

    private IEnumerator KillTargetsCoroutine()
    {
        for (int i = 0; i < aliveTargets.Count; i++)
        {
            aliveTargets[i].KillTarget();
            yield return new WaitForSeconds(0.2f);
        }
    }

    private IEnumerator SpawnTargetsCoroutine()
    {
        for (int i = 0; i < targets.Count; i++)
        {
            Target target = targets[i];
            target.gameObject.SetActive(true);
            target.ArriveAnimation();

            // Targets appear half a second apart. With three targets, the hit split runs 1.5
            // seconds after the first one appears.
            yield return new WaitForSeconds(0.5f);
        }
        CalculateAmountOfHitsForTargetsToDie();
    }

    /// <summary>
    /// Gives each target the integer share of the level's needed hits and puts the remainder on the
    /// last one, so the shares sum to the total. For example, 10 hits over 3 targets gives 3, 3 and
    /// 4.
    /// </summary>
    public void CalculateAmountOfHitsForTargetsToDie()
    {
        int totalAmountOfHitsToDie = gameData.CurrentLevel.CurrentZoneNeedBalls;
        int hitsPerTarget = totalAmountOfHitsToDie / targets.Count;
        for (int i = 0; i < targets.Count - 1; i++)
        {
            targets[i].NeedHitsToDie = hitsPerTarget;
            totalAmountOfHitsToDie -= hitsPerTarget;
        }
        targets[targets.Count - 1].NeedHitsToDie = totalAmountOfHitsToDie;
    }

    /// <summary>
    /// Removing from targets changes which targets later spawns activate and share hits among, but
    /// leaves aliveTargets untouched.
    /// </summary>
    public void RemoveTarget(Target target)
    {
        targets.Remove(target);
    }

    public void TargetDrowned(Target target)
    {
        aliveTargets.Remove(target);
        if (aliveTargets.Count == 0)
        {
            gameData.CurrentLevel.TargetsDrowned();
        }
    }

    public void TargetSpawned(Target target)
    {
        notSpawnedTargets.Remove(target);
        if (notSpawnedTargets.Count == 0)
        {
            gameCore.TargetsOnPosition();
        }
    }
}
