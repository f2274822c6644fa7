/*
 * Runs the slot screen's side tools: the bonus pool, map and auto-spin panels that slide between a
 * layout position and a hidden marker, and the fly animations that pop a panel open, fly a copy of
 * a slot icon into it, then close it. It also runs the paid box dialog, whose diamond price is set
 * from the current bet, plus flying coin copies, the timed five-of-a-kind and big-win pop-ups, and
 * the free-spin tip. Awake finds every node and sets the static instance. Start must run after
 * layout so it can record each panel's on-screen position before moving the panel to its hidden
 * marker. Timing is chained through the scheduler using the tween lengths.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

/// <summary>
/// 玩家收集Map和BonusPool并在此处审查玩家可用钻石数量是否满足购买要求和外部调用免费砸蛋获得金币飞到头部UI
/// </summary>
public class PrivateToolsUICtrl : MonoBehaviour {

    //UI展示移动位置坐标等参数
    #region DATA_PARAMETER_AND_COMPONENT
    public static PrivateToolsUICtrl instance = null;
    /// <summary>
    /// 总体节点
    /// </summary>
    private Transform m_BoundPool;
    /// <summary>
    /// 值小于或者大于该坐标时隐藏
    /// </summary>
    private Transform m_BoundPoolHidPos;
    /// <summary>
    /// Bonus内容面板节点
    /// </summary>
    private Transform m_BoundPoolContent;
    /// <summary>
    /// 返回ButtonPool
    /// </summary>
    private GameObject m_BoundPoolBackButton;
    /// <summary>
    /// BonusPool ShowButton节点
    /// </summary>
    private Transform m_BoundPoolShowBtn;
    /// <summary>
    /// BonusPool可以用RectTransfrom的position代替
    /// </summary>
    private Vector3 m_BoundPoolShowPos = Vector3.one;
    /// <summary>
    /// 总体节点
    /// </summary>
    private Transform m_Map;
    /// <summary>
    /// 值小于或者大于该坐标时隐藏
    /// </summary>
    private Transform m_MapHidPos;
    /// <summary>
    /// Map内容面板节点
    /// </summary>
    private Transform m_MapContent;
    /// <summary>
    /// Back按钮节点
    /// </summary>
    private GameObject m_MapBackButton;

    /// <summary>
    /// Looked up again in InitMap; ShowGetMapAnimation reads it, so InitMap must have run first,
    /// which Start does.
    /// </summary>
    private Transform m_MapSpriteList;
    /// <summary>
    /// Map ShowButton节点
    /// </summary>
    private Transform m_MapShowBtn;
    /// <summary>
    /// Map位置坐标
    /// </summary>
    private Vector3 m_MapShowPos = Vector3.one;

    private Text m_MapCollectText;

    private Transform m_AutoSpinSelect;

    private Transform m_AutoSpinhidPos;

    private Transform m_AutoSpinContent;

    private GameObject m_AutoSpinBackButton;

    /// <summary>
    /// Like the other show positions, captured in Start from the content's layout position before
    /// it is moved to the hidden marker.
    /// </summary>
    private Vector3 m_AutoSpinShowPos = Vector3.one;

    private Transform m_OpenBigBox;
    private Transform m_OpenBigBoxContent;
    private Transform m_OpenBigBoxIcon;
    private Text m_OpenBigBoxUseDiamonCountText;
    /// <summary>
    /// 金币飞到头部资产UI的时间
    /// </summary>
    private float m_OpenBoxUseTime = 1f;
    private Transform m_OpenBox;
    private ParticleSystem m_CoinEffect;
    private Text m_OpenBoxAddText;

    /// <summary>
    /// Slide time for every panel. The fly animations also wait this long before spawning the icon
    /// copy so the panel is open when it lands.
    /// </summary>
    private float showToolsUiUseTime = 0.5f;

    private Transform m_FlyCoin;

    private GameObject m_FlyCoinTemp;
    private GameObject m_FlyDiamonTemp;

    private Transform m_FlyCoinTempParent;

    /// <summary>
    /// Duration of icon and coin flights. The fly sequences also use it as the wait between their
    /// stages.
    /// </summary>
    private float flyObjUseTime = 1f;

    private Transform m_FiveKindEffect;
    private Transform m_FiveKindEffectContent;

    private Transform m_BigWinEffect;
    private Transform m_BigWinEffectContent;

    private GameObject m_FreeSpinTip;

    private bool m_IsAutoShowBounds = false;

    private bool m_IsAutoShowMap = false;

    /// <summary>
    /// 这个值会不停的+0 +1 +0 +1 以便面板的开关
    /// </summary>
    private int m_ClickBoundsShowClick = 0;

    /// <summary>
    /// 这个值会不停的+0 +1 +0 +1 以便面板的开关
    /// </summary>
    private int m_ClickMapShowClick = 0;

    /// <summary>
    /// 保存开始时看到的钻石数量以便失败时只增加下次购买价格而不修改数据库的值
    /// </summary>
    private int m_OpenBigBoxUseDiamonCount = 2;
    /// <summary>
    /// 最低钻石数量
    /// </summary>
    private int m_OpenBigBoxUseMinDiamonCount = 2;
    #endregion

    /// <summary>
    /// Child names here must match the prefab hierarchy; a missing child makes Find return null and
    /// the following calls throw.
    /// </summary>
    void Awake()
    {
        instance = this;
        m_BoundPool = transform.Find("BounsPool");
        m_BoundPoolHidPos = m_BoundPool.Find("HideenPos");
        m_BoundPoolContent = m_BoundPool.Find("Content");
        m_BoundPoolBackButton = m_BoundPool.Find("backButton").gameObject;
        m_BoundPoolShowBtn = m_BoundPoolContent.Find("ShowButton");
        m_BoundPoolBackButton.GetComponent<Button>().onClick.AddListener(ClickHiddenBoundpool);
        m_BoundPoolShowBtn.GetComponent<Button>().onClick.AddListener(ClickShowBoundpool);

        m_Map = transform.Find("Map");
        m_MapHidPos = m_Map.Find("HideenPos");
        m_MapContent = m_Map.Find("Content");
        m_MapBackButton = m_Map.Find("backButton").gameObject;
        m_MapShowBtn = m_MapContent.Find("ShowButton");
        m_MapCollectText = m_MapContent.Find("Collect/Colloect").GetComponent<Text>();
        m_MapBackButton.GetComponent<Button>().onClick.AddListener(ClickHiddenMap);
        m_MapShowBtn.GetComponent<Button>().onClick.AddListener(ClickShowMap);

        m_AutoSpinSelect = transform.Find("AutoSpinSelect");
        m_AutoSpinhidPos = m_AutoSpinSelect.Find("HideenPos");
        m_AutoSpinContent = m_AutoSpinSelect.Find("Content");
        m_AutoSpinBackButton = m_AutoSpinSelect.Find("backButton").gameObject;
        m_AutoSpinBackButton.GetComponent<Button>().onClick.AddListener(HidenAutoSpinSelect);

        m_OpenBigBox = transform.Find("OpenBigBox");
        m_OpenBigBoxContent = m_OpenBigBox.Find("Content");
        m_OpenBigBoxIcon = m_OpenBigBox.Find("Box");
        m_OpenBigBoxUseDiamonCountText = m_OpenBigBoxContent.Find("OpenBox/UseDiamonCount").GetComponent<Text>();
        m_OpenBox = m_OpenBigBoxContent.Find("OpenBoxEffect");
        m_OpenBoxAddText = m_OpenBox.Find("AddText/Text").GetComponent<Text>();
        m_CoinEffect = m_OpenBox.Find("CoinEffect").GetComponent<ParticleSystem>();
        m_OpenBigBoxContent.Find("BackToGame").GetComponent<Button>().onClick.AddListener(OnClickOpenBigBoxBackGame);
        m_OpenBigBoxContent.Find("OpenBox").GetComponent<Button>().onClick.AddListener(OnClickOpenBigBox);


        m_FlyCoin = transform.Find("FlyCoin");
        m_FlyCoinTemp = m_FlyCoin.Find("FlyCoin").gameObject;
        m_FlyDiamonTemp = m_FlyCoin.Find("FlyDiamon").gameObject;
        m_FlyCoinTempParent = m_FlyCoin.Find("TempObj");
        m_FiveKindEffect = transform.Find("FiveKill");
        m_FiveKindEffectContent = m_FiveKindEffect.Find("Content");
        m_BigWinEffect = transform.Find("BigWin");
        m_BigWinEffectContent = m_BigWinEffect.Find("Content");
        m_FreeSpinTip = transform.Find("FreeTip").gameObject;

        // Runs after all lookups, so an override can use every field.
        MyAwake();
    }

    protected virtual void MyAwake() { }

    void Start()
    {
        // Show positions are read before the contents move, so they must come from the scene
        // layout; swapping these groups would record hidden positions as show positions.
        m_BoundPoolShowPos = m_BoundPoolContent.transform.position;
        m_MapShowPos = m_MapContent.transform.position;
        m_AutoSpinShowPos = m_AutoSpinContent.transform.position;
        m_BoundPoolContent.transform.position = m_BoundPoolHidPos.transform.position;
        m_MapContent.transform.position = m_MapHidPos.transform.position;
        m_AutoSpinContent.transform.position = m_AutoSpinhidPos.transform.position;
        InitUI();
    }

    private void InitUI()
    {
        InitMap();
        InitAutoSpin();
    }

    public void InitMap()
    {
        m_MapSpriteList = m_MapContent.Find("MapSprite");
        // The "/10" total is fixed text and does not follow the child count.
        m_MapCollectText.text = PriteSlotPlayerDataMannager.playerNowGetMapCount.ToString() + "/10";
        for(int i=0;i< m_MapSpriteList.childCount;i++)
        {
            // Each sprite stays visible until its piece is collected, e.g. with 3 pieces children
            // 0 to 2 are hidden and 3 onward shown. Resetting the colour undoes the transparent
            // fade left by ShowGetMapAnimation.
            m_MapSpriteList.GetChild(i).gameObject.SetActive(i >= PriteSlotPlayerDataMannager.playerNowGetMapCount);
            m_MapSpriteList.GetChild(i).GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// 具体数值业务可多存储一个玩家选择的数据
    /// </summary>
    private void InitAutoSpin()
    {
        m_AutoSpinContent.Find("MaxBet").GetComponent<Button>().onClick.AddListener(OnClickMaxBet);
        Transform temp = m_AutoSpinContent.Find("ButtonList");
        for(int i=0;i< temp.childCount;i++)
        {
            // Copying the loop index gives each listener its own value; capturing i directly would
            // pass the final count to every button.
            int k = i;
            temp.GetChild(i).GetComponent<Button>().onClick.AddListener(() => { OnClickAutoSpinButton(k); });
        }
    }



    void Update()
    {

    }


    /// <summary>
    /// 当时Bonus是展开一半的  点击之后才会展开或者隐藏 
    /// </summary>
    public void ClickShowBoundpool()
    {
        // While the automatic fly sequence runs, manual clicks are ignored so they cannot close
        // the panel under the flying icon.
        if(m_IsAutoShowBounds)
        {
            return;
        }
        // Odd counts show and even counts hide: first click 1 shows, second 2 hides.
        // HidenBoundPool resets to 0, so after a back-button close the next click shows again.
        m_ClickBoundsShowClick += 1;
        if(m_ClickBoundsShowClick%2==1)
        {
            ShowBoundPool();
        }
        else
        {
            HidenBoundPool();
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
    }

    public void ClickHiddenBoundpool()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        HidenBoundPool();
    }

    /// <summary>
    ///         展示Bonus介绍UI
    /// </summary>
    public void ShowBoundPool()
    {
        iTween.MoveTo(m_BoundPoolContent.gameObject, m_BoundPoolShowPos, showToolsUiUseTime);
    }

    public void ShowBoundPoolAnimation(SlotItemCtrl itemCtrl)
    {
        // Sequence: slide open (0.5), spawn the icon copy, fly it for 1, destroy it and refresh
        // the diamond display, wait 1 more, then hide and unlock manual toggling.
        ShowBoundPool();
        m_IsAutoShowBounds = true;
        //让图标飞到Temp
        SingleObject<SchudleManger>.instance.Schudle(() => 
        {
            GameObject temp = GameObject.Instantiate(itemCtrl.iconObj);
            temp.transform.SetParent(transform,false);
            temp.transform.position = itemCtrl.transform.position;
            iTween.LinerScaleTo(temp, new Vector3(0.3f, 0.3f, 0.3f), flyObjUseTime);
            // The copy is parented to this object, so the bonus pool controller's instance must
            // exist and expose the target point.
            iTween.LinerMoveTo(temp, BoundPoolCtrl.instance.nowDiamonUiPos.position, flyObjUseTime);
            SingleObject<SchudleManger>.instance.Schudle(() => 
            {
                GameObject.Destroy(temp);
                BoundPoolCtrl.instance.ShowNowDiamon();
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    HidenBoundPool();
                    m_IsAutoShowBounds = false;
                }, flyObjUseTime);
            }, flyObjUseTime);
        }, showToolsUiUseTime);
    }

    /// <summary>
    ///         隐藏Bonus介绍UI
    /// </summary>
    public void HidenBoundPool()
    {
        // Resetting the parity here keeps the click counter in step with the panel however it was
        // closed.
        m_ClickBoundsShowClick = 0;
        iTween.MoveTo(m_BoundPoolContent.gameObject, m_BoundPoolHidPos.position, showToolsUiUseTime);
    }

    /// <summary>
    ///         展开地图
    /// </summary>
    public void ShowMap()
    {
        iTween.MoveTo(m_MapContent.gameObject, m_MapShowPos, showToolsUiUseTime);
    }

    /// <summary>
    ///         展开或者隐藏地图  点击一次为展开 两次为隐藏交替使用
    /// </summary>
    public void ClickShowMap()
    {
        if (m_IsAutoShowMap)
        {
            return;
        }
        m_ClickMapShowClick += 1;
        if (m_ClickMapShowClick % 2 == 1)
        {
            ShowMap();
        }
        else
        {
            HidenMap();
        }

        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
    }

    public void ClickHiddenMap()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        HidenMap();
    }

    /// <summary>
    /// 只负责飞行 让玩家点击地图按钮进行显示 以便自动进行图标状态刷新
    /// </summary>
    /// <param name="itemCtrl"></param>
    public void ShowGetMapAnimation(SlotItemCtrl itemCtrl)
    {
        ShowMap();
        // Blocks manual map toggling until the last stage re-enables it.
        m_IsAutoShowMap = true;
        //让图标飞到Temp
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            GameObject temp = GameObject.Instantiate(itemCtrl.iconObj);
            temp.transform.SetParent(transform, false);
            temp.transform.position = itemCtrl.transform.position;
            iTween.LinerScaleTo(temp, new Vector3(0.5f, 0.5f, 0.5f), flyObjUseTime);
            // Expects the collected count to be already incremented and at least 1: with 4 pieces
            // the icon flies to child 3, the slot of the newest piece.
            Transform mapSprite = m_MapSpriteList.GetChild(PriteSlotPlayerDataMannager.playerNowGetMapCount - 1);
            iTween.LinerMoveTo(temp, mapSprite.position, flyObjUseTime);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                GameObject.Destroy(temp);
                m_MapCollectText.text = PriteSlotPlayerDataMannager.playerNowGetMapCount.ToString() + "/10";
                // The target sprite fades over half the flight time, then is deactivated one
                // flight time later, matching what InitMap would show for the new count.
                ColorAnimation.ColorTo(mapSprite.gameObject, PlayerGlobalData.transparent, flyObjUseTime / 2, ColorAnimation.LoopType.None);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    mapSprite.gameObject.SetActive(false);
                    HidenMap();
                    m_IsAutoShowMap = false;
                }, flyObjUseTime);
            }, flyObjUseTime);
        }, showToolsUiUseTime);
    }

    /// <summary>
    ///         隐藏地图
    /// </summary>
    public void HidenMap()
    {
        m_ClickMapShowClick = 0;
        iTween.MoveTo(m_MapContent.gameObject, m_MapHidPos.position, showToolsUiUseTime);
    }


    /// <summary>
    /// 展示算法层的自动旋转UI
    /// </summary>
    public void ShowAutoSpinSelect()
    {
        m_AutoSpinSelect.gameObject.SetActive(true);
        iTween.MoveTo(m_AutoSpinContent.gameObject, m_AutoSpinShowPos, showToolsUiUseTime);
    }

    /// <summary>
    /// 隐藏算法层的自动旋转UI
    /// </summary>
    public void HidenAutoSpinSelect()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        iTween.MoveTo(m_AutoSpinContent.gameObject, m_AutoSpinhidPos.position, showToolsUiUseTime);
        // The root is deactivated only after the slide finishes, so the slide-out stays visible.
        SingleObject<SchudleManger>.instance.Schudle(() => { m_AutoSpinSelect.gameObject.SetActive(false); }, showToolsUiUseTime);
    }

    /// <summary>
    /// AutoSpin 具体次数选择回调 选择 ButtonList Child 控制
    /// </summary>
    int[] m_AutoSpinTimes = new int[4] { 500,200,100,50};

    private void OnClickAutoSpinButton(int index)
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        // Buttons 0 to 3 start auto spin with 500, 200, 100 or 50 spins. Button 4 only clears the
        // auto max-bet flag. Any further button only closes the panel.
        if (index<4)
        {
            SlotsMachineCtrl.instance.StartAutoSpin(m_AutoSpinTimes[index]);
        }
        if(index==4)
        {
            PriteSlotPlayerDataMannager.autoIsMaxBet = false;
        }
        HidenAutoSpinSelect();
    }

    //让自动模式玩家选择某种SPIN按钮
    private void OnClickMaxBet()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        // Max bet is applied through the bottom bar and the panel closes without starting a spin
        // count.
        PrivateBottomUICtrl.instance.SetMaxBet();
        HidenAutoSpinSelect();
    }












    /// <summary>
    /// 展示免费砸蛋飞金币到上方资产UI层
    /// </summary>
    public void ShowOpenBigBox(Vector3 startPos)
    {
        // The price starts at the minimum each time the dialog opens and is raised later once the
        // bet is known.
        m_OpenBigBoxUseDiamonCount = m_OpenBigBoxUseMinDiamonCount;
        m_OpenBigBox.gameObject.SetActive(true);
        m_OpenBigBoxContent.GetComponent<CanvasGroup>().alpha = 0;
        m_OpenBigBoxIcon.gameObject.SetActive(true);
        m_OpenBigBoxIcon.GetComponent<Image>().color = Color.white;
        // The icon's layout position is read before it is moved to startPos, so it becomes the
        // flight target; the tween ends there, so the next call reads the same point.
        Vector3 targetPos = m_OpenBigBoxIcon.position;
        m_OpenBigBoxIcon.position = startPos;
        m_OpenBigBoxIcon.localScale = new Vector3(0.5f, 0.5f, 1);
        iTween.LinerMoveTo(m_OpenBigBoxIcon.gameObject, targetPos, 1.5f);
        iTween.LinerScaleTo(m_OpenBigBoxIcon.gameObject, Vector3.one, 1.5f);
        SingleObject<SchudleManger>.instance.Schudle(() => 
        {
            // The buttons are re-enabled only after the 1.5 flight, and the content has been
            // invisible until now, so the box cannot be opened mid-flight.
            m_OpenBigBoxContent.Find("OpenBox").GetComponent<Button>().interactable = true;
            m_OpenBigBoxContent.Find("BackToGame").GetComponent<Button>().interactable = true;
            ColorAnimation.OnlyCanvasGroup(m_OpenBigBoxContent.gameObject, 1, PlayerGlobalData.openUIUseTime);
            //计算打开按钮所需钻石数量
            int v = Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes/200f);
            if(m_OpenBigBoxUseDiamonCount<v)
            {
                m_OpenBigBoxUseDiamonCount = v;
            }
            m_OpenBigBoxUseDiamonCountText.text = m_OpenBigBoxUseDiamonCount.ToString();
        }
        , 1.5f);
    }

    private void OnClickOpenBigBoxBackGame()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_back_game);
        ColorAnimation.OnlyCanvasGroup(m_OpenBigBoxContent.gameObject, 0, PlayerGlobalData.openUIUseTime);
        // The icon is already inactive after a successful open, so only a dismissal from the offer
        // screen fades it.
        if(m_OpenBigBoxIcon.gameObject.activeSelf)
        {
            ColorAnimation.ColorTo(m_OpenBigBoxIcon.gameObject, PlayerGlobalData.transparent, PlayerGlobalData.openUIUseTime);
        }
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            // After the fade, the slot machine is told the post-spin extras are over so it can
            // continue.
            SlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
            m_OpenBigBox.gameObject.SetActive(false);
        }, PlayerGlobalData.openUIUseTime);
    }

    private void OnClickOpenBigBox()
    {
        // Not enough diamonds opens the shop on its type 2 page and leaves the dialog open;
        // nothing is charged.
        if(PlayerGlobalData.PlayerDiamonCount<m_OpenBigBoxUseDiamonCount)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
            SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) => 
            {
                var v = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                v.SetType(2);
            }, null);
            return;
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_chest_open);
        // Both buttons are disabled before charging so a repeated tap cannot pay twice or leave
        // mid-reward.
        m_OpenBigBoxContent.Find("OpenBox").GetComponent<Button>().interactable = false;
        m_OpenBigBoxContent.Find("BackToGame").GetComponent<Button>().interactable = false;
        PlayerGlobalData.PlayerDiamonCount -= m_OpenBigBoxUseDiamonCount;
        TopBarCtrl.instance.InitTopBarData();
        // The reward is twice the total bet, e.g. perBit 100 and perBitTimes 5 pay 1000 coins. It
        // does not depend on the diamonds paid.
        int getCoin = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes*2;
        SingleObject<SchudleManger>.instance.Schudle(() => 
        {
            m_OpenBigBoxIcon.gameObject.SetActive(false);
            ShowOpenBox(getCoin);
        }, 0.5f);
        // At 3.5 the burst is hidden, the top bar counts the coins up, and the dialog closes
        // through the same path as Back To Game.
        SingleObject<SchudleManger>.instance.Schudle(() => 
        {
            m_OpenBox.gameObject.SetActive(false);
            TopBarCtrl.instance.LerpAddCoin(getCoin,m_OpenBoxUseTime);
            OnClickOpenBigBoxBackGame();
        }, 3.5f);
    }

    private void ShowOpenBox(int coin)
    {
        m_OpenBox.gameObject.SetActive(true);
        // Shows the reward grouped with commas every three digits through the shared money
        // formatter.
        m_OpenBoxAddText.text = "+"+PlayerGlobalData.GetMonoyString(coin,',',3);
        m_OpenBox.gameObject.SetActive(true);
        m_CoinEffect.Play();
    }

    public void FlyCoin(int count,Vector3 targetPos)
    {
        // The spawner gets a 0.1 step, true and count. The payout type picks the coin or diamond
        // template, and other payout types spawn nothing.
        SingleObject<SchudleManger>.instance.Schudle(() => 
        {
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
            {
                FlyCoinObj(targetPos, m_FlyCoinTemp);
            }
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
            {
                FlyCoinObj(targetPos, m_FlyDiamonTemp);
            }
        }, 0.1f, true, count);
    }

    private void FlyCoinObj(Vector3 targetPos, GameObject prefab)
    {
        // The copy waits 1 second at its start point before only its first child flies for 0.3;
        // the whole copy is destroyed afterwards.
        GameObject obj = CreteFlyCoin(prefab);
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            // Unity's overloaded null check covers the copy having been destroyed elsewhere during
            // the wait.
            if (obj == null)
            {
                return;
            }
            GameObject item = obj.transform.GetChild(0).gameObject;
            iTween.LinerMoveTo(item, targetPos, 0.3f);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (obj != null)
                {
                    GameObject.Destroy(obj);
                }
            }, 0.3f);

        }, 1f);
    }

    private GameObject CreteFlyCoin(GameObject prefab)
    {
        GameObject obj = GameObject.Instantiate(prefab);
        obj.SetActive(true);
        obj.transform.SetParent(m_FlyCoinTempParent, false);
        Vector3 pos = obj.transform.position;
        // The integer Random.Range excludes its upper bound, so the offset is -100 to -1 units
        // scaled by the local-to-world rate, shifting copies only to the left of the template.
        obj.transform.position = pos + new Vector3(UnityEngine.Random.Range(-100, 0), 0, 0)*PriteSlotPlayerDataMannager.localToWroldRate.x;
        return obj;
    }

    /// <summary>
    /// 加序列帧动画s 5of Kind overlay and pop in
    /// </summary>
    public void ShowFiveKindEffect(UnityAction callback=null)
    {
        ShowEffect(m_FiveKindEffect, m_FiveKindEffectContent, callback);
    }

    public void ShowBigWinEffect(UnityAction callback = null)
    {
        ShowEffect(m_BigWinEffect, m_BigWinEffectContent, callback);
    }

    private void ShowEffect(Transform parent,Transform content,UnityAction callback=null)
    {
        parent.gameObject.SetActive(true);
        content.transform.localScale = Vector3.zero;
        // Scales in over half the open time, holds until 2.5 seconds after the call, then scales
        // out over the other half.
        iTween.ScaleTo(content.gameObject, Vector3.one, PlayerGlobalData.openUIUseTime / 2);
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            iTween.ScaleTo(content.gameObject, Vector3.zero, PlayerGlobalData.openUIUseTime / 2);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                // The callback runs before the effect root is deactivated.
                if (callback != null)
                {
                    callback();
                }
                parent.gameObject.SetActive(false);
            }, PlayerGlobalData.openUIUseTime / 2);
        }, 2.5f);
    }

    public void ShowFreeTip(int times)
    {
        m_FreeSpinTip.SetActive(true);
        // The child path is relative to the FreeTip object, and the tip hides itself 2 seconds
        // later.
        m_FreeSpinTip.transform.Find("FreeTip/Text").GetComponent<Text>().text = "Free Spins x" + times;
        SingleObject<SchudleManger>.instance.Schudle(() => 
        {
            m_FreeSpinTip.SetActive(false);
        }, 2);
    }
}
