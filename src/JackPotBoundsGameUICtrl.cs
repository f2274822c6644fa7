/*
 * Runs a double-or-nothing card gamble after a jackpot. The player either collects the current win
 * or guesses one of two colours. Each guess draws a random card type from 1 to 4, and an odd type
 * matches the first button while an even type matches the second. A correct guess raises the
 * level, which multiplies the payout by the next entry of _levelTimes. A wrong guess zeroes the
 * win and opens a lost panel that offers a retry for diamonds. Collecting, losing out or reaching
 * the top level ends in CloseUI, which pays the coins and closes the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JackPotBoundsGameUICtrl : MonoBehaviour
{
    private Transform _content;

    private Text _winText;
    private Transform _cloum;
    private Transform _pukersList;
    private Transform _pukerParent;
    private Button _takeInButton;
    private Button _redButton;
    private Button _blackButton;
    private GameObject _pukerEffectPrefab;

    private GameObject _lostUI;

    /// <summary>
    /// Card type drawn for the latest guess, from 1 to 4; only its parity is compared with
    /// _useSelectType.
    /// </summary>
    private int _nowPukerType = 1;
    /// <summary>
    /// Guess made by the player: 1 for the red button, 2 for the black button.
    /// </summary>
    private int _useSelectType = 1;

    private int _nowWinCoinCount;
    private int _nowLevel;

    private Image _bakcGroundImage;

    /// <summary>
    /// Cards currently laid out on the table, oldest first, with at most four kept by LetPos.
    /// </summary>
    private List<Transform> _nowShowPukes = new List<Transform>();

    /// <summary>
    /// Children of PukerList serve both as templates for shown cards and as the four slot
    /// positions.
    /// </summary>
    private Transform[] _pukersPrefabs = new Transform[4];

    /// <summary>
    /// Payout multipliers indexed by _nowLevel. Level 0 pays ×2, and reaching index 5 (×64) ends
    /// the game.
    /// </summary>
    private int[] _levelTimes = new int[] { 2, 4, 8, 16, 32, 64 };
    private void Awake()
    {
        _content = transform.Find("Content");
        _winText = transform.Find("Content/WinText").GetComponent<Text>();
        _cloum = transform.Find("Content/Cloum");
        _pukersList = transform.Find("Content/PukerList");
        _pukerParent = transform.Find("Content/Pukers");
        _takeInButton = transform.Find("Content/TackIn").GetComponent<Button>();
        _redButton = transform.Find("Content/Red").GetComponent<Button>();
        _blackButton = transform.Find("Content/Black").GetComponent<Button>();
        _pukerEffectPrefab = transform.Find("Content/Pukers/PukerEffectPrefab").gameObject;

        _lostUI = transform.Find("Content/LostUI").gameObject;

        _lostUI.transform.Find("Content/BackGame").GetComponent<Button>().onClick.AddListener(OnClickTakeIn);
        _lostUI.transform.Find("Content/TryAgin").GetComponent<Button>().onClick.AddListener(OnClickTryAgain);

        _takeInButton.onClick.AddListener(OnClickTakeIn);
        _redButton.onClick.AddListener(OnClickRed);
        _blackButton.onClick.AddListener(OnClickBlack);

        // Fades the whole screen in from transparent over half a second.
        JianBianInterCtrl.JianBianByAlpha(gameObject, 0f, 1f, 0.5f, null);
    }

    void SetButtonEnable(bool takein, bool select)
    {
        _redButton.interactable = select;
        _blackButton.interactable = select;
        _takeInButton.interactable = takein;
    }

    private void Start()
    {
        InitUI();
    }

    void InitUI()
    {
        // Reveals only the rows up to the starting level. For example, level 0 shows row 0 of each
        // column.
        ShowCloum(_nowLevel);
        InitPukerList();
        _nowWinCoinCount = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * _levelTimes[_nowLevel];
        _winText.text = _nowWinCoinCount.ToString();
    }

    void InitPukerList()
    {
        // Each child fills one slot of the four-slot array, so PukerList may hold at most four
        // children. The templates are hidden, so copies made from them also start hidden.
        for (int i = 0; i < _pukersList.childCount; i++)
        {
            _pukersPrefabs[i] = _pukersList.GetChild(i);
            _pukersList.GetChild(i).gameObject.SetActive(false);
        }
    }

    void ShowCloum(int index)
    {
        var left = _cloum.Find("BetList");
        var center = _cloum.Find("LevelList");

        for (int i = 0; i < center.childCount; i++)
        {
            bool show = i <= index;
            // BetList may have fewer rows than LevelList, so its rows are only toggled where they
            // exist.
            if (i < left.childCount)
            {
                left.GetChild(i).gameObject.SetActive(show);
            }
            center.GetChild(i).gameObject.SetActive(show);
        }
    }

    #region 内部使用函数
    /// <summary>
    /// Once four cards are on the table, destroys the oldest and slides the other three into slots
    /// 0 to 2. This frees slot 3 for the incoming card.
    /// </summary>
    void LetPos()
    {
        if (_nowShowPukes == null)
        {
            return;
        }
        if (_nowShowPukes.Count < 4)
        {
            return;
        }
        Destroy(_nowShowPukes[0].gameObject);
        _nowShowPukes.RemoveAt(0);
        for (int i = 0; i < _nowShowPukes.Count; i++)
        {
            iTween.LinerMoveTo(_nowShowPukes[i].gameObject, _pukersPrefabs[i].position, 0.3f);
        }
    }

    GameObject CretePukerEffect(int index)
    {
        var temp = Instantiate(_pukerEffectPrefab);
        temp.SetActive(true);
        temp.transform.SetParent(_content, false);
        // The index picks the matching child under Pukers/4 and Pukers/5 and copies its sprite
        // onto the effect's parts of the same name.
        temp.transform.Find("4").GetComponent<Image>().overrideSprite = _pukerParent.Find("4").GetChild(index).GetComponent<Image>().sprite;
        temp.transform.Find("5").GetComponent<Image>().overrideSprite = _pukerParent.Find("5").GetChild(index).GetComponent<Image>().sprite;
        return temp;
    }

    GameObject CreteShowPuker(int index)
    {
        var prefab = _pukersPrefabs[index].gameObject;
        var temp = Instantiate(prefab);
        temp.transform.SetParent(_pukersList, false);
        // GetNowPos runs before LetPos shifts the table, so when four cards are shown the new card
        // takes slot 3, which LetPos is about to empty.
        temp.transform.position = GetNowPos();
        return temp;
    }

    Vector3 GetNowPos()
    {
        // With four cards shown, slot 3 is used, because LetPos will have vacated it by the time
        // the card appears.
        if (_nowShowPukes.Count == 4)
        {
            return _pukersPrefabs[3].position;
        }
        else
        {
            return _pukersPrefabs[_nowShowPukes.Count].position;
        }
    }

    void PlayPukerEffect(int index, UnityEngine.Events.UnityAction callback)
    {
        var temp = CretePukerEffect(index);
        AnimationExtent.OrderPlay(temp.GetComponent<Animation>(), string.Empty);
        // The shown card is a copy of an inactive template, so it stays invisible until the effect
        // arrives.
        var showPuker = CreteShowPuker(index);
        // After 1.5 s the table shifts and the effect flies to the card's slot. After another
        // second the effect is removed, the card is revealed and recorded, and the result is
        // judged.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            LetPos();
            iTween.LinerMoveTo(temp, showPuker.transform.position, 1f);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                // These are Unity null checks, which skip the swap if either object was destroyed
                // during the wait, for example when the screen closed.
                if (temp != null && showPuker != null)
                {
                    Destroy(temp);
                    showPuker.SetActive(true);
                    _nowShowPukes.Add(showPuker.transform);
                }
                if (callback != null)
                {
                    callback();
                }
            }, 1f, false, 0, null);
        }, 1.5f, false, 0, null);
    }

    void DoUserSlect()
    {
        // A guess wins when both values share parity. Red (1) wins on types 1 and 3, and black (2)
        // wins on types 2 and 4.
        if (_useSelectType % 2 == _nowPukerType % 2)
        {
            _nowLevel += 1;
            ShowCloum(_nowLevel);
            var oldCount = _nowWinCoinCount;
            _nowWinCoinCount = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * _levelTimes[_nowLevel];
            SingleObject<SmallAnimationTools>.instance.LerpTextByInt(_winText, oldCount, _nowWinCoinCount, 1f, null);
            // At the last level, buttons stay disabled and the screen closes by itself after 2
            // seconds with the top payout.
            if (_nowLevel == _levelTimes.Length - 1)
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    CloseUI();
                }, 2f, false, 0, null);
                return;
            }
        }
        else
        {
            // The level is kept, so a retry resumes at the same multiplier.
            _nowWinCoinCount = 0;
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                ShowLostUI();
            }, 0.5f, false, 0, null);
            return;
        }
        SetButtonEnable(true, true);
    }

    void HiddenLostUI()
    {
        var top = _lostUI.transform.Find("Content");
        JianBianInterCtrl.JianBianByScale(top.gameObject, Vector3.one, Vector3.zero, 0.3f, () =>
        {
            _lostUI.SetActive(false);
        });
    }

    int GetNowShowType()
    {
        // The integer overload excludes its upper bound, so it returns a value from 1 to 4, which
        // maps to template indices 0 to 3.
        return Random.Range(1, 5);
    }

    #endregion

    #region 响应控件的操作
    void OnClickTakeIn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound, false, false);
        // This is also the lost panel's back button, where _nowWinCoinCount has already been
        // zeroed, so nothing is paid.
        CloseUI();
        SetButtonEnable(false, false);
    }

    void OnClickRed()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound, false, false);
        _useSelectType = 1;
        _nowPukerType = GetNowShowType();
        PlayPukerEffect(_nowPukerType - 1, DoUserSlect);
        SetButtonEnable(false, false);
    }

    void OnClickBlack()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound, false, false);
        _useSelectType = 2;
        _nowPukerType = GetNowShowType();
        PlayPukerEffect(_nowPukerType - 1, DoUserSlect);
        SetButtonEnable(false, false);
    }

    #endregion

    #region 失败界面
    int GetNowNeedDiamonCount()
    {
        // The product is divided by 200 as integers and then clamped. For example, 3000 gives 15,
        // which is clamped to 10, and 200 gives 1, which is raised to 2.
        int temp = Mathf.RoundToInt(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * _levelTimes[_nowLevel] / 200);
        temp = Mathf.Clamp(temp, 2, 10);
        return temp;
    }

    void ShowLostUI()
    {
        _lostUI.SetActive(true);
        var top = _lostUI.transform.Find("Content");
        JianBianInterCtrl.JianBianByScale(top.gameObject, Vector3.zero, Vector3.one, 0.3f, null);
        // Shows the same price that OnClickTryAgain will charge.
        top.Find("CostCount").GetComponent<Text>().text = GetNowNeedDiamonCount().ToString();
    }

    void OnClickTryAgain()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound, false, false);
        int needDiamon = GetNowNeedDiamonCount();
        // If the player has too few diamonds, nothing happens and the lost panel stays open.
        if (needDiamon > PlayerGlobalData.PlayerDiamonCount)
        {
            return;
        }
        PlayerGlobalData.PlayerDiamonCount -= needDiamon;
        TopBarCtrl.InitData();
        HiddenLostUI();
        // Restores the payout for the unchanged level, because DoUserSlect set it to zero on the
        // loss.
        _nowWinCoinCount = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * _levelTimes[_nowLevel];
        SetButtonEnable(true, true);
    }
    #endregion

    #region 关闭本界面
    void CloseUI()
    {
        // The coin count is read when the flight starts. Only after the flight and a 0.3 s fade
        // does the jackpot machine get notified and the screen close.
        TopBarCtrl.FlyAddCoin(Vector3.zero, _nowWinCoinCount, () =>
        {
            JianBianInterCtrl.JianBianByAlpha(gameObject, 1f, 0f, 0.3f, () =>
            {
                JackpotSlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
                SingleObject<UIManager>.instance.Close(UIType.JackPotBounsGameUI, true, false);
            });
        });
    }
    #endregion
}
