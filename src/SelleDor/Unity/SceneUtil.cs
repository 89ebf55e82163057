using UnityEngine;
using UnityEngine.SceneManagement;

namespace SelleDor.Unity
{
    public class SceneUtil
    {
        /// <summary>
        /// Single mode: replaces every loaded scene.
        /// </summary>
        public static void Change(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
        
        public static void Change(int sceneBuildIndex)
        {
            SceneManager.LoadScene(sceneBuildIndex);
        }

        // scene list
        public static int Count
        {
            get
            {
                return SceneManager.sceneCount;
            }
        }

        // scene control

        /// <summary>
        /// Get the scene by name.
        /// </summary>
        /// <returns>scene to search by name: different "Any scene name" and "loaded scene name"</returns>
        public static Scene Get(string sceneName)
        {
            return SceneManager.GetSceneByName(sceneName);
        }

        /// <summary>
        /// Get the scene at index.
        /// </summary>
        /// <returns>scene to search by index: difference to "Build index" and "scene handle in scene list"</returns>
        public static Scene Get(int sceneBuildIndex)
        {
            return SceneManager.GetSceneAt(sceneBuildIndex);
        }

        /// <summary>
        /// Skips the load if the scene is already loaded, so the same scene is never added twice.
        /// </summary>
        public static void Load(string sceneName)
        {
            if (Get(sceneName).isLoaded == false)
            {
                SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
            }
        }

        /// <summary>
        /// Returns false without calling Unity when the scene is not loaded.
        /// </summary>
        public static bool UnLoad(string sceneName)
        {
            if (Get(sceneName).isLoaded)
            {
                return SceneManager.UnloadScene(sceneName);
            }

            return false;
        }
    }
}
