/*
 * Drives the top bar of the video poker screens: Awake finds the child widgets and wires the
 * buttons, and InitUI fills the level, slider and counter text from PlayerGlobalData. Back and
 * settings are shown one at a time: ShowDating shows settings, while ShowOther shows back and
 * stores the action it runs. LerpAddCoin and LerpAddDollar change the stored coin count at once
 * and then animate the shown number from the old value to the new one. They finish with a floating
 * amount label and a full refresh. The static instance and UpdateAllTopBarUI let other code
 * refresh the bar after data changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 视频扑克游戏的topBar控制
/// </summary>
public class VideoTopBarCtr : MonoBehaviour
{

    /// <summary>
    /// 进度条
    /// </summary>
    private Slider _levelSlider;
    /// <summary>
    /// 返回按钮
    /// </summary>
    private Button _backButton;
    /// <summary>
    /// 设置按钮
    /// </summary>
    private Button _setButton;

    /// <summary>
    /// 钻石
    /// </summary>
    private Text _coinText;
    /// <summary>
    /// 金币
    /// </summary>
    private Text _doallarText;
    /// <summary>
    /// 金币加减
    /// </summary>
    private Text _coinAddText;
    /// <summary>
    /// 钻石加减
    /// </summary>
    private Text _dollarAddText;
    /// <summary>
    /// 等级
    /// </summary>
    private Text _levelText;
    /// <summary>
    /// 邮件
    /// </summary>
    private Button _eamilButton;
    /// <summary>
    /// 买金币
    /// </summary>
    private Button _buyChipsButton;


    /// <summary>
    /// 头像
    /// </summary>
    private Image _headPic;
    /// <summary>
    /// 改变头像的按钮
    /// </summary>
    private Button _changeHeadPicButton;
    /// <summary>
    /// 改变名字的按钮
    /// </summary>
    private Button _changeNameButton;
    /// <summary>
    /// 用户名字
    /// </summary>
    private Text _userNameText;



    /// <summary>
    /// Set by ShowOther; when it is null, the back button only plays the click sound.
    /// </summary>
    UnityEngine.Events.UnityAction _onClickBackButton;


    public GameObject dollarIcon;

    public GameObject coinIcon;


    /// <summary>
    /// Assigned in Awake; VideoPukerTypeSelect calls ShowOther through it from its Start.
    /// </summary>
    public static VideoTopBarCtr instance = null;

    private void Awake()
    {
        instance = this;

        _levelSlider = transform.Find("LevelSlider").GetComponent<Slider>();
        _levelText = transform.Find("level").GetComponent<Text>();
        _coinText = transform.Find("Coin/Count").GetComponent<Text>();
        _doallarText = transform.Find("Dollar/Count").GetComponent<Text>();
        _backButton = transform.Find("Back").GetComponent<Button>();
        _setButton = transform.Find("Set").GetComponent<Button>();
        _eamilButton = transform.Find("Email").GetComponent<Button>();
        _buyChipsButton = transform.Find("BuyChips").GetComponent<Button>();
        _changeHeadPicButton = transform.Find("HeadPic").GetComponent<Button>();
        // The head picture is the Image on the same object as the change-head button.
        _headPic = _changeHeadPicButton.transform.GetComponent<Image>();
        _changeNameButton = transform.Find("ChangeName").GetComponent<Button>();
        _userNameText = transform.Find("UserName").GetComponent<Text>();

        dollarIcon = transform.Find("Dollar/Icon").gameObject;
        coinIcon = transform.Find("Coin/Icon").gameObject;

        _dollarAddText = transform.Find("Dollar/AddText").GetComponent<Text>();

        _coinAddText = transform.Find("Coin/AddText").GetComponent<Text>();

        // The amount labels stay hidden and serve only as templates that ShowFlayAddText clones.
        _dollarAddText.gameObject.SetActive(false);
        _coinAddText.gameObject.SetActive(false);

        _buyChipsButton.onClick.AddListener(OnClickBuyChipButton);
        _setButton.onClick.AddListener(OnClickSetButton);
        _backButton.onClick.AddListener(OnClickBackButton);
        _eamilButton.onClick.AddListener(OnClickEamilButton);
        _changeHeadPicButton.onClick.AddListener(OnClickChangeHeadPic);
        _changeNameButton.onClick.AddListener(OnClickChangeName);

        InitUI();


    }

    void Start()
    {
        PlayerGlobalData.SetHeadPicSprite(_headPic);
        _userNameText.text = PlayerGlobalData.GetPlayerName();
    }

    private void OnClickChangeHeadPic()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        PlayerHeadPicUICtrl.SelectHeadPic((Sprite sprite) =>
        {
            _headPic.overrideSprite = sprite;
        });

    }
    private void OnClickChangeName()
    {

        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);

        PlayerInputNameUICtrl.InputName((string name) =>
        {
            _userNameText.text = name;
            PlayerGlobalData.PlayerName = name;
        });
    }

    public void InitUI()
    {
        // The VIP text appears when PlayerCurrentLevel is not -1; otherwise the level text keeps
        // whatever it had.
        if (PlayerGlobalData.PlayerCurrentLevel != -1)
        {
            _levelText.text = "<color=yellow>VIP</color>";
        }

        _coinText.text = PlayerGlobalData.GetMonoyString(PlayerGlobalData.PlayerCoinCount, ',');
        _doallarText.text = PlayerGlobalData.GetMonoyString(PlayerGlobalData.PlayerCoinCount, ',');

        _levelSlider.value = PlayerGlobalData.GetLevelProgress(-1);

    }

    void OnClickSetButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimeSetUI, null, null, null);
    }

    void OnClickBackButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        if (_onClickBackButton != null)
        {
            _onClickBackButton();
        }

    }

    void OnClickEamilButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        // The email is sent 0.2 s later through OnClickFeedBack, which plays a second click
        // through PlayBingoSound.
        SingleObject<SchudleManger>.instance.Schudle(OnClickFeedBack, 0.2f);
    }

    void OnClickFeedBack()
    {

        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);

        SingleObject<SDKManager>.instance.SendEmail();

    }

    void OnClickBuyChipButton()
    {

        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);

        // Opens shop type 1; the count it reports is added to the coin display over 1 s.
        BuyCoinAndDiamonShopUICtrl.Show(1, (count) =>
        {
            LerpAddCoin(count, 1f);
        });

    }

    public void ShowDating()
    {
        _setButton.gameObject.SetActive(true);
        _backButton.gameObject.SetActive(false);
    }

    public void ShowOther(UnityEngine.Events.UnityAction onclicBackButton = null)
    {
        _setButton.gameObject.SetActive(false);
        _backButton.gameObject.SetActive(true);
        _onClickBackButton = onclicBackButton;


    }

    /// <summary>
    /// 硬币增加动画
    /// </summary>
    /// <param name="addNumber">增加的数值</param>
    public void LerpAddCoin(int addNumber, float time)
    {

        // The old count is read before adding, so the text lerps from old to new while the stored
        // value changes at once; for example 1000 plus 250 counts 1000 up to 1250.
        float preeNumber = PlayerGlobalData.PlayerCoinCount;

        PlayerGlobalData.PlayerCoinCount = PlayerGlobalData.PlayerCoinCount + addNumber;

        float lastNumber = PlayerGlobalData.PlayerCoinCount;

        TextNumberLerp.TextLerp(_coinText.gameObject, preeNumber, lastNumber, time, Format, (Text text) =>
        {
            // A positive amount gets a "+" prefix; zero or a negative amount gets none.
            string temp = addNumber > 0 ? "+" : string.Empty;

            _coinAddText.text = temp + PlayerGlobalData.GetMonoyString(addNumber, ',');
            ShowFlayAddText(_coinAddText.gameObject);
            // InitUI then rewrites the counters from the stored values, replacing the last lerped
            // text.
            InitUI();
        });
    }

    public void LerpAddDollar(int addNumber, float time)
    {

        // The amount is multiplied by 100 before it is added, so LerpAddDollar(5, t) adds 500 to
        // PlayerCoinCount.
        addNumber *= 100;

        float preeNumber = PlayerGlobalData.PlayerCoinCount;

        PlayerGlobalData.PlayerCoinCount = PlayerGlobalData.PlayerCoinCount + addNumber;

        float lastNumber = PlayerGlobalData.PlayerCoinCount;

        TextNumberLerp.TextLerp(_doallarText.gameObject, preeNumber, lastNumber, time, FormatZhuanshi, (Text text) =>
        {
            string temp = addNumber > 0 ? "+" : string.Empty;

            _dollarAddText.text = temp + PlayerGlobalData.GetMonoyString(addNumber, ',');
            ShowFlayAddText(_dollarAddText.gameObject);
            InitUI();
        });
    }

    /// <summary>
    /// FloorToInt rounds down, while FormatZhuanshi's cast truncates toward zero; they differ only
    /// for negative fractions, where -2.5 gives -3 here and -2 there.
    /// </summary>
    string Format(float number)
    {
        return PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(number), ',');
    }

    string FormatZhuanshi(float number)
    {
        return PlayerGlobalData.GetMonoyString((int)number, ',');
    }

    void ShowFlayAddText(GameObject prefab)
    {
        GameObject temp = GameObject.Instantiate(prefab);
        temp.SetActive(true);
        temp.transform.SetParent(transform, false);
        temp.transform.position = prefab.transform.position;

        Vector3 startPos = prefab.transform.position;
        // scale is the world size of one local unit, so the label rises 50 local units whatever
        // the canvas scaling is.
        Vector3 scale = temp.transform.TransformPoint(Vector3.one) - temp.transform.TransformPoint(Vector3.zero);
        Vector3 endPos = new Vector3(startPos.x, startPos.y + 50 * scale.y, startPos.z);

        // The label starts fully transparent, fades to opaque white over 1 s while rising for 2 s,
        // and is destroyed when the move ends.
        temp.GetComponent<Text>().color = new Color(1, 1, 1, 0);

        ColorAnimation.ColorTo(temp, Color.white, 1.0f, ColorAnimation.LoopType.None);

        iTween.LinerMoveTo(temp, endPos, 2.0f);

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            if (temp != null)
            {
                Destroy(temp);
            }

        }, 2.0f);
    }

    /// <summary>
    /// Uses a looping schedule with loopNumber set to count, one clone per delay seconds, each
    /// moving and scaling to its target over time and then destroyed.
    /// </summary>
    public void ShowCotiuneFlayObj(GameObject prefab, Vector3 startPos, Vector3 endPos, Vector3 endScale, float time, float delay, int count, UnityEngine.Events.UnityAction callback, Transform parent = null)
    {

        int nowCount = 0;

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            GameObject temp = GameObject.Instantiate(prefab);
            temp.SetActive(true);

            if (parent != null)
            {
                temp.transform.SetParent(parent, false);
            }
            else
            {
                temp.transform.SetParent(transform, false);
            }

            temp.transform.position = startPos;

            iTween.LinerMoveTo(temp, endPos, time);
            iTween.LinerScaleTo(temp, endScale, time);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {

                Destroy(temp);

                // nowCount is shared by every clone's closure, so callback fires once, when the
                // count-th clone is destroyed.
                nowCount++;
                if (nowCount < count)
                {
                    return;
                }

                if (callback == null)
                {
                    return;
                }

                callback();

            }, time);

        }, time: delay, loop: true, loopNumber: count);


    }

    /// <summary>
    /// 更新TopbarUi
    /// </summary>
    public static void UpdateAllTopBarUI()
    {

        // Refreshes every active top bar in the scene, not just the one held in instance.
        VideoTopBarCtr[] array = FindObjectsOfType<VideoTopBarCtr>();

        if (array == null || array.Length < 1)
        {
            return;
        }
        for (int i = 0; i < array.Length; i++)
        {
            array[i].InitUI();
        }

    }



}
