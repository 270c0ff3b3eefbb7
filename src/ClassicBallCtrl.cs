/*
 * Moves this object back and forth between two points forever, 1.5 seconds per leg, through a
 * coroutine that StartAnimate launches.
 */
using System.Collections;
using UnityEngine;

public class ClassicBallCtrl : MonoBehaviour
{
	private const float Duration = 1.5f;

	public void StartAnimate (Vector3 fromPos, Vector3 toPos)
	{
		StartCoroutine (CoroutineAnimate (fromPos, toPos));
	}

	private IEnumerator CoroutineAnimate (Vector3 fromPos, Vector3 toPos)
	{
		// Begins at a random point partway through the first leg.
		float t = Random.Range (0.0f, Duration);

		while (true) {
			while (t < Duration) {
				t += Time.deltaTime;
				transform.position = Vector3.Lerp (fromPos, toPos, t / Duration);
				yield return null;
			}
			t = 0.0f;
			MathUtil.Swap (ref fromPos, ref toPos);
		}
	}
}
