/*
 * Runs the top bar HUD, showing coins, diamonds, level progress, player name and head picture, all
 * read from PlayerGlobalData. Each live bar adds itself to a static list in Awake and leaves it in
 * OnDestroy, and the static instance property and fly helpers always use the most recently added
 * bar. Currency gains go through LerpAddCoin or LerpAddZhuanShi, which write the new total to
 * PlayerGlobalData at once and then roll the displayed number, while SchudleManger timers spawn
 * flying icon copies and destroy them when their flight ends. Awake must run before topBarType is
 * set, because InitTopBarToType toggles buttons that Awake looks up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TopBarCtrl : MonoBehaviour {

    /// <summary>
    /// Live bars in creation order; the last entry counts as the active bar, and removing one
    /// refreshes whichever bar becomes the last.
    /// </summary>
    private static List<TopBarCtrl> _sTopbarInstances = new List<TopBarCtrl>();

    /// <summary>
    /// 定时栏数据
    /// </summary>
    TopBarType m_TopBartype;

    /// <summary>
    /// With two bars open, the one opened second is returned; with none, null.
    /// </summary>
    public static TopBarCtrl instance { get { if (_sTopbarInstances.Count < 1) return null; else return _sTopbarInstances[_sTopbarInstances.Count - 1]; } }

    /// <summary>
    /// Called with the newly picked sprite after the head picture changes; may be left unassigned.
    /// </summary>
    public UnityAction<Sprite> onChangeHeadPic;
    /// <summary>
    /// Raised by the Home button; the bar does no navigation itself, so listeners decide what going
    /// home means.
    /// </summary>
    public UnityEvent onClickBackHome = new UnityEvent();

    /// <summary>
    /// World position of these icons is where flying coin and diamond copies end up.
    /// </summary>
    public Transform coinIcon { get { return m_CoinIcon.transform; } }
    public Transform zhanshiIcon { get { return m_DiamonIcon.transform; } }

    /// <summary>
    /// These Text and Slider fields are reassigned by path lookups in Awake, so inspector values
    /// are replaced at runtime.
    /// </summary>
    [Header("金币总数")]
    public Text coinText;
    [Header("钻石总数")]
    public Text zhuanShiText;
    [Header("升级进度")]
    public Slider levelSlider;
    /// <summary>
    /// Shows the numeric level next to the progress slider.
    /// </summary>
    private Text m_PlayerLeveText;

    /// <summary>
    /// Topbar type.
    /// </summary>
    public TopBarType topBarType { get { return m_TopBartype; } set { m_TopBartype = value; InitTopBarToType(); } }

    /// <summary>
    /// Assigned in Awake to the Coin, PlayerLevel and Diamond children.
    /// </summary>
    public Transform coinPos;
    public Transform xpPos;
    public Transform zhuanShiPos;

    //右上角的设置按钮
    private GameObject m_SetButton;
    //左上角的回家按钮
    private GameObject m_HomeButton;
    //钻石的图标
    private GameObject m_DiamonIcon;
    //金币的图标
    private GameObject m_CoinIcon;


    /// <summary>
    /// Templates for the floating gain text: the text is written into them and then they are
    /// cloned, so each clone carries the current amount.
    /// </summary>
    private Text m_CoinAddText;
    private Text m_DiamonAddText;

    //玩家名称
    private Text _userNameText;
    //玩家等级
    private Text _vipText;
    //玩家头像
    private Transform _headPic;
    /// <summary>
    /// Every path below must exist in the prefab; a missing child makes Find return null and the
    /// chained call throws.
    /// </summary>
    private void Awake() {
        AddTopbarInstance(this);
        coinText = transform.Find("Coin/Count").GetComponent<Text>();
        zhuanShiText = transform.Find("Diamond/Count").GetComponent<Text>();
        levelSlider = transform.Find("PlayerLevel/Progress").GetComponent<Slider>();
        m_PlayerLeveText = transform.Find("PlayerLevel/PlayerLevel").GetComponent<Text>();

        m_DiamonIcon = transform.Find("Diamond/Icon").gameObject;

        m_CoinAddText = transform.Find("Coin/AddText").GetComponent<Text>();
        m_DiamonAddText = transform.Find("Diamond/AddText").GetComponent<Text>();

        // The plus buttons open the shop page for their currency; the BuyCoin button further down
        // reuses the coin handler.
        transform.Find("Coin/Add").GetComponent<Button>().onClick.AddListener(OnClickAddCoin);
        transform.Find("Diamond/Add").GetComponent<Button>().onClick.AddListener(OnClickAddDiamon);

        coinPos = transform.Find("Coin");
        xpPos = transform.Find("PlayerLevel");
        zhuanShiPos = transform.Find("Diamond");

        m_CoinIcon = coinPos.Find("Icon").gameObject;

        m_HomeButton = transform.Find("Home").gameObject;

        m_SetButton = transform.Find("Set").gameObject;

        m_HomeButton.GetComponent<Button>().onClick.AddListener(OnClickHome);
        m_SetButton.GetComponent<Button>().onClick.AddListener(OnClickSet);

        // _headPic is the Image node, while the clickable Button sits on its parent.
        _headPic = transform.Find("PlayerHeadPic/HeadPic/Image");
        _headPic.parent.GetComponent<Button>().onClick.AddListener(OnClickPic);

        _userNameText = transform.Find("Name/Name").GetComponent<Text>();
        _vipText = transform.Find("Name/Vip").GetComponent<Text>();

        transform.Find("Name/ChangeName").GetComponent<Button>().onClick.AddListener(OnClickChangeName);

        transform.Find("BuyCoin").GetComponent<Button>().onClick.AddListener(OnClickAddCoin);

        // Fills every counter from global data right away, so the bar never appears blank.
        InitTopBarData();
    }

    /// <summary>
    /// Unregistering here also refreshes the bar that becomes active next.
    /// </summary>
    void OnDestroy() {

        RemoveTopbarInstance(this);
    }


    /// <summary>
    /// 初始化TopBar
    /// </summary>
    public void InitTopBarData() {
        // Coins use big-number formatting; diamonds are a float, so the whole part is
        // comma-grouped in threes and GetMoneyFloatUnit appends the rest.
        coinText.text = PlayerGlobalData.GetBigNumberString2(PlayerGlobalData.PlayerCoinCount);
        zhuanShiText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PlayerGlobalData.PlayerDiamonCount), ',', 3) + PlayerGlobalData.GetMoneyFloatUnit(PlayerGlobalData.PlayerDiamonCount);
        levelSlider.value = PlayerGlobalData.GetLevelProgress();
        m_PlayerLeveText.text = PlayerGlobalData.PlayerCurrentLevel.ToString();
    }

    /// <summary>
    /// Name and picture are set in Start, after every object's Awake has run.
    /// </summary>
    private void Start() {
        SetPlayerHeadImage();
        _userNameText.text = PlayerGlobalData.GetPlayerName();
        // Same "Lv." text that UpdateLevel writes.
        _vipText.text = "Lv." + PlayerGlobalData.PlayerCurrentLevel.ToString();
    }

    /// <summary>
    /// 改变昵称按钮点击事件
    /// </summary>
    void OnClickChangeName() {

        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);

        // The entered name is stored and then read back through GetPlayerName, so the label shows
        // whatever that getter returns.
        PlayerInputNameUICtrl.InputName((name) => {

            PlayerGlobalData.PlayerName = name;
            _userNameText.text = PlayerGlobalData.GetPlayerName();
        });
    }

    /// <summary>
    /// 更新玩家等级显示
    /// </summary>
    public void UpdateLevel() {
        _vipText.text = "Lv." + PlayerGlobalData.PlayerCurrentLevel.ToString();
    }

    /// <summary>
    /// 设置玩家头像
    /// </summary>
    void SetPlayerHeadImage() {
        Image img = _headPic.GetComponent<Image>();
        PlayerGlobalData.SetHeadPicSprite(img);
    }

    /// <summary>
    /// 根据TopBar类型来设置Icon的显示与否
    /// </summary>
    void InitTopBarToType() {
        // The Dating type shows Set and hides Home, and every other type does the reverse, so
        // exactly one of the two is visible.
        m_HomeButton.SetActive(m_TopBartype != TopBarType.Dating);
        m_SetButton.SetActive(m_TopBartype == TopBarType.Dating);
    }


    /// <summary>
    /// 头像的点击事件
    /// </summary>
    void OnClickPic() {

        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);

        PlayerHeadPicUICtrl.SelectHeadPic((sprite) => {
            // A null sprite means nothing was chosen, and the current picture stays.
            if (sprite == null)
                return;
            // overrideSprite changes what is drawn without replacing the Image's assigned sprite.
            _headPic.GetComponent<Image>().overrideSprite = sprite;

            // Stored globally so other screens can use the same picture.
            PlayerGlobalData.headPicSprite = sprite;

            if (onChangeHeadPic != null) {
                onChangeHeadPic(sprite);
            }
        });
    }

    /// <summary>
    /// 金币加的按钮点击事件
    /// </summary>
    void OnClickAddCoin() {

        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);

        // OpenUI's third argument runs with the opened object; SetType(1) picks the coin page, and
        // the diamond handler passes 2.
        SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) => {

            BuyCoinAndDiamonShopUICtrl uiCtrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();

            //金币
            uiCtrl.SetType(1);

        }, null);

    }

    /// <summary>
    /// 钻石加的按钮点击事件
    /// </summary>
    void OnClickAddDiamon() {

        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);

        SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) => {

            BuyCoinAndDiamonShopUICtrl uiCtrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();

            //钻石
            uiCtrl.SetType(2);

        }, null);

    }
    #region --- 显示添加金币动画 ---

    /// <summary>
    /// 显示飞行物体加币
    /// </summary>
    /// <param name="addcount">金币增量</param>
    /// <param name="startPos">飞行物体起始位置</param>
    /// <param name="time">飞行物体到达终点的时间</param>
    /// <param name="delay">发出后续飞行物体时延</param>
    /// <param name="count">飞行物体数量</param>
    /// <param name="callback">回调</param>
    /// <param name="parent">飞行物父节点</param>
    public void FlyObjAddCoin(int addcount, Vector3 startPos, float time, float delay, int count, UnityAction callback, Transform parent = null) {
        // The counter roll lasts delay * count + time, e.g. 0.2 * 5 + 1 = 2 seconds, so it runs
        // across the whole stream of flying icons.
        LerpAddCoin(addcount, delay * count + time);
        // Icons fly from startPos to the coin icon's current world position.
        ShowCotiuneFlayObj(m_CoinIcon, startPos, m_CoinIcon.transform.position, time, delay, count, callback, parent);
    }

    /// <summary>
    /// LerpAddCoin
    /// </summary>
    /// <param name="addNumber">Add number.</param>
    /// <param name="time">Time.</param>
    public void LerpAddCoin(int addNumber, float time = 1f) {
        // The global total is written before the animation starts, so saved data is final even if
        // the animation never finishes; the roll only runs from the old value to the new one.
        float startNumber = PlayerGlobalData.PlayerCoinCount;
        PlayerGlobalData.PlayerCoinCount += addNumber;
        float endNumber = PlayerGlobalData.PlayerCoinCount;
        // Format draws the in-between values, and the closing callback sets the exact final text
        // and shows the gain.
        TextNumberLerp.TextLerp(coinText.gameObject, startNumber, endNumber, time,
            Format, (text) => {
        coinText.text = PlayerGlobalData.GetBigNumberString2(PlayerGlobalData.PlayerCoinCount);
                // Only a positive gain gets a "+" prefix; zero or a loss gets none.
                string add = (addNumber > 0) ? "+" : string.Empty;
                m_CoinAddText.text = add + PlayerGlobalData.GetMonoyString(addNumber, ',', 3);
                // Spawns a floating copy of the gain label.
                ShowFlayAddText(m_CoinAddText.gameObject);
            });
    }

    /// <summary>
    /// 显示飞行物体加钻石
    /// </summary>
    /// <param name="addcount">钻石增量</param>
    /// <param name="startPos">飞行物体起始位置</param>
    /// <param name="time">飞行物体到达终点的时间</param>
    /// <param name="delay">发出后续飞行物体时延</param>
    /// <param name="count">飞行物体数量</param>
    /// <param name="callback">回调</param>
    /// <param name="parent">飞行物父节点</param>
    public void FlyObjAddZhuanShi(int addcount, Vector3 startPos, float time, float delay, int count, UnityAction callback, Transform parent = null) {
        // Same timing rule as coins: delay * count + time.
        LerpAddZhuanShi(addcount, delay * count + time);
        ShowCotiuneFlayObj(m_DiamonIcon, startPos, m_DiamonIcon.transform.position, time, delay, count, callback, parent);
    }

    /// <summary>
    /// LerpAddZhuanShi
    /// </summary>
    /// <param name="addNumber">Add number.</param>
    /// <param name="time">Time.</param>
    public void LerpAddZhuanShi(float addNumber, float time = 1f) {
        // Diamonds are a float, so fractional gains are kept in the total.
        float startNumber = PlayerGlobalData.PlayerDiamonCount;
        PlayerGlobalData.PlayerDiamonCount += addNumber;
        float endNumber = PlayerGlobalData.PlayerDiamonCount;
        TextNumberLerp.TextLerp(zhuanShiText.gameObject, startNumber, endNumber, time,
            FormatZhuanshi, (text) => {
        // Same formatting as InitTopBarData, so the final text matches a later refresh.
        zhuanShiText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PlayerGlobalData.PlayerDiamonCount), ',', 3) + PlayerGlobalData.GetMoneyFloatUnit(PlayerGlobalData.PlayerDiamonCount);
                string add = (addNumber > 0) ? "+" : string.Empty;
                // The gain uses the same split: whole part comma-grouped, remainder through
                // GetMoneyFloatUnit.
                m_DiamonAddText.text = add + PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(addNumber), ',', 3) + PlayerGlobalData.GetMoneyFloatUnit(addNumber);
                ShowFlayAddText(m_DiamonAddText.gameObject);
            });
    }


    /// <summary>
    /// Clones the label under this bar at the label's position, fades it from transparent to white
    /// over 1 second, moves it up over 2 seconds and destroys it after 2 seconds.
    /// </summary>
    void ShowFlayAddText(GameObject prefab) {
        GameObject temp = Instantiate(prefab) as GameObject;
        temp.SetActive(true);
        temp.transform.SetParent(transform, false);
        temp.transform.position = prefab.transform.position;
        Vector3 startPow = prefab.transform.position;
        // World-space size of one local unit, so the rise is 50 local units at any canvas scale;
        // with a y scale of 0.01 the clone rises 0.5 world units.
        Vector3 temPos = temp.transform.TransformPoint(Vector3.one) - temp.transform.TransformPoint(Vector3.zero);
        Vector3 endPos = new Vector3(startPow.x,startPow.y+50*temPos.y,startPow.z);
        temp.GetComponent<Text>().color = new Color(1, 1, 1, 0);
        ColorAnimation.ColorTo(temp, Color.white, 1f);
        iTween.LinerMoveTo(temp, endPos, 2);
        SingleObject<SchudleManger>.instance.Schudle(() => {
            // The clone may already be gone, for example along with its parent bar, so destroying
            // is skipped then.
            if (temp != null) {
                Destroy(temp);
            }
        }, 2f);
    }

    #endregion

    #region --- 金币逻辑 ---

    /// <summary>
    /// 加XP
    /// </summary>
    /// <param name="addNumber">Add number.</param>
    public void AddXp(int addNumber) {
        PlayerGlobalData.PlayerXpNumber += addNumber;
        levelSlider.value = PlayerGlobalData.GetLevelProgress();
        m_PlayerLeveText.text = PlayerGlobalData.PlayerCurrentLevel.ToString();
    }

    /// <summary>
    /// LerpAddXp
    /// </summary>
    /// <param name="addNumber">Add number.</param>
    /// <param name="time">Time.</param>
    public void LerpAddXp(int addNumber, float time = 1) {
        // Target progress is computed from the XP total after the gain before it is stored; the
        // level text is not updated here.
        float currentXp = PlayerGlobalData.GetLevelProgress(PlayerGlobalData.PlayerXpNumber + addNumber);
        PlayerGlobalData.PlayerXpNumber += addNumber;
        StartCoroutine(LerpSlider(levelSlider, currentXp, time));
    }

    /// <summary>
    ///  LerpSlider
    /// </summary>
    /// <param name="slider">Slider.</param>
    /// <param name="value">Value.</param>
    /// <param name="time">Time.</param>
    IEnumerator LerpSlider(Slider slider, float value, float time) {
        // Stops at once if the slider was never there or has been destroyed.
        if (slider == null) {
            yield break;
        }
        float startTime = Time.time;
        float startValue = slider.value;
        while (true) {
            if (slider == null)
                break;
            // Progress is elapsed / time; Mathf.Lerp clamps it to 0..1, so frames past the end
            // hold the target value.
            slider.value = Mathf.Lerp(startValue, value, (Time.time - startTime) / time);
            // The loop exits only after a frame where elapsed time passed the duration, and that
            // frame already wrote the exact target.
            if (Time.time - startTime > time) {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// 初始化时,数字格式化
    /// </summary>
    private string Format(float number) {

        // Floors each in-between value so the rolling counter shows whole coins.
        return PlayerGlobalData.GetBigNumberString2(Mathf.FloorToInt(number));
    }

    /// <summary>
    /// 初始化时,数字格式化(钻石纠正)
    /// </summary>
    private string FormatZhuanshi(float number) {
        // Same whole-part plus unit layout as the diamond label.
        return PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(number), ',', 3) + PlayerGlobalData.GetMoneyFloatUnit(number);
    }
    #endregion

    #region --- Scene switching ---

    /// <summary>
    /// 点击左上角回家的按钮
    /// </summary>
    void OnClickHome() {

        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);

        // Invokes every listener added to onClickBackHome.
        onClickBackHome.Invoke();
    }

    /// <summary>
    /// 点击右上角设置按钮
    /// </summary>
    void OnClickSet() {

        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);

        // Opens the settings screen with no setup callback.
        SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimeSetUI, null, null, null);
    }

    /// <summary>
    /// Only makes Home and Set non-clickable; their visibility is unchanged.
    /// </summary>
    public void DisableButtons() {
        m_HomeButton.GetComponent<Button>().interactable = false;
        m_SetButton.GetComponent<Button>().interactable = false;
    }


    /// <summary>
    /// 打开购买体力面板
    /// </summary>
    void OnClickBuyPower() {

        SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimeShop, null, null, null);

    }
    #endregion

    #region --- Ani Public ---


    /// <summary>
    ///    显示持续的飞行物体
    /// </summary>
    /// <param name="prefab">物体预制克隆体</param>
    /// <param name="startPos">起始位置</param>
    /// <param name="endPos">结束位置</param>
    /// <param name="time">飞行时间</param>
    /// <param name="delay">发出后续飞行物体时延</param>
    /// <param name="count">物体数量</param>
    /// <param name="callback">回调</param>
    /// <param name="parent">父节点</param>
    private void ShowCotiuneFlayObj(GameObject prefab, Vector3 startPos, Vector3 endPos, float time, float delay, int count, UnityAction callback, Transform parent = null) {
        // nowCount is shared by all clones through the closure, so the callback runs once, when
        // the count-th clone finishes.
        int nowCount = 0;
        // Scheduled with delay, a true flag and count; each run spawns one clone, parented to the
        // given node or else to this bar.
        SingleObject<SchudleManger>.instance.Schudle(() => {
            GameObject temp = Instantiate(prefab) as GameObject;
            temp.SetActive(true);
            if (parent != null) {
                temp.transform.SetParent(parent, false);
            } else {
                temp.transform.SetParent(transform, false);
            }
            temp.transform.position = startPos;
            iTween.LinerMoveTo(temp, endPos, time);
            // Clones shrink to half size while flying.
            iTween.LinerScaleTo(temp, new Vector3(0.5f, 0.5f, 0.5f), time);
            SingleObject<SchudleManger>.instance.Schudle(() => {
                // Each clone is destroyed after its flight time and then counted toward
                // completion.
                Destroy(temp);

                nowCount++;
                if (nowCount < count)
                    return;
                if (callback != null)
                    callback.Invoke();
            }, time);

        }, delay, true, count);
    }
    /// <summary>
    /// Null is ignored; the same bar added twice gets two entries.
    /// </summary>
    private static void AddTopbarInstance(TopBarCtrl topbarCtrl) {
        if (topbarCtrl != null) {
            _sTopbarInstances.Add(topbarCtrl);
        }
    }

    /// <summary>
    /// Scans from the newest entry, drops destroyed entries on the way, and stops at the first
    /// match, so older entries below it are not checked.
    /// </summary>
    private static void RemoveTopbarInstance(TopBarCtrl topbarCtrl) {
        if (_sTopbarInstances.Count < 1) {
            return;
        }

        for (int cnt = (_sTopbarInstances.Count - 1); cnt >= 0; cnt--) {
            // A destroyed bar compares equal to null under Unity's equality.
            if (_sTopbarInstances[cnt] == null) {
                _sTopbarInstances.RemoveAt(cnt);
                continue;
            } else if (topbarCtrl == _sTopbarInstances[cnt]) {
                _sTopbarInstances.RemoveAt(cnt);
                break;
            }

        }
        // Refreshes the bar now on top so it shows values that changed while it was covered.
        if (_sTopbarInstances.Count > 0) {
            _sTopbarInstances[_sTopbarInstances.Count - 1].InitTopBarData();
        }
    }

    /// <summary>
    /// Public form of the flight helper with a caller-chosen final scale instead of half size.
    /// </summary>
    public void ShowCotiuneFlayObj(GameObject prefab, Vector3 startPos, Vector3 endPos, Vector3 endScale, float time, float delay, int count, UnityAction callback, Transform parent = null) {
        int nowCount = 0;
        SingleObject<SchudleManger>.instance.Schudle(() => {
            GameObject temp = Instantiate(prefab) as GameObject;
            temp.SetActive(true);
            if (parent != null) {
                temp.transform.SetParent(parent, false);
            } else {
                temp.transform.SetParent(transform, false);
            }
            temp.transform.position = startPos;
            iTween.LinerMoveTo(temp, endPos, time);
            iTween.LinerScaleTo(temp, endScale, time);
            SingleObject<SchudleManger>.instance.Schudle(() => {
                Destroy(temp);

                nowCount++;
                if (nowCount < count)
                    return;
                if (callback == null)
                    return;
                callback.Invoke();
            }, time);
        }, delay, true, count);
    }

    /// <summary>
    /// Static flight helper; parent falls back to the active bar, then to the prefab's own parent,
    /// and if that is also null the clones stay unparented.
    /// </summary>
    public static void ShowFlyObj(GameObject prefab, Vector3 startPos, Vector3 endPos, Vector3 endScale, float time, float delay, int count, UnityAction callback, Transform parent = null) {
        int nowCount = 0;
        if (parent == null) {
            if (instance != null) {
                parent = instance.transform;
            } else {
                parent = prefab.transform.parent;
            }
        }
        SingleObject<SchudleManger>.instance.Schudle(() => {
            GameObject temp = Instantiate(prefab) as GameObject;
            temp.SetActive(true);
            if (parent != null) {
                temp.transform.SetParent(parent, false);
            }
            temp.transform.position = startPos;
            iTween.LinerMoveTo(temp, endPos, time);
            iTween.LinerScaleTo(temp, endScale, time);
            SingleObject<SchudleManger>.instance.Schudle(() => {
                Destroy(temp);
                nowCount++;
                if (nowCount < count)
                    return;
                if (callback == null)
                    return;
                callback.Invoke();
            }, time);
        }, delay, true, count);
    }


    /// <summary>
    /// Sends at most 5 icons: 120 diamonds send 5 icons and roll for 5 * 0.2 + 1 = 2 seconds, while
    /// 3 diamonds send 3 icons over 1.6 seconds.
    /// </summary>
    public static void FlyAddDiamon(Vector3 startPos, int count, UnityAction callback = null) {
        if (instance != null && count > 0) {
            int tempCount = count > 5 ? 5 : count;
            // Each icon flies for 1 second, launched 0.2 seconds apart, ending at normal scale.
            ShowFlyObj(instance.m_DiamonIcon, startPos, instance.zhanshiIcon.position, Vector3.one, 1, 0.2f, tempCount, callback, instance.transform);
            instance.LerpAddZhuanShi(count, tempCount * 0.2f + 1);
        } else {
            // With no bar or a count of zero or less, the amount is added straight to global data
            // and the callback runs at once.
            PlayerGlobalData.PlayerDiamonCount += count;
            if (callback != null)
                callback.Invoke();
        }
    }

    /// <summary>
    /// Coin version of FlyAddDiamon, with the same 5-icon cap and timing.
    /// </summary>
    public static void FlyAddCoin(Vector3 startPos, int count, UnityAction callback = null) {
        if (instance != null && count > 0) {
            int tempCount = count > 5 ? 5 : count;
            ShowFlyObj(instance.m_CoinIcon, startPos, instance.coinIcon.position, Vector3.one, 1, 0.2f, tempCount, callback, instance.transform);
            instance.LerpAddCoin(count, tempCount * 0.2f + 1);
        } else {
            // Fallback that updates the total and calls the callback with no animation.
            PlayerGlobalData.PlayerCoinCount += count;
            if (callback != null)
                callback.Invoke();
        }
    }
    #endregion

    /// <summary>
    /// 当有切换货币时进行
    /// </summary>
    public static void InitData() {
        // Refreshes every live bar and skips destroyed entries; called when the currency values
        // change.
        for (int i = 0; i < _sTopbarInstances.Count; i++) {
            if (_sTopbarInstances[i] != null) {
                _sTopbarInstances[i].InitTopBarData();
            }
        }

    }

}
