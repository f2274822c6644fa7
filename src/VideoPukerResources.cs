/*
 * Video poker resources type. VideoPukerGameMainUICtrl and VideoPukerPukerCtrl name it in a using
 * alias (VResList), VideoPukerPukerCtrl also imports its namespace; neither uses anything of it.
 */
namespace VideoPukerPrefabUtility.VideoPukerResourcesFormat
{
    public class VideoPukerResources
    {
    }
}
