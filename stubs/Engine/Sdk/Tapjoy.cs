// Stand-in for the Tapjoy SDK: the Tapjoy namespace (imported only) and the TapjoyUnity.Internal bridge that TapjoyUnityInit feeds.
using System;
using System.Collections.Generic;

namespace Tapjoy
{
    /// <summary>Placeholder so that `using Tapjoy;` resolves; src uses nothing from it.</summary>
    public static class TJPlacementStandIn { }
}

namespace TapjoyUnity.Internal.UnityCompat
{
    /// <summary>A scene as the Tapjoy bridge sees it.</summary>
    public struct SceneCompat
    {
        public SceneCompat(object scene, bool valid, int buildIndex, string name, string path)
        {
            Scene = scene; IsValid = valid; BuildIndex = buildIndex; Name = name; Path = path;
        }
        public object Scene { get; }
        public bool IsValid { get; }
        public int BuildIndex { get; }
        public string Name { get; }
        public string Path { get; }
        public override string ToString() => Name + " (" + BuildIndex + ")";
    }
}

namespace TapjoyUnity.Internal
{
    using TapjoyUnity.Internal.UnityCompat;

    /// <summary>Installs the Android API binding of the SDK; here it only counts the calls.</summary>
    public sealed class ApiBindingAndroid
    {
        public static int installCount { get; private set; }
        public static void Install() { installCount++; }
    }

    /// <summary>What the Unity side hands to the SDK: scene lookups and JSON as delegates, and the scene events, recorded.</summary>
    public static class UnityDependency
    {
        public static Func<int> sceneCount;
        public static Func<SceneCompat> GetActiveScene;
        public static Func<int, SceneCompat> GetSceneAt;
        public static Func<object, string> ToJson;

        /// <summary>The scene events received, oldest first ("activeSceneChanged A -> B", "sceneLoaded A 0", "sceneUnloaded A").</summary>
        public static readonly List<string> events = new List<string>();

        public static void OnActiveSceneChanged(SceneCompat current, SceneCompat next) => events.Add("activeSceneChanged " + current.Name + " -> " + next.Name);
        public static void OnSceneLoaded(SceneCompat scene, int mode) => events.Add("sceneLoaded " + scene.Name + " " + mode);
        public static void OnSceneUnloaded(SceneCompat scene) => events.Add("sceneUnloaded " + scene.Name);
    }
}
