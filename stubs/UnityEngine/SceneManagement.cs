// Stand-in for UnityEngine.SceneManagement and AsyncOperation. Scene files are not written: the host's
// part registers how each scene is built. A load removes every object that DontDestroyOnLoad did not
// keep, builds the scene, then raises sceneLoaded; it takes effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static string pending;
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The host's part: how the scene of that name is built.
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => pending = sceneName;

        // Progress climbs over frames to exactly 0.9f and waits there while allowSceneActivation is false.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation { sceneName = sceneName };
            loading.Add(operation);
            return operation;
        }

        internal static void EndOfFrame()
        {
            foreach (AsyncOperation operation in loading.ToArray())
            {
                if (operation.progress < 0.9f) operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                else if (operation.allowSceneActivation)
                {
                    loading.Remove(operation);
                    Load(operation.sceneName);
                    operation.progress = 1;
                    operation.isDone = true;
                }
            }
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            Load(sceneName);
        }

        static void Load(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToArray()) Engine.Remove(o);
            var before = new HashSet<GameObject>(Engine.objects);
            active = new Scene { name = sceneName };
            Engine.suspended++;
            build();
            Engine.suspended--;
            foreach (GameObject o in Engine.objects.Where(o => !before.Contains(o) && o.transform.parent == null).ToArray()) Engine.Refresh(o);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            builders.Clear();
            loading.Clear();
            pending = null;
            active = default;
            sceneLoaded = null;
        }
    }
}
