/*
 * Lobby level pager. It fills one page of level buttons at a time from a hidden template, changes
 * page on a swipe or arrow button, and opens a level when its button is pressed and the level is
 * unlocked. Page objects are pooled: FectchPageObj reuses a freed page of the same type or
 * instantiates the template. ShowPage slides the old page out and the new one in over 0.5 seconds,
 * then returns the old page to the pool. The last viewed page is static, so it survives this
 * object being recreated. Swipes and buttons share a 0.5 second cooldown.
 */
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// page
/// </summary>
class LevelPage
{
    public GameObject obj;
    public int levelCount = 0;
    /// <summary>
    /// Type key used to match pooled pages; GetTypeByPage only produces type 0.
    /// </summary>
    public int levelType = 0;
    public LevelPage(GameObject obj,int levelCount,int levelType)
    {
        this.obj = obj;
        this.levelCount = levelCount;
        this.levelType = levelType;
    }
}
public class DaTingPlayerLevelCtrl : MonoBehaviour
{
    public static DaTingPlayerLevelCtrl instance;
    /// <summary>
    /// 关卡接口page
    /// </summary>
    Transform _levelList;
    GameObject[] _pageTempItems;
    Button _leftButton, _rightButton;
    int _maxPage = 1;
    /// <summary>
    /// Static, so a recreated lobby reopens on the page last shown; -1 means no page has been shown
    /// yet.
    /// </summary>
    static int _lastPage = -1;
    int _nowPage = 1;

    int[] _pageTypeList = new int[] { 1};
    int[] _pageItemCountList = new int[] { 8 };

    /// <summary>
    /// Hidden page objects ready for reuse.
    /// </summary>
    List<LevelPage> _canUsePageObj = new List<LevelPage>();
    /// <summary>
    /// Holds the page currently on screen; ShowPage swaps out its single entry.
    /// </summary>
    List<LevelPage> _showQueue = new List<LevelPage>();

    Vector2 _pageSize = Vector2.zero;
    Vector3 _pageShowPos = Vector3.zero;
    Vector3 _addShowPos = Vector3.zero;
    Vector3 _reduceShowPos = Vector3.zero;
    Vector3 _preeDowPos = Vector3.zero;
    bool _isWaitPreeUp;
    /// <summary>
    /// Seconds since the last page change; swipes and arrow clicks both need at least 0.5.
    /// </summary>
    float opretionRate;
    public bool canChangePage = true;
    void Awake()
    {
        instance = this;
        _levelList = transform.Find("GameSelect");
        _leftButton = transform.Find("Left").GetComponent<Button>();
        _rightButton = transform.Find("Right").GetComponent<Button>();
        _leftButton.onClick.AddListener(ReducePage);
        _rightButton.onClick.AddListener(AddPage);
        InitPageTmep();
    }

