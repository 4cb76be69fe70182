/*
 * Spawns floating combo-word and score popups on a canvas tab and clears them away. Combo popups
 * start at a fixed spot and are sent towards a finish spot. Score popups start at the canvas point
 * over a world position and are sent towards a shared flow target. Both spawners do nothing while
 * the tab is inactive, and only one combo popup is kept at a time. The camera is cached in Awake
 * for the world-to-canvas conversion.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerfectScoringUI : MonoBehaviour
{
    [SerializeField]
    private GameObject perfectTab = null;
    [SerializeField]
    private GameObject perfectPrefab = null;
    [SerializeField]
    private GameObject scorePrefab = null;
    [SerializeField]
    private Transform perfectParent = null;
    [SerializeField]
    private Transform scoreParent = null;
    [SerializeField]
    private RectTransform perfectSpawnSpot = null;
    [SerializeField]
    private RectTransform perfectFinishSpot = null;
    [SerializeField]
    private RectTransform scoreFlowFinish = null;
    [SerializeField]
    private List<string> perfectWords = null;

    private GameData gameData;
    private GameCore gameCore;
    private Camera _camera;

    [SerializeField]
    private RectTransform _rectTransform = null;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        _camera = Camera.main;
    }

    public void ActivateTab()
    {
        perfectTab.SetActive(true);
    }

    /// <summary>
    /// Popups are destroyed before the tab hides, so none linger into the next time it is shown.
    /// </summary>
    public void DeactivateTab()
    {
        ClearScreen();
        perfectTab.SetActive(false);
    }

    public void ClearScreen()
    {
        foreach (Transform go in perfectParent)
        {
            Destroy(go.gameObject);
        }
        foreach (Transform go in scoreParent)
        {
            Destroy(go.gameObject);
        }
    }

    public void SpawnFloatingPerfect(int perfectMult)
    {
        if (!perfectTab.activeSelf)
            return;

        // Earlier combo popups are destroyed, so a new combo replaces the old one instead of
        // stacking on it.
        if (perfectParent.childCount > 0)
        {
            foreach (Transform go in perfectParent)
            {
                if (go != null)
                {
                    Destroy(go.gameObject);
                }
            }
        }

        FloatingPerfect floatingPerfect = Instantiate(perfectPrefab, perfectSpawnSpot.position, _rectTransform.rotation, perfectParent).GetComponent<FloatingPerfect>();
        // A multiplier of 2 picks the first word, 3 the second and so on. Past the end of the list
        // a random word is used: with four words, x6 gives index 4, so one of the four is drawn at
        // random.
        int wordIndex = perfectMult - 2;
        if (wordIndex >= perfectWords.Count)
        {
            wordIndex = Random.Range(0, perfectWords.Count);
        }
        floatingPerfect.SetPerfect(perfectWords[wordIndex] + " x" + perfectMult, perfectFinishSpot);
    }

    public void SpawnFloatingScore(string score, Vector3 spawnPointWorld)
    {
        if (!perfectTab.activeSelf)
            return;
        Vector3 spawnPos = WorldToCanvasPosition(spawnPointWorld);
        FloatingScore floatingScore = Instantiate(scorePrefab, spawnPos, _rectTransform.rotation, scoreParent).GetComponent<FloatingScore>();
        floatingScore.SetScore("+" + score, spawnPos, scoreFlowFinish);
    }

    /// <summary>
    /// Maps a world point to a position relative to this rect's pivot. Viewport coordinates from 0
    /// to 1 are scaled by the rect size and shifted by the pivot offset. For example, viewport
    /// (0.75, 0.5) on a 1080 by 1920 rect with pivot (0.5, 0.5) gives (270, 0). Depth is dropped,
    /// so z is 0.
    /// </summary>
    private Vector3 WorldToCanvasPosition(Vector3 spawnPositionWorld)
    {
        Vector2 canvasPosition = _camera.WorldToViewportPoint(spawnPositionWorld);
        canvasPosition.x *= _rectTransform.sizeDelta.x;
        canvasPosition.y *= _rectTransform.sizeDelta.y;
        canvasPosition.x -= _rectTransform.sizeDelta.x * _rectTransform.pivot.x;
        canvasPosition.y -= _rectTransform.sizeDelta.y * _rectTransform.pivot.y;

        return canvasPosition;
    }
}
