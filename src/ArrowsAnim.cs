/*
 * Loops a hint arrow between its starting local pose and a raised, enlarged pose, taking timer
 * seconds each way. Awake records the start pose first, then the coroutine updates it once per
 * frame, forever.
 */
using System.Collections;
using UnityEngine;

public class ArrowsAnim : MonoBehaviour {
	private Vector3 startPos;
	private Vector3 startSize;
	private Transform _transform;
	[SerializeField]
	private float timer = 1;
	[SerializeField]
	private float scaleModifier = 2f;
	[SerializeField]
	private float upMoveModifier = 1f;
	private bool moveUp = true;

	private void Awake() {
		_transform = GetComponent<Transform>();
		startPos = _transform.localPosition;
		startSize = _transform.localScale;
		StartCoroutine(Animation());
	}

	private IEnumerator Animation() {
		float t = 0f;
		// With scaleModifier 2 and upMoveModifier 1, the arrow ends at double size, one unit
		// higher.
		Vector3 finalSize = startSize * scaleModifier;
		Vector3 finalPos = new Vector3(startPos.x, startPos.y + upMoveModifier, startPos.z);
		while (true) {
			t += Time.deltaTime;
			if (moveUp) {
				_transform.localPosition = Vector3.Lerp(startPos, finalPos, t / timer);
				_transform.localScale = Vector3.Lerp(startSize, finalSize, t / timer);
				// Lerp clamps t/timer to 1, so a frame that overshoots still lands exactly on the
				// end pose before the direction flips.
				if (t > timer) {
					t = 0f;
					moveUp = false;
				}
			} else {
				_transform.localPosition = Vector3.Lerp(finalPos, startPos, t / timer);
				_transform.localScale = Vector3.Lerp(finalSize, startSize, t / timer);
				if (t > timer) {
					t = 0f;
					moveUp = true;
				}
			}
			yield return 0;
		}
	}
}
