/*
 * Shows the running score and perfect multiplier on a panel, and can switch the panel to a
 * new-record view. The panel is shown from Awake, but only when GameData's debug flags allow it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour
{
    [SerializeField]
    private GameObject scoreTab = null;
    [SerializeField]
    private Text levelScore = null;
    [SerializeField]
    private Text perfectMod = null;
    [SerializeField]
    private Text newRecordScore = null;
    [SerializeField]
    private GameObject perfectText = null;
    [SerializeField]
    private GameObject scoreText = null;
    [SerializeField]
    private GameObject newRecordText = null;

    private GameData gameData;
    private GameCore gameCore;

    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        ActivateTab();
    }

    public void ActivateTab()
    {
        // Labels switch to the in-game view before the texts are filled, so the tab never opens on
        // the record view.
        if (!gameData.DEBUG_noUI && gameData.DEBUG_showScore)
        {
            ShowInGameScore();
            scoreTab.SetActive(true);
            UpdatePerfect();
            UpdateScore();
        }
    }

    public void DeactivateTab()
    {
        scoreTab.SetActive(false);
    }

    public void UpdateScore()
    {
        // A zero or negative score leaves the level label blank, while the record label always
        // shows the number.
        levelScore.text = gameData.Score > 0 ? gameData.Score.ToString() : string.Empty;
        newRecordScore.text = gameData.Score.ToString();
    }

    public void UpdatePerfect()
    {
        // The multiplier shows only above 1; for example, Perfect 3 reads x3.
        perfectMod.text = gameData.Perfect > 1 ? "x" + gameData.Perfect.ToString() : string.Empty;
    }

    public void HidePerfect()
    {
        perfectMod.text = string.Empty;
    }

    public void NewRecord()
    {
        ShowNewRecord();
        newRecordScore.text = gameData.Score.ToString();
    }

    /// <summary>
    /// The in-game labels and the record label are shown exclusively; ShowInGameScore reverses this
    /// switch.
    /// </summary>
    public void ShowNewRecord()
    {
        perfectText.SetActive(false);
        scoreText.SetActive(false);
        newRecordText.SetActive(true);
    }

    public void ShowInGameScore()
    {
        perfectText.SetActive(true);
        scoreText.SetActive(true);
        newRecordText.SetActive(false);
    }
}
