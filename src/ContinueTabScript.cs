/*
 * Drives the continue prompt. On enable, it records the buttons' authored scales, shrinks both
 * buttons to zero and grows the continue button over scaleGainTimer. After that, two coroutines
 * run side by side. One drains the timer image's fill from 1 to 0 over continueTimer and then asks
 * GameCore to show the game-over tab. The other waits skipTimer real-time seconds and then grows
 * the skip button. Disabling stops all coroutines and restores the scales and the fill.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ContinueTabScript : MonoBehaviour
{
    [SerializeField] private GameObject continueButton, skipButton;
    [SerializeField] private Image continueTimerImage;
    
    [SerializeField] private float continueTimer = 4f, skipTimer = 2f, scaleGainTimer = 0.3f;
    
    private GameCore gameCore;
    
    private Vector3 continueStartScale, skipStartScale;

    private void OnEnable()
    {
        gameCore = FindObjectOfType<GameCore>();
        ResetTab();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        continueButton.transform.localScale = continueStartScale;
        skipButton.transform.localScale = skipStartScale;
        continueTimerImage.fillAmount = 1f;
    }

    private void ResetTab()
    {
        // A zero scale means "not captured yet", so the authored scale is read only on the first
        // enable; later enables would otherwise read the zero set below.
        if (continueStartScale == Vector3.zero)
        {
            continueStartScale = continueButton.transform.localScale;
        }

        if (skipStartScale == Vector3.zero)
        {
            skipStartScale = skipButton.transform.localScale;
        }

        continueButton.transform.localScale = Vector3.zero;
        skipButton.transform.localScale = Vector3.zero;

        StartCoroutine(ContinueButtonRestoreScale());
    }

    private IEnumerator ContinueButtonRestoreScale()
    {
        var t = 0f;
        do
        {
            t += Time.deltaTime;
            continueButton.transform.localScale = Vector3.Lerp(Vector3.zero, continueStartScale, t / scaleGainTimer);
            yield return 0;

        } while (t < scaleGainTimer);
        
        // Both timers start only once the grow has finished, so with the defaults the game-over
        // call comes about 0.3 + 4 seconds after enabling.
        StartCoroutine(ContinueTimer());
        StartCoroutine(SkipTimer());
    }
    
    private IEnumerator ContinueTimer()
    {
        var t = 0f;

        do
        {
            t += Time.deltaTime;
            continueTimerImage.fillAmount = Mathf.Lerp(1f, 0f, t / continueTimer);
            yield return 0;
        
        } while (t < continueTimer);
        
        // Reached only if the tab stays enabled for the whole countdown, since OnDisable stops
        // this coroutine.
        gameCore.ShowGameOverTabAfterContinue();
    }

    private IEnumerator SkipTimer()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, unlike the deltaTime loops in this class.
        yield return new WaitForSecondsRealtime(skipTimer);
        var t = 0f;
        
        do
        {
            t += Time.deltaTime;
            skipButton.transform.localScale = Vector3.Lerp(Vector3.zero, skipStartScale, t / scaleGainTimer);
            yield return 0;
        
        } while (t < scaleGainTimer);
    }
}
