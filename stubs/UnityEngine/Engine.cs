// Stand-in for the Unity engine's player loop: messages, frames, coroutines, triggers, scenes,
// Time and Input. The host builds the scenes and calls RunFrame; nothing here is the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public double resumeAt;
            public WWW www;
            public bool done;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static HashSet<GameObject> kept = new HashSet<GameObject>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static string pendingScene;

        /// <summary>The host's builder for each scene name.</summary>
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Game time in seconds (scaled).</summary>
        static double time;

        /// <summary>Every live object of the loaded scenes (prefabs left out).</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => o.inScene && !o.destroyed);

        /// <summary>Takes an object out of the scene: it gets no messages and no physics.</summary>
        public static GameObject Prefab(GameObject o)
        {
            foreach (Transform t in Subtree(o.transform)) t.gameObject.inScene = false;
            return o;
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject o in SceneObjects.ToList())
                if (!kept.Contains(Root(o))) MarkDestroyed(o);
            Console.WriteLine("Scene: " + name);
            building = true;
            try { Scenes[name](); }
            finally { building = false; }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.awake && mb.gameObject.inScene && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void RequestScene(string name) => pendingScene = name;

        internal static GameObject Root(GameObject o) => o.transform.parent == null ? o : Root(o.transform.parent.gameObject);

        internal static IEnumerable<Transform> Subtree(Transform t) => new[] { t }.Concat(t.children.SelectMany(Subtree));

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (!building && mb.gameObject.inScene && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void Activated(GameObject o)
        {
            if (building || !o.inScene) return;
            foreach (Transform t in Subtree(o.transform).ToList())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb.awake) Wake(mb);
                    else if (mb.enabled) Send(mb, "OnEnable");
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.awake = true;
            mb.gameObject.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled) Send(mb, "OnEnable");
        }

        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            var key = (mb.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = mb.GetType().GetMethod(message, Flags);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var r = new Routine { owner = owner, body = body, name = name };
            owner.routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { r.done = true; return; }
            object y = r.body.Current;
            r.www = y as WWW;
            // Only WaitForSeconds and WWW hold a routine back; any other yielded value, a nested
            // coroutine included, resumes it next frame, whereas Unity waits for a yielded
            // coroutine to finish.
            r.resumeAt = y is WaitForSeconds w ? time + w.seconds - 1e-6 : double.MinValue;
        }

        internal static GameObject Clone(GameObject original, Vector3? position = null, Quaternion? rotation = null)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(original, null, map);
            root.transform.position = position ?? original.transform.position;
            root.transform.rotation = rotation ?? original.transform.rotation;
            // References inside the copied hierarchy point at the copies, as in the engine.
            foreach (Component c in map.Values.OfType<Component>())
                foreach (FieldInfo f in c.GetType().GetFields(Flags))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy) && f.Name != "gameObject")
                        f.SetValue(c, copy);
            foreach (Transform t in Subtree(root.transform).ToList())
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Added(mb);
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var o = new GameObject(src.name + (parent == null ? "(Clone)" : "")) { tag = src.tag, activeSelfValue = src.activeSelfValue };
            o.components.Clear();
            map[src] = o;
            foreach (Component c in src.components)
            {
                Component copy = c.CloneFor(o);
                map[c] = copy;
                if (copy is MonoBehaviour mb) { mb.routines = new List<Routine>(); mb.started = mb.awake = false; }
                if (copy is Transform t) { o.transform = t; t.parent = null; t.children = new List<Transform>(); }
                o.components.Add(copy);
            }
            o.transform.SetParent(parent);
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, o.transform, map);
            return o;
        }

        static void MarkDestroyed(GameObject o)
        {
            foreach (Transform t in Subtree(o.transform))
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
            }
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;

        /// <summary>Runs one frame of 0.02 s of game time.</summary>
        public static void RunFrame()
        {
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            time += Time.deltaTime;
            Time.fixedTime = (float)time;

            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToList())
                    if (!mb.started && mb.awake && mb.enabled && Live(mb)) { mb.started = true; any = true; Send(mb, "Start"); }
            }
            // One FixedUpdate per frame here, and none while timeScale is 0; Unity runs as many
            // fixed steps as the elapsed time allows.
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Triggers();
            }
            Each("Update");
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (!Live(mb)) { mb.routines.Clear(); continue; }
                foreach (Routine r in mb.routines.ToList())
                    if (!r.done && time >= r.resumeAt && (r.www == null || r.www.isDone)) Step(r);
                mb.routines.RemoveAll(r => r.done);
            }
            Each("LateUpdate");

            // Destroyed objects and components get no OnDisable or OnDestroy message here, unlike
            // in Unity.
            foreach (Object o in destroyQueue.ToList())
            {
                if (o is GameObject g) MarkDestroyed(g);
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
            destroyQueue.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(o => o.destroyed);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            Input.EndFrame();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && mb.enabled && Live(mb)) Send(mb, message);
        }

        static (Vector3 min, Vector3 max) Bounds(BoxCollider b)
        {
            // Boxes stay axis-aligned: rotation moves the center but does not turn the box, and no
            // scale is used, while Unity tests the collider oriented and scaled.
            Vector3 c = b.transform.position + b.transform.rotation * b.center, h = b.size * 0.5f;
            return (c - h, c + h);
        }

        static void Triggers()
        {
            var boxes = SceneObjects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<BoxCollider>()).Where(b => b.enabled)
                .Select(b => (box: b, bounds: Bounds(b))).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, ab) = boxes[i];
                    var (b, bb) = boxes[j];
                    // One trigger flag is enough here; Unity also needs a Rigidbody on one of the
                    // two before it reports a trigger.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (Root(a.gameObject) == Root(b.gameObject)) continue;
                    if (ab.min.x >= bb.max.x || bb.min.x >= ab.max.x || ab.min.y >= bb.max.y || bb.min.y >= ab.max.y
                        || ab.min.z >= bb.max.z || bb.min.z >= ab.max.z) continue;
                    now.Add((a, b));
                    // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay while the boxes
                    // overlap and OnTriggerExit once they part.
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(mb, "OnTriggerEnter", b);
                    foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(mb, "OnTriggerEnter", a);
                }
            touching = now;
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float fixedTime;
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>Set by the host: the tilt of the phone.</summary>
        public static Vector3 acceleration;
        /// <summary>Set by the host: one finger held still on the screen.</summary>
        public static bool touching;
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static int touchCount => touching ? 1 : 0;
        /// <summary>
        /// The index is ignored and the phase is always Stationary; Unity reports the finger's real
        /// phase and throws for an index out of range.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Stationary };
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>The key reads as pressed during the next frame only.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
        internal static void EndFrame() => pressed.Clear();
    }
}
