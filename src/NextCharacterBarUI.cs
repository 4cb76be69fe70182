/*
 * Shows how many wins remain before the next character. ShowPoints picks which
 * NextCharacterNeedLevelBar is visible, lights its earlier points and shows the remaining count
 * plus one. BarArrived then drops the text to the real count, pulses it and animates the newest
 * point on that same bar. ActivateTab and DeactivateTab reset every bar and stop the pulse, so
 * ShowPoints must follow ActivateTab, and BarArrived must follow ShowPoints because it reuses the
 * stored indices.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class NextCharacterBarUI : MonoBehaviour
{
    [SerializeField] private GameObject nextCharacterTab;
    /// <summary>
    /// Indexed by the amountOfPoints passed to ShowPoints, so the array needs an entry for every
    /// value the caller passes.
    /// </summary>
    [SerializeField] private NextCharacterNeedLevelBar[] pointsBars;
    /// <summary>
    /// Index 0 is used when exactly one win remains and index 1 otherwise; newCharacterInXWins
    /// pairs with these labels by index.
    /// </summary>
    [SerializeField] private Text[] needWin;
    /// <summary>
    /// Refers to whichever needWin label ShowPoints last selected; the pulse coroutine scales only
    /// this one.
    /// </summary>
    [SerializeField] private Text needWins;
    [SerializeField] private GameObject[] newCharacterInXWins;

    [SerializeField] private float needLevelsTextEnlargeModifier = 1.5f;
    [SerializeField] private float needLevelsTextAnimationTimer = 0.4f;

    private Vector3 needLevelsTextDefaultScale;
    private Coroutine needLevelsTextAnimationCoroutine;

    private int whichPointToAnimate;
    private int amountOfLevelsTillNextSkin;
    private int currentPoints;

    void Awake()
    {
        // The default scale is read from the first label only and then applied to both labels.
        needLevelsTextDefaultScale = needWin[0].rectTransform.localScale;
    }


    public void ActivateTab()
    {
        ResetPoints();

        foreach(Text need in needWin){
            need.rectTransform.localScale = needLevelsTextDefaultScale;
        }

        if (needLevelsTextAnimationCoroutine != null)
        {
            StopCoroutine(needLevelsTextAnimationCoroutine);
        }

        nextCharacterTab.SetActive(true);
    }

    /// <summary>
    /// Example: after ShowPoints(2, 3, 4) the label shows 5; here it becomes 4 and pulses, and
    /// point 3 of bar 2 animates.
    /// </summary>
    public void BarArrived()
    {
        needWins.text = amountOfLevelsTillNextSkin.ToString();

        if (needLevelsTextAnimationCoroutine != null)
        {
            StopCoroutine(needLevelsTextAnimationCoroutine);
        }

        needLevelsTextAnimationCoroutine = StartCoroutine(NeedLevelsTextAnimationCoroutine());

        pointsBars[currentPoints].AnimatePoint(whichPointToAnimate);
    }

    public void ShowPoints(int amountOfPoints, int pointToAnimate, int levelsTillNextSkin)
    {
        whichPointToAnimate = pointToAnimate;
        currentPoints = amountOfPoints;
        amountOfLevelsTillNextSkin = levelsTillNextSkin;
        pointsBars[amountOfPoints].gameObject.SetActive(true);
        pointsBars[amountOfPoints].ResetPoints();
        pointsBars[amountOfPoints].ActivatePointsTill(pointToAnimate);

        // Exactly one remaining win gets its own label and tab object; any other count, including
        // 0, uses the second pair.
        if (levelsTillNextSkin == 1)
        {
            needWins = needWin[0];

            needWin[0].gameObject.SetActive(true);
            newCharacterInXWins[0].SetActive(true);

            needWin[1].gameObject.SetActive(false);
            newCharacterInXWins[1].SetActive(false);
        }
        else
        {
            needWins = needWin[1];

            needWin[1].gameObject.SetActive(true);
            newCharacterInXWins[1].SetActive(true);

            needWin[0].gameObject.SetActive(false);
            newCharacterInXWins[0].SetActive(false);
        }

        // Shows one more than the remaining count so that BarArrived can count down to the real
        // value.
        needWins.text = (amountOfLevelsTillNextSkin + 1).ToString();
    }

    public void DeactivateTab()
    {
        if (needLevelsTextAnimationCoroutine != null)
        {
            StopCoroutine(needLevelsTextAnimationCoroutine);
        }

        nextCharacterTab.SetActive(false);

        ResetPoints();
    }


    private void ResetPoints()
    {
        foreach (NextCharacterNeedLevelBar bar in pointsBars)
        {
            bar.ResetPoints();
            bar.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Grows the chosen label to needLevelsTextEnlargeModifier times its default scale, then
    /// shrinks it back, each half taking needLevelsTextAnimationTimer seconds. Lerp clamps t/timer
    /// at 1, so an overshooting frame stays at the target. Example: 0.4 and 1.5 give a 0.8-second
    /// pulse that peaks at 1.5 times default scale, and the final line pins the default scale
    /// exactly.
    /// </summary>
    IEnumerator NeedLevelsTextAnimationCoroutine()
    {
        float t = 0;
        Vector3 needLevelEnlargeScale = needLevelsTextDefaultScale * needLevelsTextEnlargeModifier;

        do
        {
            t += Time.deltaTime; 

            needWins.rectTransform.localScale = Vector3.Lerp(needLevelsTextDefaultScale, needLevelEnlargeScale, t / needLevelsTextAnimationTimer);

            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        } while (t < needLevelsTextAnimationTimer);

        t = 0;

        do
        {
            t += Time.deltaTime;

            needWins.rectTransform.localScale = Vector3.Lerp(needLevelEnlargeScale, needLevelsTextDefaultScale, t / needLevelsTextAnimationTimer);

            yield return 0;
        } while (t < needLevelsTextAnimationTimer);

        needWins.rectTransform.localScale = needLevelsTextDefaultScale;

    }

}
