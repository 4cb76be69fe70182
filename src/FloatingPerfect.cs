/*
 * Animates a floating word. SetPerfect must be called first: it caches the components, sets the
 * text and target, and starts the animation. The text starts at the finish point, enlarged by
 * maxSizeMult and transparent. Over sizeIncrTimer it moves to its own position while shrinking to
 * base scale and fading in. It then holds for fadePause. Over fadeTimer it moves back toward the
 * finish point while halving its scale and fading out, and then destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FloatingPerfect : MonoBehaviour
{
    [SerializeField] private float fadeTimer = 0.4f, fadePause = 0.2f, maxSizeMult = 1.3f, sizeIncrTimer = 0.2f;
    [SerializeField] private Color fadeColor = new Color(1f, 1f, 1f, 0f);

    private RectTransform finishPoint, _rectTransform;
    private Text _text;

    private float baseSizeMult = 1f;
    
    public void SetPerfect(string word, RectTransform currentFinishPoint)
    {
        _rectTransform = GetComponent<RectTransform>();
        _text = GetComponent<Text>();

        _text.text = word;
        this.finishPoint = currentFinishPoint;

        StartCoroutine(FloatingPerfectAnimation());
    }

    
    private IEnumerator FloatingPerfectAnimation()
    {
        var t = 0f;
        var baseScale = _rectTransform.localScale;
        var baseColor = _text.color;
        var basePosition = _rectTransform.localPosition;

        _text.color = fadeColor;

        // With maxSizeMult 1.3, the scale starts at 1.3 × base and is about 1.15 × base halfway
        // through sizeIncrTimer.
        _rectTransform.localScale = baseScale * maxSizeMult;

        do
        {
            t += Time.deltaTime;
            _rectTransform.localPosition = Vector3.Lerp(finishPoint.localPosition, basePosition, t / sizeIncrTimer);
            _text.color = Color.Lerp(fadeColor, baseColor, t / sizeIncrTimer);
            _rectTransform.localScale = Vector3.Lerp(baseScale * maxSizeMult, baseScale, t / sizeIncrTimer);
            yield return 0;

        } while (t < sizeIncrTimer);

        // WaitForSeconds follows Time.timeScale, unlike a real-time wait.
        yield return new WaitForSeconds(fadePause);

        _rectTransform.localScale = baseScale;
        
        t = 0f;
        do
        {
            t += Time.deltaTime;
            _rectTransform.localPosition = Vector3.Lerp(basePosition, finishPoint.localPosition, t / fadeTimer);
            _rectTransform.localScale = Vector3.Lerp(baseScale, baseScale / 2, t / fadeTimer);
            _text.color = Color.Lerp(baseColor, fadeColor, t / fadeTimer);
            yield return 0;

        } while (t < fadeTimer);
        
        // The object is destroyed once it has fully faded.
        Destroy(gameObject);
    }
}
