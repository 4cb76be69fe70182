/*
 * Each time the object is enabled, fades the image from startColor to finishColor over flashTimer
 * seconds and then deactivates itself. Enabling it again replays the flash.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Flash : MonoBehaviour
{
    [SerializeField] private Image flash;
    [SerializeField] private Color startColor, finishColor;

    [SerializeField] private float flashTimer = 0.3f;

    private Coroutine flashCoroutine;
    
    private IEnumerator FlashCoroutine()
    {
        var t = 0f;
        flash.color = startColor;
        
        do
        {
            t += Time.deltaTime;
            // With flashTimer 0.3, the colour is halfway between the two after 0.15 seconds.
            flash.color = Color.Lerp(startColor, finishColor, t / flashTimer);
            yield return 0;
        } while (t < flashTimer);

        // Deactivating here triggers OnDisable, and a later SetActive(true) starts the fade again.
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (flashCoroutine != null)
        {
            StopCoroutine(flashCoroutine);
        }
        StartCoroutine(FlashCoroutine());
    }

    private void OnDisable()
    {
        
        if (flashCoroutine != null)
        {
            StopCoroutine(flashCoroutine);
        }
    }
}
