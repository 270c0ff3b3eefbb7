// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): nothing is drawn; the components keep what the game sets.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEvent<T0, T1>
    {
        private readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            listeners.RemoveAll(l => l.Equals(call));
        }

        /// <summary>
        /// Calls the listeners present when the call began, in the order they were added.
        /// </summary>
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var l in listeners.ToArray()) {
                l(arg0, arg1);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The console host has no UI under the pointer.
    /// </summary>
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}
