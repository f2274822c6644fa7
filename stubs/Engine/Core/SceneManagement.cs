// Stand-in for Unity's UnityEngine.SceneManagement: one scene, "Start", always active; the scene events never fire.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public bool IsValid() => true;
		public int buildIndex => 0;
		public string name => "Start";
		public string path => "Assets/Scenes/Start.unity";
	}

	public static class SceneManager
	{
		public static int sceneCount => 1;
		public static Scene GetActiveScene() => new Scene();
		/// <summary>
		/// The index is ignored, while Unity throws for an index outside the loaded scenes.
		/// </summary>
		public static Scene GetSceneAt(int index) => new Scene();
		public static event UnityAction<Scene, Scene> activeSceneChanged;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
	}
}
