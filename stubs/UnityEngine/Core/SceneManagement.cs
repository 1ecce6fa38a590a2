// Stands in for the Unity engine's scene management. The host fills the scene table
// (RegisterScene, engine-only); a scene's build function makes its objects as the scene file would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static Scene active;
        static int pending = -1;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = (name, build);
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Loaded at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            pending = scenes.First(s => s.Value.name == sceneName).Key;
        }

        internal static void LoadPending()
        {
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Load(index);
            }
        }

        // Ends the scene's objects (not those kept with DontDestroyOnLoad), builds the new scene with
        // Awake and OnEnable held back until it is whole, then tells the listeners.
        internal static void Load(int buildIndex)
        {
            foreach (GameObject root in Engine.RootObjects)
            {
                if (!root.dontDestroy)
                {
                    Engine.DestroyNow(root);
                }
            }
            Scene previous = active;
            active = new Scene { name = scenes[buildIndex].name, buildIndex = buildIndex };
            Engine.deferring = true;
            try
            {
                scenes[buildIndex].build();
            }
            finally
            {
                Engine.deferring = false;
            }
            Engine.WakeAll(Engine.objects);
            if (activeSceneChanged != null)
            {
                Engine.Guard(() => activeSceneChanged(previous, active));
            }
        }
    }
}
