// Stand-in for Unity's SceneManager. Scene files are not rebuilt: a load takes effect at the end of
// the frame, replaces the loaded scenes' objects (Single) or adds a scene (Additive), and raises
// sceneLoaded, where the host builds that scene's objects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_handle;
        internal Scene(int handle) { m_handle = handle; }

        /// <summary>
        /// The handle is internal here, while Unity's Scene exposes it as a public property.
        /// </summary>
        internal int handle { get { return m_handle; } }
        public string name { get { return SceneManager.Info(m_handle)?.Name; } }
        public int buildIndex { get { return SceneManager.Info(m_handle)?.BuildIndex ?? -1; } }
        public GameObject[] GetRootGameObjects()
        {
            int h = m_handle;
            return Player.AllObjects().Where(g => g.transform.parent == null && g.m_sceneHandle == h).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }
        public override bool Equals(object o) { return o is Scene s && s.m_handle == m_handle; }
        public override int GetHashCode() { return m_handle; }
    }

    public static class SceneManager
    {
        internal class SceneInfo { public int Handle; public string Name; public int BuildIndex; }

        static readonly List<SceneInfo> s_scenes = new List<SceneInfo>();
        static readonly List<KeyValuePair<SceneInfo, LoadSceneMode>> s_pendingLoads = new List<KeyValuePair<SceneInfo, LoadSceneMode>>();
        static readonly List<KeyValuePair<SceneInfo, AsyncOperation>> s_pendingUnloads = new List<KeyValuePair<SceneInfo, AsyncOperation>>();
        static int s_nextHandle = 1;
        static SceneInfo s_active, s_creation, s_dontDestroy;
        static bool s_loadedOnce;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount { get { return s_scenes.Count(s => s != s_dontDestroy); } }

        static SceneManager() { Reset(); }

        internal static SceneInfo Info(int handle) { return s_scenes.Find(s => s.Handle == handle); }
        internal static Scene SceneOf(int handle) { return new Scene(handle); }
        internal static Scene CreationScene { get { return new Scene((s_creation ?? s_active).Handle); } }
        internal static Scene DontDestroyOnLoadScene
        {
            get
            {
                if (s_dontDestroy == null) s_dontDestroy = new SceneInfo { Handle = -1, Name = "DontDestroyOnLoad", BuildIndex = -1 };
                if (!s_scenes.Contains(s_dontDestroy)) s_scenes.Add(s_dontDestroy);
                return new Scene(s_dontDestroy.Handle);
            }
        }

        static SceneInfo NewScene(string name, int buildIndex)
        {
            var info = new SceneInfo { Handle = s_nextHandle++, Name = name, BuildIndex = buildIndex };
            s_scenes.Add(info);
            return info;
        }

        // The player starts in the first scene of the build.
        internal static void Reset()
        {
            s_scenes.Clear();
            s_pendingLoads.Clear();
            s_pendingUnloads.Clear();
            s_dontDestroy = null;
            s_creation = null;
            s_loadedOnce = false;
            sceneLoaded = null;
            s_active = NewScene("", 0);
            ScenesChanged();
        }

        internal static void ScenesChanged()
        {
            if (!s_loadedOnce && s_active != null) s_active.Name = Player.Scenes.Length > 0 ? Player.Scenes[0] : "";
        }

        public static Scene GetActiveScene() { return new Scene(s_active.Handle); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Player.Scenes.Length)
            {
                Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
                return;
            }
            Queue(Player.Scenes[sceneBuildIndex], sceneBuildIndex, mode);
        }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            int index = System.Array.IndexOf(Player.Scenes, sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Queue(sceneName, index, mode);
        }

        static void Queue(string name, int index, LoadSceneMode mode)
        {
            s_pendingLoads.Add(new KeyValuePair<SceneInfo, LoadSceneMode>(new SceneInfo { Name = name, BuildIndex = index }, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Unload(s_scenes.Find(s => s.Name == sceneName && s != s_dontDestroy)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Unload(s_scenes.Find(s => s.BuildIndex == sceneBuildIndex && s != s_dontDestroy)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Unload(Info(scene.handle)); }

        static AsyncOperation Unload(SceneInfo info)
        {
            if (info == null || sceneCount <= 1) return null;
            var op = new AsyncOperation();
            s_pendingUnloads.Add(new KeyValuePair<SceneInfo, AsyncOperation>(info, op));
            return op;
        }

        // Runs at the end of the frame, after the destroys.
        internal static void ProcessPending()
        {
            foreach (var unload in s_pendingUnloads.ToArray())
            {
                s_pendingUnloads.Remove(unload);
                Close(unload.Key);
                unload.Value.isDone = true;
                // The active scene changes here without any activeSceneChanged event, which Unity
                // raises when the active scene changes.
                if (s_active == unload.Key) s_active = s_scenes.First(s => s != s_dontDestroy);
            }
            foreach (var load in s_pendingLoads.ToArray())
            {
                s_pendingLoads.Remove(load);
                if (load.Value == LoadSceneMode.Single)
                    foreach (SceneInfo old in s_scenes.Where(s => s != s_dontDestroy).ToArray()) Close(old);
                SceneInfo info = NewScene(load.Key.Name, load.Key.BuildIndex);
                if (load.Value == LoadSceneMode.Single) s_active = info;
                s_loadedOnce = true;
                s_creation = info;
                try { sceneLoaded?.Invoke(new Scene(info.Handle), load.Value); }
                finally { s_creation = null; }
            }
        }

        /// <summary>
        /// Closing a scene raises no sceneUnloaded event here, unlike Unity, which raises it for
        /// each scene it unloads.
        /// </summary>
        static void Close(SceneInfo info)
        {
            foreach (GameObject go in new Scene(info.Handle).GetRootGameObjects()) Player.DestroyNow(go);
            s_scenes.Remove(info);
        }
    }
}
