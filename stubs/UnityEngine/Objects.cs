// Stand-in for Unity's engine (UnityEngine): objects, components, GameObjects and MonoBehaviour messages,
// plain and without rendering. Only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Every GameObject joins one static list in creation order, which Find, FindObjectOfType and
    /// the frame loop walk. Each object keeps its components in a list headed by a RectTransform,
    /// which Unity gives only to UI objects. == stays a reference comparison, unlike Unity's
    /// overloaded one.
    /// </summary>
    public class Object
    {
        string objectName;

        /// <summary>
        /// A component's name is its GameObject's.
        /// </summary>
        public string name
        {
            get { return NameOwner().objectName; }
            set { NameOwner().objectName = value; }
        }

        Object NameOwner()
        {
            Component component = this as Component;
            return component != null ? component.gameObject : this;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return Activator.CreateInstance<T>();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field, unlike Unity's: it is not kept relative to the parent, so moving a parent
        /// leaves its children in place, and localScale never affects it.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        public Vector2 anchorMax = new Vector2(1, 1);

        /// <summary>
        /// Always at 0,0 and sized by sizeDelta alone, unlike Unity, whose rect is offset by the
        /// pivot and widened by the anchor span; anchorMax changes nothing here.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only active objects are found, as in Unity.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in all)
            {
                if (go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        /// <summary>
        /// Awake runs at once on an active object, else when the object is first activated.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            // RequireComponent is not read, so required components are not added, unlike Unity.
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
                MonoBehaviour.Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                    return (T)(object)component;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T)
                    found.Add((T)(object)component);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Depth first over this object and its active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in Subtree())
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : default(T);
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>
        /// Activating wakes the behaviours below; deactivating stops their coroutines, as in Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent, unlike Unity.
            active = value;
            foreach (GameObject go in Subtree())
            {
                foreach (Component component in go.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null)
                        continue;
                    if (!value)
                        behaviour.StopAllCoroutines();
                    else if (go.activeInHierarchy)
                        MonoBehaviour.Wake(behaviour);
                }
            }
        }

        internal List<GameObject> Subtree()
        {
            List<GameObject> list = new List<GameObject> { this };
            for (int i = 0; i < transform.childCount; i++)
                list.AddRange(transform.GetChild(i).gameObject.Subtree());
            return list;
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in all.ToArray())
            {
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour)
                        list.Add((MonoBehaviour)component);
                }
            }
            return list;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    /// <summary>
    /// Messages (Awake, Start, Update, OnDestroy, OnMouseDown...) are found by name, public or not, on
    /// the most derived class that declares them.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }

        internal static void Wake(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !behaviour.awoken)
            {
                behaviour.awoken = true;
                behaviour.SendMessage("Awake");
            }
        }

        /// <summary>
        /// Calls only this behaviour and does nothing when the method is missing, unlike Unity's
        /// SendMessage, which calls every behaviour on the GameObject and logs an error when none
        /// has it.
        /// </summary>
        public void SendMessage(string message)
        {
            string key = GetType().FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
