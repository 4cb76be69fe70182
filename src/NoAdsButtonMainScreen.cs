/*
 * Hides its own object at Start when the player is premium; the check is not repeated later.
 */
using UnityEngine;

using Talritix;

public class NoAdsButtonMainScreen : MonoBehaviour
{
    void Start()
    {
        if(CyveBex.IsPremium())
        {
            gameObject.SetActive(false);
        }
    }
}
