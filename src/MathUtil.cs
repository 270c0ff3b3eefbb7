using System.Collections.Generic;
using UnityEngine;

public static class MathUtil {

	public static void Swap<T>(ref T a, ref T b) {
		T temp = a;
		a = b;
		b = temp;
	}

	// 1 for zero and up, -1 below
	public static float GetSign(float value) {
		return value >= 0 ? 1 : -1;
	}

	/// <summary>
	/// Whether segments p1-p2 and q1-q2 cross in x, y. A touching end counts; parallel segments
	/// never cross.
	/// </summary>
	public static bool CheckLineSegmentIntersection(Vector3 p1, Vector3 p2, Vector3 q1, Vector3 q2) {
		float d = Cross(p2 - p1, q2 - q1);
		if (d == 0) {
			return false;
		}
		float t = Cross(q1 - p1, q2 - q1) / d;
		float u = Cross(q1 - p1, p2 - p1) / d;
		return t >= 0 && t <= 1 && u >= 0 && u <= 1;
	}

	private static float Cross(Vector3 a, Vector3 b) {
		return a.x * b.y - a.y * b.x;
	}

	// a shuffled copy
	public static List<T> GetShuffle<T>(List<T> list) {
		var result = new List<T>(list);
		for (int i = result.Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T temp = result[i];
			result[i] = result[j];
			result[j] = temp;
		}
		return result;
	}

	public static T GetRandomItem<T>(List<T> list) {
		return list[Random.Range(0, list.Count)];
	}
}
