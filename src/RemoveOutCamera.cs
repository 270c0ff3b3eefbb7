/*
 * Each frame, checks whether this object has passed the left edge of the followed camera's view.
 * If it has, it raises EntityRemoveOutCamera with the object as sender and argument, then returns
 * the object to PoolCtrl.
 */
using UnityEngine;

public class RemoveOutCamera : MonoBehaviour {

	public bool isRotated;
	private CameraFollow cameraFollow;
	public float identitySize = 1.0f;

	private void Start() {
		cameraFollow = Camera.main.GetComponent<CameraFollow>();
	}

	private void Update() {

		float size = isRotated ? transform.localScale.y : transform.localScale.x;
		size *= identitySize;

		// The right edge is half the size past the center plus a one-unit margin, so an object at
		// x 10 with size 2 goes once the view's left edge passes 12.
		if (transform.position.x + size  / 2 + 1 < cameraFollow.transform.position.x - cameraFollow.worldWidth  / 2) {
			EventCtrl.Instance.TriggerEvent("EntityRemoveOutCamera", gameObject, gameObject);

			PoolCtrl.Instance.ReleaseObject(gameObject);
		}	
	}
}
