// Stand-in for the microphone plugin's Java class, a device: GetAmp returns the loudness that the
// host last set, as the plugin would report what the microphone hears.
namespace com.dalvanix.unityrecorder
{
    public static class UnityRecorderActivity
    {
        private static float amp;

        public static float GetAmp()
        {
            return amp;
        }

        public static void SetAmp(float value)
        {
            amp = value;
        }
    }
}
