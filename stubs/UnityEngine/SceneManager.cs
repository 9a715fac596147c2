// Stand-in for UnityEngine.SceneManagement.SceneManager: a scene load keeps only the DontDestroyOnLoad roots.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            foreach (var go in Engine.roots.ToArray())
                if (!go.keep)
                    Object.Destroy(go);
        }
    }
}
