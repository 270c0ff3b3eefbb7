/*
 * Static helpers that run timed UI work as coroutines on a caller-supplied MonoBehaviour: a
 * delayed callback, a touch-over-UI check, and alpha, position and scale tweens. Each coroutine
 * belongs to ctrl, so it stops if that object is destroyed or deactivated. Each tween step adds
 * Time.deltaTime and lerps by elapsed / duration, and Lerp clamps that ratio, so an overshooting
 * last frame lands exactly on the target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;

public static class ActionUtil {

	// delayTime
	public static void RunAction(MonoBehaviour ctrl, float delayTime, UnityAction action) {
		ctrl.StartCoroutine(StartRunAction(delayTime, action));
	}
	private static IEnumerator StartRunAction(float delayTime, UnityAction action) {
		yield return new WaitForSeconds(delayTime);
		action();
	}

	public static bool IsPointerOverUIObject() {
		bool result = false;
		// Only the first touch is checked, so with no touches, as with mouse input, the result
		// stays false.
		if (Input.touchCount > 0) {
			result = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
		}
		return result;
	}
	// UI
	public static void FadeOutUI(MonoBehaviour ctrl, GameObject obj, float duration) {
		FadeUI(ctrl, obj, duration, 0);
	}
	public static void FadeUI(MonoBehaviour ctrl, GameObject obj, float duration, float toAlpha) {
		FadeRecursive(ctrl, obj, duration, toAlpha);
	}
	/// <summary>
	/// Walks the hierarchy depth first and starts one fade coroutine for each object that has a
	/// Graphic. Objects without a Graphic are skipped, but their children are still visited.
	/// </summary>
	private static void FadeRecursive(MonoBehaviour ctrl, GameObject obj, float duration, float toAlpha) {
		if (obj.GetComponent<Graphic>() != null) {
			ctrl.StartCoroutine(StartFadeOnly(obj, duration, toAlpha));
		}
		for (int i = 0; i < obj.transform.childCount; i++) {
			FadeRecursive(ctrl, obj.transform.GetChild(i).gameObject, duration, toAlpha);
		}
	}
	// ️no-recursion
	private static IEnumerator StartFadeOnly(GameObject obj, float duration, float toAlpha) {
		Graphic graphic = obj.GetComponent<Graphic>();

		Color color = graphic.color;
		float fromAlpha = color.a;
		graphic.color = new Color(color.r, color.g, color.b, fromAlpha);

		float t = 0;
		// For example, fading from 1 to 0 over 0.3 s at 0.1 s frames sets roughly 0.67, 0.33 and
		// 0, then one more step where the ratio is above 1 and is clamped to 0.
		while (t <= duration) {
			t += Time.deltaTime;

			color.a = Mathf.Lerp(fromAlpha, toAlpha, t / duration);
			graphic.color = color;

			yield return null;
		}
	}

	// UI
	public static void MoveXUI(MonoBehaviour ctrl, GameObject obj, float toX, float duration) {
		// Copies the current anchored position so that only x changes and y is kept.
		var toPos = obj.GetComponent<RectTransform>().anchoredPosition;
		toPos.x = toX;

		MoveUI(ctrl, obj, toPos, duration);
	}
	// UI
	public static void MoveUI(MonoBehaviour ctrl, GameObject obj, Vector2 toPos, float duration) {
		ctrl.StartCoroutine(StartMoveUI(ctrl, obj, duration, toPos));
	}
	private static IEnumerator StartMoveUI(MonoBehaviour ctrl, GameObject obj, float duration, Vector2 toPos) {
		float t = 0;
		// The start is read once, so the move runs in a straight line from wherever the object was
		// when the coroutine began.
		var fromPos = obj.GetComponent<RectTransform>().anchoredPosition;
		while (t <= duration) {
			t += Time.deltaTime;
			obj.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(fromPos, toPos, t / duration);
			yield return null;
		}
	}

	// UI
	public static void ScaleUI(MonoBehaviour ctrl, GameObject obj, Vector3 toScale, float duration, int count = 1) {
		ctrl.StartCoroutine(StartScaleUI(obj, toScale, duration, count));
	}
	private static IEnumerator StartScaleUI(GameObject obj, Vector3 toScale, float duration, int count) {
		var fromScale = obj.transform.localScale;

		// Each pass tweens one way and then swaps the endpoints, so count 2 goes out and back to
		// the start, and any odd count ends at toScale.
		for (int i = 0; i < count; i++) {
			float elapsed = 0;
			while (elapsed < duration) {
				elapsed += Time.deltaTime;
				obj.transform.localScale = Vector3.Lerp(fromScale, toScale, elapsed / duration);
				yield return null;
			}
			MathUtil.Swap(ref fromScale, ref toScale);
		}
	}
}
