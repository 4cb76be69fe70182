/*
 * When this object is disabled and the player is premium, hides the no-ads screen and button
 * through the GameUI found in Awake.
 */
using UnityEngine;

using Talritix;

public class NoAdsBannerChecker : MonoBehaviour
{
    GameUI gameUI;

    void Awake()
    {
        gameUI = FindObjectOfType<GameUI>();
    }

    void OnDisable()
    {
        if(CyveBex.IsPremium())
        {
            gameUI.HideNoAdsScreen();
            gameUI.HideNoAdsButton();
        }
    }
}
