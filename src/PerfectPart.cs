/*
 * A trigger zone that marks a Ball as inside it while the two overlap. On request it checks the
 * ball two physics steps later. A ball whose z velocity is zero or less gets a back-hit bounce,
 * and every checked ball gets a strong bounce and a perfect hit, which is also reported to
 * GameCore at the ball's position.
 */
using System.Collections;
using UnityEngine;

public class PerfectPart : MonoBehaviour
{
    bool isPerfect = false;

    GameData gameData;
    GameCore gameCore;

    Transform _transform;
    Collider _collider;
    
    void Awake()
    {
        gameData = FindObjectOfType<GameData>();
        gameCore = FindObjectOfType<GameCore>();

        _transform = GetComponent<Transform>();
        _collider = GetComponent<Collider>();
    }
    void OnTriggerEnter(Collider other)
    {
        // Entries are ignored once boyIsAlive is false, but the exit handler still clears the
        // flag.
        if (!gameData.boyIsAlive)
        {
            return;
        }

        // Any object tagged Ball must carry a Ball component, because its flag is set without a
        // null check.
        if (other.gameObject.tag == "Ball")
        {
            Ball ball = other.GetComponent<Ball>();

            ball.wasHittedByPerfect = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Ball")
        {
            Ball ball = other.GetComponent<Ball>();
            
            ball.wasHittedByPerfect = false;
        }
    }

    void CheckHittedFromBack(Ball ball)
    {
        if (ball._rigidbody.velocity.z <= 0)
        {
            ball.BackHitBounce();
        }

        ball.BounceStrongTargetMode();
        
        ball.PerfectHit();
        
        gameCore.PerfectHit(ball.transform.position);
    }

    public void CheckHittedFromBackDelayed(Ball ball)
    {
        StartCoroutine(CheckHittedFromBackDelayedCoroutine(ball));
    }

    IEnumerator CheckHittedFromBackDelayedCoroutine(Ball ball)
    {
        // Waiting two fixed updates means the velocity check reads the ball's state after two more
        // physics steps, not at the moment of the call.
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();

        CheckHittedFromBack(ball);
    }
}
