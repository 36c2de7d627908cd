// Stand-in for the Unity engine (written for this project, not Unity's code): scenes, loaded
// from builders the host registers by name, and their asynchronous operations.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int startFrame;
        internal Action work;
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            work?.Invoke();
            try { completed?.Invoke(this); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal class SceneData
    {
        internal string name;
        internal int handle;
    }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public int handle => data?.handle ?? 0;
        public GameObject[] GetRootGameObjects()
        {
            SceneData d = data;
            return Engine.objects.Where(g => !g.destroyed && g.transform.parent == null && g.sceneRef.data == d).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static SceneData active;
        static int nextHandle = 1;
        internal static SceneData building;

        /// <summary>The host's part: the code that builds a scene, as its scene file would hold it.</summary>
        public static void RegisterBuilder(string sceneName, Action build) => builders[sceneName] = build;

        public static int sceneCount => loaded.Count;
        public static Scene GetSceneAt(int index) => new Scene { data = loaded[index] };
        public static Scene GetSceneByName(string name) => new Scene { data = loaded.FirstOrDefault(s => s.name == name) };

        internal static Scene SceneForNewObject() => new Scene { data = building ?? active };

        /// <summary>
        /// The scene is built and its objects awakened before this call returns; Unity's LoadScene
        /// finishes loading on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Load(sceneName, mode);

        /// <summary>The scene is built on a later frame; completed fires then.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return Queue(() => Load(sceneName, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData scene = loaded.FirstOrDefault(s => s.name == sceneName);
            if (scene == null) throw new ArgumentException("Scene to unload is invalid");
            loaded.Remove(scene);
            foreach (GameObject g in new Scene { data = scene }.GetRootGameObjects()) Engine.DestroyNow(g);
            if (active == scene) active = loaded.FirstOrDefault();
            return Queue(null);
        }

        static AsyncOperation Queue(Action work)
        {
            var op = new AsyncOperation { startFrame = Time.frameCount, work = work };
            operations.Add(op);
            return op;
        }

        internal static void ProcessOperations()
        {
            foreach (var op in operations.Where(o => o.startFrame < Time.frameCount).ToList())
            {
                operations.Remove(op);
                op.Complete();
            }
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (SceneData s in loaded.ToList()) UnloadSceneAsync(s.name);
            var scene = new SceneData { name = sceneName, handle = nextHandle++ };
            int first = Engine.objects.Count;
            building = scene;
            try { builders[sceneName](); }
            finally { building = null; }
            loaded.Add(scene);
            if (active == null) active = scene;
            Engine.AwakenAll(Engine.objects.Skip(first).ToList());
        }

        internal static void Reset()
        {
            loaded.Clear();
            operations.Clear();
            active = null;
            building = null;
        }
    }
}
