// Stand-in of the Unity engine (UnityEngine): only the API the game's scripts call, for running them headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// The engine's core, behind the public API: the objects of the scene, the scripts' life cycle,
    /// coroutines, invokes, destruction at the end of the frame, scene loading and Instantiate.
    /// </summary>
    internal static class Engine
    {
        internal const double TimeEpsilon = 1e-6;

        internal sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double due;
            internal bool cancelled;
        }

        internal static int NextInstanceId;
        internal static int Frame;
        internal static double Now;
        internal static string ActiveSceneName = "";
        internal static string PendingScene;

        /// <summary>Scene roots, in order.</summary>
        internal static readonly List<GameObject> Roots = new List<GameObject>();

        /// <summary>Every GameObject, in the scene or outside it (prefabs), in creation order.</summary>
        internal static readonly List<GameObject> AllGameObjects = new List<GameObject>();

        /// <summary>Every component, in creation order.</summary>
        internal static readonly List<Component> Components = new List<Component>();

        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        internal static readonly List<Object> PendingDestroys = new List<Object>();
        internal static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        internal static readonly List<Exception> Errors = new List<Exception>();

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // ---- errors ----

        /// <summary>Prints a script's exception like Unity's console and records it.</summary>
        internal static void Report(Exception exception)
        {
            Console.WriteLine(exception.GetType().FullName + ": " + exception.Message);
            if (exception.StackTrace != null)
            {
                Console.WriteLine(exception.StackTrace);
            }
            Errors.Add(exception);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argumentCount)
        {
            (Type, string, int) key = (type, name, argumentCount);
            if (methodCache.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length == argumentCount)
                    {
                        found = method;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        /// <summary>
        /// Calls the script's method of that name, if it has one; an exception is reported, not
        /// thrown. A method that returns an IEnumerator runs as a coroutine. False when there is no
        /// such method.
        /// </summary>
        internal static bool SendMessage(MonoBehaviour target, string name, object[] arguments)
        {
            MethodInfo method = FindMethod(target.GetType(), name, arguments.Length);
            if (method == null)
            {
                return false;
            }
            try
            {
                object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                if (result is IEnumerator routine && !target.destroyed)
                {
                    StartCoroutine(target, routine, null);
                }
            }
            catch (Exception exception)
            {
                Report(exception);
            }
            return true;
        }

        internal static bool Send(MonoBehaviour target, string name) => SendMessage(target, name, Array.Empty<object>());

        // ---- objects and life cycle ----

        internal static void RegisterGameObject(GameObject go, bool outside)
        {
            RectTransform t = new RectTransform();
            t.go = go;
            go.tr = t;
            go.components.Add(t);
            Components.Add(t);
            go.outsideScene = outside;
            go.live = !outside;
            AllGameObjects.Add(go);
            if (!outside)
            {
                Roots.Add(go);
            }
        }

        internal static Component CreateComponent(Type type)
        {
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                // A type without a parameterless constructor is created without running any
                // constructor or field initializer, so its fields start at default values, unlike
                // Unity, where a component's field initializers run.
                Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
                c.instanceId = ++NextInstanceId;
                return c;
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                throw new ArgumentException("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.tr;
            }
            if (typeof(Graphic).IsAssignableFrom(type) && go.GetComponent<Graphic>() != null)
            {
                Console.WriteLine("Can't add component '" + type.Name + "' to " + go.nameValue + " because such a component is already added to the game object!");
                return null;
            }
            Component c = CreateComponent(type);
            c.go = go;
            go.components.Add(c);
            Components.Add(c);
            if (c is MonoBehaviour mb && go.live)
            {
                Awaken(mb);
            }
            return c;
        }

        static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (!mb.destroyed && mb.enabled && mb.go.live)
            {
                Send(mb, "OnEnable");
            }
        }

        /// <summary>
        /// Recomputes which objects of the subtree are live (active in hierarchy and in the scene)
        /// and runs Awake/OnEnable or OnDisable for those that changed, once the whole subtree is
        /// marked.
        /// </summary>
        internal static void RefreshLive(GameObject top)
        {
            Transform parent = top.tr.parentTransform;
            bool parentLive = parent == null ? !top.outsideScene : parent.go.live;
            List<GameObject> turnedOn = new List<GameObject>();
            List<GameObject> turnedOff = new List<GameObject>();
            MarkLive(top, parentLive, turnedOn, turnedOff);
            foreach (GameObject go in turnedOff)
            {
                foreach (Component c in go.components.ToArray())
                {
                    Deactivated(c);
                }
            }
            foreach (GameObject go in turnedOn)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!go.live)
                    {
                        break;
                    }
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        if (!mb.awoken)
                        {
                            Awaken(mb);
                        }
                        else if (mb.enabled)
                        {
                            Send(mb, "OnEnable");
                        }
                    }
                }
            }
        }

        static void MarkLive(GameObject go, bool parentLive, List<GameObject> turnedOn, List<GameObject> turnedOff)
        {
            bool now = parentLive && go.activeSelfValue && !go.destroyed;
            if (now != go.live)
            {
                go.live = now;
                (now ? turnedOn : turnedOff).Add(go);
            }
            foreach (Transform child in go.tr.children)
            {
                MarkLive(child.go, now, turnedOn, turnedOff);
            }
        }

        static void Deactivated(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled)
                {
                    Send(mb, "OnDisable");
                }
                StopCoroutines(mb, co => true);
            }
            StopPlaying(c);
        }

        static void StopPlaying(Component c)
        {
            if (c is AudioSource source)
            {
                source.playing = false;
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour.destroyed || behaviour.go == null)
            {
                return;
            }
            if (behaviour is MonoBehaviour mb && mb.awoken && mb.go.live)
            {
                Send(mb, mb.enabled ? "OnEnable" : "OnDisable");
            }
            if (!behaviour.enabled)
            {
                StopPlaying(behaviour);
            }
        }

        // ---- hierarchy ----

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (parent == t.parentTransform)
            {
                return;
            }
            for (Transform a = parent; a != null; a = a.parentTransform)
            {
                if (a == t)
                {
                    Console.WriteLine("Cannot make " + t.go.nameValue + " a child of its own descendant " + parent.go.nameValue);
                    return;
                }
            }
            Vector3 worldPosition = t.position;
            Quaternion worldRotation = t.rotation;
            Vector3 worldScale = t.lossyScale;
            if (t.parentTransform != null)
            {
                t.parentTransform.children.Remove(t);
            }
            else
            {
                Roots.Remove(t.go);
            }
            t.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(t);
            }
            else if (!t.go.outsideScene)
            {
                Roots.Add(t.go);
            }
            if (worldPositionStays)
            {
                t.position = worldPosition;
                t.rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                t.localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            RefreshLive(t.go);
        }

        internal static float Divide(float value, float by) => by == 0f ? 0f : value / by;

        // ---- destruction ----

        internal static void QueueDestroy(Object target)
        {
            if (target.destroyPending)
            {
                return;
            }
            target.destroyPending = true;
            PendingDestroys.Add(target);
        }

        internal static void ProcessDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                if (PendingDestroys.Count == 0)
                {
                    return;
                }
                List<Object> due = new List<Object>(PendingDestroys);
                PendingDestroys.Clear();
                foreach (Object item in due)
                {
                    DestroyNow(item);
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            switch (target)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Console.WriteLine("Destroying the transform component is not permitted. Destroy the GameObject instead (" + t.go.nameValue + ").");
                    t.destroyPending = false;
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                default:
                    target.destroyed = true;
                    break;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> nodes)
        {
            nodes.Add(go);
            foreach (Transform child in go.tr.children)
            {
                CollectTree(child.go, nodes);
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> nodes = new List<GameObject>();
            CollectTree(go, nodes);
            foreach (GameObject node in nodes)
            {
                bool wasLive = node.live;
                foreach (Component c in node.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        if (wasLive && mb.enabled)
                        {
                            Send(mb, "OnDisable");
                        }
                        Send(mb, "OnDestroy");
                    }
                }
            }
            if (go.destroyed)
            {
                return;
            }
            foreach (GameObject node in nodes)
            {
                node.live = false;
                node.destroyed = true;
                foreach (Component c in node.components)
                {
                    StopPlaying(c);
                    c.destroyed = true;
                    if (c is MonoBehaviour mb)
                    {
                        ForgetScript(mb);
                    }
                }
            }
            Transform parent = go.tr.parentTransform;
            if (parent != null)
            {
                parent.children.Remove(go.tr);
            }
            else
            {
                Roots.Remove(go);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && c.go.live)
                {
                    Send(mb, "OnDisable");
                }
                Send(mb, "OnDestroy");
            }
            if (c.destroyed)
            {
                return;
            }
            StopPlaying(c);
            c.destroyed = true;
            c.go.components.Remove(c);
            if (c is MonoBehaviour script)
            {
                ForgetScript(script);
            }
        }

        static void ForgetScript(MonoBehaviour mb)
        {
            StopCoroutines(mb, co => true);
            CancelInvokes(mb, null);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.destroyed || !owner.go.live)
            {
                Report(new InvalidOperationException("Coroutine couldn't be started because the the game object '" + owner.go.nameValue + "' is inactive!"));
                return null;
            }
            return Begin(owner, routine, methodName);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object[] arguments)
        {
            MethodInfo method = FindMethod(owner.GetType(), methodName, arguments.Length);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Report(new MissingMethodException("Coroutine '" + methodName + "' couldn't be started!"));
                return null;
            }
            if (owner.destroyed || !owner.go.live)
            {
                return StartCoroutine(owner, (IEnumerator)null, methodName);
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception exception)
            {
                Report(exception);
                return null;
            }
            return Begin(owner, routine, methodName);
        }

        static Coroutine Begin(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastStepFrame = Frame;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception exception)
            {
                Report(exception);
                co.done = true;
                return;
            }
            if (co.done)
            {
                return;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            object yielded = co.routine.Current;
            co.waitingFor = yielded;
            co.child = null;
            if (yielded is WaitForSeconds wait)
            {
                co.resumeTime = Now + wait.seconds;
            }
            else if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction))
            {
                co.child = Begin(co.owner, nested, null);
                co.waitingFor = co.child;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingFor)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Now + TimeEpsilon >= co.resumeTime;
                case Coroutine other:
                    return other.done;
                case CustomYieldInstruction instruction:
                    return !instruction.keepWaiting;
                default:
                    // Any other yielded value, WaitForEndOfFrame and WaitForFixedUpdate included,
                    // resumes on the next frame this stub runs; Unity resumes those at the end of
                    // the current frame or after the next physics step.
                    return true;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.go.live)
                {
                    Kill(co);
                    continue;
                }
                if (co.lastStepFrame == Frame)
                {
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(co);
                }
                catch (Exception exception)
                {
                    Report(exception);
                    Kill(co);
                    continue;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
            Coroutines.RemoveAll(c => c.done);
        }

        static void Kill(Coroutine co)
        {
            co.done = true;
            if (co.child != null && !co.child.done)
            {
                Kill(co.child);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (!co.done && ReferenceEquals(co.owner, owner) && which(co))
                {
                    Kill(co);
                }
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            Invokes.Add(new InvokeEntry { owner = owner, methodName = methodName, due = Now + time });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry entry in Invokes)
            {
                if (ReferenceEquals(entry.owner, owner) && (methodName == null || entry.methodName == methodName))
                {
                    entry.cancelled = true;
                }
            }
            Invokes.RemoveAll(e => e.cancelled);
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry entry in Invokes.ToArray())
            {
                if (entry.cancelled)
                {
                    continue;
                }
                if (entry.owner.destroyed)
                {
                    entry.cancelled = true;
                    continue;
                }
                if (!entry.owner.enabled || !entry.owner.go.live || Now + TimeEpsilon < entry.due)
                {
                    continue;
                }
                entry.cancelled = true;
                if (!Send(entry.owner, entry.methodName))
                {
                    Report(new MissingMethodException("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.methodName + " couldn't be called."));
                }
            }
            Invokes.RemoveAll(e => e.cancelled);
        }

        // ---- frame ----

        static List<MonoBehaviour> LiveScripts()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (Component c in Components)
            {
                if (c is MonoBehaviour mb && !mb.destroyed && mb.go.live)
                {
                    scripts.Add(mb);
                }
            }
            return scripts;
        }

        internal static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in LiveScripts())
                {
                    if (mb.awoken && !mb.started && !mb.destroyed && mb.enabled && mb.go.live)
                    {
                        mb.started = true;
                        any = true;
                        Send(mb, "Start");
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        internal static void RunUpdates(string message)
        {
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (mb.started && !mb.destroyed && mb.enabled && mb.go.live)
                {
                    Send(mb, message);
                }
            }
        }

        internal static void SendToLiveScripts(string message, object[] arguments)
        {
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (mb.awoken && !mb.destroyed && mb.enabled && mb.go.live)
                {
                    SendMessage(mb, message, arguments);
                }
            }
        }

        /// <summary>OnMouseDown on the scripts of the front collider under the pointer (main camera).</summary>
        internal static void SendMouseDown()
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return;
            }
            // The object's layer is not checked, so an object on the Ignore Raycast layer still
            // receives OnMouseDown here, unlike Unity.
            RaycastHit2D[] hits = Physics2D.RaycastAll(camera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hits.Length == 0)
            {
                return;
            }
            GameObject target = hits[0].collider.go;
            foreach (Component c in target.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.go.live)
                {
                    Send(mb, "OnMouseDown");
                }
            }
        }

        internal static void EndOfFrame()
        {
            ProcessDestroys();
            if (PendingScene != null)
            {
                string scene = PendingScene;
                PendingScene = null;
                LoadSceneNow(scene, true);
            }
            Components.RemoveAll(c => c.destroyed);
            AllGameObjects.RemoveAll(g => g.destroyed);
        }

        // ---- scenes ----

        /// <summary>
        /// Destroys the roots not kept by DontDestroyOnLoad (unless this is the first scene), makes
        /// the scene active and runs its builder, then wakes whatever is active and not awake yet.
        /// </summary>
        internal static void LoadSceneNow(string name, bool unloadCurrent)
        {
            if (unloadCurrent)
            {
                foreach (GameObject root in Roots.ToArray())
                {
                    if (!root.dontDestroyOnLoad && !root.destroyed)
                    {
                        DestroyGameObject(root);
                    }
                }
                PendingDestroys.RemoveAll(p => p.destroyed);
            }
            ActiveSceneName = name;
            if (SceneBuilders.TryGetValue(name, out Action builder))
            {
                try
                {
                    builder();
                }
                catch (Exception exception)
                {
                    Report(exception);
                }
            }
            else
            {
                Report(new InvalidOperationException("Scene '" + name + "' couldn't be loaded because it has not been registered by the host."));
            }
            AwakeSweep();
        }

        internal static void AwakeSweep()
        {
            foreach (Component c in Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && mb.go.live)
                {
                    Awaken(mb);
                }
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.nameValue = original.nameValue + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            List<GameObject> created = new List<GameObject>();
            GameObject root = CopyNode(source, null, map, pairs, created);
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, map);
            }
            foreach (GameObject go in created)
            {
                go.outsideScene = false;
            }
            root.nameValue = source.nameValue + "(Clone)";
            Transform rootTransform = root.tr;
            rootTransform.localPositionValue = position ?? source.tr.position;
            rootTransform.localRotationValue = rotation ?? source.tr.rotation;
            Roots.Add(root);
            RefreshLive(root);
            return (Object)map[original];
        }

        static GameObject CopyNode(GameObject source, Transform parentCopy, Dictionary<object, object> map, List<(Component, Component)> pairs, List<GameObject> created)
        {
            GameObject go = new GameObject(source.nameValue, true);
            go.live = false;
            created.Add(go);
            go.activeSelfValue = source.activeSelfValue;
            go.tagValue = source.tagValue;
            go.layerValue = source.layerValue;
            map[source] = go;
            map[source.tr] = go.tr;
            pairs.Add((source.tr, go.tr));
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = CreateComponent(c.GetType());
                copy.go = go;
                go.components.Add(copy);
                Components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            if (parentCopy != null)
            {
                go.tr.parentTransform = parentCopy;
                parentCopy.children.Add(go.tr);
            }
            foreach (Transform child in source.tr.children)
            {
                if (!child.go.destroyed)
                {
                    CopyNode(child.go, go.tr, map, pairs, created);
                }
            }
            return go;
        }

        static FieldInfo[] CopiedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    // Every instance field not marked NotCopied is copied, private and
                    // non-serialized ones included; Unity's Instantiate copies only serialized
                    // fields and leaves the others at their initial values.
                    if (!field.IsDefined(typeof(NotCopiedAttribute), false))
                    {
                        fields.Add(field);
                    }
                }
            }
            FieldInfo[] result = fields.ToArray();
            fieldCache[type] = result;
            return result;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in CopiedFields(from.GetType()))
            {
                field.SetValue(to, Remap(field.GetValue(from), map));
            }
        }

        /// <summary>
        /// A copied field's value: an object of the copied tree becomes its copy; arrays and lists
        /// are new, with their elements mapped the same way; anything else is shared.
        /// </summary>
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out object copy) ? copy : value;
            }
            if (value is Array array)
            {
                if (array.Rank != 1)
                {
                    // A multidimensional array is cloned with its elements left unmapped; Unity
                    // does not serialize such arrays, so its Instantiate leaves the copy's field
                    // at its initial value.
                    return array.Clone();
                }
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(Remap(array.GetValue(i), map), i);
                }
                return result;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            // Any other reference, an instance of a serializable class included, is shared by the
            // original and the copy, whereas Unity gives the copy its own instance of a serialized
            // class.
            return value;
        }

        // ---- reset ----

        internal static void ResetAll()
        {
            foreach (GameObject go in AllGameObjects)
            {
                go.destroyed = true;
                go.live = false;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    StopPlaying(c);
                }
            }
            Roots.Clear();
            AllGameObjects.Clear();
            Components.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            PendingDestroys.Clear();
            SceneBuilders.Clear();
            Errors.Clear();
            ActiveSceneName = "";
            PendingScene = null;
            Frame = 0;
            Now = 0;
        }
    }
}
