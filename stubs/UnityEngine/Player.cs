// Stand-in for the Unity engine (no engine runs here): Player, the host's side: the frame loop, input, life-cycle messages, invokes, coroutines and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        public static float FrameTime = 1f / 30f;
        public static string DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        /// <summary>
        /// A fixed folder under local application data, whereas Unity builds this path from the
        /// project's company and product names.
        /// </summary>
        public static string PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PuzzleBox");
        public static Action<string> Output = Console.WriteLine;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool inFrame;
        internal static double time;
        internal static int frameCount;
        internal static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysThisFrame = new HashSet<KeyCode>();
        internal static readonly bool[] mouseHeld = new bool[3], mouseWentDown = new bool[3], mouseDownThisFrame = new bool[3];
        internal static Texture2D cursorTexture;
        internal static bool quitRequested;
        static readonly List<string> guiLabels = new List<string>(), gizmos = new List<string>();
        static GameObject lastPointed;
        const double Epsilon = 1e-4;

        public static Vector3 MousePosition { get; set; }
        public static GameObject Pointed { get; set; }
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
        public static List<string> GuiLabels { get { return guiLabels; } }
        public static List<string> Gizmos { get { return gizmos; } }
        public static Texture2D CursorTexture { get { return cursorTexture; } }
        public static bool QuitRequested { get { return quitRequested; } }

        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        public static void SetMouseButton(int button, bool down)
        {
            if (down && !mouseHeld[button]) mouseWentDown[button] = true;
            mouseHeld[button] = down;
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - Epsilon));
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                frameCount++;
                // Time moves by the fixed FrameTime each frame, whereas in Unity the step is the
                // real time the frame took.
                time += FrameTime;
                keysThisFrame.Clear();
                keysThisFrame.UnionWith(keysPressed);
                keysPressed.Clear();
                for (int b = 0; b < 3; b++) { mouseDownThisFrame[b] = mouseWentDown[b]; mouseWentDown[b] = false; }

                MouseMessages();
                StartPhase();
                // Only Start, Update and OnGUI run in this loop: FixedUpdate and LateUpdate are
                // never sent here, unlike Unity, which calls both every frame.
                foreach (var mb in ActiveBehaviours())
                    if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
                RunInvokes();
                RunCoroutines();
                // OnGUI runs once per frame here, whereas Unity can call it several times a frame,
                // once for each GUI event.
                guiLabels.Clear();
                foreach (var mb in ActiveBehaviours())
                    if (mb.isActiveAndEnabled) Send(mb, "OnGUI");
                while (pendingDestroys.Count > 0)
                {
                    var batch = pendingDestroys.ToArray();
                    pendingDestroys.Clear();
                    foreach (var o in batch) DestroyNow(o);
                }
            }
            finally
            {
                inFrame = false;
                keysThisFrame.Clear();
                Array.Clear(mouseDownThisFrame);
            }
        }

        public static void DrawGizmos()
        {
            gizmos.Clear();
            foreach (var mb in ActiveBehaviours())
                if (mb.isActiveAndEnabled) Send(mb, "OnDrawGizmos");
        }

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            pendingDestroys.Clear();
            invokes.Clear();
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
            inFrame = false;
            time = 0;
            frameCount = 0;
            keysPressed.Clear();
            keysThisFrame.Clear();
            Array.Clear(mouseHeld);
            Array.Clear(mouseWentDown);
            Array.Clear(mouseDownThisFrame);
            MousePosition = Vector3.zero;
            Pointed = null;
            lastPointed = null;
            guiLabels.Clear();
            gizmos.Clear();
            cursorTexture = null;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            quitRequested = false;
            Screen.Reset();
            QualitySettings.Reset();
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        // The most derived declaration of that name (any visibility, no parameters) in the type chain.
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) { found = m; break; }
            messageCache[(type, name)] = found;
            return found;
        }

        // Calls the message if the behaviour has it; an IEnumerator result runs as a coroutine.
        internal static void Send(MonoBehaviour mb, string name)
        {
            var m = FindMessage(mb.GetType(), name);
            if (m == null || mb.destroyed) return;
            object result;
            // As in Unity, an exception thrown by a script is logged and the frame goes on.
            try { result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Output(e.ToString()); return; }
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
        }

        static void SendAll(GameObject go, string name)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) Send(mb, name);
        }

        // Every behaviour on a GameObject active in the hierarchy, creation order (a snapshot).
        static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects)
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is MonoBehaviour mb && mb.awoken) list.Add(mb);
            return list;
        }

        static void MouseMessages()
        {
            // The pointed object is whatever the host sets, with no collider needed, whereas Unity
            // sends OnMouse messages only to objects whose collider is under the pointer.
            var pointed = Pointed;
            // Only OnMouseExit, OnMouseOver and OnMouseDown are sent in this stub; Unity also
            // sends OnMouseEnter, OnMouseUp and OnMouseDrag.
            if (!ReferenceEquals(lastPointed, pointed))
            {
                if (lastPointed != null && lastPointed.activeInHierarchy) SendAll(lastPointed, "OnMouseExit");
                lastPointed = pointed;
            }
            if (pointed != null && pointed.activeInHierarchy)
            {
                SendAll(pointed, "OnMouseOver");
                if (mouseDownThisFrame[0] && pointed.activeInHierarchy) SendAll(pointed, "OnMouseDown");
            }
        }

        static void StartPhase()
        {
            // Repeats so that behaviours made by a Start also start before the Updates.
            while (true)
            {
                var list = ActiveBehaviours().FindAll(mb => !mb.started && mb.enabled);
                if (list.Count == 0) return;
                foreach (var mb in list)
                    if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Send(mb, "Start"); }
            }
        }

        // ---- activation ----

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        // The GameObject and the descendants whose activeSelf is true (i.e. those the change reaches).
        static List<GameObject> Reached(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (var child in list[i].transform.children)
                    if (child.gameObject.active) list.Add(child.gameObject);
            return list;
        }

        static void Activate(GameObject root)
        {
            foreach (var go in Reached(root))
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb) Wake(mb);
        }

        static void Deactivate(GameObject root)
        {
            foreach (var go in Reached(root))
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb) { StopCoroutines(mb); Sleep(mb); }
        }

        // Awake once, then OnEnable if enabled (for a behaviour whose GameObject is active in the hierarchy).
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (!mb.destroyed && mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled) Wake(mb);
            else Sleep(mb);
        }

        // ---- destroy ----

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                var parent = go.transform.parentTransform;
                if (parent != null) parent.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (obj is Transform)
            {
                Output("Warning: Destroying the transform component is not permitted.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Retire(mb);
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) Retire(mb);
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Retire(MonoBehaviour mb)
        {
            Sleep(mb);
            if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
            StopCoroutines(mb);
            invokes.RemoveAll(i => i.target == (object)mb);
        }

        // ---- invokes ----

        internal sealed class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public double time;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            if (FindMessage(mb.GetType(), method) == null)
            {
                Output("Error: Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new PendingInvoke { target = mb, method = method, time = time + delay });
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.time <= time + Epsilon);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (var i in due)
            {
                if (!invokes.Remove(i)) continue;
                if (!i.target.destroyed && i.target.gameObject.activeInHierarchy) Send(i.target, i.method);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                Output("Warning: Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)mb) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        // Runs the coroutine up to its next yield and notes what it waits for.
        static void Step(Coroutine c)
        {
            c.waitingOn = null;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { c.done = true; coroutines.Remove(c); Output(e.ToString()); return; }
            if (!more) { Finish(c); return; }
            var y = c.routine.Current;
            c.resumeFrame = frameCount + 1;
            c.resumeTime = y is WaitForSeconds w ? time + w.seconds : 0;
            if (y is IEnumerator nested) y = StartCoroutine(c.owner, nested);
            if (y is Coroutine other && !other.done) { c.waitingOn = other; other.waiters.Add(c); }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (var waiter in c.waiters.ToArray())
                if (!waiter.done && waiter.waitingOn == c) Step(waiter);
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.waitingOn == null && frameCount >= c.resumeFrame && time >= c.resumeTime - Epsilon) Step(c);
            }
        }
    }
}
