/*
 * Animates a two-part bridge into place when it is enabled, and slides it away on request. On
 * enable it lines up with the player's X, starts offset by startPosModifier, and one coroutine
 * moves it back to its resting spot. The same coroutine then straightens part one, reports
 * BridgeSpawned and spawns its coins, waits, tips part two a quarter turn about X and spawns its
 * coins. RemoveBridge moves the bridge toward the resting spot plus removePosModifier and then
 * reports BridgeRemoved to the current level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Bridge : MonoBehaviour
{
    [SerializeField] private Vector3 startPosModifier;
    [SerializeField] private Vector3 removePosModifier;
    [SerializeField] private Transform bridgePartOne;
    [SerializeField] private Transform bridgePartTwo;

    private GameData gameData;
    private GameCore gameCore;

    private Transform _transform;
    /// <summary>
    /// Resting position recorded by TunePosition; both the move-in and the removal target are
    /// measured from it.
    /// </summary>
    private Vector3 startPos;

    [SerializeField] private float moveUpTimer = 1f;

    [SerializeField] private float bridgePartOneTuneTimer = 1f;
    [SerializeField] private float bridgePartTuneTunePause = 1f;
    [SerializeField] private float bridgePartTwoTuneTimer = 1f;
    private Coroutine tuneBridgeCoroutine;

    [SerializeField] private float removingTimer = 1f;
    private Coroutine removingCoroutine;

    void OnEnable()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();

        _transform = GetComponent<Transform>();

        // The bridge is narrowed to 0.65 of its X scale for this cohort or when the debug flag is
        // set.
        if (gameData.MyCohort == "NoRunner" || gameData.DEBUG_thinBridge)
        {
            _transform.localScale = new Vector3(.65f, 1f, 1f);
        }

        TunePosition();
        TuneBridge();
    }

    private void TunePosition()
    {
        _transform.position = new Vector3(gameData.Boy.transform.position.x, _transform.position.y,
            _transform.position.z);
        startPos = _transform.position;
        _transform.position += startPosModifier;
    }

    private void TuneBridge()
    {
        tuneBridgeCoroutine = StartCoroutine(TuneBridgeCoroutine());
    }

    private IEnumerator TuneBridgeCoroutine()
    {
        // Each new bridge picks one of two coin patterns with even odds.
        gameData.CoinSpawnNewPattern = Random.value > 0.5f;

        float t = 0f;
        Vector3 farPos = _transform.position;
        // The position is set before t advances, so the first frame shows the offset spot; the
        // assignment after the loop lands it exactly at startPos.
        do
        {
            _transform.position = Vector3.Lerp(farPos, startPos, t / moveUpTimer);
            yield return 0;
            t += Time.deltaTime;
        } while (t < moveUpTimer);

        _transform.position = startPos;

        t = 0f;
        Vector3 bridgePartOneStartPos = bridgePartOne.localPosition;
        // Part one keeps its local height and is moved to zero on X and Z.
        Vector3 bridgePartOneFinalPos = new Vector3(0f, bridgePartOneStartPos.y, 0f);
        Quaternion bridgePartOneStartRot = bridgePartOne.localRotation;
        do
        {
            t += Time.deltaTime;
            bridgePartOne.localPosition =
                Vector3.Lerp(bridgePartOneStartPos, bridgePartOneFinalPos, t / bridgePartOneTuneTimer);
            // Blended as quaternions, so a small negative tilt (an angle near 360) turns the short
            // way.
            bridgePartOne.localRotation =
                Quaternion.Lerp(bridgePartOneStartRot, Quaternion.identity, t / bridgePartOneTuneTimer);
            yield return 0;
        } while (t < bridgePartOneTuneTimer);

        bridgePartOne.localPosition = bridgePartOneFinalPos;
        bridgePartOne.localRotation = Quaternion.Euler(Vector3.zero);
        gameData.AudioManager.PlayBridgeFall();

        gameData.CurrentLevel.BridgeSpawned();
        bridgePartOne.GetComponent<BridgeCoinSpawner>().SpawnCoins();

        // Part two waits for this pause after part one has landed and spawned its coins.
        yield return new WaitForSeconds(bridgePartTuneTunePause);

        t = 0f;
        Vector3 bridgePartTwoStartPos = bridgePartTwo.localPosition;
        Vector3 bridgePartTwoFinalPos = new Vector3(0f, bridgePartTwoStartPos.y, 0f);
        // Part two's Euler angles are blended toward the start plus 90° on X. For example, a start
        // of 270° ends the loop at 360°, the same pose as the zero rotation set after it.
        Vector3 bridgePartTwoStartRot = bridgePartTwo.localRotation.eulerAngles;
        do
        {
            t += Time.deltaTime;
            bridgePartTwo.localPosition =
                Vector3.Lerp(bridgePartTwoStartPos, bridgePartTwoFinalPos, t / bridgePartTwoTuneTimer);
            bridgePartTwo.localRotation =
                Quaternion.Euler(Vector3.Lerp(bridgePartTwoStartRot,
                    (bridgePartTwoStartRot + Vector3.right * 90f),
                    t / bridgePartTwoTuneTimer));
            yield return 0;
        } while (t < bridgePartTwoTuneTimer);

        bridgePartTwo.localPosition = bridgePartTwoFinalPos;
        bridgePartTwo.localRotation = Quaternion.Euler(Vector3.zero);
        gameData.AudioManager.PlayBridgeFall();
        bridgePartTwo.GetComponent<BridgeCoinSpawner>().SpawnCoins();
    }

    # region removing
    /// <summary>
    /// A removal already running is stopped first, so only one coroutine moves the bridge.
    /// </summary>
    public void RemoveBridge()
    {
        if (removingCoroutine != null)
        {
            StopCoroutine(removingCoroutine);
        }

        removingCoroutine = StartCoroutine(RemovingCoroutine());
    }
    
    private IEnumerator RemovingCoroutine()
    {
        float t = 0f;
        // The bridge moves from where it stands to its removal spot beside its resting place, so a
        // removal restarted midway goes on from there to the same end.
        Vector3 fromPos = _transform.position;
        // The end point comes from startPos and not the current position, so it stays the same
        // whatever position the removal starts from.
        Vector3 finalPos = startPos + removePosModifier;
        do
        {
            _transform.position = Vector3.Lerp(fromPos, finalPos, t / removingTimer);
            yield return 0;
            t += Time.deltaTime;
        } while (t < removingTimer);

        gameData.CurrentLevel.BridgeRemoved();
    }
    #endregion
}
