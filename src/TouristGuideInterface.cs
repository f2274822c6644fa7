/*
 * Declares guide start and end callbacks and the fields every guide pop-up controller shares.
 */
using UnityEngine;

public interface ITouristGuide
{
    void StartGuide(int index);

    void EndGuide(int index);
}


public class TouristGuideUICtrl:MonoBehaviour
{
    public ITouristGuide touristGuideUI;
    public GameAsset myToutistUIAsset;
    public int nowTouristGuideIndex;
}
