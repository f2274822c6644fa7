/*
 * Drives the slot screen's extra overlays: the paid big-box popup, the bound-pool fly-in, flying
 * coin or diamond icons, the five-of-a-kind and big-win banners, and the free-spin tip. Awake
 * publishes the component through the static instance, resolves each child by a fixed path, then
 * calls MyAwake for subclasses. Most timing is built from SchudleManger delayed callbacks chained
 * with iTween moves and scales, so each sequence is a timeline of nested callbacks. Results reach
 * the rest of the game through PlayerGlobalData, TopBarCtrl, BottomUICtrl and SlotsMachineCtrl.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;


public class ClassSlotToolsUICtrl : MonoBehaviour
{

    //开宝箱那个额外界面
    Transform m_OpenBigBox;
    Transform m_OpenBigBoxContent;
    Text m_OpenBigBoxUseDiamonCountText;

    /// <summary>
    /// Set in Awake, so the most recently awakened component is the one other classes reach.
    /// </summary>
    public static ClassSlotToolsUICtrl instance = null;

    [SerializeField]
    private float m_OpenBoxUseTime = 1.0f;
    Transform m_OpenBox;//打开的界面
    ParticleSystem m_CoinEffect;//添加金币的特效
    Text m_OpenBoxAddText;

    Transform m_OpenBigBoxIcon;

    /// <summary>
    /// Delay before the fly-in in ShowBoundPoolAnimation starts, giving the pool panel time to
    /// appear.
    /// </summary>
    float showToolsUiUseTime = 0.5f;//m_ToolsUI,m_AutoConten,m_MaxBet界面出来的时间
    /// <summary>
    /// Length of each flight and of the pauses after it in ShowBoundPoolAnimation and FlyCoinObj.
    /// </summary>
    float flyObjUseTime = 1.0f;//对象飞行的时间

    /// <summary>
    /// Current diamond price of opening the big box. ShowOpenBigBox resets it to
    /// m_OpenBigBoxUseMinDiamonCount and then raises it from the bet.
    /// </summary>
    int m_OpenBigBoxUseDiamonCount = 2;
    int m_OpenBigBoxUseMinDiamonCount = 2;

    //默认是不自动的
    bool m_IsAutoShowBounds = false;//当球池中没有可用的球的时候就自动打开 有可用的球了就自动关闭
    bool m_IsAutoShowMap = false;

    /// <summary>
    /// Click parity drives the pool toggle: odd counts show the pool and even counts hide it.
    /// </summary>
    int m_ClickBoundsShowClick = 0;
    int m_ClickMapShowClick = 0;

    //飞行 金币对象
    Transform m_FlyCoin;
    GameObject m_FlyCoinTemp;//飞币的 模板
    GameObject m_FlyDiamonTemp;//飞币的 模板
    Transform m_FlyCoinTempParent;//抛出金币的时候作为父对象 把他们放入这个地方方便后期释放

    //开五种连线时候显示的 特效效果
    Transform m_FiveKindEffect;
    Transform m_FiveKindEffectContent;

    //当用户获得一个比较大的 jackpot 的时候显示的效果
    Transform m_BigWinEffect;
    Transform m_BigWinEffectContent;

    GameObject m_FreeSpinTip;//展示一个免费大转盘提示 触发提示的时候下滚轴 会有提示飞到这里面

    /// <summary>
    /// OnClickAutoSpinButton maps indexes 0 to 3 onto these spin counts.
    /// </summary>
    int[] m_AutoSpinTimes = new int[4] { 500, 200, 100,50};//自动游戏次数 有电脑无限和上面设计的选项及最大投注

    void Awake()
    {

        instance = this;
        //把相关对象或者控件实例化和点击等 控件填充
        m_OpenBigBox = this.transform.Find("OpenBigBox");
        m_OpenBigBoxContent = m_OpenBigBox.Find("Content");
        m_OpenBigBoxIcon = m_OpenBigBox.Find("Box");
        m_OpenBigBoxUseDiamonCountText = m_OpenBigBoxContent.Find("OpenBox/UseDiamonCount").GetComponent<Text>();
        m_OpenBox = m_OpenBigBoxContent.Find("OpenBoxEffect");
        m_OpenBoxAddText = m_OpenBox.Find("AddText/Text").GetComponent<Text>();
        m_CoinEffect = m_OpenBox.Find("CoinEffect").GetComponent<ParticleSystem>();
        m_OpenBigBoxContent.Find("BackToGame").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickOpenBigBoxBackGame();
        });
        m_OpenBigBoxContent.Find("OpenBox").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickOpenBigBox();
        });

        m_FlyCoin = this.transform.Find("FlyCoin");
        m_FlyCoinTemp = m_FlyCoin.Find("FlyCoin").gameObject;
        m_FlyDiamonTemp = m_FlyCoin.Find("FlyDiamon").gameObject;
        m_FlyCoinTempParent = m_FlyCoin.Find("TempObj");
        m_FiveKindEffect = this.transform.Find("FiveKill");
        m_FiveKindEffectContent = m_FiveKindEffect.Find("Content");
        m_BigWinEffect = this.transform.Find("BigWin");
        m_BigWinEffectContent = m_BigWinEffect.Find("Content");
        m_FreeSpinTip = this.transform.Find("FreeTip").gameObject;

        // Runs after all lookups, so subclass setup can use the resolved fields.
        MyAwake();
    }

    //子类处理
    protected virtual void MyAwake()
    {

    }

    // Use this for initialization
    void Start()
    {
        InitUI();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitUI()
    {
    }

    #region 点击
    // Lbod or map 的球池地图界面是否会自动弹出 以及点击 弹出界面

    //点击弹出关闭球池界面
    public void ClickShowBoundpool()
    {
        if (m_IsAutoShowBounds)
        {
            //如果已经是自动弹起了 那么就不管
            return;
        }
        m_ClickBoundsShowClick++;
        // The counter is never reset, so the panel state follows the total number of accepted
        // clicks.
        if (m_ClickBoundsShowClick % 2 == 1)
        {
            ShowBoundPool();
        }
        else
        {
            HidenBoundPool();
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
    }

    //点击关闭 球池和地图界面
    public void ClickHiddenBoundpool()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        HidenBoundPool();
    }


    //显示球池界面
    public void ShowBoundPool()
    {
    }


    //在显示球池界面的时候展示一个动画 播放完毕一定要执行 某些操作
    public void ShowBoundPoolAnimation(SlotItemCtrl itemCtrl)
    {
        //打开 奖池
        ShowBoundPool();
        // Set after ShowBoundPool so manual clicks are ignored until the last callback clears it,
        // about 2.5 s later (0.5 + 1 + 1).
        m_IsAutoShowBounds = true;
        //其实飞行的时候 创建的对象 都是 主界面ui旋转更合理 在进行运动 避免写方向问题
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            //当奖池出来之后就可以飞到 奖池的中心来了
            GameObject temp = GameObject.Instantiate(itemCtrl.iconObj);
            temp.transform.SetParent(this.transform, false);
            temp.transform.position = itemCtrl.transform.position;

            iTween.LinerScaleTo(temp, new Vector3(0.3f, 0.3f, 0.3f), flyObjUseTime);
            iTween.LinerMoveTo(temp, BoundPoolCtrl.instance.nowDiamonUiPos.position, flyObjUseTime);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                // Removed once the flight time has passed, after which the pool shows its diamond.
                GameObject.Destroy(temp);
                //到达钻石堆中
                BoundPoolCtrl.instance.ShowNowDiamon();
                //自动弹出来之后自动 延时关闭 当用户再次点击弹出之后 自动关闭功能关闭
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    HidenBoundPool();
                    m_IsAutoShowBounds = false;

                }, flyObjUseTime);

            }, flyObjUseTime);

        }, showToolsUiUseTime);
    }



    //关闭球池界面
    public void HidenBoundPool()
    {
    }

    //显示地图界面
    public void ShowMap()
    {
    }

    //进入地图界面
    public void ShowGetMapAnimation(SlotItemCtrl itemCtrl)
    {
    }



    #endregion

    #region AutoSpin ,maxbet,spin
    private void OnClickAutoSpinButton(int index)
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        // Indexes 0 to 3 start that many auto spins from m_AutoSpinTimes, and 4 only clears
        // autoIsMaxBet. Any other index does nothing beyond the click sound.
        if (index < 4)
        {
            SlotsMachineCtrl.instance.StartAutoSpin(m_AutoSpinTimes[index]);
        }
        if (index == 4)
        {
            PriteSlotPlayerDataMannager.autoIsMaxBet = false;
        }
    }

    private void OnClickMaxBet()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        BottomUICtrl.instance.SetMaxBet();
    }
    #endregion

    #region openBox

    //开启开宝箱的界面
    public void ShowOpenBigBox(Vector3 startPos)
    {

        // Each opening starts from the minimum price before the bet-based raise below.
        m_OpenBigBoxUseDiamonCount = m_OpenBigBoxUseMinDiamonCount;
        m_OpenBigBox.gameObject.SetActive(true);
        m_OpenBigBoxContent.Find("BackToGame").GetComponent<Button>().interactable = true;
        // The content starts invisible and fades in after the box icon lands.
        m_OpenBigBoxContent.GetComponent<CanvasGroup>().alpha = 0;

        m_OpenBigBoxIcon.gameObject.SetActive(true);
        m_OpenBigBoxIcon.GetComponent<Image>().color = Color.white;
        // The layout position is saved before the icon moves to startPos, so the tween brings it
        // back to its place while it grows from half size.
        Vector3 tempPos = m_OpenBigBoxIcon.position;
        m_OpenBigBoxIcon.position = startPos;
        m_OpenBigBoxIcon.localScale = new Vector3(0.5f, 0.5f, 1);

        iTween.LinerMoveTo(m_OpenBigBoxIcon.gameObject, tempPos, 1.5f);
        iTween.LinerScaleTo(m_OpenBigBoxIcon.gameObject, Vector3.one, 1.5f);

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            m_OpenBigBoxContent.Find("OpenBox").GetComponent<Button>().interactable = true;
            ColorAnimation.OnlyCanvasGroup(m_OpenBigBoxContent.gameObject, 1, PlayerGlobalData.openUIUseTime);

            // The price is at least one diamond per 500 of total bet, floored. perBit 100 with
            // perBitTimes 20 gives 2000 / 500 = 4; a total of 50 gives 0, so the minimum of 2
            // stays.
            int minUse = Mathf.FloorToInt(PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes / 500f);
            if (m_OpenBigBoxUseDiamonCount < minUse)
            {
                m_OpenBigBoxUseDiamonCount = minUse;
            }
            m_OpenBigBoxUseDiamonCountText.text = m_OpenBigBoxUseDiamonCount.ToString();
        }, 1.5f);


    }

    //点击直接退出
    private void OnClickOpenBigBoxBackGame()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_back_game);
        //先把主界面淡化 然后关闭
        ColorAnimation.OnlyCanvasGroup(m_OpenBigBoxContent.gameObject, 0, PlayerGlobalData.openUIUseTime);
        // The icon is faded only if it is still shown; after an opening it has already been
        // hidden.
        if (m_OpenBigBoxIcon.gameObject.activeSelf)
        {
            ColorAnimation.ColorTo(m_OpenBigBoxIcon.gameObject, PlayerGlobalData.transparent, PlayerGlobalData.openUIUseTime);
        }

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            // This runs both for a manual exit and for the automatic exit after opening the box.
            SlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
            m_OpenBigBox.gameObject.SetActive(false);
        }, PlayerGlobalData.openUIUseTime);
    }

    //点击继续 道具球清空 开宝箱界面关闭 摇控面板打开
    private void OnClickOpenBigBox()
    {
        // With too few diamonds the shop opens on type 2 and nothing is spent.
        if (PlayerGlobalData.PlayerDiamonCount < m_OpenBigBoxUseDiamonCount)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
            //发送之前低于多少钻石就进入商店的事件
            SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (GameObject obj) =>
            {
                BuyCoinAndDiamonShopUICtrl ctrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                ctrl.SetType(2);
            }, null);
            return;
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_chest_open);
        // Both buttons are disabled before spending, so clicks during the 3.5 s sequence cannot
        // charge again or close early. ShowOpenBigBox turns them back on.
        m_OpenBigBoxContent.Find("OpenBox").GetComponent<Button>().interactable = false;
        m_OpenBigBoxContent.Find("BackToGame").GetComponent<Button>().interactable = false;
        //消耗钻石
        PlayerGlobalData.PlayerDiamonCount -= m_OpenBigBoxUseDiamonCount;
        //刷新钻石视图
        TopBarCtrl.instance.InitTopBarData();

        // The prize is twice the total bet, e.g. 100 × 20 × 2 = 4000. It is captured once and used
        // by both callbacks.
        int getCoin = PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * 2;

        //展示开启宝箱的界面
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            m_OpenBigBoxIcon.gameObject.SetActive(false);
            ShowOpenBox(getCoin);
        }, .5f);


        //获取金币  50%的动画持续时间  直接加钱 而没有该数据
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            // At 3.5 s the coin popup closes, the top bar counts the coins up, and the exit path
            // runs as if Back To Game were clicked.
            m_OpenBox.gameObject.SetActive(false);
            //金币数量增加动画
            TopBarCtrl.instance.LerpAddCoin(getCoin);
            //自动退出界面
            OnClickOpenBigBoxBackGame();
        }, 3.5f);
    }


    //展示开箱退箱不了
    void ShowOpenBox(int coin)
    {
        m_OpenBox.gameObject.SetActive(true);
        m_OpenBoxAddText.text = "+" + PlayerGlobalData.GetMonoyString(coin);
        m_OpenBox.gameObject.SetActive(true);
        m_CoinEffect.Play();//播放一次 免费的情况
    }
    #endregion




    #region fly Coin
    //飞行3个金币  抛出一个物体
    public void FlyCoin(int count, Vector3 targetPos)
    {
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            // The coin or diamond template is chosen from the payout type at each run, and other
            // payout types fly nothing. The 0.1 s delay, the repeat flag and count are passed to
            // SchudleManger as given.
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

    void FlyCoinObj(Vector3 targetPos, GameObject prefab)
    {
        //随机在三个位置出创建一个金币
        GameObject temp = CreteFlyCoin(prefab);

        //动画飞到 奖券库
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            // Skips coins destroyed before the delay ended; Unity's overloaded == reports
            // destroyed objects as null.
            if (temp == null)
            {
                return;
            }
            // Only the first child moves; the created root stays where it spawned until it is
            // destroyed 0.3 s later.
            GameObject coin = temp.transform.GetChild(0).gameObject;
            iTween.LinerMoveTo(coin, targetPos, 0.3f);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (temp != null)
                {
                    GameObject.Destroy(temp);
                }
            }, 0.3f);

        }, flyObjUseTime);
    }

    GameObject CreteFlyCoin(GameObject prefab)
    {
        GameObject temp = GameObject.Instantiate(prefab);
        temp.SetActive(true);
        // With worldPositionStays false the template's local layout is kept under TempObj. The
        // spawn is then shifted left by a random -100 to -1 units scaled by localToWroldRate.x,
        // since integer Random.Range excludes its maximum.
        temp.transform.SetParent(m_FlyCoinTempParent, false);

        Vector3 originPos = temp.transform.position;
        temp.transform.position = originPos + new Vector3(UnityEngine.Random.Range(-100, 0), 0, 0) * PriteSlotPlayerDataMannager.localToWroldRate.x;
        return temp;
    }

    #endregion


    #region ShowEffect

    public void ShowFiveKindEffect(UnityAction callback = null)
    {
        ShowEffect(m_FiveKindEffect, m_FiveKindEffectContent, callback);
    }
    public void ShowBigWinEffect(UnityAction callback = null)
    {
        ShowEffect(m_BigWinEffect, m_BigWinEffectContent, callback);
    }

    void ShowEffect(Transform parent, Transform content, UnityAction callback = null)
    {
        parent.gameObject.SetActive(true);
        // The content grows from zero over half of openUIUseTime, stays until 2.5 s, then shrinks
        // over the other half.
        content.transform.localScale = Vector3.zero;
        iTween.ScaleTo(content.gameObject, Vector3.one, PlayerGlobalData.openUIUseTime / 2);
        //2.5秒后 关闭
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            iTween.ScaleTo(content.gameObject, Vector3.zero, PlayerGlobalData.openUIUseTime / 2);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                // The callback runs before the parent is deactivated, at about 2.5 s plus half of
                // openUIUseTime.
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
        // The label is rewritten on each call, and the tip hides itself 2 s later.
        m_FreeSpinTip.transform.Find("FreeTip/Text").GetComponent<Text>().text = "Free Spins x" + times;
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            m_FreeSpinTip.SetActive(false);
        }, 2);
    }
    #endregion
}
