// Stand-in for the Unity engine's player loop (UnityEngine): the loaded scene, Awake and Start,
// Invoke and coroutines on a virtual clock, Destroy and scene loads at the end of a frame, and what
// the host needs to drive it: the scenes and prefabs it registers, run what is due, let time pass,
// run until nothing waits, find an object by path, call a method as a button's OnClick does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Game time moves only in Wait. RunDue runs frames with the clock standing still, so Invoke
    /// delays pass only when the host waits, unlike Unity, where each frame advances time on its
    /// own.
    /// </summary>
    public static class Loop
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        public static double time;
        public static bool quit;
        internal static string sceneName, nextScene;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroys = new List<Object>();
        static readonly List<IEnumerator> waiting = new List<IEnumerator>();
        static readonly List<Component> starts = new List<Component>();
        static readonly List<(double at, Object owner, Action act)> timers = new List<(double, Object, Action)>();
        static bool building;

        public static void Reset()
        {
            time = 0;
            quit = false;
            sceneName = nextScene = null;
            foreach (var list in new IList[] { roots, destroys, waiting, starts, timers }) list.Clear();
            Prefabs.Clear();
        }

        // Builds objects with no Awake or Start until they are done: scenes, prefabs and clones.
        public static void Build(Action build)
        {
            bool was = building;
            building = true;
            try { build(); }
            finally { building = was; }
        }

        // Takes a prefab that the host has built out of the scene.
        public static GameObject Prefab(string path, GameObject prefab)
        {
            roots.Remove(prefab);
            return Prefabs[path] = prefab;
        }

        internal static void Load(string name)
        {
            foreach (var go in roots.ToList()) Kill(go);
            sceneName = name;
            Build(Scenes[name]);
            foreach (var go in roots.ToList()) Activated(go);
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            Build(() =>
            {
                clone = Copy(original, null, map);
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                    for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            // A reference into the original hierarchy points into the clone.
                            var value = f.GetValue(pair.Key);
                            // Every instance field is copied, private ones included, unlike
                            // Unity's Instantiate, which copies only serialized fields and leaves
                            // the others at their defaults.
                            f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                        }
            });
            clone.name = original.name + "(Clone)";
            Activated(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = go;
            map[original.transform] = go.transform;
            go.transform.localScale = original.transform.localScale;
            go.transform.localPosition = original.transform.localPosition;
            foreach (var c in original.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            if (parent != null) go.transform.SetParent(parent);
            foreach (var child in original.transform.children) Copy(child.gameObject, go.transform, map);
            return go;
        }

        // Awake for what has become active, then Start before its next frame.
        internal static void Activated(GameObject go)
        {
            if (building) return;
            foreach (var c in Active(go).SelectMany(g => g.components).ToList())
            {
                if (c.awoken) continue;
                c.awoken = true;
                Call(c, "Awake", false);
                starts.Add(c);
            }
        }

        internal static IEnumerable<GameObject> Active(GameObject go = null)
        {
            foreach (var root in go == null ? roots.ToList() : new List<GameObject> { go })
            {
                if (!root.active || root.destroyed) continue;
                yield return root;
                foreach (var child in root.transform.children.ToList())
                    foreach (var g in Active(child.gameObject)) yield return g;
            }
        }

        static void Kill(Object obj)
        {
            if (!(obj is GameObject go)) return;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            Mark(go);
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) Mark(child.gameObject);
        }

        public static void Schedule(double delay, Object owner, Action act) => timers.Add((time + delay, owner, act));

        internal static void Step(IEnumerator routine)
        {
            try
            {
                // The value the routine yields is ignored, and the routine resumes in the next
                // frame, which RunDue runs at once. A yielded WaitForSeconds or WWW therefore
                // waits no game time, unlike Unity, which holds the coroutine until the wait ends
                // or the download finishes.
                if (routine.MoveNext()) waiting.Add(routine);
            }
            catch (Exception e) { Error(e); }
        }

        internal static bool Call(Component c, string method, bool required, params object[] args)
        {
            var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                if (required) Debug.Log("Trying to Invoke method: " + c.GetType().Name + "." + method + " couldn't be called.");
                return false;
            }
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Error(e.InnerException); }
            return true;
        }

        // What SendMessage and a button's OnClick do.
        public static void Send(GameObject go, string method, params object[] args)
        {
            bool found = false;
            foreach (var c in go.components.ToList()) found |= Call(c, method, false, args);
            if (!found) Debug.Log("SendMessage " + method + " has no receiver!");
        }

        static void Error(Exception e) => Debug.Log(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        static bool Due() => starts.Count > 0 || waiting.Count > 0 || destroys.Count > 0 || nextScene != null || timers.Any(t => t.at <= time);

        static List<T> Take<T>(List<T> list)
        {
            var taken = list.ToList();
            list.Clear();
            return taken;
        }

        static void Frame()
        {
            foreach (var c in Take(starts))
                if (!c.started && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Call(c, "Start", false);
                }
            foreach (var t in timers.Where(t => t.at <= time).OrderBy(t => t.at).ToList())
            {
                timers.Remove(t);
                if (ReferenceEquals(t.owner, null) || !t.owner.destroyed)
                {
                    try { t.act(); }
                    catch (Exception e) { Error(e); }
                }
            }
            foreach (var routine in Take(waiting)) Step(routine);
            foreach (var obj in Take(destroys)) Kill(obj);
            if (nextScene != null)
            {
                var name = nextScene;
                nextScene = null;
                Load(name);
            }
        }

        // Runs every frame that has something due now.
        public static void RunDue()
        {
            // The loop stops after 100000 frames in a row, a cap that Unity's player loop does not
            // have.
            for (int i = 0; i < 100000 && !quit && Due(); i++) Frame();
        }

        // Lets that many seconds of game time pass; with null, until nothing waits.
        public static void Wait(double? seconds)
        {
            double end = seconds.HasValue ? time + seconds.Value : double.MaxValue;
            RunDue();
            for (int i = 0; i < 100000 && !quit && timers.Count > 0 && timers.Min(t => t.at) <= end; i++)
            {
                time = Math.Max(time, timers.Min(t => t.at));
                RunDue();
            }
            if (seconds.HasValue) time = end;
            RunDue();
        }

        // PATH is the names from a root object down, joined by '/'; NAME[N] picks the N-th of that name.
        public static GameObject Find(string path)
        {
            IEnumerable<GameObject> level = roots;
            GameObject found = null;
            foreach (var part in path.Split('/'))
            {
                int at = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
                string name = at > 0 ? part.Substring(0, at) : part;
                int index = at > 0 ? int.Parse(part.Substring(at + 1, part.Length - at - 2)) : 0;
                found = level.Where(g => g.active && !g.destroyed && g.name == name).Skip(index).FirstOrDefault();
                if (found == null) return null;
                level = found.transform.children.Select(c => c.gameObject);
            }
            return found;
        }

        public static IEnumerable<GameObject> Roots => roots;
        public static IEnumerable<GameObject> Children(GameObject go) => go.transform.children.Select(c => c.gameObject);
        public static IEnumerable<Component> Components(GameObject go) => go.components;
    }
}
