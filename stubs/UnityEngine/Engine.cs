// Stand-in for the Unity engine's player loop. This file holds what only a host program needs:
// registering scenes, prefabs and layer names, running frames, pressing keys and delivering
// pointer events. The rest of the engine stand-in is in the files beside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly string[] layerNames = new string[32];
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static string pendingScene;
        internal static string activeScene = string.Empty;
        private static int holding;
        private static float fixedAccumulator;

        public static bool quitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void SetLayerName(int layer, string name) => layerNames[layer] = name;

        public static GameObject RegisterPrefab(string path, Action<GameObject> build)
        {
            holding++;
            var prefab = new GameObject(path.Split('/').Last());
            build(prefab);
            holding--;
            world.RemoveAll(g => g.transform.root == prefab.transform);
            Resources.assets[path] = prefab;
            return prefab;
        }

        // Forgets every object and all timing, for a host that boots again in the same process.
        public static void Reset()
        {
            foreach (GameObject go in world.ToArray())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            world.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            nextFrame.Clear();
            pressed.Clear();
            Physics2D.ignored.Clear();
            Physics2D.touching.Clear();
            Resources.assets.Clear();
            pendingScene = null;
            quitRequested = false;
            fixedAccumulator = 0;
            Time.timeScale = 1;
            Time.time = Time.realtimeSinceStartup = 0;
        }

        public static void LoadScene(string name)
        {
            pendingScene = name;
            EndOfFrame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !quitRequested; i++)
            {
                Frame();
            }
        }

        public static void Seconds(float seconds) => Frames((int)Math.Round(seconds / FrameTime));

        public static void Frame()
        {
            // Real time here grows by exactly FrameTime each frame, so realtimeSinceStartup and
            // WaitForSecondsRealtime follow the simulated clock, unlike Unity, which reads the
            // wall clock.
            Time.realtimeSinceStartup += FrameTime;
            float frameDelta = Time.deltaTime = FrameTime * Time.timeScale;
            foreach (Action action in nextFrame.ToArray())
            {
                nextFrame.Remove(action);
                action();
            }
            fixedAccumulator += Time.deltaTime;
            // As in the engine, deltaTime reads the fixed step inside FixedUpdate.
            while (fixedAccumulator >= Time.fixedDeltaTime * 0.999f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step();
                Resume(true);
            }
            Time.deltaTime = frameDelta;
            Time.time += Time.deltaTime;
            Broadcast("Update");
            Resume(false);
            foreach (var invoke in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(invoke);
                invoke.owner.Send(invoke.method);
            }
            Broadcast("LateUpdate");
            EndOfFrame();
        }

        // Runs an action at the start of the next frame, as SDK callbacks arrive.
        public static void Later(Action action) => nextFrame.Add(action);

        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Pointer(GameObject target, string kind, Vector2 position)
        {
            var data = new PointerEventData { position = position };
            // Only the target's own enabled components get the event, with no raycast and no
            // search up the parents. Unity's event system sends the event to the first object up
            // the hierarchy that handles it.
            foreach (Component c in target.components.ToArray())
            {
                if (c is Behaviour b && !b.enabled)
                {
                    continue;
                }
                switch (kind)
                {
                    case "down": (c as IPointerDownHandler)?.OnPointerDown(data); break;
                    case "up": (c as IPointerUpHandler)?.OnPointerUp(data); break;
                    case "click": (c as IPointerClickHandler)?.OnPointerClick(data); break;
                    case "drag": (c as IDragHandler)?.OnDrag(data); break;
                }
            }
        }

        // Active objects of the current world, in the order they were made.
        public static IEnumerable<GameObject> Objects() => world.Where(g => !g.destroyed && g.activeInHierarchy).ToArray();

        // Sends OnApplicationQuit to every behaviour and saves PlayerPrefs, as the engine does on exit.
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static void Register(GameObject go)
        {
            world.Add(go);
            go.awake = holding == 0;
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in world.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.enabled || !mb.awoken || mb.destroyed || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    // Start runs just before the first broadcast a behaviour receives. That
                    // broadcast can be OnApplicationQuit from Quit, whereas Unity sends
                    // OnApplicationQuit without first calling a pending Start.
                    if (!mb.started)
                    {
                        mb.started = true;
                        mb.Send("Start");
                    }
                    mb.Send(message, args);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken)
            {
                return;
            }
            mb.awoken = true;
            mb.Send("Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy)
            {
                mb.Send("OnEnable");
            }
        }

        internal static void WakeAll(IEnumerable<GameObject> objects)
        {
            GameObject[] list = objects.ToArray();
            foreach (GameObject go in list)
            {
                go.awake = true;
            }
            foreach (GameObject go in list.Where(g => g.activeInHierarchy))
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    Wake(mb);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Transform t in go.transform.Walk())
            {
                if (t.gameObject.activeInHierarchy != active || !t.gameObject.awake || !AncestorsActive(t, go))
                {
                    continue;
                }
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (active && !mb.awoken)
                    {
                        Wake(mb);
                    }
                    else if (mb.awoken && mb.enabled)
                    {
                        mb.Send(active ? "OnEnable" : "OnDisable");
                    }
                    if (!active)
                    {
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        private static bool AncestorsActive(Transform t, GameObject top)
        {
            for (; t.gameObject != top; t = t.parent)
            {
                if (!t.gameObject.activeSelf)
                {
                    return false;
                }
            }
            return true;
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            holding++;
            GameObject copy = CloneTree(original.transform, null, map).gameObject;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Every instance field is copied, private and non-serialized ones too, and
                    // references into the copied tree are swapped for their copies. Unity's
                    // Instantiate copies only serialized fields and leaves the others as a new
                    // instance has them.
                    foreach (var field in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                    }
                }
                if (pair.Value is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = false;
                }
            }
            holding--;
            copy.name = original.name + "(Clone)";
            WakeAll(copy.transform.Walk().Select(t => t.gameObject));
            return copy;
        }

        private static Transform CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.gameObject.layer, tag = source.gameObject.tag, activeSelf = source.gameObject.activeSelf };
            map[source.gameObject] = go;
            map[source] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            go.transform.localScale = source.localScale;
            foreach (Component c in source.gameObject.components.Skip(1))
            {
                map[c] = go.AddComponent(c.GetType());
            }
            foreach (Transform child in source.children)
            {
                CloneTree(child, go.transform, map);
            }
            return go.transform;
        }

        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    return;
                }
                IEnumerator top = c.stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    c.done = true;
                    return;
                }
                c.wait = top.Current;
                if (c.wait is IEnumerator inner)
                {
                    c.stack.Push(inner);
                    continue;
                }
                c.resumeAt = c.wait is WaitForSeconds s ? Time.time + s.seconds : c.wait is WaitForSecondsRealtime r ? Time.realtimeSinceStartup + r.seconds : 0;
                return;
            }
        }

        private static void Resume(bool fixedStep)
        {
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (Coroutine c in coroutines.ToArray())
            {
                bool ready = fixedStep ? c.wait is WaitForFixedUpdate : c.wait switch
                {
                    WaitForFixedUpdate _ => false,
                    WaitForSeconds _ => Time.time >= c.resumeAt - 1e-4,
                    WaitForSecondsRealtime _ => Time.realtimeSinceStartup >= c.resumeAt - 1e-4,
                    Coroutine other => other.done,
                    _ => true,
                };
                if (ready && !c.done)
                {
                    Step(c);
                }
            }
        }

        private static void EndOfFrame()
        {
            foreach (Object obj in destroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            pressed.Clear();
            if (pendingScene == null)
            {
                return;
            }
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in world.Where(g => g.transform.parent is null && !g.keptOnLoad).ToArray())
            {
                DestroyNow(go);
            }
            activeScene = name;
            int first = world.Count;
            holding++;
            scenes[name]();
            holding--;
            WakeAll(world.Skip(first).ToArray());
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.Walk().Reverse())
                {
                    foreach (Component c in t.gameObject.components.ToArray())
                    {
                        DestroyNow(c);
                    }
                    t.gameObject.destroyed = true;
                    world.Remove(t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
                return;
            }
            if (obj is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.Send("OnDisable");
                }
                mb.Send("OnDestroy");
            }
            obj.destroyed = true;
            if (obj is Component component && !(obj is Transform))
            {
                component.gameObject.components.Remove(component);
            }
        }
    }
}
