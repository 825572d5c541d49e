// Stand-in for the Unity engine's player loop: loads scenes that a program builds in code, runs
// frames of 1/60 s (triggers, Start, Update, coroutines, destroys) and makes prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame here advances time by exactly 1/60 s scaled by Time.timeScale, whereas
        /// Unity's deltaTime follows the real length of each frame.
        /// </summary>
        public const float frameTime = 1 / 60f;
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static bool loading;
        static int pendingScene = -1;
        static int frameCount;
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>A template outside the scene: it and its children get no messages.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { template = true };

        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects)
                if (!go.transform.Root().gameObject.kept)
                    Remove(go);
            objects.RemoveAll(g => g.destroyed);
            int first = objects.Count;
            loading = true;
            scenes[index]();
            loading = false;
            foreach (GameObject root in objects.Skip(first).Where(g => g.transform.parent == null).ToList())
                Awaken(root);
        }

        internal static void RequestScene(int index) => pendingScene = index;

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtime += frameTime;
            if (Time.timeScale > 0)
                Triggers();

            List<MonoBehaviour> live = objects.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in live)
                if (behaviour.live && behaviour.awoken && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            foreach (MonoBehaviour behaviour in live)
                if (behaviour.live && behaviour.started)
                    behaviour.Send("Update");
            foreach (MonoBehaviour behaviour in live)
                foreach (Coroutine coroutine in behaviour.routines.ToList())
                    if (behaviour.live && behaviour.routines.Contains(coroutine) && frameCount > coroutine.frame
                        && (coroutine.realtime ? Time.realtime : Time.time) >= coroutine.until)
                        Resume(behaviour, coroutine);

            foreach (Object obj in destroyQueue)
            {
                if (obj is GameObject go)
                {
                    go.transform.parent?.children.Remove(go.transform);
                    foreach (GameObject part in Tree(go).ToList())
                        Remove(part);
                }
                else if (obj is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            destroyQueue.Clear();
            objects.RemoveAll(g => g.destroyed);

            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        internal static void Resume(MonoBehaviour owner, Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                owner.routines.Remove(coroutine);
                return;
            }
            object wait = coroutine.routine.Current;
            coroutine.frame = frameCount;
            coroutine.realtime = wait is WaitForSecondsRealtime;
            coroutine.until = wait is WaitForSeconds scaled ? Time.time + scaled.seconds
                : wait is WaitForSecondsRealtime real ? Time.realtime + real.seconds : 0;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(child => Tree(child.gameObject)));

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
                component.destroyed = true;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>())
                behaviour.routines.Clear();
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                behaviour.Send("Awake");
            }
            behaviour.Send("OnEnable");
        }

        internal static void Awaken(GameObject root)
        {
            if (!root.inScene || loading)
                return;
            foreach (GameObject go in Tree(root).ToList())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                        Wake(behaviour);
        }

        internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            go.transform.SetParent(parent);
            copies[source] = go;
            copies[source.transform] = go.transform;
            foreach (Component component in source.components.Skip(1))
                copies[component] = go.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, go.transform, copies);
            return go;
        }

        /// <summary>Copies the components' own fields, pointing references inside the copied hierarchy at the copies.</summary>
        internal static void CopyFields(Dictionary<Object, Object> copies)
        {
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && copies.TryGetValue(o, out Object copy) ? copy : value);
                    }
        }

        record Box(BoxCollider collider, N.Vector3 center, N.Vector3[] axes, N.Vector3 half)
        {
            public readonly float radius = half.Length();

            public float Reach(N.Vector3 axis) =>
                half.X * Math.Abs(N.Vector3.Dot(axes[0], axis)) + half.Y * Math.Abs(N.Vector3.Dot(axes[1], axis)) + half.Z * Math.Abs(N.Vector3.Dot(axes[2], axis));
        }

        static Box Bounds(BoxCollider c)
        {
            Quaternion rotation = c.transform.rotation;
            Vector3 center = c.transform.position + rotation * c.center;
            return new Box(c, center.n, new[] { (rotation * new Vector3(1, 0, 0)).n, (rotation * Vector3.up).n, (rotation * Vector3.forward).n }, (c.size / 2).n);
        }

        /// <summary>Oriented boxes overlap unless one of the 15 separating axes parts them.</summary>
        static bool Overlap(Box a, Box b)
        {
            N.Vector3 d = b.center - a.center;
            if (d.Length() > a.radius + b.radius)
                return false;
            for (int i = 0; i < 15; i++)
            {
                N.Vector3 axis = i < 3 ? a.axes[i] : i < 6 ? b.axes[i - 3] : N.Vector3.Cross(a.axes[(i - 6) / 3], b.axes[(i - 6) % 3]);
                if (axis.LengthSquared() > 1e-6f && Math.Abs(N.Vector3.Dot(d, axis)) > a.Reach(axis) + b.Reach(axis))
                    return false;
            }
            return true;
        }

        static void Triggers()
        {
            List<Box> boxes = objects.Where(g => g.live).SelectMany(g => g.components.OfType<BoxCollider>()).Select(Bounds).ToList();
            boxes.Sort((a, b) => (a.center.Y - a.radius).CompareTo(b.center.Y - b.radius));
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count && boxes[j].center.Y - boxes[j].radius <= boxes[i].center.Y + boxes[i].radius; j++)
                    if ((boxes[i].collider.isTrigger || boxes[j].collider.isTrigger) && Overlap(boxes[i], boxes[j]))
                        now.Add(boxes[i].collider.id < boxes[j].collider.id ? (boxes[i].collider, boxes[j].collider) : (boxes[j].collider, boxes[i].collider));
            foreach (var pair in now)
                Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1.live && pair.Item2.live)
                    Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((BoxCollider, BoxCollider) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.Item1, pair.Item2), (pair.Item2, pair.Item1) })
                foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (behaviour.live && other.live)
                        behaviour.Send(message, other);
        }
    }
}
