/*
 * Controls one ball from launch to removal. At Start it may be pushed straight back or aimed at
 * the player, and per-frame coroutines then bend its velocity and height toward him. On collision,
 * "Bit" contact sends it forward and steers it with a magnet coroutine into a Target of the
 * current play zone, where ProcessHit reports the hit and removes it; "Boy" contact reports a
 * player, bomb or onboarding hit to GameCore; border contact drops it under gravity and fades it
 * out. wasHitted blocks repeat collision handling, and the stored coroutine handles let hit
 * handlers stop the steering.
 */
using System.Collections;
using UnityEngine;

public class Ball : MonoBehaviour {
	/// <summary>
	/// Set by SequentialShot; makes PushToPlayer use pushVectorInSequence instead of aiming at the
	/// player, and selects the sequence death reason when the player is hit.
	/// </summary>
	private bool  isInSequence;
	private Coroutine  activateColliderDelayed;
	/// <summary>
	/// Non-null once the fade has started, so further Destroy calls cannot start a second fade.
	/// </summary>
	private Coroutine  destroyCoroutine;
	/// <summary>
	/// Handles to the two steering coroutines from PushToPlayer; HitVfx, MissHitVfx and BounceWeak
	/// stop them so they don't overwrite the bounce velocity on later frames.
	/// </summary>
	private Coroutine  directionCorrectionCoroutine;
	[SerializeField]
	private float  destroyTimer = 0.5f;
	private Coroutine  correctVerticalCoroutine;
	/// <summary>
	/// Particle object parented to the ball; hit handlers stop it or replace it, and it shrinks
	/// along with the ball during the fade.
	/// </summary>
	private GameObject  currentToken;
	private GameData  gameData;
	private GameCore  gameCore;
	/// <summary>
	/// Written on every collision, even ignored ones; MagnetToTarget snaps the ball back to it
	/// before steering.
	/// </summary>
	private Vector3  hitPos;
	private Vector3  hitVelocity;
	private Transform  _transform;
	private Collider  _collider;
	public Rigidbody  _rigidbody;
	[SerializeField]
	private Vector3  rotationVector = new Vector3(1f, 1f, 1f);
	[SerializeField]
	private bool  riseFromWater = true;
	[SerializeField]
	private float  riseFromWaterTimer = 1f;
	[SerializeField]
	private float  spawnHeight = -15f;
	[SerializeField]
	private float  targetSpawnHeight = -15f;
	[SerializeField]
	private bool  pushOnStart;
	[SerializeField]
	private bool  pushOnStartToPlayerPos;
	[SerializeField]
	private GameObject  smokeParticle;
	[SerializeField]
	private GameObject  targetHitParticle;
	[SerializeField]
	private GameObject  perfectFire;
	[SerializeField]
	private bool  perfectHit;
	[SerializeField]
	private GameObject  hitVfx;
	[SerializeField]
	private GameObject  missHitVfx;
	[SerializeField]
	private TrailRenderer  _trail;
	[SerializeField]
	private GameObject  body;
	[SerializeField]
	private GameObject  waterSplash;
	[SerializeField]
	private GameObject  notHittedToken;
	[SerializeField]
	private GameObject  hittedToken;
	[SerializeField]
	private GameObject  lastHitToken;
	public bool  isLastBall;
	public bool  wasHittedByPerfect;
	/// <summary>
	/// Once true, OnCollisionEnter ignores all further contacts.
	/// </summary>
	public bool  wasHitted;
	public bool  isBomb;
	[SerializeField]
	private Target  myTarget;
	private Vector3  pushVectorInSequence;
	
	private void Awake ()
	{
		// References are cached in Awake so Start and any public call made before Start can use
		// gameData, gameCore and _rigidbody.
		InitBall();
	}
	
	private void Start ()
	{
		CheckForStartPush();
		Rotate();
		
		if (notHittedToken != null)
		{
			currentToken = Instantiate(notHittedToken, body.transform.position, Quaternion.identity, transform);
		}
	}
	
	private void RiseFromWater ()
	{
		if (riseFromWater) StartCoroutine(RiseFromWaterCoroutine());
	}
	
