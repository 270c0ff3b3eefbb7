/*
 * Picks the character's sprite by state: one sprite each for idle and jump, and a two-frame run
 * cycle that Update advances.
 */
using UnityEngine;

public class CharacterCtrl : MonoBehaviour {

	public enum State {
		Idle,
		Jump,
		Run
	}

	public Sprite jumpSprite;
	public Sprite runSprite1;
	public Sprite runSprite2;
	public Sprite idleSprite;

	/// <summary>
	/// The value 0 is Idle, but no sprite is set until SetState is called.
	/// </summary>
	private State state = 0;
	private float runTimeCounter;
	private SpriteRenderer bodyRenderer;

	void Awake() {
		bodyRenderer = GetComponent<SpriteRenderer>();
	}

	void Update() {
		if (state == State.Run) {
			runTimeCounter += Time.deltaTime;
			// Frames flip about every 0.1 s; the counter resets to 0 instead of subtracting, so
			// leftover time is dropped.
			if (runTimeCounter > 0.1f) {
				runTimeCounter = 0;

				bodyRenderer.sprite = bodyRenderer.sprite == runSprite1 ? runSprite2 : runSprite1;
			}
		}
	}

	public void SetState(State state) {
		this.state = state;

		if (state == State.Idle) {
			bodyRenderer.sprite = idleSprite;

		} else if (state == State.Run) {
			bodyRenderer.sprite = runSprite1;
			// A zeroed counter and runSprite1 make every run start on the same frame.
			runTimeCounter = 0;

		} else if (state == State.Jump) {
			bodyRenderer.sprite = jumpSprite;
		}
	}
}
