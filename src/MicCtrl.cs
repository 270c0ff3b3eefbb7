/*
 * Polls microphone loudness from an Android Java plugin every frame and scales it by a sensitivity
 * slider saved in PlayerPrefs. It raises LoudBegin and LoudEnd on EventCtrl when the scaled level
 * crosses 90. While ampText is active, it also shows the peak level of each window of about one
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class MicCtrl : MonoBehaviour {

	public static MicCtrl Instance {
		get;
		private set;
	}
	private const string KeyMicSensorValue = "MicCtrl_KeyMicSensorValue";
	private const float QuietAmp = 90.0f;
	private const float MinSensorValue = 0.1f;
	private const float DefaultMicSensorValue = 1.3f;

	public Text ampText;
	public Slider micSensor;

	public float Amp {
		get; private set;
	}
	private bool isLouding;
	private float statisticTimeCounter;
	private float maxStatisticAmp;
	private bool sensityChanged;
	private AndroidJavaClass micPluginClass;
	void Awake() {
		Instance = this;

		micPluginClass = new AndroidJavaClass("com.dalvanix.unityrecorder.UnityRecorderActivity");

		isLouding = false;
	}

	void Start() {
		micSensor.value = PlayerPrefs.GetFloat(KeyMicSensorValue, DefaultMicSensorValue);
	}

	void Update() {

		// Maps the slider linearly to a gain: 0.1 gives 0.9, 1.0 gives 1.0, and 1.3 would give
		// about 1.033.
		float sensorRate = ((micSensor.value - MinSensorValue) / (1f - MinSensorValue)) * (1f - 0.9f) + 0.9f;
		Amp = GetAmp() * sensorRate;


		// Events fire only on crossings, so a steady loud input raises one LoudBegin until the
		// level drops below 90.
		if (isLouding && Amp < QuietAmp) {
			isLouding = false;

			EventCtrl.Instance.TriggerEvent("LoudEnd");
		} else if (!isLouding && Amp >= QuietAmp) {
			isLouding = true;

			EventCtrl.Instance.TriggerEvent("LoudBegin");
		}

		// statistic
		if (ampText.gameObject.activeSelf) {
			if (Amp > maxStatisticAmp) {
				maxStatisticAmp = Amp;
			}

			statisticTimeCounter += Time.deltaTime;
			// The counter resets to 0 instead of subtracting, so each window runs slightly over a
			// second.
			if (statisticTimeCounter > 1.0f) {
				statisticTimeCounter = 0;
				ampText.text = maxStatisticAmp.ToString();

				maxStatisticAmp = 0;
			}
		}
	}

	private float GetAmp() {
		if (micPluginClass != null) {
			return micPluginClass.CallStatic<float>("GetAmp");
		}

		// not support amp
		return 0;
	}

	public void OnMicSensorValueChange () {
		PlayerPrefs.SetFloat(KeyMicSensorValue, micSensor.value);

		sensityChanged = true;
	}

	public void Use() {
		// Clearing the flag makes the next frame at or above 90 raise LoudBegin again, even if the
		// sound never went quiet.
		isLouding = false;
	}

	public bool GetSensityChange() {
		// Reads and clears the flag, so each change is reported once, to the first caller.
		bool value = sensityChanged;
		sensityChanged = false;
		return value;
	}
}
