/*
 * Asks the player whether to pay gems to keep going when the lamp count is exactly 3, shows the
 * current price, and reports the choice through onUserSelect once the shrink animation ends. The
 * price is _clickYesCount * 2 + 2, and the static counter lives across dialog instances, so each
 * paid yes raises the next price by 2. A "No" resets it to 0. CheckAndShowAskBuyLamp is the entry
 * point. It decides whether the dialog may open and wires the callback onto the new instance. The
 * ask-again toggle stores the current ticks, which silence the dialog for the next 15 minutes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AskBuyLampUIVCtrl : MonoBehaviour
{
    private Toggle _isAskAgin = null;
    private Text _lampCount = null;
    private Text _useGemsCount = null;
    private Transform _content = null;
    /// <summary>
    /// Set by whichever button closed the dialog and read only when the close animation finishes,
    /// where it is handed to onUserSelect.
    /// </summary>
    private bool _isYes = false;
    /// <summary>
    /// True from the start of CloseUI until its delayed close runs, so a second click during the
    /// 0.3 shrink is ignored and the gem cost is not paid twice.
    /// </summary>
    private bool _isClosing = false;
    private static TimeSpan _interval = new TimeSpan(0, 15, 0);
    /// <summary>
    /// Static, so the escalating price survives closing and reopening the dialog: prices go 2, 4, 6
    /// for consecutive paid yes answers.
    /// </summary>
    private static int _clickYesCount = 0;
    public UnityAction<bool> onUserSelect = null;

    private void Awake()
    {
        _content = transform.Find("Content");
        _content.Find("No").GetComponent<Button>().onClick.AddListener(OnClickNo);
        _content.Find("Yes").GetComponent<Button>().onClick.AddListener(OnClickYes);
        _isAskAgin = _content.Find("Toggle").GetComponent<Toggle>();
        _lampCount = _content.Find("LapmCount").GetComponent<Text>();
        _useGemsCount = _content.Find("UseGems").GetComponent<Text>();

        JianBianInterCtrl.JianBianByScale(_content.gameObject, Vector3.zero, Vector3.one, 0.3f);
        InitUI();
    }

    private void InitUI()
    {
        _lampCount.text = PriteSlotPlayerDataMannager.playerNowLightCount.ToString();
        // Same formula as OnClickYes charges, e.g. after two paid yes clicks the counter is 2 and
        // the label shows 6.
        _useGemsCount.text = (_clickYesCount * 2+2).ToString();
    }

    private void OnClickNo()
    {
        if (_isClosing)
        {
            return;
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        if (_isAskAgin.isOn)
        {
            PriteSlotPlayerDataMannager.playerLastAskPlayerBuySpinTime = DateTime.Now.Ticks.ToString();
        }
        _isYes = false;
        _clickYesCount = 0;
        CloseUI();
    }

    private void OnClickYes()
    {
        if (_isClosing)
        {
            return;
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        // Too few diamonds leaves the dialog open, opens the shop on its type 2 page, and charges
        // nothing.
        if(PlayerGlobalData.PlayerDiamonCount<(_clickYesCount*2+2))
        {
            SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) => 
            {
                var v = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                v.SetType(2);
            }, null);
            return;
        }
        if (_isAskAgin.isOn)
        {
            PriteSlotPlayerDataMannager.playerLastAskPlayerBuySpinTime = DateTime.Now.Ticks.ToString();
        }
        PlayerGlobalData.PlayerDiamonCount -= (_clickYesCount * 2+2);
        TopBarCtrl.instance.InitTopBarData();
        _isYes = true;
        _clickYesCount++;
        CloseUI();
    }

    private void CloseUI()
    {
        _isClosing = true;
        iTween.LinerScaleTo(_content.gameObject, Vector3.zero, 0.3f);
        // The scheduled action gets 0.3, the same length as the shrink tween, so the UI closes and
        // the callback fires after the animation.
        SingleObject<SchudleManger>.instance.Schudle(() => 
        {
            _isClosing = false;
            SingleObject<UIManager>.instance.Close(UIType.AskBuySpinTimesUI);
            if(onUserSelect!=null)
            {
                onUserSelect(_isYes);
            }
        }, 0.3f);
    }

    /// <summary>
    /// 到玩家自动停止为最高层级时提示
    /// 如果玩家突破到当前层级自动停止断档
    /// 会看不到这个UI
    /// </summary>
    /// <param name="onUserSelect">玩家选择是那个按钮 是就继续自动SPin 否则取消</param>
    public static void CheckAndShowAskBuyLamp(UnityAction<bool> onUserSelect=null)
    {
        bool isCanShow = false;
        // Any lamp count other than 3 shows nothing, does not call onUserSelect, and restarts the
        // price at 2.
        if(PriteSlotPlayerDataMannager.playerNowLightCount!=3)
        {
            _clickYesCount = 0;
            return;
        }
        if(!string.IsNullOrEmpty(PriteSlotPlayerDataMannager.playerLastAskPlayerBuySpinTime))
        {
            // The stored stamp is DateTime.Now ticks written as a string by the button handlers.
            DateTime temp = new DateTime(long.Parse(PriteSlotPlayerDataMannager.playerLastAskPlayerBuySpinTime));
            TimeSpan subt = DateTime.Now - temp;
            // Only strictly more than 15 minutes since the opt-out shows the dialog again and
            // clears the stamp. Inside the window the caller is told false at once.
            if (subt>_interval)
            {
                PriteSlotPlayerDataMannager.playerLastAskPlayerBuySpinTime = string.Empty;
                isCanShow = true;
            }
            else
            {
                if(onUserSelect!=null)
                {
                    onUserSelect(false);
                }
                return;
            }
        }
        else
        {
            isCanShow = true;
        }
        if(isCanShow)
        {
            SingleObject<UIManager>.instance.OpenUI(UIType.AskBuySpinTimesUI,null, (obj) => 
            {
                AskBuyLampUIVCtrl s = obj.GetComponent<AskBuyLampUIVCtrl>();
                s.onUserSelect = onUserSelect;
            }, null);
        }
    }

}
