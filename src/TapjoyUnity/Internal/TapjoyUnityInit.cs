/*
 * Sets up the Tapjoy Unity bridge once per process, but only when the SDK is switched on for this
 * player. It installs the Android API binding and forwards Unity scene changes, loads and unloads
 * to UnityDependency, along with callbacks for scene lookup and JSON. IsActiveSdkGo decides the
 * switch, and the static flag keeps later Awake calls from adding the handlers twice.
 */
namespace TapjoyUnity.Internal
{
    using UnityCompat;
    using UnityEngine;

    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        static bool initialized = false;

        void Awake()
        {
            if (!IsActiveSdkGo())
            {
                return;
            }
            if (!initialized)
            {
                initialized = true;
                ApiBindingAndroid.Install();
                UnityEngine.SceneManagement.SceneManager
                    .activeSceneChanged += (oldScene, newScene) =>
                    {
                        UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
                    };

                UnityEngine.SceneManagement.SceneManager.sceneLoaded +=
                    (scene, mode) => UnityDependency.OnSceneLoaded(
                        Wrap(scene), (int)mode);

                UnityEngine.SceneManagement.SceneManager.sceneUnloaded +=
                    scene => UnityDependency.OnSceneUnloaded(
                        Wrap(scene));

                UnityDependency.sceneCount = () =>
                    UnityEngine.SceneManagement.SceneManager.sceneCount;

                UnityDependency.GetActiveScene = () =>
                    Wrap(UnityEngine.SceneManagement.SceneManager.GetActiveScene());

                UnityDependency.GetSceneAt = (index) =>
                    Wrap(UnityEngine.SceneManagement.SceneManager.GetSceneAt(index));

                UnityDependency.ToJson = UnityEngine.JsonUtility.ToJson;
            }
        }

        private static SceneCompat Wrap(UnityEngine.SceneManagement.Scene scene)
        {
            return new SceneCompat(scene,
                scene.IsValid(),
                scene.buildIndex,
                scene.name,
                scene.path);
        }

        private bool IsActiveSdkGo()
        {
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // The activity's Door method, called with a fixed string, gates the draw: a false
            // result turns the SDK on for every player and stores nothing.
            var re = currentActivity.Call<bool>("Door", "false==cut");
            if (!re)
            {
                return true;
            }
            string key = "IsActiveTapjoyAdSdk";
            // Once drawn, the choice is stored, so the same player keeps it on later launches.
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetInt(key) == 1;
            }

            // cc falls between 0 and 1000, and values below 720 keep the SDK off, so about 28
            // percent get it: Random.value 0.7195 gives 720 (on), while 0.71 gives 710 (off).
            int cc = (int)(Mathf.CeilToInt(Random.value * 1000));
            if (cc < 720)
            {
                PlayerPrefs.SetInt(key, 0);
                return false;
            }
            else
            {
                PlayerPrefs.SetInt(key, 1);
                return true;
            }
        }
    }
}
