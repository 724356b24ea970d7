// Stand-in for Unity's scene loading (UnityEngine.SceneManagement).
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys the loaded scene's objects (not DontDestroyOnLoad ones), builds the named scene
        /// and wakes it only once it is whole.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var root in GameObject.s_All.Where(go => go.transform.parent == null && !go.m_DontDestroy).ToArray())
            {
                Object.destroyNow(root);
            }
            GameObject.s_Holding++;
            try
            {
                StandInPlayer.s_Scenes[sceneName]();
            }
            finally
            {
                GameObject.s_Holding--;
            }
            foreach (var root in GameObject.s_All.Where(go => go.transform.parent == null).ToArray())
            {
                if (root.activeSelf) GameObject.wake(root);
            }
        }
    }
}
