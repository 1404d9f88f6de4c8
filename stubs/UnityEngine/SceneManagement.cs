// Stand-in for Unity's scene manager: the host registers each build index with a builder
// (Engine.AddScene); a load happens at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadAtEndOfFrame(sceneBuildIndex);

        /// <summary>Progress rises a quarter of the way a frame to 0.9; the frame after, the scene switches and isDone turns true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.pendingAsync = new AsyncOperation { buildIndex = Engine.SceneIndex(sceneName) };
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene, name = Engine.SceneName(Engine.activeScene) };
    }
}
