/*
 * Component holding a Text reference, whose Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour {

	public Text text;

	void Start() {
	}

	void Update() {
	}
}
