/*
 * Coin and diamond shop popup. It scales in when created, tracks which pack toggle is selected,
 * sends the matching product id to UnityInAppPurchManager and credits the player when the purchase
 * callback reports success. Show opens it through UIManager, sets the success callback and calls
 * SetType, which decides whether the selected index maps to coin or diamond products. Product ids
 * are positional: myGoods 0–4 are coin packs, 5–9 are diamond packs and 10 is ad removal, and
 * BuyCallback reverses that mapping. Reissue sends restored orders through the same crediting
 * path.
 */
using System; 
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 购买界面ctrl
/// </summary>
public class BuyCoinAndDiamonShopUICtrl : MonoBehaviour
{
    public static BuyCoinAndDiamonShopUICtrl instance = null;

    private Transform m_Content;
    private GameObject m_BuyIconBackground;
    private GameObject m_BuyDiamonBackground;
    private Transform m_ButtonList;
    /// <summary>
    /// 1 selects coin products and 2 selects diamond products; SetType changes it.
    /// </summary>
    private int m_CurrentType = 1;
    /// <summary>
    /// Index of the selected toggle in SelectList, 2 until a toggle reports on. Index 5 is treated
    /// as the ad-removal option.
    /// </summary>
    private int _nowSelectIndex = 2;

    /// <summary>
    /// 购买金币的回调
    /// </summary>
    public UnityAction<int> onBuyCoinSucess;
    /// <summary>
    /// 购买钻石的回调
    /// </summary>
    public UnityAction<int> onBuyDiamonSucess;

