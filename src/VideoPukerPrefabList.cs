/*
 * Video poker prefab list type. VideoPukerGameMainUICtrl and VideoPukerPukerCtrl name it in a
 * using alias (VPrefabList) and use nothing of it.
 */
namespace VideoPukerPrefabUtility
{
    public class VideoPukerPrefabList
    {
    }
}
