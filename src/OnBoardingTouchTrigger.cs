/*
 * On a press of the primary button while active, it disables itself so it fires only once, and it
 * hides settings if GameData marks the current level as the onboarding level.
 */
using UnityEngine;

public class OnBoardingTouchTrigger : MonoBehaviour
{
    GameData gameData;
    GameUI gameUI;

    void Awake()
    { 
        gameData = FindObjectOfType<GameData>();
        gameUI = FindObjectOfType<GameUI>();
    }
	
   void Update()
   {
       if (Input.GetMouseButtonDown(0))
       {
           gameObject.SetActive(false);

	       if(gameData.isOnBoardingLevel)
	       {
		   gameUI.HideSettings();
	       }
       }
   }
}