    private void InitPageTmep()
    {
        _pageTempItems = new GameObject[_levelList.childCount];
        for (int i = 0; i < _levelList.childCount; i++)
        {
            _pageTempItems[i] = _levelList.GetChild(i).gameObject;
            _pageTempItems[i].SetActive(false);
        }

        transform.Find("Sale").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.instance.PlayBingoSound(SoundType.click);
            UIManager.instance.OpenUI(UIType.VideoPukerMoreGames, null, null, null);
        });
    }

    private int GetNowHeadPicPage()
    {
        // Page holding the current level: level 17 with 8 levels per big level gives 16/8+1 = 3.
        return (PlayerGlobalData.PlayerCurrentLevel - 1) / PlayerGlobalData.bigLevelHaveSmallLevelCount + 1;
    }
    private int GetNowHeadPicLevel()
    {
        // Zero-based position of the current level within its big level: level 17 with 8 per big
        // level gives 0.
        return (PlayerGlobalData.PlayerCurrentLevel - 1) % PlayerGlobalData.bigLevelHaveSmallLevelCount;
    }
    // Use this for initialization
    void Start()
    {
        // Page geometry comes from the first template. The neighbour slots sit one page width to
        // the right and left, converted to world units by localToWroldRate.x.
        _pageSize = _pageTempItems[0].GetComponent<RectTransform>().sizeDelta;
        _pageShowPos = _pageTempItems[0].transform.position;
        _addShowPos = _pageShowPos + new Vector3(_pageSize.x, 0, 0) * PriteSlotPlayerDataMannager.localToWroldRate.x;
        _reduceShowPos = _pageShowPos - new Vector3(_pageSize.x, 0, 0) * PriteSlotPlayerDataMannager.localToWroldRate.x;
        // The page number must be set before InitLevel builds that page.
        InitNowPage();
        InitLevel();

    }

    private void InitNowPage()
    {
        if (_lastPage != -1)
        {
            _nowPage = _lastPage;
            return;
        }
        _nowPage = 1;
    }

    private void AddLevelClickEvent(LevelPage tempPage)
    {
        for (int i = 0; i < tempPage.levelCount; i++)
        {
            // Per-iteration copy so each button reports its own slot index.
            int temp = i;
            tempPage.obj.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                OnLevelClick(temp);
            });
        }
    }

    void Update()
    {
        if (!canChangePage)
        {
            return;
        }
        // The timer keeps running while idle, so a new gesture is accepted 0.5 seconds after the
        // last change.
        opretionRate += Time.deltaTime;
        if (opretionRate < 0.5f)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            _isWaitPreeUp = true;
            _preeDowPos = Input.mousePosition;
        }
        if (_isWaitPreeUp == true)
        {
            if (Input.GetMouseButtonUp(0))
            {
                _isWaitPreeUp = false;
                float tempOff = Input.mousePosition.x - _preeDowPos.x;
                // A release more than a tenth of the screen width from the press counts as a
                // swipe, for example 108 pixels on a 1080-wide screen. A leftward (negative) swipe
                // moves to the next page.
                if (Mathf.Abs(tempOff) > Screen.width / 10)
                {
                    opretionRate = 0;
                    if (tempOff < 0)
                    {
                        ShowPage(_nowPage + 1);
                    }
                    if (tempOff > 0)
                    {
                        ShowPage(_nowPage - 1);
                    }
                }
            }
        }
    }

    void InitLevel()
    {
        // Fetches or creates a page object and fills its buttons before placing it at the centre.
        LevelPage tempPage = FectchPageObj(GetTypeByPage(_nowPage));
        tempPage = CreatePage(_nowPage, tempPage);
        tempPage.obj.SetActive(true);
        tempPage.obj.transform.position = _pageShowPos;
        _showQueue.Add(tempPage);
        InitChangePageButton();
    }

    private void InitChangePageButton()
    {
        _rightButton.gameObject.SetActive(_nowPage < _maxPage);
        _leftButton.gameObject.SetActive(_nowPage > 1);
    }

    void ShowPage(int page)
    {
        bool isAdd = false;
        // Direction is taken before the bounds check; an out-of-range page returns without
        // changing anything.
        if (page - _nowPage > 0)
        {
            isAdd = true;
        }
        if (page > _maxPage)
        {
            return;
        }
        if (page < 1)
        {
            return;
        }
        _nowPage = page;
        _lastPage = _nowPage;
        InitChangePageButton();
        LevelPage tempPage = FectchPageObj(GetTypeByPage(_nowPage));
        tempPage = CreatePage(_nowPage, tempPage);
        tempPage.obj.SetActive(true);
        // The page leaving the screen is the single entry in _showQueue, and the new page replaces
        // it.
        LevelPage tempPage2 = _showQueue[0];
        _showQueue.RemoveAt(0);
        _showQueue.Add(tempPage);
        // Going forward, the new page starts one width to the right and the old page slides left;
        // going back is the mirror image.
        if (isAdd == true)
        {
            tempPage.obj.transform.position = _addShowPos;
            iTween.LinerMoveTo(tempPage2.obj, _reduceShowPos, 0.5f);
        }
        else
        {
            tempPage.obj.transform.position = _reduceShowPos;
            iTween.LinerMoveTo(tempPage2.obj, _addShowPos, 0.5f);
        }
        iTween.LinerMoveTo(tempPage.obj, _pageShowPos, 0.5f);

        // After the 0.5 second slide, the old page is hidden and returned to the pool for reuse.
        SchudleManger.instance.Schudle(() =>
        {
            if (tempPage != null && tempPage2 != null)
            {
                tempPage2.obj.SetActive(false);
                AddPageObj(tempPage2);
                tempPage2 = tempPage;
            }

        }, 0.5f);
    }

    LevelPage CreatePage(int page, LevelPage pageItem)
    {
        // Levels on a page are numbered after all earlier pages, so button i on page 2 is level 8
        // + i + 1.
        int nowStartLevel = GetNowStartLevel(page);
        for (int i = 0; i < pageItem.levelCount; i++)
        {
            Transform levelItem = pageItem.obj.transform.GetChild(i);
            InitLevelItem(levelItem, nowStartLevel + i + 1);
        }
        return pageItem;
    }

    private void InitLevelItem(Transform levelItem, int level)
    {
        bool isUnLock = PlayerGlobalData.PlayerCurrentLevel >= PlayerGlobalData.GetUnlockLevel(level);

        levelItem.GetChild(0).gameObject.SetActive(!isUnLock);
    }

    void AddPage()
    {
        // Ignored within 0.5 seconds of the last change. A click resets the cooldown even if
        // ShowPage then rejects the page.
        if (opretionRate < 0.5f)
        {
            return;
        }
        opretionRate = 0;
        SoundManager.instance.PlayBingoSound(SoundType.click);
        int tempPage = _nowPage + 1;
        ShowPage(tempPage);

    }
    void ReducePage()
    {
        if (opretionRate < 0.5f)
        {
            return;
        }
        opretionRate = 0;
        SoundManager.instance.PlayBingoSound(SoundType.click);
        int tempPage = _nowPage - 1;
        ShowPage(tempPage);
    }

    void OnLevelClick(int index)
    {
        // Maps the button slot back to a level using the same numbering as CreatePage: slot 3 on
        // page 1 opens level 4.
        int nowStartLevel = GetNowStartLevel(_nowPage);
        OpenLevel(nowStartLevel + index + 1);
    }

    int GetTypeByPage(int page)
    {
        return 0; 
    }

    /// <summary>
    /// Sums the item counts of all earlier pages; with 8 per page, page 3 starts after 16 levels.
    /// </summary>
    int GetNowStartLevel(int page)
    {
        int tempLevelCount = 0;
        page--;
        for (int i = 0; i < page; i++)
        {
            tempLevelCount += GetPageItemCountByType(GetTypeByPage(i + 1));
        }
        return tempLevelCount;
    }

    GameObject GetObjByType(int type)
    {
        return _pageTempItems[0];
    }

    int GetPageItemCountByType(int type)
    {
        return 8;
    }

    void AddPageObj(LevelPage obj)
    {
        _canUsePageObj.Add(obj);
    }

    LevelPage FectchPageObj(int type)
    {
        // Only a pooled page of the requested type is reused. If none matches, a copy of the
        // template is made under _levelList and its click handlers are added then; reused pages
        // keep theirs.
        LevelPage tempObj = null;
        if (_canUsePageObj.Count != 0)
        {
            for (int i = 0; i < _canUsePageObj.Count; i++)
            {
                if (_canUsePageObj[i].levelType == type)
                {
                    tempObj = _canUsePageObj[i];
                    _canUsePageObj.RemoveAt(i);
                    break;
                }
            }
        }

        if (tempObj == null)
        {
            GameObject tempGo = GameObject.Instantiate(GetObjByType(type));
            tempGo.transform.SetParent(_levelList, false);
            tempObj = new LevelPage(tempGo, GetPageItemCountByType(type), type);
            AddLevelClickEvent(tempObj);
        }

        return tempObj;
    }

    public void OpenLevel(int level)
    {
        SoundManager.instance.PlayBingoSound(SoundType.click);
        // A locked level only plays the click sound.
        if (!CheckLevelIsOpen(level))
        {
            return;
        }
        // An interstitial load is requested before the game screen opens.
        SingleObject<AdsSuperManager>.instance.LoadInterAd();
      
        PlayerGlobalData.gameNowPlaySmallLevel = level;
        PlayerGlobalData.gameNowPlayLevel = level;
        GameTypeMannager.instance.OpenGameMianByLevel(level);
    }

    private bool CheckLevelIsOpen(int level)
    {
        // AppConst.IsOpenLevel skips the unlock check entirely.
        if (AppConst.IsOpenLevel)
        {
            return true;
        }
        // A level is open once PlayerCurrentLevel reaches the unlock level that GetUnlockLevel
        // returns.
        int tempCurrentLevel = PlayerGlobalData.GetUnlockLevel(level);
        if (PlayerGlobalData.PlayerCurrentLevel < tempCurrentLevel)
        {
            return false;
        }
        return true;
    }
}