	private IEnumerator RiseFromWaterCoroutine ()
	{
		// Body starts at spawnHeight below the root and rises to the root over riseFromWaterTimer
		// seconds.
		Vector3 startPos = new Vector3(_transform.position.x, spawnHeight, _transform.position.z);
		body.transform.position = startPos;
		
		if (waterSplash != null)
		{
			Instantiate(waterSplash, body.transform.position, Quaternion.identity);
		}
		
		float t = 0;
		
		do
		{
			t += Time.deltaTime;
			
			// The start point follows the root's z drift, so only height closes in; with a 1 s
			// timer, at t = 0.5 the body is halfway between spawnHeight and the root's y.
			body.transform.position = Vector3.Lerp(startPos + Vector3.forward * (_transform.position.z - startPos.z), _transform.position, t / riseFromWaterTimer);
			
			yield return 0;
		}	while (t < riseFromWaterTimer);
	}
	
	private void Rotate ()
	{
		Vector3 randomVector = gameData.RandomVector;
		// Component-wise product, e.g. random (0.5, -1, 0.2) with rotationVector (1, 2, 1) gives
		// (0.5, -2, 0.2), then scaled by the random push force.
		Vector3 torque = new Vector3(randomVector.x * rotationVector.x, randomVector.y * rotationVector.y, randomVector.z * rotationVector.z);
		_rigidbody.AddTorque(torque * gameData.RandomBallStartPushForce);
	}
	
	private void OnCollisionEnter (Collision collision)
	{
		hitPos = _transform.position;
		
		// Repeat contacts after a hit and contacts after the player died are ignored.
		if (wasHitted) return;
		
		if (!gameData.boyIsAlive) return;
		
		string tag = collision.gameObject.tag;
		
		if (tag == "Bit")
		{
			BounceStrongTargetMode();
		}
		else if (tag == "Boy")
		{
			BounceWeak();
			
			if (!gameData.isOnBoardingLevel)
			{
				// Clone players only change colour; no hit or death is reported.
				if (collision.gameObject.GetComponent<Boy>().isClone)
				{
					collision.gameObject.GetComponent<Boy>().StaggerColor();
				}
				else
				{
					if (!isBomb)
					{
						HitVfx();
						gameCore.BoyHit();
						if (isInSequence)
						{
							// The recorded reason depends on whether SequentialShot was called on
							// this ball.
							gameData.ReasonPlayerDied = gameData.ReasonSequenceShot;
						}
						else gameData.ReasonPlayerDied = gameData.ReasonNatural;
					}
					else
					{
						if (targetHitParticle != null)
						{
							Instantiate(targetHitParticle, body.transform.position, Quaternion.identity);
						}
						
						gameData.ReasonPlayerDied = gameData.ReasonBomb;
						gameCore.BombBoyHit();
					}
				}
			}
			else
			{
				gameCore.BoyHitOnBoarding();
			}
		}
		else if (tag == "BorderLeft" || tag == "BorderRight")
		{
			// Ends steering and magnet coroutines so gravity alone moves the ball during the 2 s
			// before the fade.
			StopAllCoroutines();
			_rigidbody.useGravity = true;
			Destroy(2f);
		}
	}
	
