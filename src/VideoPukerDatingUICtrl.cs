/*
 * Gives every child of Content/LevelContent/LevelList a click handler that carries its child
 * index, and drives the lobby's guide chain. Finishing the VideoPuker guide starts the
 * SimpleVideoPuker guide, and finishing that one runs the handler for button 1, which only plays
 * the click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPukerDatingUICtrl : MonoBehaviour,ITouristGuide
{
    public static VideoPukerDatingUICtrl instance = null;
    private void Awake()
    {
        instance = this;
        InitGameSelect();
    }

    public void StartTouristGuide()
    {
        TouristGuideManager.TouristGuide((int)VideoTouristGuideTipText.VideoPuker, this);
    }
    /// <summary>
    /// 初始化游戏选择模式
    /// </summary>
    void InitGameSelect()
    {
        Transform levelList = transform.Find("Content/LevelContent/LevelList");
        for (int i = 0; i < levelList.childCount; i++)
        {
            // Copying i gives each lambda its own index; capturing the loop variable directly
            // would give every button the final value.
            int temp = i;
            levelList.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>OnClickGameTypeButton(temp));
        }
    }


    void OnClickGameTypeButton(int index)
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
    }

    public void StartGuide(int index)
    {
        
    }
    public void EndGuide(int index)
    {
        if (index == (int)VideoTouristGuideTipText.VideoPuker)
        {
            TouristGuideManager.TouristGuide((int)VideoTouristGuideTipText.SimpleVideoPuker, this);
        }
        if (index == (int)VideoTouristGuideTipText.SimpleVideoPuker)
        {
            OnClickGameTypeButton(1);
        }
    }
}
