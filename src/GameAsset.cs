/*
 * Names one UI prefab: the group (bundle) it belongs to and its Resources path. The path is a
 * plain settable field, because a shared asset such as UIType.GameMain is pointed at another
 * prefab before it is opened.
 */

public class GameAsset
{
    public string group;
    public string prefabName;

    public GameAsset(string group, string prefabName)
    {
        this.group = group;
        this.prefabName = prefabName;
    }
}
