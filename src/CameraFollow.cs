/*
 * Keeps the camera at a fixed horizontal offset from a target and leaves y and z untouched.
 * UpdateWorld records the offset and the visible world size, and DontFollow switches tracking off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFollow : MonoBehaviour {

	public Transform target;

	private float distance;

	public float worldWidth {
		get;
		private set;
	}
	public float worldHeight {
		get;
		private set;
	}
	private bool enableFollow = true;
	public void UpdateWorld(float worldWidth, float worldHeight) {
		this.worldWidth = worldWidth;
		this.worldHeight = worldHeight;
		// The offset is sampled once, so a camera at x 5 with its target at x 2 stays 3 units
		// ahead.
		distance = transform.position.x - target.transform.position.x;
	}

	void Update() {
		if (!enableFollow) {
			return;
		}
		var pos = transform.position;
		pos.x = target.transform.position.x + distance;
		transform.position = pos;
	}
	public void DontFollow() {
		enableFollow = false;
	}
}
