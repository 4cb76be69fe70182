/*
 * Only turns the assigned onboarding object on; nothing here turns it off.
 */
using Talritix;
using UnityEngine;

public class OnBoardingUI : MonoBehaviour
{
    [SerializeField] GameObject onBoarding;

    public void ShowOnBoarding()
    {
        onBoarding.SetActive(true);
    }
}
