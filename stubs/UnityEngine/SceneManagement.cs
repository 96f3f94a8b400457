// Stand-in for the Unity engine's scene loading. Scene files are not written: the host builds each
// level's objects when sceneLoaded tells it which scene became active. Build index i is "Scene" + i.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex) => this.buildIndex = buildIndex;

        public int buildIndex { get; }
        public string name => "Scene" + buildIndex;
    }

    public static class SceneManager
    {
        static Scene active;
        static Scene? pending;

        /// <summary>Host: told of each scene loaded, after the old scene's objects are gone.</summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = new Scene(sceneBuildIndex);

        public static void LoadScene(string sceneName) => LoadScene(int.Parse(sceneName.Substring("Scene".Length)));

        // Every object not kept by DontDestroyOnLoad is destroyed.
        internal static void LoadPending()
        {
            if (!(pending is Scene next))
                return;
            pending = null;
            foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null && !o.persistent).ToList())
                Engine.DestroyNow(o);
            active = next;
            sceneLoaded?.Invoke(next);
        }

        internal static void Reset()
        {
            active = new Scene(0);
            pending = null;
            sceneLoaded = null;
        }
    }
}
