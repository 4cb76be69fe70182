/*
 * Stand-in for the publisher's cross-promotion ad unit: instead of showing another game's ad, this
 * MonoBehaviour (which the host puts in the scene) listens to CrossPromoEvents while it is enabled
 * and shows or hides its own child object "CrossPromo" (made in Awake, hidden at first), writing
 * "[CrossPromo] shown" or "[CrossPromo] hidden" through Debug.Log. Only the child is toggled, so the
 * listener itself stays enabled.
 */
using UnityEngine;
using CyveBexSdk.Internal.CrossPromo.Canvas;

public class CrossPromoWidget : MonoBehaviour
{
    private GameObject _view;

    void Awake()
    {
        _view = new GameObject("CrossPromo");
        _view.transform.parent = transform;
        _view.SetActive(false);
    }

    void OnEnable()
    {
        CrossPromoEvents.ShowEvent += Show;
        CrossPromoEvents.HideEvent += Hide;
    }

    void OnDisable()
    {
        CrossPromoEvents.ShowEvent -= Show;
        CrossPromoEvents.HideEvent -= Hide;
    }

    private void Show()
    {
        _view.SetActive(true);
        Debug.Log("[CrossPromo] shown");
    }

    private void Hide()
    {
        _view.SetActive(false);
        Debug.Log("[CrossPromo] hidden");
    }
}
