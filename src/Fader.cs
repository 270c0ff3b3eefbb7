/*
 * Fades this object's Image of FadeColor over 0.15 s. FadeIn runs alpha from 0 to 1 and leaves the
 * object active, while FadeOut runs from 1 to 0 and then deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Fader : MonoBehaviour {

	public const float Duration = 0.15f;
	public Color FadeColor = Color.white;

	public void FadeOut() {
		// The object is activated first because a coroutine cannot start on an inactive
		// GameObject.
		gameObject.SetActive(true);
		StartCoroutine(Fade(FadeColor, 1, 0, false));
	}
	public void FadeIn() {
		gameObject.SetActive(true);
		StartCoroutine(Fade(FadeColor, 0, 1, true));
	}
	private IEnumerator Fade(Color color, float fromAlpha, float toAlpha, bool activeAfterFade) {
		float t = 0;
		var img = GetComponent<Image>();

		// self control fade from
		color.a = fromAlpha;
		img.color = color;

		while (t < Duration) {
			t += Time.deltaTime;

			float a = Mathf.Lerp(fromAlpha, toAlpha, t / Duration);
			color.a = a;
			img.color = color;

			yield return null;
		}

		// Runs after the last step, whose t / Duration is at least 1, so the final alpha is exact.
		gameObject.SetActive(activeAfterFade);
	}

}
