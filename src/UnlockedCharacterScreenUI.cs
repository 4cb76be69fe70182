/*
 * Plays the character unlock reveal. ActivateTab shows the pre-unlock panel and sound, then after
 * pause seconds ShowUnlockedScreen swaps panels and spawns the character prefab under the spawn
 * point. It also writes the character's index and name into GameData. DeactivateTab stops a
 * pending reveal, hides both panels and destroys the spawned model.
 */
using System.Collections;
using UnityEngine;

public class UnlockedCharacterScreenUI : MonoBehaviour
{
    [SerializeField]
    private GameObject preUnlockCharacterScreenUI;
    [SerializeField]
    private GameObject unlockedCharacterScteenUI;
    [SerializeField]
    private Transform characterSpawnPoint;
    [SerializeField]
    private float pause = 1.7f;

    private GameObject currentCharacter;

    private GameData gameData;
    private GameUI gameUI;

    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameUI = FindObjectOfType<GameUI>();
    }

    public void ActivateTab()
    {
        // Stops a reveal still pending and destroys any model left from an earlier reveal, so a
        // repeated activation does not stack copies.
        StopAllCoroutines();
        if (currentCharacter != null)
        {
            Destroy(currentCharacter);
        }

        preUnlockCharacterScreenUI.SetActive(true);

        gameData.AudioManager.PlayUnlockingCharacter();

        StartCoroutine(ShowUnlockedScreenDelayed());
    }

    IEnumerator ShowUnlockedScreenDelayed()
    {
        yield return new WaitForSeconds(pause);

        ShowUnlockedScreen();
    }

    public void ShowUnlockedScreen()
    {
        gameUI.DeactivateLevelPassed();

        preUnlockCharacterScreenUI.SetActive(false);
        unlockedCharacterScteenUI.SetActive(true);

        // Parenting to the spawn point makes the local rotation and position below relative to it;
        // the x offset from the prefab is kept.
        currentCharacter = Instantiate(gameData.CurrentUnlockedCharacter, characterSpawnPoint.position, Quaternion.identity, characterSpawnPoint);
        gameData.UnlockedCharacterID = gameData.CurrentUnlockedCharacterIndex;
        // The prefab must carry a CharacterName component, or this line throws.
        gameData.UnlockedCharacterName = currentCharacter.GetComponent<CharacterName>().Name;
        currentCharacter.transform.localRotation = Quaternion.Euler(0f, 200f, 0f);
        currentCharacter.transform.localPosition = new Vector3(currentCharacter.transform.localPosition.x, -0.5f, -2f);

        gameUI.Flash();

        gameData.AudioManager.PlaySkinUnlocked();
    }

    public void DeactivateTab()
    {
        StopAllCoroutines();
        preUnlockCharacterScreenUI.SetActive(false);
        unlockedCharacterScteenUI.SetActive(false);

        if (currentCharacter != null)
        {
            Destroy(currentCharacter);
        }
    }
}
