/*
 * Drives a guide pop-up: on Start it tells the attached guide this index has begun, plays the
 * opening animation and, if isAutoDestroy is set, schedules its own closing. A button click closes
 * it instead. Both closing paths mark the guide index with state 1, call EndGuide and close
 * myToutistUIAsset through UIManager. When an Animation exists, they wait for the closing
 * animation first.
 */
using UnityEngine.Events;

using UnityEngine;
public class CoomTouristGuidUICtrl: TouristGuideUICtrl
{
    public bool isAutoDestroy;
    /// <summary>
    /// Delay before the auto close starts; read only when isAutoDestroy is true.
    /// </summary>
    public float dealyTime = 3f;
    // Start is called before the first frame update
    void Start()
    {
        if (touristGuideUI != null)
        {
            touristGuideUI.StartGuide(nowTouristGuideIndex);
        }
        var ation = GetComponent<Animation>();
        if (ation != null)
        {
            ation.ReserverPlay();
        }
        if (isAutoDestroy)
        {
            SingleObject<SchudleManger>.instance.Schudle(() => {
                float delay = 0;
                if (ation != null)
                {
                    ation.OrderPlay();
                    // The wait is the closing clip's length divided by its speed, made positive
                    // with Abs, so a 1.5-second clip at speed -1 waits 1.5.
                    var state = ation[ation.clip.name];
                    delay = Mathf.Abs(state.length / state.speed);
                }

                SingleObject<SchudleManger>.instance.Schudle(DestroySelf, delay);
            }, dealyTime);
        }
    }

    public void OnClickButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);

        // The guide is marked done right away, before any closing delay.
        TouristGuideManager.SetTouristGuideState(nowTouristGuideIndex, 1);

        var ation = GetComponent<Animation>();
        if (ation == null)
        {
            if (touristGuideUI != null)
            {
                touristGuideUI.EndGuide(nowTouristGuideIndex);
            }
            SingleObject<UIManager>.instance.Close(myToutistUIAsset);
        }
        else
        {
            ation.OrderPlay();
            SingleObject<SchudleManger>.instance.Schudle(() => {
                if (touristGuideUI != null)
                {
                    touristGuideUI.EndGuide(nowTouristGuideIndex);
                }
                SingleObject<UIManager>.instance.Close(myToutistUIAsset);
            }, 0.5f);
        }
    }

    private void DestroySelf()
    {
        TouristGuideManager.SetTouristGuideState(nowTouristGuideIndex, 1);
        if (touristGuideUI != null)
        {
            touristGuideUI.EndGuide(nowTouristGuideIndex);
        }
        SingleObject<UIManager>.instance.Close(myToutistUIAsset);
    }
}