    void Awake()
    {

        // Only the first instance is kept as the static reference; later copies still initialise
        // themselves.
        if (instance == null)
        {
            instance = this;
        }
        // 初始化数据
        m_Content = transform.Find("Content");
        m_BuyIconBackground = m_Content.Find("BuyCoin").gameObject;
        m_BuyDiamonBackground = m_Content.Find("BuyDiamon").gameObject;
        m_ButtonList = m_Content.Find("SelectList");

        m_Content.Find("CloseButton").GetComponent<Button>().onClick.AddListener(
            () => 
            {
                OnClickCloseButton(); 
            }
        );
        m_Content.Find("BuyButton").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                OnClickBuyButton();
            }
        );

        // 处理打开动画
        m_Content.localScale = Vector3.zero;
        // Content starts at zero scale and grows to full size over the shared popup duration;
        // closing reverses this before UIManager closes the object.
        iTween.ScaleTo(m_Content.gameObject, Vector3.one, PlayerGlobalData.openSecodeUiUseTime);

        InitUI();
    }

    private void InitUI()
    {
        UnityInAppPurchManager.instance.CheckPurchase();

        for (int i = 0; i < m_ButtonList.childCount; i++)
        {
            // Copy of the loop index so each toggle's closure keeps its own position instead of
            // the final loop value.
            int temp = i;
            m_ButtonList.GetChild(i).GetComponent<Toggle>().onValueChanged.AddListener((isOk) => 
            {
                if (isOk)
                {
                    SoundManager.instance.PlayBingoSound(SoundType.click);
                    _nowSelectIndex = temp;
                }
            });

        }

        // 这个一定是去除广告的按钮
        m_ButtonList.GetChild(m_ButtonList.childCount - 1).gameObject.SetActive(PlayerGlobalData.playerBuyRemoveAd == 0);
    }
    /// <summary>
    /// 点击了购买按钮
    /// </summary>
    private void OnClickBuyButton()
    {
        int id = _nowSelectIndex;

        // 去除广告
        if (id == 5)
        {
            // The sixth toggle always buys product 10, whatever the coin or diamond type.
            UnityInAppPurchManager.instance.Purch(UnityInAppPurchManager.myGoods[10], this.BuyCallback);
            return;
        }

        // For coin type the toggle index is the product index; for diamond type it is offset by 5,
        // so toggle 2 buys myGoods[7].
        if (m_CurrentType == 1)
        {
            UnityInAppPurchManager.instance.Purch(UnityInAppPurchManager.myGoods[id], this.BuyCallback);
        }
        if (m_CurrentType == 2)
        {
            UnityInAppPurchManager.instance.Purch(UnityInAppPurchManager.myGoods[id + 5], this.BuyCallback);
        }
    }
    /// <summary>
    /// 丢失掉的订单 进行的恢复
    /// </summary>
    public void Reissue(string id)
    {
        // Handled exactly like a successful purchase of the given product id.
        this.BuyCallback(true, id);
    }
    /// <summary>
    /// 购买的回调
    /// </summary>
    private void BuyCallback(bool isOk, string id)
    {
        if (!isOk)
        {
            // On failure the id is only logged and nothing is credited.
            Debug.LogWarning(id);
            return;
        }

        if (id == UnityInAppPurchManager.myGoods[10])
        {
            this.BuyRemoveAd();
            return;
        }

        // Linear search maps the product id back to its index; an id not found in myGoods credits
        // nothing.
        for (int i = 0; i < UnityInAppPurchManager.myGoods.Length; i++)
        {
            if (id == UnityInAppPurchManager.myGoods[i])
            {

                if(i < 5)
                {
                    this.BuyCoin(i);
                }
                else
                {
                    // Diamond products sit five places after the coin ones, so subtracting 5 gives
                    // the pack index 0–4.
                    this.BuyDiamon(i-5);
                }

                return;
            }
        }
    }

    private void BuyRemoveAd()
    {

        // The flag is set before toggle 5 is hidden, the same toggle InitUI hides when the flag is
        // already 1.
        PlayerGlobalData.playerBuyRemoveAd = 1;
        
        // 去除广告按钮
        m_ButtonList.GetChild(5).gameObject.SetActive(false);
    }

    /// <summary>
    /// Index 0 is the largest pack, from 0 giving 300000 down to 4 giving 3000; any other index
    /// gives 0.
    /// </summary>
    private int IndexToCointCount(int index)
    {
        if (index == 4)
        {
            return 3000;
        }
        if (index == 3)
        {
            return 15000;
        }
        if (index == 2)
        {
            return 40000;
        }
        if (index == 1)
        {
            return 120000;
        }
        if (index == 0)
        {
            return 300000;
        }
        return 0;
    }
    /// <summary>
    /// 购买金币
    /// </summary>
    /// <param name="id">index</param>
    private void BuyCoin(int id)
    {
        int coin = IndexToCointCount(id);
        if (onBuyCoinSucess != null)
        {
            onBuyCoinSucess(coin);
        }

        // With a top bar present the coins are added through its animated LerpAddCoin; otherwise
        // they go straight into PlayerCoinCount.
        if (TopBarCtrl.instance != null)
        {
            TopBarCtrl.instance.LerpAddCoin(coin, 1);
        }
        else
        {
            PlayerGlobalData.PlayerCoinCount += coin;
        }
    }

    /// <summary>
    /// Same ordering as the coin packs, from 0 giving 2500 diamonds down to 4 giving 30; other
    /// indices give 0.
    /// </summary>
    private int IndexToDiamonCount(int index)
    {
        if (index == 4)
        {
            return 30;
        }
        if (index == 3)
        {
            return 120;
        }
        if (index == 2)
        {
            return 300;
        }
        if (index == 1)
        {
            return 1100;
        }
        if (index == 0)
        {
            return 2500;
        }
        return 0;
    }
    /// <summary>
    /// 购买钻石
    /// </summary>
    /// <param name="id">index</param>
    private void BuyDiamon(int id)
    {
        int diamon = IndexToDiamonCount(id);
        if (onBuyDiamonSucess != null)
        {
            onBuyDiamonSucess(diamon);
        }


        // Mirrors BuyCoin: the top bar's animated add when it exists, otherwise a direct add to
        // PlayerDiamonCount.
        if(TopBarCtrl.instance!= null)
        {
            TopBarCtrl.instance.LerpAddZhuanShi(diamon, 1);
        }
        else
        {
            PlayerGlobalData.PlayerDiamonCount += diamon;
        }

    }

    /// <summary>
    /// 设置购买的类型
    /// </summary>
    public void SetType(int type)
    {
        m_CurrentType = type;
        // Only one background is shown; a type other than 1 or 2 hides both.
        m_BuyIconBackground.SetActive(type == 1);
        m_BuyDiamonBackground.SetActive(type == 2);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    private void OnClickCloseButton()
    {
        SoundManager.instance.PlayBingoSound(SoundType.click);

        // 处理关闭动画
        iTween.LinerScaleTo(m_Content.gameObject, Vector3.zero, PlayerGlobalData.openSecodeUiUseTime);
        // 延迟动画结束关闭UI Object
        SchudleManger.instance.Schudle(()=> 
        {
            // Runs after the same duration as the shrink animation, so the UI is removed only once
            // it has fully scaled down.
            UIManager.instance.Close(UIType.BuyCoinAndDiamon);
        }, PlayerGlobalData.openSecodeUiUseTime);
    }
    /// <summary>
    /// 打开界面的统一入口
    /// type 1金币 2钻石
    /// </summary>
    public static void Show(int type,UnityAction<int> onBuyCallback = null)
    {
        // The callback is assigned only to the event that matches type, so a coin shop's callback
        // never fires for diamond purchases.
        UIManager.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (GameObject obj) =>
        {
            var ctrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
            if (type == 1)
            {
                ctrl.onBuyCoinSucess = onBuyCallback;
            }
            if (type == 2)
            {
                ctrl.onBuyDiamonSucess = onBuyCallback;
            }
            ctrl.SetType(type);
        }, null);
    }
}
