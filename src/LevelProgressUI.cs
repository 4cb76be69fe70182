/*
 * Draws the level progress bar in two layouts, a normal one and one for two-stage easy levels, and
 * chooses between them by GameData.isEasyLevel2Stages. A single currentStage index drives
 * whichever layout is active. UpdateProgress fills the current stripe from the level's zone
 * progress, and NextStage fills its point and stripe and moves on. ResetProgress clears both
 * layouts and rewrites the level numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelProgressUI : MonoBehaviour
{
    [SerializeField] private GameObject levelProgressTab;
    [SerializeField] private Text currentLevelText;
    [SerializeField] private Text nextLevelText;
    [SerializeField] private int currentStage;
    [SerializeField] private Image[] progressStripes;
    [SerializeField] private Image[] progressPoints;

    [SerializeField] private GameObject levelProgressEasyTab;
    [SerializeField] private Text currentEasyLevelText;
    [SerializeField] private Text nextEasyLevelText;
    [SerializeField] private int currentEasyStage;
    [SerializeField] private Image[] progressEasyStripes;
    [SerializeField] private Image[] progressEasyPoints;

    private GameData gameData;
    private GameCore gameCore;

    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        // gameData is assigned just above because ActivateTab reads it.
        ActivateTab();
    }

    public void ActivateTab()
    {
        // Exactly one of the two tabs is left active.
        if (gameData.isEasyLevel2Stages)
        {
            levelProgressEasyTab.SetActive(true);
            levelProgressTab.SetActive(false);
        }
        else
        {
            levelProgressEasyTab.SetActive(false);
            levelProgressTab.SetActive(true);
        }
    }

    public void DeactivateTab()
    {
        levelProgressEasyTab.SetActive(false);
        levelProgressTab.SetActive(false);
    }
    
    public void ResetProgress()
    {
        foreach (var img in progressStripes)
        {
            img.fillAmount = 0f;
        }
        foreach (var img in progressPoints)
        {
            img.fillAmount = 0;
        }
        foreach (var img in progressEasyStripes)
        {
            img.fillAmount = 0f;
        }
        foreach (var img in progressEasyPoints)
        {
            img.fillAmount = 0;
        }
        // Only the shared index is reset; both layouts use it.
        currentStage = 0;
        UpdateLevel();
    }

    /// <summary>
    /// Fills every stripe and point of both layouts, whatever stage was reached.
    /// </summary>
    public void LevelPassed()
    {
        foreach (var img in progressStripes)
        {
            img.fillAmount = 1f;
        }
        foreach (var img in progressPoints)
        {
            img.fillAmount = 1;
        }
        foreach (var img in progressEasyStripes)
        {
            img.fillAmount = 1f;
        }
        foreach (var img in progressEasyPoints)
        {
            img.fillAmount = 1;
        }
    }

    public void UpdateProgress()
    {
        if (gameData.isEasyLevel2Stages)
        {
            // Once the index passes the last stripe, updates are skipped without error.
            if (currentStage < progressEasyStripes.Length)
            {
                progressEasyStripes[currentStage].fillAmount = gameData.CurrentLevel.ZoneProgress();
            }
        }
        else
        {
            if (currentStage < progressStripes.Length)
            {
                // For example, a zone at 2 of 4 hits sets this stripe to half full.
                progressStripes[currentStage].fillAmount = gameData.CurrentLevel.ZoneProgress();
            }
        }
    }
    public void NextStage()
    {
        if (gameData.isEasyLevel2Stages)
        {
            if (currentStage < progressEasyPoints.Length)
            {
                progressEasyPoints[currentStage].fillAmount = 1;
            }
            if (currentStage < progressEasyStripes.Length)
            {
                progressEasyStripes[currentStage].fillAmount = 1;
            }
            // The index still advances past the array ends; the bounds checks keep later calls
            // from indexing out of range.
            currentStage++;
        }
        else
        {
            if (currentStage < progressPoints.Length)
            {
                progressPoints[currentStage].fillAmount = 1;
            }
            if (currentStage < progressStripes.Length)
            {
                progressStripes[currentStage].fillAmount = 1;
            }
            currentStage++;
        }
    }

    public void UpdateLevel()
    {
        // Both layouts get the texts, so switching layout later still shows the right numbers;
        // level 7 reads 7 and 8.
        currentLevelText.text = gameData.Level.ToString();
        nextLevelText.text = (gameData.Level + 1).ToString();

        currentEasyLevelText.text = gameData.Level.ToString();
        nextEasyLevelText.text = (gameData.Level + 1).ToString();
    }

}
