/*
 * Shows or hides the level-passed panel; on each show, the fireworks are stopped before being
 * played again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPassedUI : MonoBehaviour
{
    [SerializeField] GameObject levelPassedTab;
    [SerializeField] ParticleSystem fireWorks;

    public void ActivateTab()
    {
        fireWorks.Stop();
        levelPassedTab.SetActive(true);
        fireWorks.Play();
    }

    public void DeactivateTab()
    {
        fireWorks.Stop();
        levelPassedTab.SetActive(false);
    }
}
