// Stands in for the Unity engine, which is not rebuilt: the build's scene list and scene loads,
// which happen at the end of the frame.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return Host.roots.Select(root => root.gameObject).ToArray();
        }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.scenePaths.Count;

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.activeScene };
        }

        public static void LoadScene(string sceneName)
        {
            if (!Host.scenePaths.Any(path => Host.SceneName(path) == sceneName))
            {
                throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            }
            Host.pendingScene = sceneName;
        }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            return Host.scenePaths[buildIndex];
        }
    }
}
