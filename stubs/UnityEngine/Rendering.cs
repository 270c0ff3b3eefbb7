// Stand-in for the Unity engine's camera, sprites and sound (Camera, Sprite, SpriteRenderer,
// AudioSource). Nothing is drawn or heard: they keep what the game sets, for the host to show.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
