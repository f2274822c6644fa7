/*
 * Runs the star-rating popup: the stars start transparent, and tapping one fills it and every star
 * before it. Each of the three buttons stores a rating state in PlayerGlobalData, and then the
 * popup shrinks and closes. Only a submit with four or more stars opens the store page.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

//游戏评分界面，玩家评分之后给与金币奖励

/// <summary>
/// 游戏评分UI
/// </summary>
public class RateGameUICtrl : MonoBehaviour
{
    //私立变量
    private Transform m_StartList;
    private Transform m_Content;
    private Color m_TouMing = new Color(1,1,1,0);
    private int m_CurrentStartCount = 0;

    void Awake()
    {
        m_StartList = transform.Find("Content/StartList");
        m_Content = transform.Find("Content");
        transform.Find("Content/Submit").GetComponent<Button>().onClick.AddListener(OnClickSubmit);
        transform.Find("Content/No").GetComponent<Button>().onClick.AddListener(OnClikNo);
        transform.Find("Content/Later").GetComponent<Button>().onClick.AddListener(OnClickLater);
        m_Content.localScale = Vector3.zero;
        iTween.ScaleTo(m_Content.gameObject,Vector3.one,0.5f);

        for (int i = 0; i < m_StartList.childCount; i++)
        {
            // The index is copied into a local so that each listener keeps its own star index
            // rather than sharing the loop variable.
            int temp = i;
            Transform child = m_StartList.GetChild(i);
            child.GetComponent<Image>().color = m_TouMing;
            //添加点击事件
            child.GetComponent<Button>().onClick.AddListener(()=> 
            {
                OnClickStart(temp);
            });
        }
    }

    void OnClickStart(int index)
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        for (int i = 0; i < m_StartList.childCount; i++)
        {
            // The star index is zero-based, so tapping the third star (index 2) lights three stars
            // and sets the count to 3.
            if (i <= index)
            {
                m_StartList.GetChild(i).GetComponent<Image>().color = Color.white;
            }
            else
            {
                m_StartList.GetChild(i).GetComponent<Image>().color =m_TouMing;
            }
            m_CurrentStartCount = index+1;
        }
    }

    void OnClickSubmit()
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        if (m_CurrentStartCount>=4)
        {
            Application.OpenURL(PlayerGlobalData.appMarketUrl);
        }
        // Submitting always marks the game as rated, whatever the star count, even zero.
        PlayerGlobalData.gameRateState = 1;
        CloseUI();
    }

    void OnClikNo()
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        PlayerGlobalData.gameRateState = 2;
        CloseUI();
    }

    void OnClickLater()
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        PlayerGlobalData.gameRateState = 3;
        // Stores the level at which the player chose to rate later.
        PlayerGlobalData.gameRateLastLevel = PlayerGlobalData.PlayerCurrentLevel;
        CloseUI();
    }

    void CloseUI()
    {
        iTween.ScaleTo(m_Content.gameObject,Vector3.zero,0.5f);
        // Waits 0.5 s, the length of the shrink tween, before removing the UI.
        SingleObject<SchudleManger>.instance.Schudle(()=> 
        {
            SingleObject<UIManager>.instance.Close(UIType.GameRateUI);
        },0.5f);
    }
}
