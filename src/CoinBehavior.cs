/*
 * On enable, the coin caches its components and grows from zero to its authored scale over
 * coinPopTimer seconds. When a collider tagged "Boy" enters its trigger, it plays the collect
 * sound and vibration through GameData's managers. It then spawns the pickup particle parented to
 * that object and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class CoinBehavior : MonoBehaviour
{

    [SerializeField] private float coinPopTimer = 0.5f;
    private GameData gameData;

    private Transform _transform;
    private Collider _collider;
    private Rigidbody _rigidbody;

    private Vector3 startScale;

    private void OnEnable()
    {
        gameData = FindObjectOfType<GameData>();
        _transform = GetComponent<Transform>();
        _collider = GetComponent<Collider>();
        _rigidbody = GetComponent<Rigidbody>();
        startScale = _transform.localScale;
        _transform.localScale = Vector3.zero;
        StartCoroutine(ScaleAnimation());
    }

    private IEnumerator ScaleAnimation()
    {
        var t = 0f;
        do
        {
            t += Time.deltaTime;
            // Lerp clamps t, so the final frame never overshoots; with coinPopTimer 0.5, the scale
            // is about half after 0.25 seconds.
            _transform.localScale = Vector3.Lerp(Vector3.zero, startScale, t / coinPopTimer);
            yield return 0;
        } while (t < coinPopTimer);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Boy")
        {
            gameData.AudioManager.PlayCoinCollect();
            gameData.VibrationManager.VibrateCoin();
            var boyTransform = other.gameObject.transform;
            // Parenting the particle to the boy makes it follow him after the coin is gone.
            Instantiate(gameData.CoinPickParticle, boyTransform.position, Quaternion.identity, boyTransform);
            Destroy(gameObject);
        }
    }
}
