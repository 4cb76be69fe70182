/*
 * Shows and hides the main menu tab. Showing also calls CyveBex for the GDPR banner and, when
 * DEBUG_showAds is set, for cross promo, while hiding always drops cross promo. IsActive reports
 * the tab's own active flag.
 */
using UnityEngine;

public class MainUI : MonoBehaviour
{
    [SerializeField] private GameObject mainTab;

    private GameData gameData;

    public bool IsActive => mainTab.activeSelf;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
    }
    public void ActivateTab()
    {
        mainTab.SetActive(true);
        if (gameData.DEBUG_showAds)
        {
            CyveBex.ShowCrossPromo();
        }

        CyveBex.ShowGDPRBanner();
    }

    public void DeactivateTab()
    {
        CyveBex.HideCrossPromo();
        mainTab.SetActive(false);
    }


}
