/*
 * Loads game assets by path. The group names the bundle an asset belongs to; every asset here
 * comes from Resources, so only the path is used. Gives null when nothing is found at the path.
 */
using UnityEngine;

public class ResourceManager : SingleObject<ResourceManager>
{
    public T LoadAsset<T>(string group, string path) where T : Object
    {
        return Resources.Load<T>(path);
    }
}