	private bool CheckHittedFromBack (Vector3 worldPosition)
	{
		// The result depends only on the ball's z velocity: with a threshold of 0, any ball moving
		// toward negative z returns true.
		if (_rigidbody.velocity.z < gameData.BallDistanceToNotBeHittedFromBack)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public void HitVfx ()
	{
		// The old token stops emitting but stays; the hitted token then becomes currentToken.
		if (currentToken != null)
			currentToken.GetComponent<ParticleSystem>().Stop();
		if (hittedToken != null)
		{
			currentToken = Instantiate(hittedToken, body.transform.position, Quaternion.identity, transform);
		}
		
		if (directionCorrectionCoroutine != null)
			StopCoroutine(directionCorrectionCoroutine);
		
		if (correctVerticalCoroutine != null)
			StopCoroutine(correctVerticalCoroutine);
		
		Instantiate(hitVfx, _transform.position, Quaternion.identity);
	}
	
	public void MissHitVfx ()
	{
		if (currentToken != null)
			currentToken.GetComponent<ParticleSystem>().Stop();
		
		if (directionCorrectionCoroutine != null)
			StopCoroutine(directionCorrectionCoroutine);
		
		if (correctVerticalCoroutine != null)
			StopCoroutine(correctVerticalCoroutine);
		
		Instantiate(missHitVfx, _transform.position, Quaternion.identity);
	}
	
	public void BounceStrong ()
	{
		HitVfx();
		_collider.enabled = false;
		wasHitted = true;
		Destroy(2f);
		_rigidbody.constraints = RigidbodyConstraints.None;
		// Keeps x speed and replaces y and z; with force 20 the new velocity is (x, 10, 20).
		_rigidbody.velocity = new Vector3(_rigidbody.velocity.x, 0, 0) + new Vector3(0, 0.5f, 1) * gameData.RandomBallBounceForce;
	}
	
	public void BackHitBounce ()
	{
		wasHitted = true;
		Destroy(2f);
		_rigidbody.constraints = RigidbodyConstraints.None;
		_rigidbody.useGravity = true;
		// Multiplying by 1000 then clamping keeps the direction and sets speed to 30; a zero
		// velocity stays zero.
		_rigidbody.velocity = Vector3.ClampMagnitude(_rigidbody.velocity * 1000, 30f);
	}
	
	public void BounceStrongTargetMode ()
	{
		gameObject.layer = 14;
		// Stops the player-steering coroutines before BounceStrongTargetModeAfterDelay may start
		// the magnet coroutine.
		StopAllCoroutines();
		_rigidbody.constraints = RigidbodyConstraints.None;
		wasHitted = true;
		BounceStrongTargetModeAfterDelay();
	}
	
	public void BounceStrongTargetModeAfterDelay ()
	{
		// Removes the ball from the spawner before the zone's ball count is checked.
		gameData.BallSpawner.RemoveBall(this);
		
		float bonusSpeedTargetMode = 1;
		
		// The ball that completes the zone flies 1.6 times faster.
		if (gameData.CurrentLevel.CurrentZoneNeedBalls == 1)
		{
			isLastBall = true;
			bonusSpeedTargetMode = 1.6f;
		}
		
		if (wasHittedByPerfect)
		{
			gameCore.PerfectHit(_transform.position);
			PerfectHit();
		}
		else
		{
			gameCore.NotPerfectHit(_transform.position);
		}
		
		HitVfx();
		wasHitted = true;
		// Example: velocity (5, 3, 10) gives normalized x 0.43, clamped to 0.4; y clamps to 0.2
		// and z to 1, so the direction is (0.4, 0.2, 1).
		Vector3 result = Vector3.right * _rigidbody.velocity.normalized.x;
		result = Vector3.ClampMagnitude(result, 0.4f);
		Vector3 vector = new Vector3(result.x, Mathf.Clamp(_rigidbody.velocity.y, 0.1f, 0.2f), Mathf.Clamp(_rigidbody.velocity.z, 0.75f, 1));
		// Scaling by 1000 then clamping sets speed to 60 along that direction, or 96 for the last
		// ball.
		_rigidbody.velocity = Vector3.ClampMagnitude(vector * 1000, 60f) * bonusSpeedTargetMode;
		
		if (!gameData.isOnBoardingLevel)
		{
			_collider.enabled = false;
			CalculateAndPushToNearestTarget();
			
			// A bomb that leaves the zone with no targets passes the zone at once.
			if (isBomb && gameData.CurrentLevel.CurrentPlayZone.Targets.Count < 1)
			{
				isLastBall = true;
				bonusSpeedTargetMode = 1.6f;
				gameCore.ZonePassed();
			}
		}
		else
		{
			// Onboarding: no target steering; the ball flies faster under gravity with its
			// collider off for 0.5 s.
			_rigidbody.velocity *= 1.6f;
			_rigidbody.useGravity = true;
			_collider.enabled = false;
			activateColliderDelayed = StartCoroutine(ActivateColliderDelayed());
		}
		
		if (isLastBall && gameData.CurrentLevel.isFinalZone)
		{
			if (lastHitToken != null)
			{
				currentToken = Instantiate(lastHitToken, body.transform.position, Quaternion.identity, transform);
			}
			
			// On the final zone the last ball is slowed slightly and followed by the final-hit
			// camera.
			_rigidbody.velocity *= 0.9f;
			
			if (myTarget != null)
			gameCore.FinalHitCam(_transform, myTarget.transform);
		}
	}
	
	private IEnumerator ActivateColliderDelayed ()
	{
		yield return new WaitForSeconds(0.5f);
		ActivateCollider();
	}
	
	private void ActivateCollider ()
	{
		// Re-enabling also resets mass to 1.
		_rigidbody.mass = 1;
		_collider.enabled = true;
	}
	
	/// <summary>
	/// Chooses the target whose x is closest to where the ball would be one second ahead (position
	/// plus velocity), takes the only target if there is one, and starts the fade if there are
	/// none.
	/// </summary>
	private void CalculateAndPushToNearestTarget ()
	{
		if (gameData.CurrentLevel.CurrentPlayZone.Targets.Count > 1)
		{
			myTarget = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
			Target target = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
			
			for (int i = 0; i < gameData.CurrentLevel.CurrentPlayZone.Targets.Count; i++)
			{
				Vector3 recalculatedPos = this._transform.position + _rigidbody.velocity;
				
				// Example: predicted x 2 with targets at x -3, 1 and 4 picks the one at 1; the
				// random start only matters for ties.
				if (Mathf.Abs(gameData.CurrentLevel.CurrentPlayZone.Targets[i].transform.position.x - recalculatedPos.x) < Mathf.Abs(target.transform.position.x - recalculatedPos.x))
				{
					target = gameData.CurrentLevel.CurrentPlayZone.Targets[i];
				}
			}
			myTarget = target;
		}
		else if (gameData.CurrentLevel.CurrentPlayZone.Targets.Count > 0)
		{
			myTarget = gameData.CurrentLevel.CurrentPlayZone.Targets[0];
		}
		else
		{
			Destroy(0f);
		}
		
		if (!isBomb)
		{
			if (myTarget != null)
				myTarget.SetAsAGoal();
		}
		else
		{
			if (myTarget != null)
				myTarget.SetAsAGoalForBomb();
		}
		
		if (myTarget != null)
			StartCoroutine(MagnetToTarget(myTarget.RandomSpawnPoint));
	}
	
	/// <summary>
	/// Picks a target by the ball's quadrant around the player (left/right in x, front/back in z)
	/// and the player's rotation direction; exact matches on an axis fall back to a random target.
	/// </summary>
	private void CalculateAndPushToTarget ()
	{
		if (gameData.CurrentLevel.CurrentPlayZone.Targets.Count > 1)
		{
			if (gameData.Boy.isRotatingRight)
			{
				if (_transform.position.x < gameData.Boy.transform.position.x && _transform.position.z > gameData.Boy.transform.position.z)
				{
					myTarget = CalculateMiddleTarget();
				}
				else if (_transform.position.x > gameData.Boy.transform.position.x && _transform.position.z > gameData.Boy.transform.position.z)
				{
					myTarget = CalculateRightTarget();
				}
				else if (_transform.position.x > gameData.Boy.transform.position.x && _transform.position.z < gameData.Boy.transform.position.z)
				{
					myTarget = CalculateLeftTarget();
				}
				else if (_transform.position.x < gameData.Boy.transform.position.x && _transform.position.z < gameData.Boy.transform.position.z)
				{
					myTarget = CalculateLeftTarget();
				}
				else
				{
					myTarget = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
				}
			}
			else
			{
				if (_transform.position.x < gameData.Boy.transform.position.x && _transform.position.z > gameData.Boy.transform.position.z)
				{
					myTarget = CalculateLeftTarget();
				}
				else if (_transform.position.x > gameData.Boy.transform.position.x && _transform.position.z > gameData.Boy.transform.position.z)
				{
					myTarget = CalculateMiddleTarget();
				}
				else if (_transform.position.x > gameData.Boy.transform.position.x && _transform.position.z < gameData.Boy.transform.position.z)
				{
					myTarget = CalculateRightTarget();
				}
				else if (_transform.position.x < gameData.Boy.transform.position.x && _transform.position.z < gameData.Boy.transform.position.z)
				{
					myTarget = CalculateRightTarget();
				}
				else
				{
					myTarget = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
				}
			}
		}
		else if (gameData.CurrentLevel.CurrentPlayZone.Targets.Count > 0)
		{
			myTarget = gameData.CurrentLevel.CurrentPlayZone.Targets[0];
		}
		else
		{
			Destroy(0f);
		}
		
		if (!isBomb)
			myTarget.SetAsAGoal();
		else
			myTarget.SetAsAGoalForBomb();
		
		StartCoroutine(MagnetToTarget(myTarget.RandomSpawnPoint));
	}
	
	private Target CalculateRightTarget ()
	{
		// Returns the target with the largest x; the random start only decides ties.
		Target target = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
		
		for (int i = 0; i < gameData.CurrentLevel.CurrentPlayZone.Targets.Count; i++)
		{
			if (gameData.CurrentLevel.CurrentPlayZone.Targets[i].transform.position.x > target.transform.position.x)
			{
				target = gameData.CurrentLevel.CurrentPlayZone.Targets[i];
			}
		}
		
		return target;
	}
	
	private Target CalculateLeftTarget ()
	{
		// Returns the target with the smallest x.
		Target target = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
		
		for (int i = 0; i < gameData.CurrentLevel.CurrentPlayZone.Targets.Count; i++)
		{
			if (gameData.CurrentLevel.CurrentPlayZone.Targets[i].transform.position.x < target.transform.position.x)
			{
				target = gameData.CurrentLevel.CurrentPlayZone.Targets[i];
			}
		}
		
		return target;
	}
	
	private Target CalculateMiddleTarget ()
	{
		// Despite the name, returns the target with the lowest y.
		Target target = gameData.CurrentLevel.CurrentPlayZone.RandomTarget;
		
		for (int i = 0; i < gameData.CurrentLevel.CurrentPlayZone.Targets.Count; i++)
		{
			if (gameData.CurrentLevel.CurrentPlayZone.Targets[i].transform.position.y < target.transform.position.y)
			{
				target = gameData.CurrentLevel.CurrentPlayZone.Targets[i];
			}
		}
		
		return target;
	}
	
	/// <summary>
	/// A null goal ends the coroutine at once with the velocity left unchanged.
	/// </summary>
	private IEnumerator MagnetToTarget (Transform goal)
	{
		if (goal != null)
		{
			_transform.position = hitPos;
			float startDistance = goal.position.z - _transform.position.z;
			Vector3 startVelocity = _rigidbody.velocity.normalized;
			float magnitude = _rigidbody.velocity.magnitude;
			
			while (true)
			{
				float distance = goal.position.z - _transform.position.z;
				
				if (distance <= 0.3f)
				{
					ProcessHit();
				}
				
				Vector3 newVector = (goal.position - _transform.position).normalized;
				// Blend weight is the remaining share of the start z distance: with 20 at start
				// and 10 now, the direction is halfway between the bounce direction and the line
				// to the goal, reaching the goal line as distance nears 0.
				Vector3 lerpedVelocity = Vector3.Lerp(newVector, startVelocity, distance / startDistance);
				// Scaling by 1000 then clamping keeps speed at the bounce-time magnitude.
				_rigidbody.velocity = Vector3.ClampMagnitude(lerpedVelocity * 1000f, magnitude);
				
				yield return 0;
			}
		}
	}
	
	private void ProcessHit ()
	{
		// Stops the magnet loop, which would otherwise keep calling ProcessHit each frame.
		StopAllCoroutines();
		
		if (!isBomb)
		{
			if (!perfectHit)
				myTarget.ProcessHit();
			else
				myTarget.PerfectHit();
		}
		else
		{
			myTarget.BombHit();
		}
		
		if (isLastBall)
		{
			gameCore.LastBallHitted();
		}
		
		if (targetHitParticle != null)
		{
			Instantiate(targetHitParticle, body.transform.position, Quaternion.identity);
		}
		
		gameData.AudioManager.PlayTargetHit();
		// A GameObject argument resolves to UnityEngine.Object.Destroy, so the ball is removed
		// without the shrink animation.
		Destroy(gameObject);
	}
	
	public void PerfectHit ()
	{
		perfectHit = true;
		perfectFire.SetActive(true);
	}
	
	private void BounceWeak ()
	{
		if (currentToken != null)
			currentToken.GetComponent<ParticleSystem>().Stop();
		
		// Outside onboarding the ball passes through everything and fades after 4 s; onboarding
		// keeps it alive with its collider on.
		if (!gameData.isOnBoardingLevel)
		{
			_collider.enabled = false;
			Destroy(4f);
		}
		else
		{
			wasHitted = true;
			gameObject.layer = 14;
		}
		
		wasHitted = true;
		_rigidbody.useGravity = true;
		_rigidbody.constraints = RigidbodyConstraints.None;
		// With force 10 the ball keeps its x speed and moves at (x, -2, 10), forward and slightly
		// down.
		_rigidbody.velocity = new Vector3(_rigidbody.velocity.x, 0, 0) + new Vector3(0, -0.2f, 1) * gameData.RandomBallBounceWeakForce;
		
		if (directionCorrectionCoroutine != null)
			StopCoroutine(directionCorrectionCoroutine);
		
		if (correctVerticalCoroutine != null)
			StopCoroutine(correctVerticalCoroutine);
	}
	
	private void InitBall ()
	{
		// Expects one GameData and one GameCore in the scene; FindObjectOfType returns the first
		// found.
		gameData = FindObjectOfType<GameData>();
		gameCore = FindObjectOfType<GameCore>();
		_transform = GetComponent<Transform>();
		_collider = GetComponent<Collider>();
		_rigidbody = GetComponent<Rigidbody>();
	}
	
	public void StartPush ()
	{
		// StartPush, StartPushFromTarget and SequentialShot only set flags; they take effect only
		// if called before Start.
		pushOnStart = true;
	}
	
	public void StartPushFromTarget (float ballSpawnHeight)
	{
		pushOnStartToPlayerPos = true;
		targetSpawnHeight = ballSpawnHeight;
	}
	
	public void SequentialShot (Vector3 shootDirection)
	{
		pushVectorInSequence = shootDirection;
		isInSequence = true;
	}
	
	private void CheckForStartPush ()
	{
		if (pushOnStart)
		{
			PushForward();
		}
		
		if (pushOnStartToPlayerPos)
		{
			Instantiate(smokeParticle, _transform.position, Quaternion.identity);
			PushToPlayer();
		}
	}
	
	private void PushForward ()
	{
		// Adds along world -z on top of any existing velocity.
		_rigidbody.velocity += Vector3.back * gameData.RandomBallStartPushForce;
	}
	
	private void PushToPlayer ()
	{
		Vector3 vectorForward = Vector3.zero;
		Vector3 offset = Vector3.zero;
		
		if (isInSequence)
		{
			vectorForward = pushVectorInSequence;
		}
		else
		{
			Vector3 vectorToPlayer = gameData.Boy.transform.position - _transform.position;
			int sign;
			
			// The miss offset moves the aim point along x toward the ball's side of the player.
			if (gameData.Boy.transform.position.x > _transform.position.x)
			{
				sign = -1;
			}
			else
			{
				sign = 1;
			}
			
			offset = CheckForMissHit(sign);
			
			// Adds the offset along world +z.
			Vector3 verticalOffset = Vector3.forward * gameData.BallSpawnPushVerticalOffset;
			vectorForward = (vectorToPlayer + offset + verticalOffset).normalized;
		}
		
		// Drops y so the push is horizontal; height is handled by CorrectVertical.
		vectorForward = new Vector3(vectorForward.x, 0, vectorForward.z);
		float speedModifier;
		
		if (!gameData.isOnBoardingLevel)
		{
			if (gameData.isEasyLevel)
			{
				// Easy levels use a per-level multiplier indexed by Level; onboarding always uses
				// index 0.
				speedModifier = gameData.RandomBallStartPushForce * gameData.SpeedModifierOnEasyLevels[gameData.Level];
			}
			else
			{
				speedModifier = gameData.RandomBallStartPushForce * gameData.SpeedModifierCalculated;
			}
		}
		else
		{
			speedModifier = gameData.RandomBallStartPushForce * gameData.SpeedModifierOnEasyLevels[0];
		}
		
		_rigidbody.velocity += vectorForward * speedModifier;
		// The same offset is passed on so the steering keeps aiming at the offset point, not the
		// player.
		directionCorrectionCoroutine = StartCoroutine(SlightCorrectMoveVectorToPlayer(offset));
		correctVerticalCoroutine = StartCoroutine(CorrectVertical());
	}
	
	private Vector3 CheckForMissHit (int sign)
	{
		if (!gameData.isOnBoardingLevel)
		{
			// Random.value is in [0, 1], so a chance of 0.3 uses the miss width about 30% of the
			// time.
			if (Random.value <= gameData.BallSpawnMissWidthChance)
			{
				return Vector3.right * gameData.BallSpawnMissWidth * sign;
			}
			else
			{
				return Vector3.right * gameData.BallSpawnRandomWidth * sign;
			}
		}
		else
		{
			return Vector3.right * gameData.BallSpawnRandomWidth * sign;
		}
	}
	
	private IEnumerator SlightCorrectMoveVectorToPlayer (Vector3 horizontalOffset)
	{
		// Direction and start values are fixed at launch; each frame the velocity turns partway
		// toward that direction and its speed falls from the launch speed toward
		// BallRandomNearBoySpeed as the ball closes in.
		float magnitude = _rigidbody.velocity.magnitude;
		float startDistance = Vector3.Distance(gameData.Boy.transform.position, _transform.position);
		Vector3 direction = gameData.Boy.transform.position + horizontalOffset - _transform.position;
		
		while (true)
		{
			if (gameData.boyIsAlive)
			{
				Vector3 correctedVelocity = Vector3.Lerp(_rigidbody.velocity, direction, gameData.BallMoveDirectionCorrectionPercent).normalized;
				float currentDistance = Vector3.Distance(gameData.Boy.transform.position, _transform.position);
				// Example: launch speed 30, near speed 10, half the start distance left gives 20;
				// Mathf.Lerp clamps t, so moving away never exceeds 30.
				float clampVelocity = Mathf.Lerp(gameData.BallRandomNearBoySpeed , magnitude, currentDistance / startDistance);
				_rigidbody.velocity = Vector3.ClampMagnitude(correctedVelocity * 1000f, clampVelocity);
			}
			else
			{
				// Stops every coroutine on the ball once the player is dead, including this loop.
				StopAllCoroutines();
			}
			yield return 0;
		}
	}
	
	private IEnumerator CorrectVertical ()
	{
		float startDistance = Vector3.Distance(gameData.Boy.transform.position, _transform.position);
		float startY = _transform.position.y;
		
		while (true)
		{
			float distance = Vector3.Distance(gameData.Boy.transform.position, transform.position);
			// Target height runs from startY at launch to 2 above the player at contact, but is
			// then capped at the player's y.
			float newY = Mathf.Lerp(gameData.Boy.transform.position.y + 2, startY, distance / startDistance);
			_transform.position = new Vector3(_transform.position.x, newY, _transform.position.z);
			
			if (_transform.position.y > gameData.Boy.transform.position.y)
			{
				// Example: startY 0, player y 1, half the distance left: the lerp gives 1.5,
				// capped to 1.
				_transform.position = new Vector3(_transform.position.x, gameData.Boy.transform.position.y, _transform.position.z);
			}
			
			yield return 0;
		}
	}
	
	public void Destroy (float pause = 0f)
	{
		// The collider goes off at once, even if a fade is already pending.
		_collider.enabled = false;
		
		if (destroyCoroutine == null)
			destroyCoroutine = StartCoroutine(DestroyAnimCoroutine(pause));
	}
	
	private IEnumerator DestroyAnimCoroutine (float pause)
	{
		_collider.enabled = false;
		yield return new WaitForSeconds(pause);
		
		float t = 0;
		// Stays zero when there is no token; it is only used when currentToken exists.
		Vector3 tokenStartScale = new Vector3();
		
		if (currentToken != null)
		{
			tokenStartScale = currentToken.transform.localScale;
		}
		
		Vector3 startScale = _transform.localScale;
		float trailBaseWidth = _trail.widthMultiplier;
		
		do
		{
			t += Time.deltaTime;
			_transform.localScale = Vector3.Lerp(startScale, Vector3.zero, t / destroyTimer);
			_trail.widthMultiplier = Mathf.Lerp(trailBaseWidth, 0f, t / destroyTimer);
			
			if (currentToken != null)
			{
				currentToken.transform.localScale = Vector3.Lerp(tokenStartScale, Vector3.zero, t / destroyTimer);
			}
			
			yield return 0;
		} while (t < destroyTimer);
		
		// Removes the ball after ball, trail and token have shrunk to zero.
		Destroy(gameObject);
	}
}
