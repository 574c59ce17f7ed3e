// Stand-in for the Unity engine's scene management: SceneManager and AsyncOperation, over the scenes the host registers with EngineHost.RegisterScene.
namespace UnityEngine
{
    /// <summary>
    /// A scene load in progress: progress rises 0.3 a frame up to 0.9; the frame after, the scene
    /// is loaded and progress becomes 1.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Called during a frame, the load happens at the start of the next one; otherwise at once.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (EngineHost.inFrame)
            {
                EngineHost.pendingScene = sceneName;
            }
            else
            {
                EngineHost.LoadScene(sceneName);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            EngineHost.loads.Add(op);
            return op;
        }
    }
}
