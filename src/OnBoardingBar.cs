/*
 * Shows or hides the onboarding progress tab and sets the stripe's fill, which Image.fillAmount
 * keeps between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnBoardingBar : MonoBehaviour
{
    [SerializeField] private GameObject onBoardingBarTab;
    [SerializeField] private Image progressStripe;

    public void ActivateTab()
    {
        onBoardingBarTab.SetActive(true);
    }

    public void DeactivateTab()
    {
        onBoardingBarTab.SetActive(false);
    }

    public void UpdateProgress(float percent)
    {
        progressStripe.fillAmount = percent;
    }
}
