/*
 * Shows a reward popup with an amount, animates the award and then enables the confirm button;
 * confirming shrinks and closes the popup and runs the caller's callback. ShowRewardCoin is the
 * entry point: it opens the UI and, once the object is ready, sets the callback and starts the
 * display.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 显示动画奖励
/// </summary>
public class ShowRewardCoinUICtrl : MonoBehaviour
{
    private Text m_ReulstRwardCount;
    private Button m_ReulstSureButton;
    private Transform m_ReulsDiamontIcon;
    //奖励面板
    private Transform m_Content;
    private float m_OpenUIUseTime = 0.3f;
    public UnityAction callback;
    void Awake()
    {
        m_Content = transform.Find("Content");
        m_ReulstRwardCount = transform.Find("Content/GetCount").GetComponent<Text>();
        m_ReulstSureButton = transform.Find("Content/Sure").GetComponent<Button>();
        m_ReulsDiamontIcon = transform.Find("Content/DiamonIcon");
        m_ReulstSureButton.onClick.AddListener(OnClickReslutSureButton);
        // The confirm button stays hidden until the reward animation, or the direct credit, has
        // finished.
        m_ReulstSureButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示领奖面板
    /// </summary>
    /// <param name="number"></param>
    public  void ShowEarnRelust(int number)
    {
        //设置数据
        m_Content.localScale = Vector3.zero;
        iTween.LinerScaleTo(m_Content.gameObject,Vector3.one,m_OpenUIUseTime);
        m_ReulstRwardCount.text = number.ToString();
        //向奖杯飞
        if (TopBarCtrl.instance!= null)
        {
			SingleObject<SchudleManger>.instance.Schudle(()=> 
			{
                // At most five icons fly, whatever the amount. The button appears after flyCount *
                // 0.2 + 0.5 seconds, so an amount of 3 waits 1.1 s and any amount of 5 or more
                // waits 1.5 s.
                int flyCount = number > 5 ? 5 : number;
                TopBarCtrl.instance.FlyObjAddCoin(number, m_ReulsDiamontIcon.position, 0.5f, 0.2f, flyCount,null,transform);
                SingleObject<SchudleManger>.instance.Schudle(()=> 
                {
                    m_ReulstSureButton.gameObject.SetActive(true);
                },(flyCount * 0.2f) + 0.5f);
			},m_OpenUIUseTime+0.3f);
        }
        else
        {
            // With no top bar, the amount is added to the gem count here and the button appears at
            // once.
            PlayerGlobalData.PlayerDiamonCount += number;
            m_ReulstSureButton.gameObject.SetActive(true);
        }
    }

    void OnClickReslutSureButton()
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        //界面缩小
        iTween.LinerScaleTo(m_Content.gameObject,Vector3.zero,m_OpenUIUseTime);
        SingleObject<SchudleManger>.instance.Schudle(()=> 
        { 
            SingleObject<UIManager>.instance.Close(UIType.ShowRewardCoinUI);
            // The callback runs after the UI is closed and is skipped when none was set.
            if (callback!= null)
            {
                callback.Invoke();
            }
		}, m_OpenUIUseTime);
    }

    public static void ShowRewardCoin(int count,UnityAction callback = null)
    {
        SingleObject<UIManager>.instance.OpenUI(UIType.ShowRewardCoinUI,null,(obj)=> 
            {
                ShowRewardCoinUICtrl  ctrl  = obj.GetComponent<ShowRewardCoinUICtrl>();
                // The callback is assigned before ShowEarnRelust, so it is in place before the
                // button can be pressed.
                ctrl.callback = callback;
                ctrl.ShowEarnRelust(count);
            
            
            },null);
    }
}
