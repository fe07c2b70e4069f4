// Stand-in for the game engine's player loop (UnityEngine): life-cycle messages, coroutines,
// Invoke, scene loading through builders that the host registers, and the Host API with which the
// example and the tests drive it (register scenes, run frames or seconds, mouse, typing, keys,
// reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    internal static class Runtime
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> added = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1;
        internal static int pendingScene = -1;
        internal static float fixedAccumulator;
        internal static bool quit;

        internal static void Reset()
        {
            // What a previous run left behind is destroyed, as when the player quits.
            foreach (GameObject go in objects.Where(o => !o.destroyed && o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            added.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            activeScene = -1;
            pendingScene = -1;
            fixedAccumulator = 0;
            quit = false;
        }

        /// <summary>Components in creation order that are live and enabled.</summary>
        internal static IEnumerable<Component> LiveComponents()
        {
            return added.Where(c => !c.destroyed && c.gameObject.Live && (!(c is Behaviour) || ((Behaviour)c).enabled)).ToList();
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a message on one component; an exception is logged and play goes on.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message, args.Length);
            if (method == null) return;
            try
            {
                object result = method.Invoke(target, args);
                // Any message whose method returns an IEnumerator becomes a coroutine here, Update
                // and OnGUI included. Unity allows this only for some messages, such as Start and
                // the collision ones.
                if (result is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject target, string message, params object[] args)
        {
            foreach (Component c in target.components.ToList())
            {
                // Disabled behaviours are skipped for every message sent this way, the trigger and
                // collision ones included. Unity still delivers those two kinds to disabled
                // scripts.
                if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) Send(c, message, args);
            }
        }

        internal static void Added(Component component)
        {
            added.Add(component);
            if (component.gameObject.Live) Wake(component);
        }

        private static void Wake(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            if (component is Behaviour && ((Behaviour)component).enabled && component.gameObject.Live) Send(component, "OnEnable");
        }

        /// <summary>Awake and OnEnable, or OnDisable, for a subtree whose liveness changed.</summary>
        internal static void LiveChanged(GameObject go, bool wasLive)
        {
            bool live = go.Live;
            if (live == wasLive) return;
            foreach (Component c in Subtree(go).SelectMany(o => o.components).ToList())
            {
                if (c.destroyed) continue;
                if (live)
                {
                    Wake(c);
                }
                else if (c.awoken)
                {
                    if (c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnDisable");
                    StopWork(c);
                }
            }
        }

        private static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject o in Subtree(child.gameObject)) yield return o;
            }
        }

        private static void StopWork(Component c)
        {
            coroutines.RemoveAll(r => r.owner == (object)c);
            invokes.RemoveAll(i => i.owner == (object)c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine) { coroutines.Remove(coroutine); }

        /// <summary>Runs a coroutine to its next yield: null or a number waits a frame.</summary>
        private static void Step(Coroutine coroutine)
        {
            while (coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    coroutine.stack.Clear();
                }
                if (!more)
                {
                    if (coroutine.stack.Count > 0) coroutine.stack.Pop();
                    continue;
                }
                object current = top.Current;
                coroutine.resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds)
                {
                    coroutine.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                    return;
                }
                if (current is IEnumerator)
                {
                    coroutine.stack.Push((IEnumerator)current);
                    continue;
                }
                coroutine.resumeAt = Time.time;
                return;
            }
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null) destroyQueue.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj is Component ? null : obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c == null)
                {
                    obj.destroyed = true;
                    return;
                }
                DestroyComponent(c, c.gameObject.Live);
                return;
            }
            foreach (GameObject o in Subtree(go).ToList())
            {
                bool live = o.Live;
                foreach (Component c in o.components.ToList()) DestroyComponent(c, live);
            }
            foreach (GameObject o in Subtree(go).ToList()) o.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        private static void DestroyComponent(Component c, bool live)
        {
            if (live && c.awoken && c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnDisable");
            // Destroying a component here sends only OnDisable. Unity also calls OnDestroy on a
            // destroyed component that had awoken.
            c.destroyed = true;
            StopWork(c);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null) go.root.keepOnLoad = true;
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component ? (original as Component).gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            clone.isAsset = true;
            foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            clone.isAsset = false;
            foreach (Component c in Subtree(clone).SelectMany(o => o.components).ToList())
            {
                added.Add(c);
            }
            foreach (Component c in Subtree(clone).SelectMany(o => o.components).ToList())
            {
                if (c.gameObject.Live) Wake(c);
            }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone.isAsset = true;
            clone.tag = source.tag;
            clone.activeSelfValue = source.activeSelfValue;
            map[source] = clone;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)c.ShallowCopy();
                copy.Attach(clone);
                copy.awoken = false;
                copy.started = false;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.isAsset = false;
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        /// <summary>References to objects inside the cloned hierarchy point at their copies.</summary>
        private static void Remap(Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                // Every instance field, private and non-serialized ones too, is pointed at the
                // copy when it refers into the cloned hierarchy. Unity remaps only serialized
                // fields.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    Object target;
                    if (value is Object && map.TryGetValue((Object)value, out target)) field.SetValue(copy, target);
                }
            }
        }

        internal static void LoadScene(int index) { pendingScene = index; }

        private static void DoLoadScene(int index)
        {
            pendingScene = -1;
            foreach (GameObject go in objects.Where(o => !o.destroyed && o.transform.parent == null && !o.keepOnLoad).ToList())
            {
                DestroyNow(go);
            }
            objects.RemoveAll(o => o.destroyed);
            added.RemoveAll(c => c.destroyed);
            activeScene = index;
            Time.levelLoadTime = Time.time;
            Debug.Log("[host] scene loaded: " + scenes[index].name);
            scenes[index].build();
            foreach (Component c in LiveComponents()) Send(c, "OnLevelWasLoaded", index);
        }

        internal static void Frame(float deltaTime)
        {
            if (quit) return;
            Input.BeginFrame();
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;
            Time.frameCount++;

            foreach (Component c in LiveComponents())
            {
                if (c.started) continue;
                c.started = true;
                Send(c, "Start");
            }

            fixedAccumulator += deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (Component c in LiveComponents()) if (c.started) Send(c, "FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = deltaTime;
            }

            if (Input.GetMouseButtonDown(0) && Camera.main != null)
            {
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity))
                {
                    SendToObject(hit.collider.gameObject, "OnMouseDown");
                }
            }

            foreach (Component c in LiveComponents()) if (c.started) Send(c, "Update");

            foreach (var invoke in invokes.Where(i => i.at <= Time.time + 1e-6f).ToList())
            {
                if (!invokes.Remove(invoke)) continue;
                Send(invoke.owner, invoke.method);
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.done && coroutines.Contains(coroutine) && Time.frameCount >= coroutine.resumeFrame
                    && coroutine.resumeAt <= Time.time + 1e-6f) Step(coroutine);
            }

            GUI.BeginFrame();
            foreach (Component c in LiveComponents()) if (c.started) Send(c, "OnGUI");
            GUI.EndFrame();

            foreach (Object obj in destroyQueue.ToList()) DestroyNow(obj);
            destroyQueue.Clear();
            objects.RemoveAll(o => o.destroyed);
            added.RemoveAll(c => c.destroyed);

            if (pendingScene >= 0) DoLoadScene(pendingScene);
        }

        internal static void Quit()
        {
            foreach (Component c in LiveComponents()) Send(c, "OnApplicationQuit");
            PlayerPrefs.Save();
            quit = true;
            Debug.Log("[host] application quit");
        }
    }

    /// <summary>
    /// The host's side of the stand-in: what the engine's editor and player do around the scripts.
    /// Only the example and the tests call it.
    /// </summary>
    public static class Host
    {
        /// <summary>Seconds per frame: the game asks for 30 frames a second.</summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Exceptions the scripts threw; the engine logs them and plays on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Whether lines go to standard output.</summary>
        public static bool Echo = true;

        public static bool QuitRequested { get { return Runtime.quit; } }

        public static string ActiveScene { get { return Runtime.activeScene < 0 ? string.Empty : Runtime.scenes[Runtime.activeScene].name; } }

        /// <summary>Clears every object, scene, setting and input state; PlayerPrefs go back to empty.</summary>
        public static void Reset()
        {
            Runtime.Reset();
            Errors.Clear();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Physics.Reset();
            PlayerPrefs.ResetToFile(null);
            Application.targetFrameRate = -1;
        }

        /// <summary>Registers a scene builder; the order of calls is the build order.</summary>
        public static void RegisterScene(string name, Action build) { Runtime.scenes.Add((name, build)); }

        /// <summary>A prefab: an object outside the scene that only Instantiate copies bring in.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isAsset = true;
            return prefab;
        }

        public static void Frame() { Runtime.Frame(FrameTime); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !Runtime.quit; i++) Frame();
        }

        public static void SetMouse(float x, float y, bool pressed) { Input.hostMouse = new Vector3(x, y, 0); Input.hostButton = pressed; }

        public static void TypeText(string text) { GUI.typed += text; }

        public static void PressKey(KeyCode key) { Input.hostKeys.Add(key); }

        /// <summary>The components of the live objects, for the host's UI buttons and its state print.</summary>
        public static IEnumerable<Component> Components(GameObject go) { return go.components.Where(c => !c.destroyed); }

        /// <summary>A scene object by name, active or not, as the editor's references reach it.</summary>
        public static GameObject FindAny(string name)
        {
            return Runtime.objects.FirstOrDefault(o => !o.destroyed && !o.root.isAsset && o.name == name);
        }

        private static string _lastEchoed;
        private static int _repeats;

        /// <summary>Repeats of one line in a row are printed once, with their count.</summary>
        public static void Print(string line)
        {
            if (!Echo) return;
            if (line == _lastEchoed)
            {
                _repeats++;
                return;
            }
            if (_repeats > 0) Console.WriteLine("  (the line above " + _repeats + " more times)");
            _repeats = 0;
            _lastEchoed = line;
            Console.WriteLine(line);
        }
    }
}
