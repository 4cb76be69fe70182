/*
 * Shows the stored best score in a tab and switches between the best-score and new-record
 * displays. The tab opens in Awake only when the debug score flag is set and the debug no-UI flag
 * is not. That same condition gates bestScoreObj in the show and hide methods, while newRecordObj
 * is toggled regardless.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScoreUI : MonoBehaviour
{
    [SerializeField]
    private GameObject bestScoreTab;
    [SerializeField]
    private GameObject bestScoreObj;
    [SerializeField]
    private GameObject newRecordObj;
    [SerializeField]
    private Text bestScoreText;

    private GameData gameData;
    private GameCore gameCore;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();

        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            ActivateTab();
        }
    }

    public void ActivateTab()
    {
        bestScoreTab.SetActive(true);

        UpdateBestScore();
    }

    public void DeactivateTab()
    {
        // Resets the record display before hiding the tab.
        HideNewRecord();
        bestScoreTab.SetActive(false);
    }

    public void UpdateBestScore()
    {
        // A best score of zero or less hides the tab, so ActivateTab with no score turns the tab
        // on and then immediately off.
        if (gameData.BestScore > 0)
        {
            bestScoreText.text = gameData.BestScore.ToString();
        }
        else
        {
            DeactivateTab();
        }
    }

    public void ShowNewRecord()
    {
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            bestScoreObj.SetActive(false);
        }
        newRecordObj.SetActive(true);
    }

    public void HideNewRecord()
    {
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            bestScoreObj.SetActive(true);
        }
        newRecordObj.SetActive(false);
    }

    public void ShowBestScore()
    {
        if (gameData.DEBUG_showScore && !gameData.DEBUG_noUI)
        {
            bestScoreObj.SetActive(true);
        }
        newRecordObj.SetActive(false);
    }
}
