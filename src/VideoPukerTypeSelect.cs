/*
 * Shows the level-selection screen as pages of eight level buttons, which the player pages through
 * with the left and right buttons or with a horizontal swipe. Awake hides the template pages under
 * Content/GameSelect, works out the page count from VideoPukerDataMannager.nowLevelCount and
 * restores the static last page. Start measures the template to get the centre, right and left
 * slide positions, then builds the first page. A page change takes a page object from a reuse pool
 * or clones a template, and fills its buttons with that page's level numbers. The new page then
 * slides in while the current one slides out, and the old page goes back to the pool once the
 * animation ends. Clicking a button turns its index back into a level number and opens the game,
 * or starts a purchase when that level is locked.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 视频扑克类型选择
/// </summary>
public class VideoPukerTypeSelect : MonoBehaviour, ITouristGuide
{

    /// <summary>
    /// Guide id handed to TouristGuideManager; when EndGuide reports this id, level 1 is opened
    /// directly.
    /// </summary>
    public int nowTouirGuideId = 2;

    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened selector; other code reaches
    /// this screen through it.
    /// </summary>
    public static VideoPukerTypeSelect instance;

    Transform _levelList;

    /// <summary>
    /// Template pages found under the level list, indexed by page type minus one (see
    /// GetObjByType); they stay hidden and are only cloned.
    /// </summary>
    GameObject[] _pageTempItems;

    /// <summary>
    /// Replaced by InitData from the level count before CreatePoint reads it.
    /// </summary>
    int _maxPage = 7;
    int _nowPage = 1;

    Button _leftButton;
    Button _rightButton;

    Transform _headPic;

    /// <summary>
    /// True from a press until its release while Update tracks a swipe.
    /// </summary>
    bool _isWaitPreeUp;

    /// <summary>
    /// Seconds since the last page change; swipes and buttons are refused until it reaches 0.5, the
    /// same length as the page slide.
    /// </summary>
    float opretionRate;

    Transform _pointBack;
    Transform _point;

    /// <summary>
    /// Cleared by StartGuide so swipes and the page buttons do nothing during a guide; EndGuide(-1)
    /// sets it again.
    /// </summary>
    public bool canChangePage = true;

    /// <summary>
    /// Static, so the last shown page survives this object being destroyed and created again; -1
    /// means no page has been shown yet.
    /// </summary>
    static int _lastPage = -1;

    /// <summary>
    /// Only element 0 is ever read (GetTypeByPage), so every page is type 1 and uses template 0.
    /// </summary>
    int[] _pageTypeList = new int[]
    {
     1,
    };

    int[] _pageItemCountList = new int[]
    {
     8,
    };

    private void Awake()
    {
        instance = this;

        _levelList = this.transform.Find("Content/GameSelect");

        _leftButton = this.transform.Find("Content/Left").GetComponent<Button>();
        _rightButton = this.transform.Find("Content/Right").GetComponent<Button>();

        _leftButton.onClick.AddListener(ReducePage);
        _rightButton.onClick.AddListener(AddPage);


        _pointBack = this.transform.Find("Content/PagePoint/PointBack");
        _point = this.transform.Find("Content/PagePoint/Point");

        // Templates must be collected before Start reads _pageTempItems[0], and InitData must set
        // _maxPage before CreatePoint makes one dot per page.
        InitPageTmep();
        InitData();


        CreatePoint();

    }

    void InitPageTmep()
    {
        _pageTempItems = new GameObject[_levelList.childCount];
        for (int i = 0; i < _levelList.childCount; i++)
        {
            _pageTempItems[i] = _levelList.GetChild(i).gameObject;
            _pageTempItems[i].SetActive(false);
        }
    }

    void CreatePoint()
    {
        GameObject temp = _pointBack.GetChild(0).gameObject;
        // The first child already is one dot, so _maxPage - 1 copies give one dot per page; for
        // example 20 levels gives 3 pages and 2 copies.
        for (int i = 0; i < _maxPage - 1; i++)
        {
            GameObject obj = Instantiate(temp);
            obj.transform.SetParent(_pointBack, false);
        }

    }

    void ShowPagePoint(int nowPage)
    {

        // A page with no matching dot returns early instead of indexing past the children.
        if (nowPage > _pointBack.childCount)
        {
            return;
        }

        // Page numbers start at 1 and child indexes at 0.
        Vector3 pos = _pointBack.GetChild(nowPage - 1).position;

        iTween.LinerMoveTo(_point.gameObject, pos, 0.3f);
    }

    void Start()
    {

        // The template width sets how far the side pages sit; localToWorldRate turns that UI width
        // into world units, so _addShowPos is one page width right of centre and _reduceShowPos
        // one width left.
        _pageSize = _pageTempItems[0].GetComponent<RectTransform>().sizeDelta;

        _pageShowPos = _pageTempItems[0].transform.position;

        _addShowPos = _pageShowPos + new Vector3(_pageSize.x, 0, 0) * PlayerGlobalData.localToWorldRate.x;
        _reduceShowPos = _pageShowPos - new Vector3(_pageSize.x, 0, 0) * PlayerGlobalData.localToWorldRate.x;


        InitLevel();

        StartToruiGuide();

        VideoTopBarCtr.instance.ShowOther(OnClickBack);

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            ShowPagePoint(_nowPage);
        }, 0.1f);


        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.datingBackgorund, isLoop: true);

    }

    void StartToruiGuide()
    {

        TouristGuideManager.TouristGuide(nowTouirGuideId, this);

    }

    void InitData()
    {
        // Eight levels per page, rounded up: 17 levels gives ceil(2.125) = 3 pages.
        _maxPage = Mathf.CeilToInt(VideoPukerDataMannager.nowLevelCount * 1.0f / 8.0f);


        // A remembered page is only clamped from above; for example a last page of 5 with only 3
        // pages now opens page 3.
        if (_lastPage != -1)
        {
            if (_lastPage > _maxPage)
            {
                _nowPage = _maxPage;
            }
            else
            {
                _nowPage = _lastPage;
            }
        }
        else
        {
            _nowPage = 1;
        }


    }

    void AddLevelClickEvent(LevelPage tempPage)
    {
        for (int i = 0; i < tempPage.levelCount; i++)
        {
            // A fresh copy per iteration, so each listener captures its own button index rather
            // than the shared loop variable.
            int temp = i;

            // Listeners are attached once, when a page object is first created; pooled pages keep
            // them, and OnLevelClick turns the index into a level using whichever page is current
            // at click time.
            tempPage.obj.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                OnLevelClick(temp);
            });

        }

    }




    private void Update()
    {
        if (!canChangePage)
        {
            return;
        }


        opretionRate += Time.deltaTime;


        // With no press being tracked, input is ignored until 0.5 s have passed since the last
        // change; once a press is tracked, its release is still handled.
        if (!_isWaitPreeUp && opretionRate < 0.5f)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            _isWaitPreeUp = true;
            _preeDowPos = Input.mousePosition;
        }

        if (_isWaitPreeUp && Input.GetMouseButtonUp(0))
        {
            _isWaitPreeUp = false;

            // Reset on every release, even a short tap, so a tap also restarts the 0.5 s wait.
            opretionRate = 0;

            float tempX = Input.mousePosition.x - _preeDowPos.x;

            // Only a drag longer than a tenth of the screen width counts, using integer division
            // (1080 px gives 108 px); dragging left moves to the next page and dragging right to
            // the previous one.
            if (Mathf.Abs(tempX) > Screen.width / 10)
            {
                if (tempX < 0)
                {
                    ShowPage(_nowPage + 1);
                }
                if (tempX > 0)
                {
                    ShowPage(_nowPage - 1);
                }

            }



        }
    }

    /// <summary>
    /// 用于保存可用的Page
    /// </summary>
    List<LevelPage> _canUsePageObj = new List<LevelPage>();

    Vector2 _pageSize = Vector2.zero;

    /// <summary>
    /// Holds the page on screen at index 0; ShowPage swaps it out for the incoming page.
    /// </summary>
    List<LevelPage> _showQueue = new List<LevelPage>();

    Vector3 _pageShowPos = Vector3.zero;

    Vector3 _addShowPos = Vector3.zero;
    Vector3 _reduceShowPos = Vector3.zero;

    /// <summary>
    /// 初始化关卡
    /// </summary>
    void InitLevel()
    {
        LevelPage temp = FectchPageObj(GetTypeByPage(_nowPage));
        temp = CreatePage(_nowPage, temp);
        temp.obj.SetActive(true);
        temp.obj.transform.position = _pageShowPos;
        _showQueue.Add(temp);

        InitChangePageButton();
    }

    void InitChangePageButton()
    {
        // The right button is hidden on the last page and the left one on the first; with a single
        // page both are hidden.
        _rightButton.gameObject.SetActive(_nowPage < _maxPage);
        _leftButton.gameObject.SetActive(_nowPage > 1);
    }

    /// <summary>
    /// 显示哪一页
    /// </summary>
    /// <param name="page">页数</param>
    void ShowPage(int page)
    {

        // Direction is taken before the range check: a higher page number slides in from the
        // right.
        bool willAdd = false;

        if (page - _nowPage > 0)
        {
            willAdd = true;
        }

        // Out-of-range pages return without any change, which is how swipes and clicks past either
        // end are ignored.
        if (page > _maxPage)
        {
            return;
        }
        if (page < 1)
        {
            return;
        }



        _nowPage = page;

        // Kept in the static field so reopening the screen returns to this page.
        _lastPage = _nowPage;

        InitChangePageButton();

        LevelPage tempPage = FectchPageObj(GetTypeByPage(_nowPage));

        tempPage = CreatePage(_nowPage, tempPage);

        tempPage.obj.SetActive(true);


        LevelPage currentPage = _showQueue[0];

        _showQueue.RemoveAt(0);
        _showQueue.Add(tempPage);

        // Going forward, the new page starts one width to the right and the old one leaves to the
        // left; going back mirrors this, and both moves take 0.5 s.
        if (willAdd)
        {
            tempPage.obj.transform.position = _addShowPos;
            iTween.LinerMoveTo(currentPage.obj, _reduceShowPos, 0.5f);



        }
        else
        {
            tempPage.obj.transform.position = _reduceShowPos;
            iTween.LinerMoveTo(currentPage.obj, _addShowPos, 0.5f);



        }

        iTween.LinerMoveTo(tempPage.obj, _pageShowPos, 0.5f);

        // After the 0.5 s slide the outgoing page is hidden and returned to the pool, so the next
        // FectchPageObj can reuse it.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            if (tempPage != null && currentPage != null)
            {
                currentPage.obj.SetActive(false);
                AddPageObj(currentPage);
                currentPage = tempPage;
            }

        }, 0.5f);

        ShowPagePoint(_nowPage);

    }


    /// <summary>
    /// 创建一页
    /// </summary>
    /// <param name="page">表示第几页</param>
    /// <param name="pageItem">一页</param>
    /// <returns></returns>
    LevelPage CreatePage(int page, LevelPage pageItem)
    {
        // Item i shows level startLevel + i + 1, and slots past the last level are hidden; for
        // example page 3 with 20 levels starts at 16, items 0-3 show levels 17-20 and items 4-7
        // are hidden.
        int startLevel = GetNowStartLevel(page);

        for (int i = 0; i < pageItem.levelCount; i++)
        {
            Transform item = pageItem.obj.transform.GetChild(i);


            if (startLevel + i + 1 > VideoPukerDataMannager.nowLevelCount)
            {
                item.gameObject.SetActive(false);

            }

            else
            {
                item.gameObject.SetActive(true);
                InitLevelItem(item, startLevel + i + 1);
            }
        }

        return pageItem;
    }





    /// <summary>
    /// 初始化一个关卡物体
    /// </summary>
    /// <param name="levelItem">关卡物体</param>
    /// <param name="level">第几关</param>
    void InitLevelItem(Transform levelItem, int level)
    {

        // The back overlay is shown for levels above 42 while PlayerCurrentLevel is -1, the same
        // condition under which CheckLevelIsOpen asks for a purchase.
        bool temp = (level > 42 && (PlayerGlobalData.PlayerCurrentLevel == -1));

        levelItem.Find("back").gameObject.SetActive(temp);


        // The sprite path joins the play-type number and the level, so each level needs one sprite
        // per play type; SetNativeSize then sizes the button to that sprite.
        levelItem.GetComponent<Image>().sprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, "Sprite/VideoPoker/TypeSelect/" + (int)GameTypeMannager.gamePlayType + "/" + level);

        levelItem.GetComponent<Image>().SetNativeSize();

        levelItem.Find("level").GetComponent<Text>().text = level.ToString();
    }


    /// <summary>
    /// 添加页面
    /// </summary>
    void AddPage()
    {

        if (!canChangePage)
        {
            return;
        }

        // Button presses share the 0.5 s throttle with swipes and reset it the same way.
        if (opretionRate < 0.5f)
        {
            return;
        }
        opretionRate = 0;

        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);

        int page = _nowPage + 1;

        ShowPage(page);
    }
    /// <summary>
    /// 减少页面
    /// </summary>
    void ReducePage()
    {

        if (!canChangePage)
        {
            return;
        }


        if (opretionRate < 0.5f)
        {
            return;
        }
        opretionRate = 0;

        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);

        int page = _nowPage - 1;

        ShowPage(page);
    }




    void OnLevelClick(int index)
    {
        // index is the button's position on the page; for example button 2 on page 2 opens level 8
        // + 2 + 1 = 11.
        int startLevel = GetNowStartLevel(_nowPage);

        OpenLevel(startLevel + index + 1);
    }




    /// <summary>
    /// 获取当前Page当前类型是视频扑克
    /// </summary>
    /// <param name="page"></param>
    /// <returns></returns>
    int GetTypeByPage(int page)
    {
        // The page argument is not read, so every page maps to type 1.
        return _pageTypeList[0];
    }


    /// <summary>
    /// 获取当前关卡的起始关卡
    /// </summary>
    /// <param name="page">Page</param>
    /// <returns></returns>
    int GetNowStartLevel(int page)
    {
        // Adds up the item counts of all earlier pages; since each is 8, page p starts after 8 ×
        // (p - 1) levels, so page 1 gives 0 and page 3 gives 16.
        int level = 0;

        page--;

        for (int i = 0; i < page; i++)
        {
            level += GetPageItemCountByType(GetTypeByPage(i + 1));
        }

        return level;
    }


    GameObject GetObjByType(int type)
    {
        // Types count from 1, so type 1 selects template 0.
        return _pageTempItems[type - 1];
    }


    /// <summary>
    /// 获取type的Page的物体数量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    int GetPageItemCountByType(int type)
    {

        // Fixed at 8 for every type, the same divisor InitData uses for the page count.
        return 8;
    }


    /// <summary>
    /// 添加一个可用的Page
    /// </summary>
    /// <param name="obj"></param>
    void AddPageObj(LevelPage obj)
    {
        _canUsePageObj.Add(obj);
    }


    /// <summary>
    /// 获取一个可用于展示的Page
    /// </summary>
    /// <param name="type">类型</param>
    /// <returns></returns>
    LevelPage FectchPageObj(int type)
    {
        // Takes the first pooled page of the requested type and removes it from the pool; if there
        // is none, it clones the template under the level list and wires its buttons once.
        LevelPage temp = null;

        if (_canUsePageObj.Count != 0)
        {
            for (int i = 0; i < _canUsePageObj.Count; i++)
            {

                if (_canUsePageObj[i].levelType == type)
                {
                    temp = _canUsePageObj[i];
                    _canUsePageObj.RemoveAt(i);
                    break;
                }

            }

        }

        if (temp == null)
        {
            GameObject obj = Instantiate(GetObjByType(type));
            obj.transform.SetParent(_levelList, false);
            temp = new LevelPage(obj, GetPageItemCountByType(type), type);

            AddLevelClickEvent(temp);
        }

        return temp;
    }



    public void OpenLevel(int level)
    {
        // A locked level only gets the click sound here; CheckLevelIsOpen may already have started
        // a purchase that unlocks the level and calls OpenLevel again.
        if (!CheckLevelIsOpen(level))
        {
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
            return;
        }

        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);

        // The chosen level is stored in PlayerGlobalData before the game UI opens.
        PlayerGlobalData.gameNowPlayLevel = level;
        OpenGameMian();

    }

    bool CheckLevelIsOpen(int level)
    {
        // Levels up to 42 are always open; higher ones need PlayerCurrentLevel to be something
        // other than -1.
        if (level > 42)
        {
            if (PlayerGlobalData.PlayerCurrentLevel != -1)
            {
                return true;
            }

            // Returns false at once; the purchase result arrives later in the callback, which sets
            // PlayerCurrentLevel to 1 and retries OpenLevel, and that call now passes the check.
            SingleObject<UnityInAppPurchManager>.instance.Purch(UnityInAppPurchManager.myGoods[6], (bool isOk, string goodId) =>
            {
                if (isOk)
                {
                    PlayerGlobalData.PlayerCurrentLevel = 1;
                    OpenLevel(level);
                }

            });

            return false;
        }

        return true;



    }

    void OpenGameMian()
    {
        // Both UI entries get the same prefab path, chosen by the play-type number, before the
        // game UI opens and the lobby closes.
        UIType.GameMain.prefabName = UIType.VideoPukerGameMain.prefabName = "Prefabs/VideoPoker/GameMain/" + (int)GameTypeMannager.gamePlayType;
        SingleObject<UIManager>.instance.OpenUI(UIType.GameMain);
        SingleObject<GameTypeMannager>.instance.CloseDating();
    }

    /// <summary>
    /// Registered as the top bar's back action in Start; it does nothing.
    /// </summary>
    void OnClickBack()
    {

    }

    /// <summary>
    /// MultiPukers maps indexes 1-8 through a fixed table, MultiSpritePukers adds 16, and every
    /// other case, including MultiPukers indexes outside 1-8, returns the index unchanged.
    /// </summary>
    int GetNowIndexByType(int index)
    {
        if (GameTypeMannager.gamePlayType == GamePalyType.MultiPukers)
        {

            if (index == 1)
            {
                return 7;
            }
            if (index == 2)
            {
                return 8;
            }
            if (index == 3)
            {
                return 1;
            }
            if (index == 4)
            {
                return 4;
            }
            if (index == 5)
            {
                return 2;
            }
            if (index == 6)
            {
                return 9;
            }
            if (index == 7)
            {
                return 3;
            }
            if (index == 8)
            {
                return 10;
            }
        }

        if (GameTypeMannager.gamePlayType == GamePalyType.MultiSpritePukers)
        {

            return 16 + index;
        }

        return index;
    }

    /// <summary>
    /// Pointer position at the press, compared with the release position in Update.
    /// </summary>
    Vector3 _preeDowPos = Vector3.zero;

    public void StartGuide(int index)
    {
        // Any guide step blocks page changes.
        canChangePage = false;
    }

    public void EndGuide(int index)
    {

        // Finishing this screen's guide opens level 1; only index -1 re-enables paging.
        if (index == nowTouirGuideId)
        {
            OpenLevel(1);
        }

        if (index == -1)
        {
            canChangePage = true;
        }

    }
}
