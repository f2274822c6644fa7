/*
 * Top bar for the multi-hand poker variant, with a home button and a button that cycles how many
 * hands are played. The hand-count button is disabled from the phase-1 start of a hand to its
 * phase-2 end, so the count changes only between hands. Each change updates the label, calls
 * ChangeSlavePukers on the main controller and clears the floating tips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MutiPokerToolUICtrl : MonoBehaviour
{
    public static MutiPokerToolUICtrl instance = null;

    private Button _handLineCount;
    private Text _handLineCountText;
    private Image _typeTitleImage;
    private MutliPukerGameMainUICtrl _mainGameUiCtrl;
    private Text _typeTitleText;

    #region 提示
    private Transform _tips;
    private Transform _tipTemp;
    private GameObject[] _tipItemPrefabs = new GameObject[3];
    private List<GameObject> _allTempTipObject = new List<GameObject>();
    #endregion

    private void Awake()
    {
        instance = this;
        (transform.Find("Home").GetComponent<Button>()).onClick.AddListener(OnClickBackHome);
        _handLineCount = transform.Find("HandLineCount").GetComponent<Button>();
        _handLineCountText = transform.Find("HandLineCount/NowCount").GetComponent<Text>();
        _typeTitleImage = transform.Find("TypeTitle").GetComponent<Image>();
        _tips = transform.Find("Tips");
        _tipTemp = transform.Find("Tips/TipTemp");
        _typeTitleText = transform.Find("TypeTitleText").GetComponent<Text>();
        _handLineCount.onClick.AddListener(OnClickHandCount);
    }

    void Start()
    {
        // Explicit cast: the active main controller must be a MutliPukerGameMainUICtrl, or Start
        // throws.
        _mainGameUiCtrl = (MutliPukerGameMainUICtrl)VideoPukerGameMainUICtrl.instance;
        VideoPukerGameMainUICtrl.instance.onPukerStartSpin += OnPukerSartPin;
        VideoPukerGameMainUICtrl.instance.onPukerEndSpin += OnPukerEndSpin;
        InitUI();
    }

    private void OnPukerSartPin(int times)
    {
        if(times == 1)
        {
            _handLineCount.interactable = false;
        }
    }

    private void OnPukerEndSpin(int times)
    {
        if (times == 2)
        {
            _handLineCount.interactable = true;
        }
    }



    private void InitUI()
    {
        _handLineCountText.text = VideoPukerDataMannager.lineCountValue[VideoPukerDataMannager.mulitPukerNowPlayerLineCount].ToString();
        _typeTitleText.text = VideoPukerDataMannager.levelName;
        _typeTitleText.fontSize = GetNameFontSize(_typeTitleText.text);

        // The first three children of Tips serve as tip templates, chosen by the index passed to
        // ShowTips.
        for (int i = 0; i < 3; i++)
        {
            _tipItemPrefabs[i] = _tips.GetChild(i).gameObject;
        }
    }

    private int GetNameFontSize(string name)
    {
        // Longer level names get smaller fonts. For example, an 18-character name is over 15 but
        // not over 20, so it gets size 35.
        if (name.Length > 25) return 25;
        if (name.Length > 20) return 30;
        if (name.Length > 15) return 35;
        if (name.Length > 10) return 40;
        return 45;
    }

    private void OnClickBackHome()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click, false);
        SingleObject<SchudleManger>.instance.ClearAll();
        CloseGame();
    }

    private void OnClickHandCount()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click, false);

        // Cycles the choice through 0, 1, 2 and back to 0; lineCountValue maps each choice to the
        // number displayed.
        VideoPukerDataMannager.mulitPukerNowPlayerLineCount++;
        if(VideoPukerDataMannager.mulitPukerNowPlayerLineCount == 3)
        {
            VideoPukerDataMannager.mulitPukerNowPlayerLineCount = 0;
        }
        _handLineCountText.text = VideoPukerDataMannager.lineCountValue[VideoPukerDataMannager.mulitPukerNowPlayerLineCount].ToString();
        _mainGameUiCtrl.ChangeSlavePukers();

        ClearnTipItemObj();
    }

    public void CloseGame()
    {
        SingleObject<GameTypeMannager>.instance.OpenDating();
        SingleObject<UIManager>.instance.Close(UIType.GameMain);
        Util.ClearMemory();
    }

    #region 提示
    public void ShowTips(Vector3 pos, string tip, int index)
    {
        // index must be 0 to 2. The clone is activated, parented with worldPositionStays false,
        // placed at pos and tracked for ClearnTipItemObj.
        GameObject tObj = GameObject.Instantiate(_tipItemPrefabs[index]);
        tObj.SetActive(true);
        tObj.transform.SetParent(_tipTemp, false);
        tObj.transform.position = pos;
        tObj.transform.Find("TipText").GetComponent<Text>().text = tip;
        _allTempTipObject.Add(tObj);
    }

    public void ClearnTipItemObj()
    {
        for (int i = 0; i < _allTempTipObject.Count; i++)
        {
            GameObject.Destroy(_allTempTipObject[i]);
        }
        _allTempTipObject.Clear();
    }
    #endregion
}
