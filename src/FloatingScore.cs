/*
 * SetScore puts the text at pos, records the finish point's y and starts the animation. The text
 * first grows from zero to its scale over fadePause. It then fades to fadeColor while its y moves
 * from start to finish over moveUpTimer − fadePause. At the end it destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FloatingScore : MonoBehaviour
{
    [SerializeField] private Text _text;
    private RectTransform _rectTransform;
    private Vector2 finishPos, startPos;
    
    [SerializeField] private float moveSpeedMult = 0.01f;
    [SerializeField] private Color fadeColor = new Color(1f, 1f, 1f, 0f);
    [SerializeField] private float fadePause = 0.4f, moveUpTimer = 0.8f;

    public void SetScore(string word, Vector3 pos, RectTransform finishPoint)
    {
        _rectTransform = GetComponent<RectTransform>();
        _text.text = word;
        _rectTransform.localPosition = pos;
        
        finishPos = finishPoint.localPosition;
        startPos = _rectTransform.localPosition;
        
        StartCoroutine(FloatingScoreAnimation());
    }

    private IEnumerator FloatingScoreAnimation()
    {
        var moveSpeed = Camera.main.pixelHeight * moveSpeedMult;
        
        // With moveUpTimer 0.8 and fadePause 0.4, the fade-and-rise lasts 0.4 seconds, so the
        // whole animation takes about moveUpTimer.
        var fadeTimer = moveUpTimer - fadePause;
        
        var t = 0f;
        var startColor = _text.color;
        var startScale = _rectTransform.localScale;

        do
        {
            t += Time.deltaTime;
            _rectTransform.localScale = Vector3.Lerp(Vector3.zero, startScale, t / fadePause);
            yield return 0;

        } while (t < fadePause);

        t = 0f;
        
        do
        {
            t += Time.deltaTime;
            _text.color = Color.Lerp(startColor, fadeColor, t / fadeTimer);
            // Only y is interpolated; x keeps its current value, so the text rises straight up.
            _rectTransform.localPosition = new Vector2(_rectTransform.localPosition.x, 
                Mathf.Lerp(startPos.y, finishPos.y, t / fadeTimer));
            yield return 0;
            
        } while (t < fadeTimer);

        Destroy(gameObject);
    }
}
