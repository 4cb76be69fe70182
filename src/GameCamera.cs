/*
 * Drives a Unity camera through the game's phases: a bridge view set in Awake, a follow of the Boy
 * object, timed rotation and offset changes, a final shot that trails a ball toward a ship and
 * then pulls back, and hit shakes. The follow coroutine reads zModifier and yModifier every frame
 * and ChangePosition rewrites them, so offset changes reach the camera only while the follow runs.
 * Shakes write playerHitVector, which the follow loop adds and then removes each frame. Handles
 * are kept for the follow, the delayed stop and the shake so that a new start replaces a running
 * one; rotation, position and final-shot coroutines are not kept.
 */
using System.Collections;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	#region INITIAL
	[SerializeField]
	private Vector3 startPosition;
	[SerializeField]
	private Vector3 bridgePosition;
	[SerializeField]
	private Vector3 generalPosition;
	[SerializeField]
	private Vector3 ballFollowPosition;
	[SerializeField]
	private Transform lookAtObj;
	[SerializeField]
	private Vector3 startRotation;
	[SerializeField]
	private Vector3 bridgeRotation;
	[SerializeField]
	private Vector3 deathRotation;
	[SerializeField]
	private float zModifier, yModifier;
	[SerializeField]
	private Vector3 boyStartPos;
	[SerializeField]
	private float levelPassedStepBackTimer = 1f;
	[SerializeField]
	private float levelPassedStepBackDistance = 20f;
	[SerializeField]
	private float smoothLastHitCamTimer = 0.5f;
	[SerializeField]
	private float distanceToStop = 5f;
	[SerializeField]
	private float rotationChangeTimer = 0.5f;
	[SerializeField]
	private float positionChangeTimer = 0.5f;

	[Header("Player Hit Shaking")]
	[SerializeField]
	private float playerHitTimer = 0.05f;
	[SerializeField]
	private int playerHitAmount = 5;
	[SerializeField]
	private float playerHitStrength = 0.12f;

	[Header("Miss Hit Shaking")]
	[SerializeField]
	private float missHitTimer = 0.05f;
	[SerializeField]
	private int missHitAmount = 3;
	[SerializeField]
	private float missHitStrength = 0.15f;

	/// <summary>
	/// Looked up once in Awake; gameCore is not read again in the code shown.
	/// </summary>
	private GameData gameData;
	private GameCore gameCore;
	private Transform _transform;
	private Camera _camera;
	Coroutine moveAfterBoyCoroutine;
	Coroutine stopMoveAfterBoyDelayed;
	Coroutine playerHitCoroutine;
	Vector3 playerHitVector;
	#endregion

	#region Unity
	void Awake()
	{
		gameData = FindObjectOfType<GameData>();
		gameCore = FindObjectOfType<GameCore>();
		_transform = GetComponent<Transform>();
		_camera = GetComponent<Camera>();
		// generalPosition is written here and by ChangePosition and ResetPositionHard, but the
		// camera's position is never set from it.
		generalPosition = bridgePosition;
		_transform.position = bridgePosition + new Vector3(0, -0.17f, -3f);
		_transform.rotation = Quaternion.Euler(bridgeRotation);
	} 
	#endregion

	#region Methods
	public void ResetPositionSmooth()
	{
		MainRotation();
	}
	public void ResetPositionHard()
	{
		generalPosition = startPosition;
		_transform.position = generalPosition;
		if (gameData.DEBUG_freezeCameraRotation) return;
		_transform.rotation = Quaternion.Euler(startRotation);
	}
    public void StartMoveAfterBoy()
    {
		// Ends any running follow and any pending delayed stop before starting, so two follow
		// loops never fight over the position.
		StopMoveAfterBoy();
		moveAfterBoyCoroutine = StartCoroutine(MoveAfterBoyCoroutine());
	}
	public void StopMoveAfterBoy()
	{
		if (stopMoveAfterBoyDelayed != null) StopCoroutine(stopMoveAfterBoyDelayed);
		if (moveAfterBoyCoroutine != null) StopCoroutine(moveAfterBoyCoroutine);
	}
	public void LastHitCam(Transform ball, Transform lastShip)
    {
		StopMoveAfterBoy();
		StartCoroutine(LastHitBallFollowCoroutine(ball, lastShip));
    }
	/// <summary>
	/// The first loop waits for fixed steps and stops once the camera comes within distanceToStop
	/// of the ship's last recorded position.
	/// </summary>
	IEnumerator LastHitBallFollowCoroutine(Transform ball, Transform lastShip)
    {
		float t = 0f;
		Vector3 startPos = _transform.position;
		Quaternion startRot = _transform.rotation;
		Vector3 killcamPos = startPos;
		Quaternion lookAtRotation = _transform.rotation;
		Vector3 lastShipPos = ball.position;
		do
		{
			// lookAtObj is used as a scratch transform to get the rotation facing the ship, which
			// the first smoothLastHitCamTimer seconds blend toward from the starting rotation.
			lookAtObj.LookAt(lastShip);
			lookAtRotation = lookAtObj.rotation;
			if (t <= smoothLastHitCamTimer)
			{
				killcamPos = Vector3.Lerp(startPos, ball.position + ballFollowPosition, t / smoothLastHitCamTimer);
				_transform.rotation = Quaternion.Lerp(startRot, lookAtRotation, t / smoothLastHitCamTimer);
				_transform.position = killcamPos;
			}
			else
            {
				_transform.LookAt(lastShip);
				_transform.position = ball.position + ballFollowPosition;
			}
			lastShipPos = lastShip.position;
			yield return new WaitForFixedUpdate();
			t += Time.deltaTime;
		} while (Vector3.Distance(_transform.position, lastShipPos) > distanceToStop);

		// do the step back
		t = 0f;
		startPos = _transform.position;
		// Moves along the ship-to-camera direction, scaled by the gap rather than normalized: a
		// gap of 5 times 20 places the target 100 units beyond the camera.
		Vector3 nextPos = (_transform.position - lastShipPos) * levelPassedStepBackDistance + _transform.position;
		do
        {
			t += Time.deltaTime;
			_transform.position = Vector3.Lerp(startPos, nextPos, t / levelPassedStepBackTimer);
			// Vector3.Lerp clamps the fraction at 1, so the last frame lands exactly on nextPos.
			yield return 0;
        }
		while (t < levelPassedStepBackTimer);
	}
	IEnumerator MoveAfterBoyCoroutine()
    {
		var boyTransform = gameData.Boy.transform;
		// Both modifiers start as startPosition's y and z, the camera's height and depth offset
		// from the Boy.
		boyStartPos = boyTransform.position;
		zModifier = startPosition.z;
		yModifier = startPosition.y;
		while (true)
        {
			// Each axis moves 7.5% of the gap toward its target every frame: with the Boy at x 10
			// and the camera at x 0, newX is 0.75. X has no offset, so the camera centres on the
			// Boy sideways.
			var newX = Mathf.Lerp(boyTransform.position.x, _transform.position.x, 0.925f);
			var newZ = Mathf.Lerp(boyTransform.position.z, _transform.position.z - zModifier, 0.925f);
			var newY = Mathf.Lerp(boyTransform.position.y, _transform.position.y - yModifier, 0.925f);
			// The shake offset is added after the blend and taken off again before the next one,
			// so it never builds up in the follow.
			var shake = playerHitVector;
			_transform.position = new Vector3(newX, newY + yModifier, newZ + zModifier) + shake;
			yield return 0;
			// Taken off after the yield, so the next blend starts from the unshaken position.
			_transform.position -= shake;
        }
    }
    #region Rotation
    public void BridgeRotation()
	{
		StartCoroutine(ChangeRotation(startRotation, bridgeRotation));
		// Both targets are offsets from the Boy's parent, turned into follow offsets by
		// ChangePosition.
		StartCoroutine(ChangePosition(gameData.Boy.transform.parent.position + startPosition, gameData.Boy.transform.parent.position + bridgePosition));
	}
	public void MainRotation()
	{
		StartCoroutine(ChangeRotation(bridgeRotation, startRotation));
		StartCoroutine(ChangePosition(gameData.Boy.transform.parent.position + bridgePosition, gameData.Boy.transform.parent.position + startPosition));
	}
	public void DeathRotation()
	{
		StartCoroutine(ChangeRotation(startRotation, deathRotation));
		if (stopMoveAfterBoyDelayed != null) StopCoroutine(stopMoveAfterBoyDelayed);
		// Replaces any pending stop, so the follow ends 1.5 seconds after the latest death.
		stopMoveAfterBoyDelayed = StartCoroutine(StopMoveAfterBoyDelayed());
	}
	public void RessurrectRotation()
	{
		// Cancels a pending stop, so the follow keeps running if the Boy comes back within 1.5
		// seconds.
		if (stopMoveAfterBoyDelayed != null) StopCoroutine(stopMoveAfterBoyDelayed);
		StartCoroutine(ChangeRotation(deathRotation, startRotation));
		StartCoroutine(ChangePosition(_transform.position, gameData.Boy.transform.parent.position + startPosition));
	}
	IEnumerator StopMoveAfterBoyDelayed()
    {
		yield return new WaitForSeconds(1.5f);
		StopMoveAfterBoy();
	}
	IEnumerator ChangeRotation(Vector3 a, Vector3 b)
	{
		if (gameData.DEBUG_freezeCameraRotation) yield break;
		float t = 0f;
		do
		{
			t += Time.deltaTime;
			// Lerps the Euler angles component by component, so the path follows the numeric angle
			// values.
			_transform.rotation = Quaternion.Euler(Vector3.Lerp(a, b, t / rotationChangeTimer));
			yield return 0;
		} while (t < rotationChangeTimer);
		// Snaps to b because the last frame's fraction can stop short of 1.
		_transform.rotation = Quaternion.Euler(b);
	}
	IEnumerator ChangePosition(Vector3 a, Vector3 b)
    {
		float t = 0f;
		do
		{
			t += Time.deltaTime;
			generalPosition = Vector3.Lerp(a, b, t / positionChangeTimer);
			// These offsets are relative to where the Boy stood when the follow began, and the
			// follow loop adds them to the Boy's current position.
			zModifier = generalPosition.z - boyStartPos.z; 
			yModifier = generalPosition.y - boyStartPos.y;
			yield return 0;
		} while (t < positionChangeTimer);
		generalPosition = b;
	}
	#endregion
	#region Hit Shaker
	public void PlayerHit()
    {
		// PlayerHit and MissHit share one handle, so a new shake of either kind replaces the
		// running one.
		if (playerHitCoroutine != null) StopCoroutine(playerHitCoroutine);
		playerHitCoroutine = StartCoroutine(PlayerHitCoroutine(playerHitAmount, playerHitStrength, playerHitTimer));
    }

	public void MissHit()
    {
		if (playerHitCoroutine != null) StopCoroutine(playerHitCoroutine);
		playerHitCoroutine = StartCoroutine(PlayerHitCoroutine(missHitAmount, missHitStrength, missHitTimer));
	}
	IEnumerator PlayerHitCoroutine(int amount, float strength, float timer)
    {
		// The z part is zeroed after normalizing, so each offset's length is at most strength, and
		// shaking stays in the camera's x-y plane.
		var randomVector = gameData.RandomVector.normalized * strength;
		// Starting from the current offset lets a restarted shake continue without a jump.
		var startVector = playerHitVector;
		randomVector.z = 0;
		float t = 0f;
		int i = 0;
		do
        {
			t += Time.deltaTime;
			playerHitVector = Vector3.Lerp(startVector, randomVector, t / timer);
			if (t >= timer)
            {
				randomVector = gameData.RandomVector.normalized * strength;
				randomVector.z = 0;
				startVector = playerHitVector;				
				t = 0f;
				i++;
			}
			yield return 0;
        } while (i <= amount);
		t = 0f;
		startVector = playerHitVector;
		do
        {
			t += Time.deltaTime;
			// Eases the offset to zero over one more timer so the camera ends unshaken.
			playerHitVector = Vector3.Lerp(startVector, Vector3.zero, t / timer);
			yield return 0;
        } while (t < timer);
    }
	#endregion
	#endregion

	#region Debug
	public void DEBUG_SetFov(float fov)
	{
		_camera.fieldOfView = fov;
	}
	public void DEBUG_SetRotation_x(float x_rot)
	{
		// Rebuilds the rotation from the current Euler angles with only the x value replaced.
		Vector3 rotation = new Vector3(x_rot, _transform.eulerAngles.y, _transform.eulerAngles.z);
		_transform.rotation = Quaternion.Euler(rotation);
	}
	public void DEBUG_SetRotation_y(float y_rot)
	{
		Vector3 rotation = new Vector3(_transform.eulerAngles.x, y_rot, _transform.eulerAngles.z);
		_transform.rotation = Quaternion.Euler(rotation);
	}
	public void DEBUG_SetRotation_z(float z_rot)
	{
		_transform.rotation = Quaternion.Euler(_transform.eulerAngles.x, _transform.eulerAngles.y, z_rot);
	}
	public void DEBUG_SetRotation(Vector3 rot)
	{
		_transform.rotation = Quaternion.Euler(rot);
	}
	#endregion
}
