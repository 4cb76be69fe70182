/*
 * Plays the game's sound effects as one-shot clips at the audio listener's position, and every
 * public play or start call returns early when GameData.Sound is off. The references to GameData
 * and the listener are looked up once in Awake, so calls must come after it has run. Most effects
 * play a fixed clip at a fixed volume, while some pick a random clip from an array, and the
 * level-passed calls also trigger vibration. Footsteps and wooshes run as looping coroutines whose
 * handles are kept, so a start call can stop the previous loop first and a stop call can end it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Clip pools from which a call picks one clip at random, so each array must hold at least one
    /// clip for the chosen index to exist.
    /// </summary>
    [SerializeField] private AudioClip[] bitHits;
    [SerializeField] private AudioClip[] maleHurts;
    [SerializeField] private AudioClip[] wooshs;
    [SerializeField] private AudioClip[] targetAttack;
    [SerializeField] private AudioClip[] targetHit;
    
    [SerializeField] private AudioClip footstep1;
    [SerializeField] private AudioClip footstep2;

    [SerializeField] private AudioClip tap;
    [SerializeField] private AudioClip bridgeFall;
    [SerializeField] private AudioClip perfect;
    [SerializeField] private AudioClip stageRaise;
    [SerializeField] private AudioClip levelPassed1;
    [SerializeField] private AudioClip levelPassed2;
    [SerializeField] private AudioClip backHit;
    [SerializeField] private AudioClip bombExplosion;
    [SerializeField] private AudioClip unlockingCharacter;
    [SerializeField] private AudioClip skinUnlocked;
    [SerializeField] private AudioClip powerUp;
    [SerializeField] private AudioClip powerUpOver;
    [SerializeField] private AudioClip coinCollect;

    /// <summary>
    /// Set in Awake; its Sound flag gates every public play and start call, and its
    /// VibrationManager is used by the level-passed calls.
    /// </summary>
    GameData gameData;
    GameCore gameCore;
    /// <summary>
    /// Clips are played at this position so they sound at the listener itself rather than at some
    /// place in the world.
    /// </summary>
    Transform audioListenerTransform;
    /// <summary>
    /// Handles of the running loops, kept so the matching stop method can end them.
    /// </summary>
    Coroutine footstepCoroutine;
    Coroutine wooshCoroutine;

    /// <summary>
    /// Seconds between footsteps, before the delayed level-passed sound, and before each woosh.
    /// </summary>
    [SerializeField] float footstepPause = 0.4f;
    [SerializeField] float levelPassedDelay = 0.4f;
    [SerializeField] float wooshDelay = 0.4f;

    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();
        // Done in Awake so the references exist before other objects' Start methods begin calling
        // in.
        audioListenerTransform = FindObjectOfType<AudioListener>().transform;
    }

    public void PlayTap()
    {
        if (!gameData.Sound)
            return;

        AudioSource.PlayClipAtPoint(tap, audioListenerTransform.position);
    }
    
    
    public void PlayLevelPassed()
    {
        if (!gameData.Sound)
            return;

        // Both clips start together and layer. The vibration comes after the Sound check, so with
        // sound off there is no vibration either.
        AudioSource.PlayClipAtPoint(levelPassed2, audioListenerTransform.position, 1.3f);
        AudioSource.PlayClipAtPoint(levelPassed1, audioListenerTransform.position, 1.2f);
        gameData.VibrationManager.VibrateLevelPassed();
    }
    public void PlayLevelPassedDelayed()
    {
        if (!gameData.Sound)
            return;

        // Sound is checked only here when the call is made, not again when the delay ends.
        StartCoroutine(PlayLevelPassedDelayedCoroutine());
    }
    IEnumerator PlayLevelPassedDelayedCoroutine()
    {
        yield return new WaitForSeconds(levelPassedDelay);
        AudioSource.PlayClipAtPoint(levelPassed2, audioListenerTransform.position, 1.3f);
        AudioSource.PlayClipAtPoint(levelPassed1, audioListenerTransform.position, 1.2f);
        gameData.VibrationManager.VibrateLevelPassed();
    }


    public void PlayStageRaise()
    {
        if (!gameData.Sound)
            return;

        AudioSource.PlayClipAtPoint(stageRaise, audioListenerTransform.position, 0.7f);
    }

    public void PlayBitHit()
    {
        if (!gameData.Sound)
            return;

        // Random.Range with ints excludes the upper bound, so for a three-clip array the index is
        // 0, 1 or 2.
        AudioClip bitHit = bitHits[Random.Range(0, bitHits.Length)];
        AudioSource.PlayClipAtPoint(bitHit, audioListenerTransform.position, 1.3f);
    }

    public void PlayMaleHurt()
    {
        if (!gameData.Sound)
            return;

        AudioClip maleHurt = maleHurts[Random.Range(0, maleHurts.Length)];
        AudioSource.PlayClipAtPoint(maleHurt, audioListenerTransform.position, 0.6f);
    }
    public void PlayTargetAttack()
    {
        if (!gameData.Sound)
            return;

        AudioClip voice = targetAttack[Random.Range(0, targetAttack.Length)];
        AudioSource.PlayClipAtPoint(voice, audioListenerTransform.position, 0.5f);
    }
    public void PlayTargetHit()
    {
        if (!gameData.Sound)
            return;

        AudioClip voice = targetHit[Random.Range(0, targetHit.Length)];
        AudioSource.PlayClipAtPoint(voice, audioListenerTransform.position, 0.3f);
    }

    public void PlayBridgeFall()
    {
        if (!gameData.Sound)
            return;

        AudioSource.PlayClipAtPoint(bridgeFall, audioListenerTransform.position, 0.8f);
    }

    public void PlayCoinCollect()
    {
        if (!gameData.Sound)
            return;
         
        AudioSource.PlayClipAtPoint(coinCollect, audioListenerTransform.position, 0.85f);
    }

    public void PlayPerfect()
    {
        if (!gameData.Sound)
            return;
         
        AudioSource.PlayClipAtPoint(perfect, audioListenerTransform.position, 0.8f);
    }

    public void PlayPowerUp()
    {
        if (!gameData.Sound)
            return;

        AudioSource.PlayClipAtPoint(powerUp, audioListenerTransform.position, 1.3f);
    }
    public void PlayPowerUpOver()
    {
        if (!gameData.Sound)
            return;

        AudioSource.PlayClipAtPoint(powerUpOver, audioListenerTransform.position, 1.3f);
    }

    public void PlayBackHit()
    {
        if (!gameData.Sound)
            return;

        AudioSource.PlayClipAtPoint(backHit, audioListenerTransform.position, 0.5f);
    }

    public void PlayBombExplosion()
    {
        if (!gameData.Sound)
            return;

        AudioSource.PlayClipAtPoint(bombExplosion, audioListenerTransform.position, 0.5f);
    }

    public void PlayUnlockingCharacter()
    {
        if (!gameData.Sound)
            return;

        AudioSource.PlayClipAtPoint(unlockingCharacter, audioListenerTransform.position, 2f);
    }

    public void PlaySkinUnlocked()
    {
        if (!gameData.Sound)
            return;

        // Layers the unlock clip with the level-passed clip at a lower volume.
        AudioSource.PlayClipAtPoint(skinUnlocked, audioListenerTransform.position, 1.3f);
        AudioSource.PlayClipAtPoint(levelPassed1, audioListenerTransform.position, 0.9f);
    }

    public void StartPlayFootstep()
    {
        if (!gameData.Sound)
            return;

        // Stopping first keeps two footstep loops from overlapping. With sound off the method
        // returns before this line, so a loop that is already running keeps going.
        StopPlayFootstep();
        footstepCoroutine = StartCoroutine(FootstepCoroutine());
    }

    /// <summary>
    /// Runs until stopped, one step every footstepPause seconds: with 0.4 that is 2.5 steps a
    /// second. The steps alternate between footstep1 and footstep2.
    /// </summary>
    IEnumerator FootstepCoroutine()
    {
        while (true)
        {
            AudioSource.PlayClipAtPoint(footstep1, audioListenerTransform.position, 0.3f);
            yield return new WaitForSeconds(footstepPause);
            AudioSource.PlayClipAtPoint(footstep2, audioListenerTransform.position, 0.3f);
            yield return new WaitForSeconds(footstepPause);
        }
    }

    public void StopPlayFootstep()
    {
        // The handle is null until the first start, so StopCoroutine is only called with a handle
        // that was set.
        if (footstepCoroutine != null)
            StopCoroutine(footstepCoroutine);
    }
    public void StartPlayWoosh()
    {
        if (!gameData.Sound)
            return;

        StopPlayWoosh();
        wooshCoroutine = StartCoroutine(WooshCoroutine());
    }
    IEnumerator WooshCoroutine()
    {
        // Each pass waits before it plays. With wooshDelay at 0.4, wooshes sound at 0.4 s, 0.8 s
        // and 1.2 s, unlike footsteps, which sound at once.
        while (true)
        {
            yield return new WaitForSeconds(wooshDelay);
            AudioClip woosh = wooshs[Random.Range(0, wooshs.Length)];
            AudioSource.PlayClipAtPoint(woosh, audioListenerTransform.position, 0.3f);
        }
    }

    public void StopPlayWoosh()
    {
        if (wooshCoroutine != null)
            StopCoroutine(wooshCoroutine);
    }



}
