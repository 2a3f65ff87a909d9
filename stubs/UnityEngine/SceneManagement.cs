// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by the builders that the
// host registered (Host.RegisterScene); loading one destroys what is not kept on load and raises sceneLoaded.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name) { sceneName = name; }

        public string name { get { return sceneName; } }
        public string path { get { return sceneName == null ? null : "Assets/Scenes/" + sceneName + ".unity"; } }
        public int buildIndex { get { return sceneName == null ? -1 : Host.sceneOrder.IndexOf(sceneName); } }
        public bool isLoaded { get { return sceneName != null && (sceneName == SceneManager.activeSceneName || sceneName == "DontDestroyOnLoad"); } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return sceneName != null; }

        public GameObject[] GetRootGameObjects()
        {
            string n = sceneName;
            return GameObject.live.Where(g => g.transform.parent == null && g.scene.name == n).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.sceneName == b.sceneName; }
        public static bool operator !=(Scene a, Scene b) { return a.sceneName != b.sceneName; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return sceneName == null ? 0 : sceneName.GetHashCode(); }
    }

    public static class SceneManager
    {
        internal static string activeSceneName = "";
        private static string pendingScene;
        private static AsyncOperation pendingOperation;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Host.sceneOrder.Count; } }

        public static Scene GetActiveScene() { return new Scene(activeSceneName); }

        public static Scene GetSceneAt(int index) { return GetActiveScene(); }

        public static Scene GetSceneByName(string name)
        {
            return name == activeSceneName ? new Scene(name) : default(Scene);
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < Host.sceneOrder.Count && Host.sceneOrder[buildIndex] == activeSceneName
                ? new Scene(activeSceneName) : default(Scene);
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(Host.sceneOrder.ElementAtOrDefault(sceneBuildIndex) ?? "#" + sceneBuildIndex); }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Host.sceneBuilders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            pendingScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(Host.sceneOrder.ElementAtOrDefault(sceneBuildIndex) ?? "#" + sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            if (pendingScene != sceneName) return null;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>At a frame's start: builds the scene that LoadScene asked for (an async load once it may activate).</summary>
        internal static void LoadPending()
        {
            if (pendingScene == null) return;
            if (pendingOperation != null && !pendingOperation.allowSceneActivation)
            {
                pendingOperation.progress = 0.9f;
                return;
            }
            string name = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            Load(name);
            if (operation != null) operation.Finish();
        }

        /// <summary>Loads the named scene now (the host's first scene).</summary>
        public static void Load(string name)
        {
            Scene previous = GetActiveScene();
            foreach (GameObject go in GameObject.live.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) go.DestroyNow();
            if (previous.IsValid() && previous.name != "") sceneUnloaded?.Invoke(previous);
            activeSceneName = name;
            Time.SceneLoaded();
            Host.sceneBuilders[name]();
            activeSceneChanged?.Invoke(previous, GetActiveScene());
            // The engine logs what a handler throws and goes on with its frame.
            try { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
            catch (System.Exception e) { Debug.LogException(e); }
        }

        internal static void Restart()
        {
            activeSceneName = "";
            pendingScene = null;
            pendingOperation = null;
        }
    }
}
