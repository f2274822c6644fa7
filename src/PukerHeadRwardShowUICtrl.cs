/*
 * Runs the pay table header of the video poker screen: five bet columns listing the payout for
 * each hand name, a purple back marking the chosen bet column, a highlight bar for one row, and
 * win, coin and hand-name tip texts. Awake caches children, and Start builds the grid and then
 * listens to VideoPukerGameMainUICtrl spin and player-data events. Clicking a column stores the
 * bet level in VideoPukerDataMannager.nowBreauceTimes, but only between the end of one spin and
 * the start of the next. The public Show and Hidden methods only toggle, fill or move these
 * elements.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PukerHeadRwardShowUICtrl : MonoBehaviour
{
    private Transform _betBack;
    private Transform _hightLine;
    private Transform _headTitles;
    private Transform _rewardGird;
    private Text _winText;
    private Text _gamePointText;
    private Transform _rewardTips;
    private Image _gameTypeSprite;
    private Button _backButton;
    private Text _gameTypeName;

    private List<GameObject> _reardGridLines = new List<GameObject>();
    public static PukerHeadRwardShowUICtrl instance = null;
    /// <summary>
    /// Hand names used as row titles. Awake replaces this default with
    /// VideoPukerDataMannager.pukersTypeTimesNames, and the lookups in ShowRewardTip and
    /// ShowHightLightLine index into whichever array is current.
    /// </summary>
    private static string[] tipStrings = new string[] { "Jacks or better", "Two pairs", "3 of kind", "Straight", "Flush", "Full house", "4 of a kind", "Straight flush", "Royal Flush" };
    /// <summary>
    /// Set to false when a spin starts and back to true when it ends; while false, OnSelectTimes
    /// changes nothing.
    /// </summary>
    private bool _canChangeGameTimes = true;

    private void Awake()
    {
        instance = this;
        _betBack = transform.Find("BetBack");
        _hightLine = transform.Find("HightLine");
        _headTitles = transform.Find("Heads");
        _rewardGird = transform.Find("Gird");
        _winText = transform.Find("WinText").GetComponent<Text>();
        _gamePointText = transform.Find("GamePoint").GetComponent<Text>();
        _rewardTips = transform.Find("RewardTips");
        _gameTypeSprite = transform.Find("GameType/Image").GetComponent<Image>();
        _backButton = transform.Find("BackButton").GetComponent<Button>();
        _gameTypeName = transform.Find("GameType/Text").GetComponent<Text>();

        _backButton.onClick.AddListener(OnClickBackButton);
        _betBack.gameObject.SetActive(false);
        _hightLine.gameObject.SetActive(false);
        tipStrings = VideoPukerDataMannager.pukersTypeTimesNames;
    }

    private void Start()
    {
        InitUI();
        VideoPukerGameMainUICtrl.instance.onPukerStartSpin += OnPukerSartPin;
        VideoPukerGameMainUICtrl.instance.onPukerEndSpin += OnPukerEndSpin;
        VideoPukerGameMainUICtrl.instance.onPlayerDataUpdate += OnPlayerDataUpdate;
    }

    private void OnPlayerDataUpdate()
    {
        _gamePointText.text = string.Concat("$ ", PlayerGlobalData.GetGetMonoyStringByOther(PlayerGlobalData.PlayerCoinCount));
    }

    private void OnPukerSartPin(int times)
    {
        // The lock is set only when times is 1 and released in OnPukerEndSpin only when times is
        // 2, so the bet stays fixed between those two events.
        if (times == 1)
        {
            _canChangeGameTimes = false;
            _winText.gameObject.SetActive(false);
        }
    }

    private void OnPukerEndSpin(int times)
    {
        if (times == 2)
        {
            _canChangeGameTimes = true;
            // The win text reappears only when the stored win is non-zero; its value is set
            // through ShowWinText.
            if (VideoPukerDataMannager.nowBreauceWinTimes != 0)
            {
                _winText.gameObject.SetActive(true);
            }
        }
    }

    private void InitUI()
    {
        CreateRewardGrid();
        CreateHeadTitle();
        // Places the bet back 0.1 seconds after the grid is built. nowBreauceTimes is 1-based, so
        // a value of 3 marks column index 2, and a value outside 1 to 5 leaves the back hidden.
        SingleObject<SchudleManger>.instance.Schudle(delegate
        {
            ShowPurpleBack(VideoPukerDataMannager.nowBreauceTimes - 1);
        }, 0.1f);

        _winText.text = "0";
        _winText.gameObject.SetActive(false);
        _gamePointText.text = string.Concat("$ ", PlayerGlobalData.GetGetMonoyStringByOther(PlayerGlobalData.PlayerCoinCount));
        _gameTypeName.text = VideoPukerDataMannager.levelName;
        _gameTypeName.fontSize = GetNameFontSize(_gameTypeName.text);
    }

    /// <summary>
    /// Shrinks the font for longer names. For example, an 18-character name is not over 20 but is
    /// over 15, so it gets 20; names of 10 characters or fewer keep 25.
    /// </summary>
    private int GetNameFontSize(string name)
    {
        if (name.Length > 25)
        {
            return 16;
        }
        if (name.Length > 20)
        {
            return 18;
        }
        if (name.Length > 15)
        {
            return 20;
        }
        if (name.Length > 10)
        {
            return 23;
        }
        return 25;
    }

    private void CreateRewardGrid()
    {
        // Child 0 of Gird is a column template and its child 0 is a row-text template. Both are
        // deactivated, but each cloned column still carries the inactive text template as its
        // child 0, so row texts start at child 1.
        GameObject gObj = _rewardGird.GetChild(0).gameObject;
        GameObject timesTextPrefab = GetRewardTextPrefab(gObj.transform.GetChild(0).gameObject);
        gObj.SetActive(false);
        timesTextPrefab.SetActive(false);
        for (int i = 0; i < 5; i++)
        {
            int tempIndex = i;
            GameObject line = GameObject.Instantiate(gObj);
            line.SetActive(true);
            line.transform.SetParent(_rewardGird, false);
            line.GetComponent<Button>().onClick.AddListener(delegate
            {
                OnSelectTimes(tempIndex);
            });
            // Rows are added from the last payout entry to the first, so entry 0 ends up at the
            // bottom. Columns 0 to 3 multiply the base payout by the bet level; for example, a
            // base of 9 in column index 2 shows 27. Column 4 shows specilTypeToTimes instead,
            // which must have at least as many entries as pukerTypeToTimes.
            for (int t = VideoPukerDataMannager.pukerTypeToTimes.Length - 1; t >= 0; t--)
            {
                GameObject textObj = GameObject.Instantiate(timesTextPrefab);
                textObj.SetActive(true);
                textObj.transform.SetParent(line.transform, false);
                if (i == 4)
                {
                    textObj.GetComponent<Text>().text = VideoPukerDataMannager.specilTypeToTimes[t].ToString();
                }
                else
                {
                    textObj.GetComponent<Text>().text = (VideoPukerDataMannager.pukerTypeToTimes[t] * (i + 1)).ToString();
                }
                // Above level 42 every cell gets a "+20%" suffix; the number itself is unchanged.
                if (PlayerGlobalData.gameNowPlayLevel > 42)
                {
                    textObj.GetComponent<Text>().text += "+20%";
                }
            }
            _reardGridLines.Add(line);
        }
    }

    private GameObject GetRewardTextPrefab(GameObject rwardTextPrefa)
    {
        // Resizes the given template in place, so every later clone inherits the change. With 12
        // or more names it gets height 24.5 and font 21, and 14 or more payout entries tighten
        // that to 22.5 and 18. Only the height in sizeDelta changes.
        if (VideoPukerDataMannager.pukersTypeTimesNames.Length < 12)
        {
            return rwardTextPrefa;
        }
        var rect = rwardTextPrefa.GetComponent<RectTransform>();
        Vector2 size = rect.sizeDelta;
        size.y = 24.5f;
        rect.sizeDelta = size;
        rwardTextPrefa.GetComponent<Text>().fontSize = 21;
        if (VideoPukerDataMannager.pukerTypeToTimes.Length >= 14)
        {
            size.y = 22.5f;
            rect.sizeDelta = size;
            rwardTextPrefa.GetComponent<Text>().fontSize = 18;
        }
        return rwardTextPrefa;
    }

    private void OnSelectTimes(int index)
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        // The click sound plays even while locked, but a locked click changes nothing. The 0 to 4
        // column index is stored as bet level 1 to 5.
        if (_canChangeGameTimes)
        {
            VideoPukerDataMannager.nowBreauceTimes = index + 1;
            ShowPurpleBack(index);
            if (PukerGameBottomUICtrl.instance != null)
            {
                PukerGameBottomUICtrl.instance.ShowBet();
            }
        }
    }

    private void CreateHeadTitle()
    {
        GameObject titlePrefab = GetRewardTextPrefab(_headTitles.GetChild(0).gameObject);
        titlePrefab.SetActive(false);
        // Titles are added in reverse name order, matching the reversed rows in CreateRewardGrid
        // so each title lines up with its payout row.
        for (int i = tipStrings.Length - 1; i >= 0; i--)
        {
            GameObject textObj = GameObject.Instantiate(titlePrefab);
            textObj.SetActive(true);
            textObj.transform.SetParent(_headTitles, false);
            textObj.GetComponent<Text>().text = tipStrings[i].ToUpper();
        }
    }

    public void HiddenRewardTip()
    {
        _rewardTips.gameObject.SetActive(false);
    }

    public void ShowRewardTip(int index)
    {
        // index is 0-based into tipStrings; values past the end are ignored.
        if (index >= tipStrings.Length)
        {
            return;
        }
        _rewardTips.Find("Text").GetComponent<Text>().text = tipStrings[index].ToUpper();
        _rewardTips.gameObject.SetActive(true);
    }

    public void ShowTip(string tip)
    {
        _rewardTips.Find("Text").GetComponent<Text>().text = tip.ToUpper();
        _rewardTips.gameObject.SetActive(true);
    }

    public void ShowWinText(int count)
    {
        // Only sets the text; visibility is controlled by ActiveWinText, HiddenWinText and the
        // spin events.
        _winText.text = PlayerGlobalData.GetMonoyString(count);
    }

    public void HiddenWinText()
    {
        _winText.gameObject.SetActive(false);
    }

    public void ActiveWinText()
    {
        _winText.gameObject.SetActive(true);
    }

    public void ShowGamePointText(int count)
    {
        // Shows the player's current coin count from PlayerGlobalData, formatted the same way as
        // in OnPlayerDataUpdate.
        _gamePointText.text = string.Concat("$ ", PlayerGlobalData.GetGetMonoyStringByOther(PlayerGlobalData.PlayerCoinCount));
    }

    public void HiddenHightLightLine()
    {
        _hightLine.gameObject.SetActive(false);
    }

    public void ShowHightLightLine(int index)
    {
        // Takes a 1-based hand index. After the decrement the child index is tipStrings.Length -
        // index. With nine names and nine payout rows, 1 gives child 9, which is the bottom row
        // for entry 0, because child 0 is the hidden template. Only y is moved; the bar keeps its
        // x and z.
        if (index > tipStrings.Length || index < 0)
        {
            return;
        }
        index--;
        Vector3 newPosY = _reardGridLines[0].transform.GetChild(tipStrings.Length - index).position;
        Vector3 lastPos = _hightLine.transform.position;
        _hightLine.transform.position = new Vector3(lastPos.x, newPosY.y, lastPos.z);
        _hightLine.gameObject.SetActive(true);
    }

    public void HiddenPurpleBack()
    {
        _betBack.gameObject.SetActive(false);
    }

    public void ShowPurpleBack(int index)
    {
        // index is the 0-based column; anything outside the built columns is ignored and the back
        // keeps its old state.
        if (index < 0 || index >= _reardGridLines.Count)
        {
            return;
        }
        Vector3 backPos = _reardGridLines[index].transform.position;
        _betBack.gameObject.SetActive(true);
        _betBack.position = backPos;
    }

    private void OnClickBackButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        SingleObject<SchudleManger>.instance.ClearAll();
        CloseGame();
    }

    public void CloseGame()
    {
        SingleObject<GameTypeMannager>.instance.OpenDating();
        SingleObject<UIManager>.instance.Close(UIType.GameMain, true, false);
    }
}
