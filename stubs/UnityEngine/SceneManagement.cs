// Stand-in for UnityEngine.SceneManagement (Unity's scene API): scenes loaded single or additive at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data == null ? 0 : data.GetHashCode();
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.QueueLoad(sceneName, mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) { Engine.QueueUnload(GetSceneByName(sceneName).data); return new AsyncOperation(); }
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        public static Scene GetSceneByName(string name) => new Scene(Engine.scenes.Find(s => s.name == name && s != Engine.keepScene));
        public static int sceneCount => Engine.scenes.FindAll(s => s != Engine.keepScene).Count;
        public static Scene GetSceneAt(int index) => new Scene(Engine.scenes.FindAll(s => s != Engine.keepScene)[index]);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.activeScene = scene.data;
            return true;
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's AsyncOperation, this one has no isDone, progress or completed event, so there
    /// is nothing to wait on.
    /// </summary>
    public class AsyncOperation : YieldInstruction { }
}
