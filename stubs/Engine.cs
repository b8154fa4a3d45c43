// Stand-in of the Unity player loop, scene loading, Instantiate and coroutines; not Unity itself.
// The host (example/ or a test) registers scene builders, feeds input and runs one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        static List<Component> components = new List<Component>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int hold;
        static bool inFrame;
        static string sceneToLoad;
        internal static string activeScene = "";

        /// <summary>Where Debug and print lines go.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Exceptions thrown by scripts, logged and counted as Unity does, the frame going on.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static int FrameCount { get; private set; }

        /// <summary>Forgets every object, scene and setting, for a new run in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects = new List<GameObject>();
            components = new List<Component>();
            coroutines = new List<Coroutine>();
            destroyQueue = new List<Object>();
            scenes.Clear();
            hold = 0;
            inFrame = false;
            sceneToLoad = null;
            activeScene = "";
            Errors.Clear();
            QuitRequested = false;
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Random.InitState(0);
        }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Makes go an asset: it leaves the scene, gets no messages and is not found.</summary>
        public static void MakePrefab(GameObject go) { go.prefab = true; }

        /// <summary>Sets what the player holds and types for the coming frames.</summary>
        public static void SetInput(IEnumerable<KeyCode> keys, IDictionary<string, float> axes, string text)
        {
            Input.held = new HashSet<KeyCode>(keys);
            Input.axes = new Dictionary<string, float>(axes);
            Input.inputString = text ?? "";
        }

        public static IEnumerable<T> FindAll<T>()
        {
            foreach (Component c in components.ToArray())
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) yield return t;
        }

        internal static IEnumerable<GameObject> Live()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyAsked && go.activeInHierarchy) yield return go;
        }

        /// <summary>Runs one frame in Unity's order.</summary>
        public static void Frame()
        {
            inFrame = true;
            FrameCount++;
            Time.Advance();

            bool started;
            do
            {
                started = false;
                foreach (MonoBehaviour m in Behaviours())
                    if (!m.started && m.awoken && m.enabled)
                    {
                        m.started = true;
                        started = true;
                        Send(m, "Start");
                    }
            } while (started);

            // FixedUpdate and the physics step run once per frame here while time runs, unlike
            // Unity, which runs them as many times as whole fixed steps fit in the time that
            // passed, possibly zero or several.
            if (Time.timeScale > 0f)
            {
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            Render();
            DestroyQueued();
            Input.EndFrame();
            inFrame = false;

            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        internal static void LoadScene(string name)
        {
            if (inFrame) sceneToLoad = name;
            else Load(name);
        }

        static void Load(string name)
        {
            Action builder;
            if (!scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.isPrefab && !go.transform.root.gameObject.keptOnLoad) AskDestroy(go);
            DestroyQueued();

            activeScene = name;
            int first = components.Count;
            hold++;
            builder();
            hold--;
            List<Component> fresh = components.GetRange(first, components.Count - first);
            foreach (Component c in fresh) Serializer.Defaults(c);
            foreach (Component c in fresh) TryAwake(c);
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            int first = components.Count;
            hold++;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Serializer.CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c) Serializer.CopyFields(c, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            hold--;
            List<Component> fresh = components.GetRange(first, components.Count - first);
            foreach (Component c in fresh) Serializer.Defaults(c);
            if (hold == 0) foreach (Component c in fresh) TryAwake(c);
            return (T)map[original];
        }

        internal static void Added(Component c)
        {
            components.Add(c);
            TryAwake(c);
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) TryAwake(c);
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        static void TryAwake(Component c)
        {
            if (c.awoken || hold > 0 || c.destroyed || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            if (c is MonoBehaviour m)
            {
                Send(m, "Awake");
                if (m.enabled) Send(m, "OnEnable");
            }
        }

        internal static void AskDestroy(Object o)
        {
            if (o.destroyAsked) return;
            o.destroyAsked = true;
            if (o is GameObject go)
            {
                foreach (Component c in go.components) c.destroyAsked = true;
                foreach (Transform child in go.transform.children) AskDestroy(child.gameObject);
            }
            destroyQueue.Add(o);
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    foreach (Component c in go.components.ToArray()) Gone(c);
                    go.destroyed = true;
                    objects.Remove(go);
                    if (go.transform.parent != null && !go.transform.parent.destroyAsked) go.transform.parent.children.Remove(go.transform);
                }
                else if (o is Component c)
                {
                    Gone(c);
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void Gone(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour m && c.awoken) Send(m, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour m && !m.destroyAsked && m.gameObject.activeInHierarchy) yield return m;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in Behaviours())
                if (m.enabled && m.started) Send(m, message);
        }

        static void Render()
        {
            // OnRenderImage gets two new empty textures every frame and nothing is drawn, whereas
            // Unity passes the camera's rendered image and the target the script must write into.
            RenderTexture source = new RenderTexture(), destination = new RenderTexture();
            foreach (Camera cam in FindAll<Camera>())
                if (cam.enabled)
                    foreach (MonoBehaviour m in cam.GetComponents<MonoBehaviour>())
                        if (m.enabled && m.started) Send(m, "OnRenderImage", source, destination);
        }

        /// <summary>Calls a message by name, private ones and those of base classes too.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            MethodInfo method;
            if (!messages.TryGetValue((type, message), out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == message && mi.GetParameters().Length == args.Length) { method = mi; break; }
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        static void Fail(Exception e)
        {
            string line = e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim();
            Errors.Add(line);
            Output(line);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner && co.routine == routine) co.done = true;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { Fail(e); co.done = true; return; }
            co.waitFor = co.routine.Current;
            // Any yielded value other than WaitForSeconds or an unfinished coroutine just waits
            // until the next frame's coroutine pass, so values that wait for a set point in
            // Unity's frame, such as the end of the frame or the next fixed step, do not wait for
            // it here.
            co.resumeFrame = FrameCount + 1;
            if (co.waitFor is WaitForSeconds w) co.resumeTime = Time.timeAsDouble + w.seconds;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && (co.owner.destroyAsked || !co.owner.gameObject.activeInHierarchy)) co.done = true;
                if (co.done || FrameCount < co.resumeFrame) continue;
                if (co.waitFor is Coroutine inner && !inner.done) continue;
                if (co.waitFor is WaitForSeconds && Time.timeAsDouble < co.resumeTime - 1e-6) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
