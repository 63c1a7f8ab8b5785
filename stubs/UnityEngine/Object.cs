// Stand-in of the Unity engine (UnityEngine): only the API the game's scripts call, for running them headless.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Marks the engine's own bookkeeping fields, which Instantiate does not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NotCopiedAttribute : Attribute
    {
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Base of everything the engine keeps. A destroyed object compares equal to null and converts to
    /// false, as in Unity.
    /// </summary>
    public class Object
    {
        [NotCopied] internal int instanceId;
        [NotCopied] internal bool destroyed;
        [NotCopied] internal bool destroyPending;
        [NotCopied] internal string nameValue = "";

        public Object()
        {
            instanceId = ++Engine.NextInstanceId;
        }

        public virtual string name
        {
            get => nameValue;
            set => nameValue = value;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null) && !exists.destroyed;

        public override bool Equals(object other)
        {
            if (other is Object o)
            {
                return this == o;
            }
            return other == null && destroyed;
        }

        public override int GetHashCode() => instanceId;

        public override string ToString()
        {
            string shown = this is Component c ? c.go?.nameValue : nameValue;
            return shown + " (" + GetType().FullName + ")";
        }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++Engine.NextInstanceId;
            copy.destroyed = false;
            copy.destroyPending = false;
            return copy;
        }

        /// <summary>Removes the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            Engine.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            Transform root = go.tr;
            while (root.parentTransform != null)
            {
                root = root.parentTransform;
            }
            root.go.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);
    }

    /// <summary>An object of the scene: a tree node (its transform) holding components.</summary>
    public sealed class GameObject : Object
    {
        [NotCopied] internal Transform tr;
        [NotCopied] internal readonly List<Component> components = new List<Component>();
        [NotCopied] internal bool activeSelfValue = true;
        [NotCopied] internal bool live;
        [NotCopied] internal bool outsideScene;
        [NotCopied] internal bool dontDestroyOnLoad;
        [NotCopied] internal string tagValue = "Untagged";
        [NotCopied] internal int layerValue;

        public GameObject(string name)
        {
            nameValue = name;
            Engine.RegisterGameObject(this, false);
        }

        internal GameObject(string name, bool outside)
        {
            nameValue = name;
            Engine.RegisterGameObject(this, outside);
        }

        internal void Check()
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
        }

        public Transform transform
        {
            get
            {
                Check();
                return tr;
            }
        }

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentTransform)
                {
                    if (!t.go.activeSelfValue)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public int layer
        {
            get => layerValue;
            set => layerValue = value;
        }

        public string tag
        {
            get => tagValue;
            // Any string is accepted in this stub, and null becomes Untagged, unlike Unity, which
            // throws a UnityException for a tag that is not defined.
            set => tagValue = value ?? "Untagged";
        }

        public void SetActive(bool value)
        {
            Check();
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            Engine.RefreshLive(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Check();
            return Engine.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            Check();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            Check();
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            Check();
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T item)
                {
                    found.Add(item);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The first active object of the scene with that name; "A/B" names a path: an object named B
        /// whose parent is named A (a leading '/' asks A to be a root).
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            bool rooted = name.StartsWith("/");
            List<string> parts = new List<string>();
            foreach (string part in name.Split('/'))
            {
                if (part.Length > 0)
                {
                    parts.Add(part);
                }
            }
            if (parts.Count == 0)
            {
                return null;
            }
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                GameObject found = FindIn(root, parts, rooted);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject FindIn(GameObject go, List<string> parts, bool rooted)
        {
            if (go.destroyed || !go.activeSelfValue)
            {
                return null;
            }
            if (go.nameValue == parts[parts.Count - 1] && PathMatches(go, parts, rooted))
            {
                return go;
            }
            foreach (Transform child in go.tr.children)
            {
                GameObject found = FindIn(child.go, parts, rooted);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static bool PathMatches(GameObject go, List<string> parts, bool rooted)
        {
            Transform t = go.tr.parentTransform;
            for (int i = parts.Count - 2; i >= 0; i--)
            {
                if (t == null || t.go.nameValue != parts[i])
                {
                    return false;
                }
                t = t.parentTransform;
            }
            return !rooted || t == null;
        }
    }

    /// <summary>What is attached to a GameObject.</summary>
    public class Component : Object
    {
        [NotCopied] internal GameObject go;

        public GameObject gameObject
        {
            get
            {
                if (destroyed)
                {
                    throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
                }
                return go;
            }
        }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => !destroyed && enabledValue && go != null && go.live;
    }

    /// <summary>
    /// Base of the game's scripts. The engine calls Awake, OnEnable, Start, Update, LateUpdate,
    /// OnDisable, OnDestroy, OnApplicationPause and OnMouseDown by name, private or public.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NotCopied] internal bool awoken;
        [NotCopied] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, methodName, Array.Empty<object>());
        }

        /// <summary>Stops the coroutines of this script that were started by that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }
    }

    /// <summary>A running coroutine; yield it to wait until it ends.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal double resumeTime;
        internal int lastStepFrame;
        internal Coroutine child;

        internal Coroutine()
        {
        }
    }

    /// <summary>Resumes the coroutine once that many seconds of game time have passed.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Waits while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
