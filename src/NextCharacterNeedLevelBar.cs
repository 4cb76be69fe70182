/*
 * Controls one row of point images in the next-character display. ResetPoints hides every point at
 * its default scale and colour. ActivatePointsTill or ActivatePoints then shows a leading run of
 * points, and AnimatePoint pulses one point's size and colour. All pulses share one coroutine
 * handle, so a new pulse or a reset stops the old one, leaving that point at whatever scale and
 * colour it had reached until ResetPoints runs.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class NextCharacterNeedLevelBar : MonoBehaviour
{
    [SerializeField] private Image[] points;

    [SerializeField] private Color pointDefaultColor;
    [SerializeField] private Color animateStartColor;
    [SerializeField] private Color animateSizeFinishColor;

    private Vector3 pointEnlargedScale;
    /// <summary>
    /// Set in the Inspector, not read from the images, so it must match their real scale; the
    /// enlarged scale is worked out from it in Awake.
    /// </summary>
    [SerializeField] private Vector3 pointDefaultScale;

    [SerializeField] private float animationTimer = 0.3f;
    [SerializeField] private float scaleEnlargeModifier = 1.4f;
    private Coroutine pointAnimationCoroutine;

    void Awake()
    {
        // Computed once, so later changes to pointDefaultScale or scaleEnlargeModifier don't
        // affect the enlarged scale.
        pointEnlargedScale = pointDefaultScale * scaleEnlargeModifier;
    }

    public void ResetPoints()
    {
        if (pointAnimationCoroutine != null)
        {
            StopCoroutine(pointAnimationCoroutine);
        }

       foreach (Image point in points)
        {
           point.transform.localScale = pointDefaultScale;
           point.color = pointDefaultColor;
           point.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows points 0 through index and pulses the last one. Example: index 2 shows points 0 and 1,
    /// then shows and pulses point 2. An index at or past the array length does nothing.
    /// </summary>
    public void ActivatePoints(int index)
    {
        if (index < points.Length)
        {
            for (int i = 0; i < points.Length; i++)
            {
                if (i < index)
                {
                   points[i].gameObject.SetActive(true);
                } else if (i == index)
                {
                    points[index].gameObject.SetActive(true);

                    AnimatePoint(index);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shows only the points before index and leaves index hidden for a later AnimatePoint.
    /// Example: index 3 shows points 0, 1 and 2, and index 0 shows none.
    /// </summary>
    public void ActivatePointsTill(int index)
    {
        if (index < points.Length)
        {
            for (int i = 0; i < points.Length; i++)
            {
                if (i < index)
                {
                    points[i].gameObject.SetActive(true);
                } 
            }
        }

    }

    public void AnimatePoint(int index)
    {
        points[index].gameObject.SetActive(true);

        if (pointAnimationCoroutine != null)
        {
            StopCoroutine(pointAnimationCoroutine);
        }

        pointAnimationCoroutine = StartCoroutine(PointAnimationCoroutine(points[index]));
    }

    /// <summary>
    /// First grows the point while its colour moves from animateStartColor to
    /// animateSizeFinishColor, then shrinks it while the colour fades to pointDefaultColor. Each
    /// half lasts animationTimer seconds, and the last two lines force the exact default scale and
    /// colour.
    /// </summary>
    IEnumerator PointAnimationCoroutine(Image point)
    {
        float t = 0;
        
        do
        {
            t += Time.deltaTime;

            point.rectTransform.localScale = Vector3.Lerp(pointDefaultScale, pointEnlargedScale, t / animationTimer);
            point.color = Color.Lerp(animateStartColor, animateSizeFinishColor, t / animationTimer);
            yield return 0;
        } while (t < animationTimer);

        t = 0;

        do
        {
            t += Time.deltaTime;

            point.rectTransform.localScale = Vector3.Lerp(pointEnlargedScale, pointDefaultScale, t / animationTimer);
            point.color = Color.Lerp(animateSizeFinishColor, pointDefaultColor, t / animationTimer);
            yield return 0;
        } while (t < animationTimer);

        point.rectTransform.localScale = pointDefaultScale;
        point.color = pointDefaultColor;

    }
}
