/*
 * Switches between two panels, game over and continue, or hides both. Each method sets both
 * objects, so at most one panel is left visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{

    [SerializeField] private GameObject gameOverTab;
    [SerializeField] private GameObject continueTab;

    public void ActivateGameOverTab()
    {
        gameOverTab.SetActive(true);
        continueTab.SetActive(false);
    }
    public void ActivateContinueTab()
    {
        gameOverTab.SetActive(false);
        continueTab.SetActive(true);
    }
    public void DeactivateTab()
    {
        continueTab.SetActive(false);
        gameOverTab.SetActive(false);
    }
}
