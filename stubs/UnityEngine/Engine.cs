// Stand-in for the Unity engine's player loop, life cycle, cloning and level loading; Engine is the host/test API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame adds exactly this much unscaled time, unlike the Unity player, where a frame
        /// lasts as long as the device takes. Scaled time grows by Time.deltaTime instead, so a
        /// time scale of 0 stops it.
        /// </summary>
        public const float FrameStep = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();   // creation order
        static Behaviour[] updateOrder;                                       // cache, by script order
        static BoxCollider[] boxes;                                           // cache, for rays
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        static readonly Dictionary<Type, int> scriptOrder = new Dictionary<Type, int>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static int building;
        static bool inFrame, quitDone;

        internal static long frame;
        internal static double time, realtime;
        internal static int loadedLevel;
        internal static Vector3 mouse;
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool QuitRequested { get; private set; }
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

        public static void Reset()
        {
            foreach (var o in objects) { o.destroyed = true; foreach (var c in o.components) c.destroyed = true; }
            objects.Clear(); components.Clear(); updateOrder = null; boxes = null; destroyQueue.Clear(); coroutines.Clear(); loads.Clear();
            levels.Clear(); layers.Clear(); scriptOrder.Clear();
            building = 0; inFrame = quitDone = QuitRequested = false;
            frame = 0; time = realtime = 0; loadedLevel = 0; Time.timeScale = 1;
            held.Clear(); pressed.Clear(); down.Clear(); mouse = Vector3.zero;
            PlayerPrefs.Clear(); Random.InitState(0); Debug.Errors.Clear();
            Screen.width = 1280; Screen.height = 720; Screen.sleepTimeout = SleepTimeout.SystemSetting;
            AudioListener.volume = 1; AudioListener.pause = false;
        }

        public static void RunFrame()
        {
            inFrame = true;
            try
            {
                frame++; time += Time.deltaTime; realtime += FrameStep;
                down.Clear(); down.UnionWith(pressed); pressed.Clear();
                foreach (var op in loads.ToArray())
                {
                    // An additive load here always takes 30 frames, with progress rising by 1/30
                    // each frame, and builds the level whole in the frame it finishes. In Unity,
                    // the time depends on the level and the device.
                    if (++op.frames < 30) { op.progress = op.frames / 30f; continue; }
                    loads.Remove(op);
                    Build(op.build);
                    op.progress = 1; op.isDone = true;
                }
                var order = UpdateOrder();
                foreach (var b in order) if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
                foreach (var b in order) if (b.live && b.started && !b.destroyed) Call(b, "Update");
                foreach (var co in coroutines.ToArray()) if (!co.done && Ready(co)) Step(co);
                coroutines.RemoveAll(c => c.done);
                foreach (var b in order) if (b.live && b.started && !b.destroyed) Call(b, "LateUpdate");
                while (destroyQueue.Count > 0)
                {
                    var batch = destroyQueue.ToArray();
                    destroyQueue.Clear();
                    foreach (var o in batch) DestroyNow(o);
                }
                Compact();
            }
            finally { inFrame = false; }
            if (QuitRequested) DoQuit();
        }

        public static void Run(float seconds)
        {
            // Seconds become a whole number of fixed frames: for example, 0.3 s is 0.3 / (1/60) =
            // 18 frames. At least one frame always runs, so a wait of 0 still advances the game.
            int n = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-3));
            for (int i = 0; i < n && (i == 0 || !QuitRequested); i++) RunFrame();
        }

        public static void Broadcast(string message, object arg = null)
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy) Send(g, message, arg, SendMessageOptions.DontRequireReceiver);
        }

        public static void RegisterLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }

        // Runs a builder as a level load does: no Awake/OnEnable until it returns, then all, by script order.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            foreach (var c in components.Where(c => !c.destroyed).OrderBy(c => OrderOf(c.GetType())).ToArray()) Sync(c);
        }

        // User layers start at 8, as in the engine, so a registered layer never equals the default layer 0.
        public static void RegisterLayer(string name) { if (!layers.ContainsKey(name)) layers[name] = 8 + layers.Count; }
        public static void SetScriptOrder(Type type, int order) { scriptOrder[type] = order; updateOrder = null; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) { held.Remove(key); return; }
            if (held.Add(key)) pressed.Add(key);
        }

        public static void SetMousePosition(Vector3 p) { mouse = p; }

        internal static int LayerOf(string name) { return layers.TryGetValue(name, out var i) ? i : -1; }
        static int OrderOf(Type t) { return scriptOrder.TryGetValue(t, out var o) ? o : 0; }

        internal static BoxCollider[] Boxes()
        {
            return boxes ?? (boxes = components.OfType<BoxCollider>().Where(b => !b.destroyed).ToArray());
        }

        static Behaviour[] UpdateOrder()
        {
            return updateOrder ?? (updateOrder = components.OfType<Behaviour>().Where(b => !b.destroyed).OrderBy(b => OrderOf(b.GetType())).ToArray());
        }

        // ---- life cycle ----

        internal static Component Attach(GameObject go, Type type, bool wake)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            components.Add(c);
            updateOrder = null; boxes = null;
            if (wake) Sync(c);
            return c;
        }

        // Brings a component's callbacks in line with its state; while a builder runs, waking waits.
        internal static void Sync(Component c)
        {
            if (c.destroyed) return;
            var b = c as Behaviour;
            if (!c.owner.activeInHierarchy) { if (b != null) Disable(b); return; }
            if (b != null && b.live && !b.on) { b.live = false; Call(b, "OnDisable"); return; }
            if (building > 0) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (b != null && b.on && !b.live && !b.destroyed && b.owner.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Sync(c);
            foreach (var t in go.transform.children.ToArray()) SyncTree(t.gameObject);
        }

        static void Disable(Behaviour b)
        {
            foreach (var co in coroutines) if (co.owner == (object)b) co.done = true;
            if (b.live) { b.live = false; Call(b, "OnDisable"); }
        }

        internal static void QueueDestroy(Object o)
        {
            if (o is null || o.destroyed || destroyQueue.Contains(o)) return;
            destroyQueue.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;   // compared with "is null" below: a destroyed object == null
            if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
            var doomed = new List<Component>();
            if (go is null) doomed.Add((Component)o); else Collect(go, doomed);
            foreach (var c in doomed) if (c is Behaviour b) Disable(b);
            foreach (var c in doomed) if (c.awoken) Call(c, "OnDestroy");
            foreach (var c in doomed) { c.destroyed = true; c.owner.destroyed |= !(go is null); }
            o.destroyed = true;
            if (go is null) doomed[0].owner.components.Remove(doomed[0]);
            else if (!(go.transform.parentT is null)) go.transform.parentT.children.Remove(go.transform);
            updateOrder = null; boxes = null;
        }

        static void Collect(GameObject go, List<Component> into)
        {
            into.AddRange(go.components);
            foreach (var t in go.transform.children) Collect(t.gameObject, into);
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            while (go.transform.parentT != null) go = go.transform.parentT.gameObject;
            go.keepOnLoad = true;
        }

        // ---- levels ----

        internal static void LoadLevel(int index)
        {
            if (index < 0 || index >= levels.Count) { Debug.LogError("Level " + index + " couldn't be loaded: it is not registered."); return; }
            // The old level is torn down and the new one built at once, inside the call. Unity's
            // LoadLevel takes effect only in the next frame, so code after the call there still
            // sees the old level.
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.keepOnLoad) DestroyNow(g);
            Compact();
            loadedLevel = index;
            Build(levels[index].Value);
        }

        internal static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            int i = levels.FindIndex(l => l.Key == name);
            if (i < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded: it is not registered."); return null; }
            var op = new AsyncOperation { build = levels[i].Value };
            loads.Add(op);
            return op;
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
            if (!inFrame) DoQuit();   // in a frame, the quit is processed when the frame ends
        }

        static void DoQuit()
        {
            if (quitDone) return;
            quitDone = true;
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // ---- Instantiate ----

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneTree(src, null, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.position = position ?? src.transform.position;
            root.transform.rotation = rotation ?? src.transform.rotation;
            SyncTree(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            var t = go.transform;
            t.localPosition = src.transform.localPosition; t.rotation = src.transform.rotation; t.localScale = src.transform.localScale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            map[src] = go; map[src.transform] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = Attach(go, c.GetType(), false);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).on = fb.on;
            // Every instance field is copied, private and non-serialized ones included. Unity's
            // Instantiate copies only serialized fields and leaves the rest at their initial
            // values.
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array a)
            {
                var na = (Array)a.Clone();
                if (na.Rank == 1 && !na.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            // Only arrays and List<T> are walked for references to remap. Any other class or
            // struct a field holds is shared with the original as it is, unlike Unity, which
            // copies serializable ones.
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) nl.Add(Remap(item, map));
                return nl;
            }
            return value;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            if (co.owner.destroyed) { co.done = true; return false; }
            if (co.wait is WaitForSeconds) return time + 1e-6 >= co.readyTime;
            if (co.wait is AsyncOperation op) return op.isDone;
            if (co.wait is Coroutine other) return other.done;
            return frame >= co.readyFrame;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogError(ex.ToString()); co.done = true; return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); co.done = co.stack.Count == 0; continue; }
                if (e.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = e.Current;
                co.readyFrame = frame + 1;
                if (e.Current is WaitForSeconds w) co.readyTime = time + w.seconds;
                return;
            }
        }

        // ---- messages ----

        static MethodInfo[] Methods(Type type, string name)
        {
            if (!methodCache.TryGetValue(type, out var byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
            if (byName.TryGetValue(name, out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            return byName[name] = list.ToArray();
        }

        static void Call(Component c, string name)
        {
            foreach (var m in Methods(c.GetType(), name))
                if (m.GetParameters().Length == 0) { Invoke(m, c, null); return; }
        }

        static void Invoke(MethodInfo m, object target, object[] args)
        {
            try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
        }

        // Every component of the object, in order; a method without a parameter is called without the argument.
        internal static void Send(GameObject go, string name, object arg, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    MethodInfo none = null, one = null;
                    foreach (var m in Methods(c.GetType(), name))
                    {
                        var ps = m.GetParameters();
                        if (ps.Length == 0) none = none ?? m;
                        else if (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)) one = one ?? m;
                    }
                    var pick = arg != null ? one ?? none : none ?? one;
                    if (pick == null) continue;
                    received = true;
                    Invoke(pick, c, pick == none ? null : new[] { arg });
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
