/*
 * Runs the bingo shop popup: it fades in, builds six fixed goods, binds three rows of item
 * counters and six buy buttons, and grants items when a purchase goes through. Each row shows two
 * goods that share the same three item types, so button index, good index and row line up as i*2
 * and i*2+1. Coin goods are paid from PlayerGlobalData at once. Dollar goods go through
 * UnityInAppPurchManager and grant only in its success callback. Both paths end in PlaySucess,
 * which adds the items, saves and refreshes the labels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
namespace BingoTime
{
    /// <summary>
    /// Bundle contents as parallel arrays: counts[i] is the amount of types[i]. PlaySucess walks
    /// types and indexes counts with the same i, so counts must be at least as long as types.
    /// </summary>
    public class GoodCantant
    {
        public ItemType[] types;
        public int[] counts;
        public GoodCantant() { }
        public GoodCantant(ItemType[] ty,int[] cu)
        {
            types = ty;
            counts = cu;
        }
    }

    /// <summary>
    /// One shop entry. goodId equals its index in m_allGoods, which is how BuyGoods and
    /// GoodIdToStroeId find it. price is coins for Coin goods and the store amount for Dollar
    /// goods.
    /// </summary>
    internal class BingoTimeGood
    {
        public int goodId;
        public CostType costType = CostType.Coin;
        public float price;
        public GoodCantant cantant;
        public int canBuyMaxCount;
        public int canBuyMinCount;
        public int number;
        public BingoTimeGood(int id,CostType ct,float pr, GoodCantant ca)
        {
            goodId = id;
            costType = ct;
            price = pr;
            cantant = ca;
        }
    }
    public class BingoShopUICtrl : MonoBehaviour
    {
        Transform m_AllGoodItem;
        Text[] m_ToolsCount;
        Button[] m_BuyButtons;
        /// <summary>
        /// Invoked from the delayed close in OnClickCloeButton, just before the shop UI is closed.
        /// </summary>
        public UnityAction onBuyFinish;
        /// <summary>
        /// Filled by InitGoods in index order 0 to 5; these indices double as buy button indices.
        /// </summary>
        List<BingoTimeGood> m_allGoods = new List<BingoTimeGood>();
        // Use this for initialization
        void Awake()
        {
            m_AllGoodItem = transform.Find("Content/GoodsList");
            transform.Find("Content/CloseButton").GetComponent<Button>().onClick.AddListener(OnClickCloeButton);
            // Starts transparent so the 0.5 s fade to alpha 1 on the next line is visible.
            GetComponent<CanvasGroup>().alpha = 0;
            ColorAnimation.OnlyCanvasGroup(gameObject, 1, 0.5f,  ColorAnimation.LoopType.None);
            // Order matters: UpdateToolsCount reads both m_allGoods and m_ToolsCount, so goods and
            // UI must be set up first.
            InitGoods();
            InitUI();
            UpdateToolsCount();
        }



        void InitUI()
        {
            // Expects three children under GoodsList, each with three Text children first and a
            // BuyButton holding two buttons. For example, row 1 puts its labels in slots 3 to 5
            // and its buttons in 2 and 3.
            m_ToolsCount = new Text[9];
            m_BuyButtons = new Button[6];
            for (int i = 0; i < 3; i ++)
            {
                Transform temp = m_AllGoodItem.GetChild(i);
                for (int j = 0; j < 3; j ++)
                {
                    m_ToolsCount[i * 3 + j] = temp.GetChild(j).GetComponent<Text>();
                }
                m_BuyButtons[i * 2] = temp.Find("BuyButton").GetChild(0).GetComponent<Button>();
                m_BuyButtons[i * 2 + 1] = temp.Find("BuyButton").GetChild(1).GetComponent<Button>();
            }
            for (int i = 0; i < m_BuyButtons.Length; i ++)
            {
                // Copy the loop index so each listener keeps its own value; capturing i directly
                // would give every button the final value 6.
                int temp = i;
                m_BuyButtons[i].onClick.AddListener(()=> {
                    BuyGoods(temp);
                });
            }
        }

        void BuyGoods(int GoodId)
        {
            BingoTimeGood good = m_allGoods[GoodId];
            // Coin path: if the balance is short, the coin shop opens with SetType(1) and nothing
            // is charged. Otherwise the price is cast to int, e.g. 12000 for good 1, subtracted,
            // and the items granted.
            if (good.costType == CostType.Coin)
            {
                if (PlayerGlobalData.PlayerCoinCount < good.price)
                {
                    SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
                    SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, obj=> {
                        BuyCoinAndDiamonShopUICtrl shop = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                        shop.SetType(1);
                    });
                    return;
                }
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
                PlayerGlobalData.PlayerCoinCount -= (int)good.price;
                PlaySucess(GoodId);
                
            }

            // Dollar path: items are granted only when the purchase callback reports ok; a failed
            // purchase changes nothing here.
            if (good.costType == CostType.Dollar)
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
                SingleObject<UnityInAppPurchManager>.instance.Purch(GoodIdToStroeId(GoodId), (ok,id)=> {
                    if (ok)
                    {
                        PlaySucess(GoodId);
                    }
                });
            }
        }


        /// <summary>
        /// Maps a shop index to a store product id: 4 uses entry 11 and 5 uses entry 12 of
        /// UnityInAppPurchManager.myGoods. Only goods 4 and 5 are Dollar goods in InitGoods; other
        /// ids get string.Empty.
        /// </summary>
        string GoodIdToStroeId(int GoodId)
        {
            if (GoodId == 4)
            {
                return UnityInAppPurchManager.myGoods[11];
            }

            if (GoodId == 5)
            {
                return UnityInAppPurchManager.myGoods[12];
            }

            return string.Empty;

        }


        /// <summary>
        /// Adds each bundled count to the player's tools and saves once after the loop. It then
        /// refreshes this shop's labels, and the top bar if one exists.
        /// </summary>
        void PlaySucess(int GoodId)
        {
            BingoTimeGood good = m_allGoods[GoodId];
            for (int i = 0; i < good.cantant.types.Length; i ++)
            {
                PlayerDataMannager.ChangeToolsCount(good.cantant.types[i], good.cantant.counts[i]);
            }
            PlayerDataMannager.SaveToolsData();
            UpdateToolsCount();
            if (TopBarCtrl.instance != null)
            {
                TopBarCtrl.instance.InitTopBarData();
            }
        }

        /// <summary>
        /// Row i reads the types of good i*2, since both goods in a row carry the same types. For
        /// example, row 2 shows counts for AutoSelect3, AutoSelect4 and Bingo in slots 6 to 8.
        /// Bundles must have at most three types to fit a row.
        /// </summary>
        void UpdateToolsCount()
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < m_allGoods[i * 2].cantant.types.Length; j++)
                {
                    ItemType type = m_allGoods[i * 2].cantant.types[j];
                    m_ToolsCount[i * 3 + j].text = PlayerDataMannager.GetToolsCount(type).ToString();
                }
            }
        }


        /// <summary>
        /// Six fixed bundles, two per row: Coin prices 5000/12000 and 15000/18000, Dollar prices
        /// 1.99/2.99.
        /// </summary>
        void InitGoods()
        {
            m_allGoods.Add(new BingoTimeGood(0, CostType.Coin, 5000, new GoodCantant(new ItemType[] { ItemType.Xp, ItemType.Coin, ItemType.Box }, new int[] { 1, 1, 1 })));
            m_allGoods.Add(new BingoTimeGood(1, CostType.Coin, 12000, new GoodCantant(new ItemType[] { ItemType.Xp, ItemType.Coin, ItemType.Box }, new int[] { 3,  3,  3  })));
            m_allGoods.Add(new BingoTimeGood(2, CostType.Coin, 15000, new GoodCantant(new ItemType[] { ItemType.AddTime, ItemType.AutoSelect1, ItemType.AutoSelect2 }, new int[] { 2,  2,  2  })));
            m_allGoods.Add(new BingoTimeGood(3, CostType.Coin, 18000, new GoodCantant(new ItemType[] { ItemType.AddTime, ItemType.AutoSelect1, ItemType.AutoSelect2 }, new int[] { 4,  4,  4  })));
            m_allGoods.Add(new BingoTimeGood(4, CostType.Dollar, 1.99f, new GoodCantant(new ItemType[] { ItemType.AutoSelect3, ItemType.AutoSelect4, ItemType.Bingo }, new int[] { 5, 5, 5 })));
            m_allGoods.Add(new BingoTimeGood(5, CostType.Dollar, 2.99f, new GoodCantant(new ItemType[] { ItemType.AutoSelect3, ItemType.AutoSelect4, ItemType.Bingo }, new int[] { 10,10,10 })));
        }

        void OnClickCloeButton()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.close_menu);
            // The fade and the scheduled close use the same duration, so onBuyFinish and Close run
            // once the fade ends.
            ColorAnimation.OnlyCanvasGroup(gameObject, 0, PlayerDataMannager.colseUIUseTime - 0.8f, ColorAnimation.LoopType.None);
            SingleObject<SchudleManger>.instance.Schudle(() => {
                if(onBuyFinish != null)
                {
                    onBuyFinish();
                }
                SingleObject<UIManager>.instance.Close(UIType.BingoTimeShop);
            }, PlayerDataMannager.colseUIUseTime - 0.8f);
        }
    }
}
