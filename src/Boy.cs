/*
 * Drives a player character: it steers along X with a yaw turn, is held back by border triggers,
 * and runs timed power-ups that enlarge the attached bit, spin the body, or spawn two scaled-down
 * clone players that copy its steering. Each power-up timer is a coroutine that only counts while
 * GameData.BoyIsPlaying is true, and its end routine reports to GameCore.PowerUpOver. Other
 * coroutines push the body back along Z with a color flash, ease its rotation back to identity, or
 * slide it to the next play zone and then call GameCore.PlayerMovedToNextStage. FreezeBit stores
 * the bit's constraints and UnfreezeBit restores them, so they are meant to be called as a pair.
 * DeathAnim ends the power-ups, removes the joints and throws the body back under physics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Boy : MonoBehaviour
{
    [SerializeField] private Rigidbody bitRigidbody = null;
    [SerializeField] private Collider[] bitColliders = null;
    /// <summary>
    /// Stays off until DeathAnim, which turns it on after disabling every collider in bitColliders.
    /// </summary>
    [SerializeField] private Collider bitDeathCollider = null;
    [SerializeField] private Perfect perfect = null;
    [SerializeField] private MeshRenderer[] allBoyParts = null;
    [SerializeField] private GameObject myBall = null;
    /// <summary>
    /// Its connectedAnchor is set by hand for each bit size state, so auto-configuration is
    /// switched off wherever the anchor changes.
    /// </summary>
    [Header("SuperSize")] [SerializeField] private CharacterJoint stackJoint = null;
    [SerializeField] private Transform bitTransform = null;
    /// <summary>
    /// Local positions of the bit in the super and normal size states; SuperBitPowerUp and
    /// SmallBitSize switch between them.
    /// </summary>
    private Vector3 bitSuperSizePosition = new Vector3(0f, 0f, 3.65f);
    private Vector3 bitStartSizePosition = new Vector3(0f, 0f, 2.104f);
    [SerializeField] private Vector3 bitSuperSizeScale = new Vector3(2f, 2f, 2f);
    [SerializeField] private Vector3 bitStartSizeScale = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// Awake replaces this list with every SpringJoint under bitTransform, so what the inspector
    /// assigns here is not kept.
    /// </summary>
    [SerializeField] private List<SpringJoint> bitJoints = new List<SpringJoint>();
    /// <summary>
    /// Spring and tolerance of each joint, stored at the same index as in bitJoints when Awake
    /// runs, so SmallBitSize can restore them.
    /// </summary>
    private List<float> bitJointsTolerance = new List<float>();
    private List<float> bitJointsSpring = new List<float>();
    /// <summary>
    /// Written by FreezeBit and read by UnfreezeBit; before any FreezeBit call it holds the enum
    /// default, RigidbodyConstraints.None.
    /// </summary>
    private RigidbodyConstraints bitConstrains;
    /// <summary>
    /// During super spin this flag picks the direction SuperSpinIsActiveTimer turns each frame;
    /// MoveRight and MoveLeft only flip it.
    /// </summary>
    public bool isRotatingRight = false;
    private bool superSpinIsOn = false;

    /// <summary>
    /// Original material color of each entry in allBoyParts, at the same index, used by
    /// StaggerColor to fade back.
    /// </summary>
    private List<Color> boyPartsColors = new List<Color>();

    private GameData gameData;
    private GameCore gameCore;

    private Transform _transform;
    private Rigidbody _rigidbody;
    private Collider _collider;

    [SerializeField] private bool canMoveRight = true;
    [SerializeField] private bool canMoveLeft = true;
    /// <summary>
    /// Last direction moved; a change of direction zeroes the rigidbody velocity once.
    /// </summary>
    private bool moveRight = false;

    [SerializeField] private float resetRotaionTimer = .7f;
    private Coroutine resetRotationCoroutine;

    [SerializeField] private float moveToNextZoneTimer = 1f;
    private Coroutine moveToNextZoneCoroutine;

    private Coroutine staggerCoroutine;
    private Coroutine staggerColorCoroutine;

    private Coroutine superBitTimer;
    private Coroutine superSpinTimer;

    private GameObject hurricaneParticle;

    /// <summary>
    /// Clones spawned by this player; each entry is destroyed through its parent root and the list
    /// is then cleared.
    /// </summary>
    private List<Boy> clones = new List<Boy>();
    private Coroutine superClonesTimer;
    public bool isClone = false;

    public GameObject BallPrefab
    {
        get { return myBall; }
    }

    public bool CanMoveRight
    {
        get { return canMoveRight; }
        // Blocking right movement also tells the ball spawner to aim left; unblocking does not
        // notify it.
        set
        {
            if (!value)
            {
                gameData.BallSpawner.SpawnDirectionToLeft();
            }

            canMoveRight = value;
        }
    }

    public bool CanMoveLeft
    {
        get { return canMoveLeft; }
        set
        {
            if (!value)
            {
                gameData.BallSpawner.SpawnDirectionToRight();
            }

            canMoveLeft = value;
        }
    }

    /// <summary>
    /// GameData and GameCore are found by scene search, so both must exist before this Awake runs.
    /// </summary>
    private void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();

        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();
        // Each joint's starting spring and tolerance is read here, before any power-up changes
        // them.
        bitJoints = new List<SpringJoint>(bitTransform.GetComponentsInChildren<SpringJoint>());
        for (int i = 0; i < bitJoints.Count; i++)
        {
            bitJointsSpring.Add(bitJoints[i].spring);
            bitJointsTolerance.Add(bitJoints[i].tolerance);
        }

        SaveColors();
        // When the debug flag is off, every MeshRenderer under the parent is hidden, both the body
        // and the bit.
        if (!gameData.DEBUG_showPlayer)
        {
            var allMeshes = transform.parent.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mesh in allMeshes)
            {
                mesh.enabled = false;
            }
        }
    }

    /// <summary>
    /// Sets  next super bit powerup
    /// </summary>
    public void SuperBitPowerUp()
    {
        // The bit takes the body's rotation before it is moved and scaled, so it is enlarged lined
        // up with the body.
        bitTransform.localRotation = _transform.localRotation;
        stackJoint.autoConfigureConnectedAnchor = false;
        bitTransform.localPosition = bitSuperSizePosition;
        bitTransform.localScale = bitSuperSizeScale;
        stackJoint.connectedAnchor = new Vector3(0f, 0f, -1.575f);
        // Every joint gets spring 100; joints whose spring is not exactly 500 also lose their
        // tolerance, while those at 500 keep theirs.
        for (int i = 0; i < bitJoints.Count; i++)
        {
            if (bitJoints[i].spring != 500)
            {
                bitJoints[i].spring = 100f;
                bitJoints[i].tolerance = 0f;
            }
            else
            {
                bitJoints[i].spring = 100f;
            }
        }

        // A running timer is stopped, so picking the power-up up again restarts the full duration
        // instead of running two timers.
        if (superBitTimer != null)
        {
            StopCoroutine(superBitTimer);
        }

        superBitTimer = StartCoroutine(SuperBitIsActiveTimer());
    }

    /// <summary>
    ///игрок получил PowerUp вращения главные персонажа вокруг вертикальной оси
    /// </summary>
    public void SuperSpinPowerUp()
    {
        superSpinIsOn = true;
        if (superSpinTimer != null)
        {
            StopCoroutine(superSpinTimer);
        }

        superSpinTimer = StartCoroutine(SuperSpinIsActiveTimer());

        // Only one hurricane effect exists at a time; it is placed half the body's Y scale below
        // its center and parented so it follows. For example, a scale of 2 puts it 1 unit lower.
        if (hurricaneParticle != null)
        {
            Destroy(hurricaneParticle);
        }

        hurricaneParticle = Instantiate(gameData.HurricaneVfx,
            _transform.position + Vector3.down * _transform.localScale.y / 2,
            Quaternion.identity, _transform);
    }

    public void SuperClonesPowerUp()
    {
        // A clones power-up already running is ended first, which destroys its clones and calls
        // PowerUpOver, before two new clones are made.
        if (superClonesTimer != null)
        {
            StopCoroutine(superClonesTimer);
            SuperClonesIsOver();
        }

        superClonesTimer = StartCoroutine(SuperClonesIsActiveTimer());
        // X and Y come from the body and Z comes from the current level's play position.
        Vector3 newClonesPosition = new Vector3(_transform.position.x, _transform.position.y,
            gameData.CurrentLevel.CurrentPlayPos.position.z);

        // One clone spawns ClonesSpawnDistance to the right and one the same distance to the left;
        // the Boy is found in the spawned prefab's children, so the scale is applied to its parent
        // root.
        Boy clone = Instantiate(gameData.CurrentPlayer, newClonesPosition + Vector3.right * gameData.ClonesSpawnDistance,
                _transform.rotation).GetComponentInChildren<Boy>();
        clone.SetClone();
        clone.transform.parent.localScale *= gameData.ClonesScale;
        clones.Add(clone);

        clone = Instantiate(gameData.CurrentPlayer, newClonesPosition + Vector3.left * gameData.ClonesSpawnDistance,
                _transform.rotation).GetComponentInChildren<Boy>();
        clone.SetClone();
        clone.transform.parent.localScale *= gameData.ClonesScale;
        clones.Add(clone);
    }
    
    /// <summary>
    /// Gives a clone the same joint tuning as the super bit, with its own anchor; the bit's scale
    /// and position are left as they are.
    /// </summary>
    public void SetClone()
    {
        isClone = true;
        stackJoint.autoConfigureConnectedAnchor = false;
        stackJoint.connectedAnchor = new Vector3(0f, 0f, -1.2f);
        for (int i = 0; i < bitJoints.Count; i++)
        {
            if (bitJoints[i].spring != 500)
            {
                bitJoints[i].spring = 100f;
                bitJoints[i].tolerance = 0f;
            }
            else
            {
                bitJoints[i].spring = 100f;
            }
        }
    }

    public void DestroyClones()
    {
        // Like DestroyClone and SuperClonesIsOver, this destroys the clone's parent root, so no
        // part of the clone stays in the scene.
        if (clones.Count > 0)
        {
            for (int i = 0; i < clones.Count; i++)
            {
                Destroy(clones[i].transform.parent.gameObject);
            }

            clones.Clear();
        }
    }

    /// <summary>
    /// Losing the last clone ends the power-up early through SuperClonesIsOver.
    /// </summary>
    public void DestroyClone(Boy clone)
    {
        gameData.AudioManager.PlayMaleHurt();
        gameData.AudioManager.PlayTargetHit();
        clones.Remove(clone);
        Destroy(clone.transform.parent.gameObject);
        if (clones.Count < 1)
        {
            SuperClonesIsOver();
        }
    }

    /// <summary>
    /// Returns player's size to basical size
    /// </summary>
    public void SmallBitSize()
    {
        // Runs when the super bit timer expires; it reports the end, then restores each joint's
        // saved spring and tolerance by index.
        gameCore.PowerUpOver();
        bitTransform.localRotation = _transform.localRotation;
        stackJoint.autoConfigureConnectedAnchor = false;
        bitTransform.localPosition = bitStartSizePosition;
        bitTransform.localScale = bitStartSizeScale;
        stackJoint.connectedAnchor = new Vector3(0f, 0f, -1.604f);
        for (int i = 0; i < bitJoints.Count; i++)
        {
            bitJoints[i].spring = bitJointsSpring[i];
            bitJoints[i].tolerance = bitJointsTolerance[i];
        }
    }

    private void SuperSpinIsOver()
    {
        superSpinIsOn = false;
        if (hurricaneParticle != null)
        {
            Destroy(hurricaneParticle);
        }

        gameCore.PowerUpOver();
    }

    /// <summary>
    /// Reports PowerUpOver even when the list is already empty; entries destroyed elsewhere compare
    /// equal to null under Unity's equality check and are skipped.
    /// </summary>
    private void SuperClonesIsOver()
    {
        if (superClonesTimer != null)
        {
            StopCoroutine(superClonesTimer);
        }

        foreach (Boy clone in clones)
        {
            if (clone != null)
            {
                Destroy(clone.transform.parent.gameObject);
            }
        }

        clones.Clear();
        gameCore.PowerUpOver();
    }

    /// <summary>
    /// Unlike SuperClonesIsOver, this reports PowerUpOver only when clones exist, so changing zone
    /// or dying with no clones sends no end signal.
    /// </summary>
    private void NextStageSuperClonesIsOver()
    {
        if (superClonesTimer != null)
        {
            StopCoroutine(superClonesTimer);
        }

        if (clones.Count > 0)
        {
            gameCore.PowerUpOver();
            foreach (Boy clone in clones)
            {
                if (clone != null)
                {
                    Destroy(clone.transform.parent.gameObject);
                }
            }

            clones.Clear();
        }
    }

    /// <summary>
    /// Each loop waits one frame and counts time only while the boy is playing. The do-while runs
    /// at least one frame, even if PowerUpTimer is zero. For example, a timer of 5 lasts about 300
    /// playing frames at 60 fps.
    /// </summary>
    private IEnumerator SuperBitIsActiveTimer()
    {
        float t = 0f;
        do
        {
            if (gameData.BoyIsPlaying)
                t += Time.deltaTime;
            yield return 0;
        } while (t < gameData.PowerUpTimer);

        SmallBitSize();
    }

    private IEnumerator SuperClonesIsActiveTimer()
    {
        float t = 0f;
        do
        {
            if (gameData.BoyIsPlaying)
                t += Time.deltaTime;
            yield return 0;
        } while (t < gameData.PowerUpTimer);

        SuperClonesIsOver();
    }

    /// <summary>
    /// The rotation runs every frame for the whole power-up, whether or not time is being counted
    /// that frame.
    /// </summary>
    private IEnumerator SuperSpinIsActiveTimer()
    {
        float t = 0f;
        do
        {
            if (gameData.BoyIsPlaying)
                t += Time.deltaTime;
            if (isRotatingRight)
            {
                RotateRight();
            }
            else
            {
                RotateLeft();
            }

            yield return 0;
        } while (t < gameData.PowerUpTimer);

        SuperSpinIsOver();
    }

    private void SaveColors()
    {
        for (int i = 0; i < allBoyParts.Length; i++)
        {
            boyPartsColors.Add(allBoyParts[i].material.color);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        string tag = other.gameObject.tag;
        if (tag == "BorderLeft")
        {
            CanMoveLeft = false;
        }
        else if (tag == "BorderRight")
        {
            CanMoveRight = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        string tag = other.gameObject.tag;
        if (tag == "BorderLeft")
        {
            CanMoveLeft = true;
        }
        else if (tag == "BorderRight")
        {
            CanMoveRight = true;
        }
    }

    /// <summary>
    /// While spinning, this only sets the turn direction and the spin timer does the turning. The
    /// same call is passed on to every clone that still exists.
    /// </summary>
    public void MoveRight()
    {
        if (superSpinIsOn)
        {
            isRotatingRight = true;
        }
        else
        {
            RotateRight();
        }

        foreach (Boy clone in clones)
        {
            if (clone != null)
                clone.MoveRight();
        }

        if (CanMoveRight)
        {
            if (!moveRight)
            {
                _rigidbody.velocity = Vector3.zero;
                moveRight = true;
            }

            // The step is speed times frame time; for example, a BoyMoveSpeed of 5 and a deltaTime
            // of 0.02 move the body 0.1 units.
            _transform.position +=
                superSpinIsOn
                    ? Vector3.right * gameData.BoySuperSpinPowerUpMoveSpeed * Time.deltaTime
                    : Vector3.right * gameData.BoyMoveSpeed * Time.deltaTime;
        }
    }

    public void MoveLeft()
    {
        if (superSpinIsOn)
        {
            isRotatingRight = false;
        }
        else
        {
            RotateLeft();
        }

        foreach (Boy clone in clones)
        {
            if (clone != null)
                clone.MoveLeft();
        }

        if (CanMoveLeft)
        {
            if (moveRight)
            {
                _rigidbody.velocity = Vector3.zero;
                moveRight = false;
            }

            _transform.position +=
                superSpinIsOn
                    ? Vector3.left * gameData.BoySuperSpinPowerUpMoveSpeed * Time.deltaTime
                    : Vector3.left * gameData.BoyMoveSpeed * Time.deltaTime;
        }
    }

    /// <summary>
    /// Spin rates and normal rates share the same Y-axis turn; angular velocity is zeroed when the
    /// last move was to the left.
    /// </summary>
    private void RotateRight()
    {
        if (!moveRight)
        {
            _rigidbody.angularVelocity = Vector3.zero;
        }

        Vector3 rotation =
            superSpinIsOn
                ? Vector3.up * gameData.BoySuperSpinPowerUpRotationSpeed * Time.deltaTime
                : Vector3.up * gameData.BoyRotationSpeed * Time.deltaTime;

        _transform.Rotate(rotation);

        isRotatingRight = true;
    }

    private void RotateLeft()
    {
        if (moveRight)
        {
            _rigidbody.angularVelocity = Vector3.zero;
        }

        Vector3 rotation =
            superSpinIsOn
                ? Vector3.down * gameData.BoySuperSpinPowerUpRotationSpeed * Time.deltaTime
                : Vector3.down * gameData.BoyRotationSpeed * Time.deltaTime;

        _transform.Rotate(rotation);
        isRotatingRight = false;
    }

    public void Stagger()
    {
        StopStagger();
        staggerCoroutine = StartCoroutine(StaggerCoroutine());
        StaggerColor();
    }

    public void StaggerColor()
    {
        StopStaggerColor();
        staggerColorCoroutine = StartCoroutine(StaggerColorCoroutine());
    }

    public void StopStagger()
    {
        if (staggerCoroutine != null)
        {
            StopCoroutine(staggerCoroutine);
        }
    }

    public void StopStaggerColor()
    {
        if (staggerColorCoroutine != null)
        {
            StopCoroutine(staggerColorCoroutine);
        }
    }

    /// <summary>
    /// Pushes the body back along Z by BoyDistanceToFall / BoyBasicLifes over BoyStaggerTimer; for
    /// example, 6 / 3 moves it 2 units. Mathf.Lerp clamps, so the last frame stays at finishZ.
    /// </summary>
    private IEnumerator StaggerCoroutine()
    {
        float t = 0f;
        Transform playerTransform = _transform;
        float startZ = playerTransform.position.z;
        float finishZ = playerTransform.position.z - gameData.BoyDistanceToFall / gameData.BoyBasicLifes;
        do
        {
            t += Time.deltaTime;
            playerTransform.position = new Vector3(playerTransform.position.x, playerTransform.position.y,
                Mathf.Lerp(startZ, finishZ, t / gameData.BoyStaggerTimer));
            yield return 0;
        } while (t < gameData.BoyStaggerTimer);

        _rigidbody.velocity = Vector3.zero;
    }

    private IEnumerator StaggerColorCoroutine()
    {
        float t = 0f;
        do
        {
            t += Time.deltaTime;
            for (int i = 0; i < allBoyParts.Length; i++)
            {
                // Every call sets every part, so repeating it per part gives the same colors as
                // one call.
                StaggerColor(t / gameData.BoyStaggerColorTimer);
            }

            yield return 0;
        } while (t < gameData.BoyStaggerColorTimer);

        // A final call with 1 leaves each part exactly at its saved color.
        StaggerColor(1);
    }

    /// <summary>
    /// The starting tint is BoyStaggerColorLerpPercent of the way from the stagger color to the
    /// part's own color; lerp 0 gives that tint and 1 gives the original color.
    /// </summary>
    private void StaggerColor(float lerp)
    {
        for (int i = 0; i < allBoyParts.Length; i++)
        {
            allBoyParts[i].material.color = Color.Lerp(
                Color.Lerp(gameData.BoyStaggerColor, boyPartsColors[i], gameData.BoyStaggerColorLerpPercent),
                boyPartsColors[i],
                lerp);
        }
    }

    public void ResetMovement()
    {
        // A reset still running is stopped first, so two never write the rotation at once.
        if (resetRotationCoroutine != null) StopCoroutine(resetRotationCoroutine);
        resetRotationCoroutine = StartCoroutine(ResetRotationCoroutine());
        _rigidbody.velocity = Vector3.zero;
    }

    private IEnumerator ResetRotationCoroutine()
    {
        float t = 0f;
        Quaternion startRotation = _transform.rotation;
        do
        {
            t += Time.deltaTime;
            // The rotations are blended as quaternions, so a yaw of 350 takes the short way to 0.
            _transform.rotation = Quaternion.Lerp(startRotation, Quaternion.identity, t / resetRotaionTimer);
            yield return 0;
        } while (t < resetRotaionTimer);

        // After the loop the rotation is set exactly to zero Euler angles.
        _transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    public void MoveToNextZone(Vector3 nextPlayPos)
    {
        NextStageSuperClonesIsOver();
        // Kinematic mode keeps physics from acting on the body while the coroutine moves it.
        _rigidbody.isKinematic = true;
        Vector3 nextPos = new Vector3(_transform.position.x, _transform.position.y, nextPlayPos.z);
        moveToNextZoneCoroutine = StartCoroutine(MoveToNextZoneCoroutine(nextPos));
    }

    /// <summary>
    /// Only Z changes. The position is set before t advances, so the first frame uses t = 0 and the
    /// last loop frame can stop short, which the assignment after the loop corrects. GameCore is
    /// told about the move before physics is turned back on.
    /// </summary>
    private IEnumerator MoveToNextZoneCoroutine(Vector3 nextPos)
    {
        float t = 0f;
        Vector3 startPos = _transform.position;
        do
        {
            _transform.position = new Vector3(_transform.position.x, _transform.position.y,
                Mathf.Lerp(startPos.z, nextPos.z, t / gameData.BoyMoveToNextZoneTimer));
            t += Time.deltaTime;
            yield return 0;
        } while (t < gameData.BoyMoveToNextZoneTimer);

        _transform.position = new Vector3(_transform.position.x, _transform.position.y, nextPos.z);
        gameCore.PlayerMovedToNextStage();
        _rigidbody.isKinematic = false;
    }

    //unfreeze stick before bit's jump
    public void UnfreezeBit()
    {
        // The bit's parent object is moved under this body's parent and tilted level to yaw only,
        // and the constraints saved by FreezeBit are restored.
        bitRigidbody.transform.parent.parent = transform.parent;
        bitRigidbody.transform.rotation =
            Quaternion.Euler(0, bitRigidbody.transform.rotation.eulerAngles.y, 0);
        bitRigidbody.constraints = bitConstrains;
    }

    //freeze bit before colliding in target
    public void FreezeBit()
    {
        // The constraints are saved before everything is frozen, and the bit's parent is attached
        // to this body so it moves with it.
        bitConstrains = bitRigidbody.constraints;
        bitRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        bitRigidbody.transform.parent.parent = transform;
    }

    public void DeathAnim()
    {
        if (superSpinIsOn)
        {
            SuperSpinIsOver();
        }

        // Clones are removed before the physics teardown; ending a spin that is running also
        // reports its end.
        NextStageSuperClonesIsOver();

        StaggerColor();
        _rigidbody.isKinematic = false;
        _rigidbody.useGravity = true;
        _rigidbody.constraints = RigidbodyConstraints.None;
        bitRigidbody.constraints = RigidbodyConstraints.None;
        bitRigidbody.useGravity = true;
        perfect.StopPerfectHit();
        perfect.DeactivatePerfect();
        // Removing the spring joints and the body's CharacterJoint lets the bit and the body fall
        // separately.
        SpringJoint[] joints = bitRigidbody.gameObject.GetComponents<SpringJoint>();
        foreach (SpringJoint joint in joints)
        {
            Destroy(joint);
        }

        foreach (Collider col in bitColliders)
        {
            col.enabled = false;
        }

        bitDeathCollider.enabled = true;
        Destroy(GetComponentInChildren<CharacterJoint>());
        // Velocity is scaled by 100 and capped at 15, plus a backward push capped at
        // BoyDeathFallBackPower. For example, (0.1,0,0) becomes (10,0,0), and a power of 8 adds
        // (0,0,-8).
        _rigidbody.velocity = Vector3.ClampMagnitude(_rigidbody.velocity * 100, 15) +
                              Vector3.ClampMagnitude(Vector3.back * 100, gameData.BoyDeathFallBackPower);
        _rigidbody.angularVelocity = Vector3.ClampMagnitude(_rigidbody.angularVelocity * 100, 10);
    }

    public void UpdatePerfect()
    {
        // The perfect indicator is only updated while the debug show-player flag is on.
        if (gameData.DEBUG_showPlayer)
        {
            perfect.UpdatePerfect();
        }
    }
}
