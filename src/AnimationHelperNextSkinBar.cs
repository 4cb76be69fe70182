/*
 * Forwards an animation event on this object to the scene's NextCharacterBarUI, which is looked up
 * again each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class AnimationHelperNextSkinBar : MonoBehaviour
{
	private NextCharacterBarUI nextCharacterBarUI;
	void OnEnable()
	{
		nextCharacterBarUI = FindObjectOfType<NextCharacterBarUI>();
	}

	//Animation Events
	public void BarArrived()
	{
		nextCharacterBarUI.BarArrived();
	}
}
