/*
 * Pulses an object's scale and its material's alpha up and down while enabled. Each half cycle
 * lasts animTimer seconds. Scale goes from its size at enable to scaleModifier times that size,
 * and alpha from the min to the max modifier, then both return. Disabling stops the pulse and
 * restores the scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShineUnlockAnimator : MonoBehaviour
{
    /// <summary>
    /// Colour changes are written to this material object itself, so every renderer sharing it
    /// shows the same alpha.
    /// </summary>
    [SerializeField]
    private Material shineMaterial;

    private Color bottomColor;
    private Transform _transform;
    private Vector3 startScale;
    private Vector3 maxScale;

    private Coroutine animCoroutine = null;

    [SerializeField]
    private float brightMinAlphaModifier = 0.25f;
    [SerializeField]
    private float brightMaxAlphaModifier = 0.5f;
    [SerializeField]
    private float scaleModifier = 1.4f;
    [SerializeField]
    private float animTimer = 2f;
    /// <summary>
    /// Direction is not reset on enable, so a re-enabled shine continues in the direction it last
    /// had.
    /// </summary>
    [SerializeField]
    private bool incr = true;

    private void OnEnable()
    {
        _transform = GetComponent<Transform>();
        startScale = _transform.localScale;
        maxScale = startScale * scaleModifier;
        // Only the RGB of this colour is kept; alpha is replaced every frame.
        bottomColor = shineMaterial.GetColor("_Color");
        animCoroutine = StartCoroutine(Animation());
    }

    private void OnDisable()
    {
        if (animCoroutine != null)
        {
            StopCoroutine(animCoroutine);
        }
        _transform.localScale = startScale;
    }

    private IEnumerator Animation()
    {
        // A random start phase keeps several shines from growing in step.
        float t = Random.Range(0, animTimer);
        while (true)
        {
            t += Time.deltaTime;
            if (incr)
            {
                _transform.localScale = Vector3.Lerp(startScale, maxScale, t / animTimer);
                float alpha = Mathf.Lerp(brightMinAlphaModifier, brightMaxAlphaModifier, t / animTimer);
                Color tempColor = new Color(bottomColor.r, bottomColor.g, bottomColor.b, alpha);
                shineMaterial.SetColor("_Color", tempColor);
                // t can pass animTimer by one frame. Lerp clamps at 1, then t resets to 0 and the
                // direction flips.
                if (t > animTimer)
                {
                    t = 0;
                    incr = false;
                }
            }
            else
            {
                _transform.localScale = Vector3.Lerp(maxScale, startScale, t / animTimer);
                float alpha = Mathf.Lerp(brightMaxAlphaModifier, brightMinAlphaModifier, t / animTimer);
                Color tempColor = new Color(bottomColor.r, bottomColor.g, bottomColor.b, alpha);
                shineMaterial.SetColor("_Color", tempColor);
                if (t > animTimer)
                {
                    t = 0;
                    incr = true;
                }
            }
            yield return null;
        }
    }
}
