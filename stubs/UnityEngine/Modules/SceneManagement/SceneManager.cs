// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers by name
// (RegisterScene, stand-in-only); LoadSceneAsync runs the builder on the next frame, then
// completes the operation and raises sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public bool isLoaded { get { return name != null && SceneManager.loaded.Contains(name); } }
        public bool IsValid() { return name != null && SceneManager.builders.ContainsKey(name); }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly HashSet<string> loaded = new HashSet<string>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager() { PlayerLoop.BeforeUpdate += LoadPending; }

        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        /// <summary>
        /// Valid as soon as it is registered, even if it is not loaded, whereas Unity finds only
        /// loaded scenes.
        /// </summary>
        public static Scene GetSceneByName(string name) { return new Scene(builders.ContainsKey(name) ? name : null); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        static void LoadPending()
        {
            var now = pending.ToArray();
            pending.Clear();
            foreach (var (name, mode, op) in now)
            {
                if (mode == LoadSceneMode.Single)
                {
                    // Unity would destroy the root objects not kept with DontDestroyOnLoad; nothing is destroyed here.
                    loaded.Clear();
                }
                PlayerLoop.BeginSceneLoad();
                try { builders[name](); }
                finally { PlayerLoop.EndSceneLoad(); }
                loaded.Add(name);
                op.Complete();
                sceneLoaded?.Invoke(new Scene(name), mode);
            }
        }
    }
}
