/*
 * Drives the bottom bar of the video-poker screen: deal, double, bet-one, bet-five, speed and
 * bet-size buttons plus the cash and bet texts. Awake finds every control by child path and wires
 * the clicks. Start then subscribes to the spin, double and player-data events of
 * VideoPukerGameMainUICtrl.instance, so that instance must be set by then. Bet choices are written
 * into VideoPukerDataMannager static fields, which the spin code reads, and the bar locks and
 * unlocks its buttons as those events arrive. Subclasses hook in through ChildAwake and the
 * virtual init, bet and spin methods.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 游戏主界面底部控制器
/// </summary>
public class PukerGameBottomUICtrl : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; a second bar would overwrite it.
    /// </summary>
    public static PukerGameBottomUICtrl instance = null;
    //发牌按钮
    Button _dealButton;
    //双倍按钮
    Button _doubleButton;
    //下注5按钮
    Button _bet5button;
    //下注1按钮
    Button _bet1button;
    //速度调节按钮
    Button _speedButton;
    //牙蛀选择按钮
    Button _yazhuSelectButton;
    //当前牙注文本
    Text _nowYaZhuText;
    //现金文本
    Text _cashText;
    //现在下注文本
    Text _betText;
    //当前下注文本
    Text _betOneText;

    //双倍提示框
    Transform _doubleTip;
    //默认的牙注下标
    int _defleatYaZhuIndex;
    //下注增量符号
    int _betAddSgin = 1;
    private void Awake()
    {
        instance = this;
        // Each Find path must match the prefab; a missing child throws here and the rest of Awake
        // does not run.
        _dealButton = transform.Find("Deal").GetComponent<Button>();
        _dealButton.onClick.AddListener(OnClickDealButton);
        _doubleButton = transform.Find("Double").GetComponent<Button>();
        _bet5button = transform.Find("Bet5").GetComponent<Button>();
        _bet1button = transform.Find("Bet1").GetComponent<Button>();
        _speedButton = transform.Find("Speed").GetComponent<Button>();
        _yazhuSelectButton = transform.Find("YaZhuSelect").GetComponent<Button>();
        _nowYaZhuText = transform.Find("YaZhuSelect/Text").GetComponent<Text>();
        _cashText = transform.Find("CashText").GetComponent<Text>();
        _betText = transform.Find("NowBet").GetComponent<Text>();
        _betOneText = transform.Find("Bet1/Text").GetComponent<Text>();
        _doubleTip = transform.Find("DoubleTip");
        //禁止双倍按钮 
        _doubleButton.interactable = false;
        // Double starts disabled and is enabled only after a winning round or a won double.
        _doubleButton.onClick.AddListener(OnClickDoubleButton);
        _bet5button.onClick.AddListener(OnClickBetFive);
        _bet1button.onClick.AddListener(OnClickBetOne);
        _speedButton.onClick.AddListener(OnClickSpeed);
        _yazhuSelectButton.onClick.AddListener(OnClickSelectYazhuButton);
        InitData();
        // ChildAwake runs last, so subclasses see every control already cached.
        ChildAwake();
    }
    protected virtual void ChildAwake()
    {
    }
    private void InitData()
    {
        // The multiplier is reset to 1 each time this bar wakes.
        VideoPukerDataMannager.nowBreauceTimes = 1;
        if (VideoPukerDataMannager.nowBreauceTimes == 5) _betAddSgin = -1;
    }
    private void Start()
    {
        // Requires VideoPukerGameMainUICtrl.instance to be assigned when Start runs.
        VideoPukerGameMainUICtrl.instance.onPukerStartSpin += OnPukerStartSpin;
        VideoPukerGameMainUICtrl.instance.onPukerEndSpin += OnPukerEndSpin;
        VideoPukerGameMainUICtrl.instance.onPukerDoubleStart += OnPukerDoubleStart;
        VideoPukerGameMainUICtrl.instance.onPukerDoubleEnd += OnPukerDoubelEnd;
        VideoPukerGameMainUICtrl.instance.onPlayerDataUpdate += OnPlayerDataUpdate;
        // InitYaZhu must come first because it sets _defleatYaZhuIndex, which InitUI reads.
        InitYaZhu();
        InitUI();
    }


    protected virtual void InitYaZhu()
    {
        YaZhuPanelCtrl.instance.CreateItems(VideoPukerDataMannager.pukerYazhulevelValues);
        if (GameTypeMannager.gamePlayType == GamePalyType.MultiPukers)
        {
            // Multi-hand mode finds the default bet using the line-count value for the current
            // hand count; single-hand mode uses 1.
            _defleatYaZhuIndex = VideoPukerDataMannager.GetDefeabYaZhuIndex(VideoPukerDataMannager.lineCountValue [ VideoPukerDataMannager.mulitPukerNowPlayerLineCount]);
        }
        else
        {
            _defleatYaZhuIndex = VideoPukerDataMannager.GetDefeabYaZhuIndex(1);
        }

        // The panel is rebuilt 0.1 s later with a 1-based index, hence the +1, then hidden.
        SingleObject<SchudleManger>.instance.Schudle(() => { YaZhuPanelCtrl.instance.ReBuildPanle(_defleatYaZhuIndex + 1); YaZhuPanelCtrl.instance.HiddenPanel(); },0.1f);
    }

    protected virtual void InitUI()
    {
        // IntiYaZhuText takes a 1-based index and subtracts 1, so _defleatYaZhuIndex 0 selects
        // pukerYazhulevelValues[0].
        IntiYaZhuText(_defleatYaZhuIndex+1);
        InitSpeedButton();
        _cashText.text = PlayerGlobalData.GetMonoyString (PlayerGlobalData.PlayerCoinCount);
        ShowBet();
    }

    /// <summary>
    /// 点击发牌按钮
    /// </summary>
    void OnClickDealButton()
    {
        SingleObject < SoundManager >.instance.PlayVideoPukerSound(SoundType.click);
        VideoPukerGameMainUICtrl.instance.Spin();
    }


    private void OnPlayerDataUpdate()
    {
        _cashText.text = PlayerGlobalData.GetMonoyString(PlayerGlobalData.PlayerCoinCount);
    }
    protected virtual void OnPukerStartSpin(int times)
    {
        // Deal is disabled for each press's animation and re-enabled in OnPukerEndSpin.
        _dealButton.interactable = false;
        SetDoubelButtonInteractable(false);
        // Only the first press locks the bet controls and swaps the deal button to the draw
        // sprite.
        if (times == 1)
        {
            SetButtonInteractable(false);
            _dealButton.GetComponent<Image>().overrideSprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>("common", "Sprite/VideoPuker/Common/draw");
        }
    }

    protected virtual void OnPukerEndSpin(int times)
    {
        _dealButton.interactable = true;
        // Only the end of a full round unlocks betting, enables double when something was won, and
        // restores the deal sprite by clearing overrideSprite.
        if (times == 2)
        {
            SetButtonInteractable(true);
            if (VideoPukerDataMannager.nowBreauceWinTimes != 0)
                SetDoubelButtonInteractable(true);
            //更新现金
            _cashText.text = PlayerGlobalData.GetMonoyString(PlayerGlobalData.PlayerCoinCount);
            _dealButton.GetComponent<Image>().overrideSprite = null;
        }

    }

    private void OnPukerDoubleStart()
    {
        SetAbleAllButton(false);
    }
    private void OnPukerDoubelEnd(bool isWin)
    {
        SetAbleAllButton(true);
        // A won double keeps the double button active for another try; a loss disables it.
        if (isWin)
        {
            SetDoubelButtonInteractable(true);
        }
        else
        {
            SetDoubelButtonInteractable(false);
        }
        _doubleTip.gameObject.SetActive(false);
        PukerHeadRwardShowUICtrl.instance.ActiveWinText();
    }


    private void SetButtonInteractable(bool isInteractable)
    {
        _bet1button.interactable = isInteractable;
        _bet5button.interactable = isInteractable;
        _speedButton.interactable = isInteractable;
        _yazhuSelectButton.interactable = isInteractable;
    }
    public void SetAbleAllButton(bool isInteractable)
    {
        SetButtonInteractable(isInteractable);
        _dealButton.interactable = isInteractable;
        SetDoubelButtonInteractable(isInteractable);
    }
    public void SetDoubelButtonInteractable(bool isInteractable)
    {
        _doubleButton.interactable = isInteractable;
        // The animation is optional; without it only interactable changes. Enabling plays the
        // default clip, disabling stops the named clip.
        if (_doubleButton.GetComponent<Animation>() != null)
        {
            if (isInteractable)
            {
                _doubleButton.GetComponent<Animation>().Play();
            }
            if (!isInteractable)
            {
                _doubleButton.GetComponent<Animation>().Stop("Huojian", true);
            }
        }
    }

    //点击双倍按钮
    void OnClickDoubleButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        VideoPukerGameMainUICtrl.instance.ShowDouble();
        PukerHeadRwardShowUICtrl.instance.HiddenHightLightLine();
        PukerHeadRwardShowUICtrl.instance.HiddenWinText();
        _doubleTip.gameObject.SetActive(true);
    }
    //点击下注1按钮
    void OnClickBetOne()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.clickBet1);
        // Bet-one bounces between 1 and 5: it counts up from 1 and down from 5, e.g.
        // 1→2→3→4→5→4→…→1→2, with _betAddSgin keeping the direction between clicks.
        if (VideoPukerDataMannager.nowBreauceTimes == 5) _betAddSgin = -1;
        if (VideoPukerDataMannager.nowBreauceTimes == 1) _betAddSgin = 1;
        VideoPukerDataMannager.nowBreauceTimes += _betAddSgin;
        // The header controller may be absent, so the null check guards it; the multiplier is
        // passed as a 0-based index, e.g. 5 becomes 4.
        if (PukerHeadRwardShowUICtrl.instance != null)
        {
            PukerHeadRwardShowUICtrl.instance.ShowPurpleBack(VideoPukerDataMannager.nowBreauceTimes-1);
        }
        UpdateBet();
    }
    //点击下注5按钮
    void OnClickBetFive()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.clickBet5);
        // Bet-five jumps straight to 5, so the next bet-one click counts down from 5.
        VideoPukerDataMannager.nowBreauceTimes = 5;
        if(PukerHeadRwardShowUICtrl.instance!=null)
        {
            PukerHeadRwardShowUICtrl.instance.ShowPurpleBack(VideoPukerDataMannager.nowBreauceTimes - 1);
        }
        UpdateBet();
    }

    /// <summary>
    /// 更新下注之后
    /// </summary>
    protected virtual void UpdateBet()
    {
        ShowBet();
    }


    //调节速度
    void OnClickSpeed()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        VideoPukerDataMannager.nowSpinPukerSpeedlevel++;
        // Speed cycles 1 → 2 → 3 → 1.
        if (VideoPukerDataMannager.nowSpinPukerSpeedlevel > 3) VideoPukerDataMannager.nowSpinPukerSpeedlevel = 1;
        InitSpeedButton();
    }
    //初始化速度
    private void InitSpeedButton()
    {
        for (int i = 0; i < _speedButton.transform.childCount; i++)
        {
            // Activates as many indicator children as the speed level; e.g. level 2 shows the
            // first two.
            _speedButton.transform.GetChild(i).gameObject.SetActive(i < VideoPukerDataMannager.nowSpinPukerSpeedlevel);
        }
    }
    //点击调节按钮
    private void OnClickSelectYazhuButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        // The panel calls IntiYaZhuText back with the chosen 1-based index.
        YaZhuPanelCtrl.instance.ShowPanel(IntiYaZhuText);
    }
    //初始化牙注
    private void IntiYaZhuText(int index)
    {
        VideoPukerDataMannager.nowBreauceBet = VideoPukerDataMannager.pukerYazhulevelValues[index-1];
        // Values of 100 or more are divided by 100 and shown with a dollar sign (e.g. 200 shows "$
        // 2"); smaller values are shown with a cent sign.
        if (VideoPukerDataMannager.nowBreauceBet >= 100)
        {
            _nowYaZhuText.text = "$ " + (VideoPukerDataMannager.nowBreauceBet/100).ToString();
        }
        else
        {
            _nowYaZhuText.text = VideoPukerDataMannager.nowBreauceBet.ToString()+" ￠";
        }
    }

    /// <summary>
    /// 替换下注的文本
    /// </summary>
    public  void ShowBet()
    {
        _betText.text = VideoPukerDataMannager.nowBreauceTimes.ToString();
        _betOneText.text = VideoPukerDataMannager.nowBreauceTimes.ToString();
    }
}
