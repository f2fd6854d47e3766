// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems), TextMeshPro (TMPro)
// and the namespaces the game imports without calling (UnityEngine.SceneManagement, Fabric).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent listeners are the scene's (UnityEventTools.AddPersistentListener in the editor):
    /// they run first, and RemoveAllListeners leaves them.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in persistent.Concat(listeners).ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Image image;

        protected virtual void Start()
        {
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// Setting a new value calls onValueChanged.
    /// </summary>
    public class Slider : Selectable
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return current; }
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes are not loaded here: the host builds the one scene.
    /// </summary>
    internal static class SceneManager
    {
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }
}

namespace Fabric
{
    /// <summary>
    /// The audio package is imported but not called.
    /// </summary>
    internal static class Unused
    {
    }
}
