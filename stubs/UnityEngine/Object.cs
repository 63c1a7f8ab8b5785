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

        public int GetInstanceID() => instanceId;

        internal bool Alive => !destroyed;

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

        /// <summary>Removes the object at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            Engine.DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            DestroyImmediate(obj);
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

        public static Object Instantiate(Object original) => Engine.Clone(original, null, null, null, false);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation, null, false);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Engine.Clone(original, position, rotation, parent, true);

        public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, null, null, parent, false);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Engine.Clone(original, null, null, parent, instantiateInWorldSpace);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null, false);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation, null, false);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, position, rotation, parent, true);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, null, null, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, null, null, parent, worldPositionStays);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object item in Engine.LiveObjectsOfType(typeof(T)))
            {
                return (T)item;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object item in Engine.LiveObjectsOfType(typeof(T)))
            {
                found.Add((T)item);
            }
            return found.ToArray();
        }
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

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            nameValue = name;
            Engine.RegisterGameObject(this, false);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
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
            set => tagValue = value ?? "Untagged";
        }

        public bool CompareTag(string tag) => tagValue == tag;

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

        public Component[] GetComponents(Type type)
        {
            Check();
            List<Component> found = new List<Component>();
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            Check();
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T item)
                {
                    found.Add(item);
                }
            }
            foreach (Transform child in go.tr.children)
            {
                CollectInChildren(child.go, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            Check();
            for (Transform t = tr; t != null; t = t.parentTransform)
            {
                if (t.go.activeInHierarchy)
                {
                    foreach (Component c in t.go.components)
                    {
                        if (!c.destroyed && c is T item)
                        {
                            return item;
                        }
                    }
                }
            }
            return default;
        }

        /// <summary>Calls the method of that name on every script of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            Check();
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (!Engine.SendMessage(mb, methodName, value == null ? Array.Empty<object>() : new[] { value }))
                    {
                        Engine.SendMessage(mb, methodName, Array.Empty<object>());
                    }
                }
            }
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

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.AllGameObjects)
            {
                if (go.live && go.tagValue == tag)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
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

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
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

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Engine.StartCoroutine(this, methodName, new[] { value });
        }

        /// <summary>Stops the coroutines of this script that were started by that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => ReferenceEquals(c.routine, routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, c => ReferenceEquals(c, routine));
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }

        public bool IsInvoking() => Engine.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yield it to wait until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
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
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes the coroutine in the next frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Waits while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => predicate();
    }
}
