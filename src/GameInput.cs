/*
 * Turns horizontal finger or mouse drags into left and right moves of the boy held in GameData,
 * and forwards UI button presses to GameCore. A press starts steering only while canControl is
 * set. While the press is held, each frame compares the finger with a start point that is dragged
 * along behind it, and a woosh sound runs for as long as the finger keeps moving far enough.
 * DisconnectController clears control and keeps clearing it every 0.2 seconds until
 * ConnectController cancels that loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameInput : MonoBehaviour
{
    private GameCore gameCore;
    private GameData gameData;

    [SerializeField] private bool canControl;
    [SerializeField] private bool controling;
    [SerializeField] private bool wooshPlaying;
    [SerializeField] private Vector3 fingerCurrentPosition;
    [SerializeField] private Vector3 fingerStartPosition;

    /// <summary>
    /// The repeating coroutine started by DisconnectController; ConnectController stops it before
    /// enabling input again.
    /// </summary>
    private Coroutine disconnectControllerDelayed;

    private void Awake()
    {
        gameCore = FindObjectOfType<GameCore>();
        gameData = FindObjectOfType<GameData>();
    }

    private void Update()
    {
        ProcessTap();
    }

    public void ConnectController()
    {
        if (disconnectControllerDelayed != null)
            StopCoroutine(disconnectControllerDelayed);
        canControl = true;
    }
    public void DisconnectController()
    {
        StopPlayWoosh();
        canControl = false;
        controling = false;
        if (disconnectControllerDelayed != null)
            StopCoroutine(disconnectControllerDelayed);
        // Any earlier loop is stopped first, so only one runs at a time.
        disconnectControllerDelayed = StartCoroutine(DisconnectControllerDelayed());
    }

    private IEnumerator DisconnectControllerDelayed()
    {
        yield return new WaitForSeconds(0.2f);
        // Calling back into DisconnectController schedules this coroutine again, so control keeps
        // being cleared until ConnectController stops it.
        DisconnectController();
    }

    public void StopPlayWoosh()
    {
        if (wooshPlaying)
        {
            gameData.AudioManager.StopPlayWoosh();
            wooshPlaying = false;
        }
    }
    private void ProcessTap()
    {
        if (Input.GetMouseButtonDown(0) && canControl)
        {
            controling = true;
            // Both points start equal, so the first held frame reads a distance of zero.
            fingerCurrentPosition = fingerStartPosition = GetMousePositionOnScreen();
        }
        if (Input.GetMouseButton(0))
        {
            if (controling)
            {
                fingerCurrentPosition = GetMousePositionOnScreen();
                // Viewport units, where the screen width runs from 0 to 1: a start of 0.30 and a
                // finger at 0.42 give 0.12.
                float fingerDeltaPos = Mathf.Abs(Mathf.Abs(fingerCurrentPosition.x) - Mathf.Abs(fingerStartPosition.x));
                if (fingerDeltaPos >= gameData.InpurMinFingerDistanceToMove)
                {
                    if (fingerCurrentPosition.x > fingerStartPosition.x)
                    {
                        gameData.Boy.MoveRight();
                        // Moving the start point 1.5 thresholds behind the finger keeps the boy
                        // moving while the finger is held there. With a threshold of 0.1 and the
                        // finger at 0.5, the start becomes 0.35: he stops once the finger is back
                        // past 0.45, and turns left once it is back past 0.25.
                        fingerStartPosition = fingerCurrentPosition - Vector3.right * gameData.InpurMinFingerDistanceToMove * 1.5f;
                    }
                    else
                    {
                        gameData.Boy.MoveLeft();
                        // Mirror of the right-hand case: the start is placed 1.5 thresholds ahead,
                        // so with a threshold of 0.1 and the finger at 0.5 it becomes 0.65.
                        fingerStartPosition = fingerCurrentPosition - Vector3.left * gameData.InpurMinFingerDistanceToMove * 1.5f;
                    }
                    if (!wooshPlaying)
                    {
                        gameData.AudioManager.StartPlayWoosh();
                        wooshPlaying = true;
                    }
                }
                else
                {
                    // The finger is held within the threshold: the sound stops, but steering stays
                    // on.
                    StopPlayWoosh();
                }
            }
            else
            {
                StopPlayWoosh();
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // When control is off, DisconnectController has already cleared this flag.
            if (canControl)
                controling = false;
            StopPlayWoosh();
        }
    }

    private Vector3 GetMousePositionOnScreen()
    {
        // The camera's z is passed as depth; ProcessTap reads only the x of the result.
        return Camera.main.ScreenToViewportPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z));
    }

    //UI Buttons
    public void PlayButtonPressed()
    {
        gameCore.PlayButton();
    }
    public void RestartButtonPressed()
    {
        gameCore.RestartButton();
    }
    public void NextLevelButtonPressed()
    {
        gameCore.NextLevelButton();
    }
    public void UnlockCharacterButtonPressed()
    {
        // The unlock is claimed before moving on to the next level.
        gameCore.GetUnlockedCharacterButton();
        gameCore.NextLevelButton();
    }
    public void SoundButtonPressed()
    {
        gameCore.SoundButton();
    }
    public void VibrationButtonPressed()
    {
        gameCore.VibrationButton();
    }
    public void SettingsButtonPressed()
    {
        gameCore.SettingsButton();
    }
    public void NoAdsButtonPressed()
    {
        gameCore.NoAdsButton();
    }
    public void RestorePurchasesButtonPressed()
    {
        gameCore.RestorePurchasesButton();
    }
    public void GDPRButtonPressed()
    {
        gameCore.GDPRButton();
    }
    public void RewardedVideoButton()
    {
        gameCore.ShowRewardedVideoResurrect();
    }
    public void SkipButton()
    {
        gameCore.ShowGameOverTabAfterContinue();
    }
}
