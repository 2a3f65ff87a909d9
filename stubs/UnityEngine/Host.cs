// Stand-in for the Unity engine: the player's frame loop, which the start (start/) and the tests drive.
// Not part of Unity's API: it is the host's part that the engine would do on its own.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The fixed game time a frame takes.</summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static readonly List<string> sceneOrder = new List<string>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers the builder that creates the named scene's objects when it is loaded.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!sceneBuilders.ContainsKey(name)) sceneOrder.Add(name);
            sceneBuilders[name] = build;
        }

        /// <summary>A prefab asset, as a scene's serialized reference holds one: outside every scene, its components
        /// don't run until Instantiate copies it into the scene.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            GameObject.live.Remove(go);
            go.isPrefab = true;
            return go;
        }

        /// <summary>Registers the builder of a prefab asset that Resources.Load finds at the given path; it is built
        /// once, when first loaded.</summary>
        public static void RegisterPrefab(string resourcesPath, Func<GameObject> build)
        {
            prefabBuilders[resourcesPath] = build;
            prefabs.Remove(resourcesPath);
        }

        internal static GameObject LoadPrefab(string resourcesPath)
        {
            if (!prefabs.TryGetValue(resourcesPath, out GameObject prefab) && prefabBuilders.TryGetValue(resourcesPath, out Func<GameObject> build))
                prefabs[resourcesPath] = prefab = build();
            return prefab;
        }

        /// <summary>Presses a key or mouse button for the next frame.</summary>
        public static void Press(KeyCode key) { Input.pressedNext.Add(key); }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + delay));
        }

        /// <summary>Runs one frame: a pending scene load, Start, FixedUpdate (the fixed step is the frame's), Update, the
        /// coroutines, the animators, LateUpdate, the end of the frame.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.NextFrame();
            SceneManagement.SceneManager.LoadPending();

            List<MonoBehaviour> behaviours = Running();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Life.Call(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in behaviours) if (b.started && b.isActiveAndEnabled && !b.destroyed) Life.Call(b, "FixedUpdate", null);
            foreach (MonoBehaviour b in behaviours) if (b.started && b.isActiveAndEnabled && !b.destroyed) Life.Call(b, "Update", null);
            StepCoroutines(false);
            foreach (Animator a in Animators()) if (a.isActiveAndEnabled && !a.destroyed) a.Step(Time.deltaTime);
            foreach (MonoBehaviour b in behaviours) if (b.started && b.isActiveAndEnabled && !b.destroyed) Life.Call(b, "LateUpdate", null);
            StepCoroutines(true);

            foreach (KeyValuePair<Object, double> due in destroyQueue.Where(d => d.Value <= Time.timeAsDouble).ToList())
            {
                destroyQueue.Remove(due);
                if (!Object.IsNull(due.Key)) due.Key.DestroyNow();
            }
        }

        /// <summary>Runs frames until the condition holds (true) or the count is reached (false).</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame();
        }

        /// <summary>Destroys every object and starts the clock and the scene list anew (between tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.live.Where(g => g.transform.parent == null).ToList()) go.DestroyNow();
            coroutines.Clear();
            destroyQueue.Clear();
            sceneOrder.Clear();
            sceneBuilders.Clear();
            prefabBuilders.Clear();
            prefabs.Clear();
            QuitRequested = false;
            Time.Restart();
            PlayerPrefs.Reload();
            SceneManagement.SceneManager.Restart();
        }

        /// <summary>The active behaviours in creation order, but the EventSystem first, as Unity's script execution
        /// order (-1000) runs it: its input module acts on a key press before the game's scripts see it.</summary>
        private static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.live.ToArray())
                if (go.activeInHierarchy) list.AddRange(go.components.OfType<MonoBehaviour>());
            return list.OrderBy(b => b is EventSystems.EventSystem ? 0 : 1).ToList();
        }

        private static List<Animator> Animators()
        {
            var list = new List<Animator>();
            foreach (GameObject go in GameObject.live.ToArray())
                if (go.activeInHierarchy) list.AddRange(go.components.OfType<Animator>());
            return list;
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || Object.IsNull(co.owner)) continue;
                if (co.Ready(endOfFrame)) co.Step();
            }
            coroutines.RemoveAll(c => c.done || Object.IsNull(c.owner));
        }
    }
}
