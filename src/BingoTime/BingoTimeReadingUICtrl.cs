/*
 * Runs the on-screen flow of a timed bingo round: the countdown and "go" intros, the game-over
 * tip, the bonus-pool pause, the buy-more-time panel, and the HuoJian purchase with its sweeping
 * animation. Awake finds every child by a fixed path and wires its buttons, so the prefab
 * hierarchy must match those paths. Two counters, m_BuyTimeCount and m_BuyHuoJianCount, record
 * purchases made this round. At game over they decide whether the player is offered purchases or
 * sent to the summary. Delayed steps go through SchudleManger with delays in seconds, and the
 * class reads and changes BingoGameUiCtrl, PlayerGlobalData and PlayerDataMannager directly.
 */
namespace BingoTime
{
    using GoogleMobileAds.Api;
    using LuaFramework;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    /// <summary>
    /// Subclasses can hook setup through ChildAwake and ChildStart, and can override
    /// OnNoBuyHuoJian.
    /// </summary>
    public class BingoTimeReadingUICtrl : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake and never cleared here, so it refers to the most recently awakened
        /// instance.
        /// </summary>
        public static BingoTimeReadingUICtrl instance = null;
        private Transform m_Reading123;
        private Transform m_ReadGo;
        private Transform m_all;
        private UnityEngine.UI.Text m_BuyTimeCoinText;
        private Transform m_BuyTime;
        /// <summary>
        /// Number of successful time purchases. Zero means none, and that is the case ShowGameOver
        /// and DoOpenBuyTime use to offer purchases rather than end the round.
        /// </summary>
        private int m_BuyTimeCount = 0;

        /// <summary>
        /// Cleared when the HuoJian offer is opened, so the delayed buy-time panel does not open
        /// over it. Nothing in this class sets it back to true.
        /// </summary>
        private bool m_IsShowBuyTime = true;

        protected Transform m_GameOverTip;

        private GameObject m_BoundsPoolTip;

        /// <summary>
        /// Set by ShowBoundPoolTip, then run once and cleared by OnClickStartNow.
        /// </summary>
        private UnityAction m_BoundsPoolClose;

        protected GameObject m_BuyHouJian;

        private GameObject m_HuoJianAnimation;

        private Button m_BuyHuoJianButton;

        /// <summary>
        /// Number of HuoJian purchases. Once it is non-zero, the delayed game-over step does
        /// nothing.
        /// </summary>
        private int m_BuyHuoJianCount = 0;

        private void Awake()
        {
            instance = this;
            this.m_Reading123 = base.transform.Find("All/Read123");
            this.m_ReadGo = base.transform.Find("All/ReadGo");
            this.m_all = base.transform.Find("All");

            m_BuyTime = base.transform.Find("BuyTime");
            m_BuyTimeCoinText = m_BuyTime.Find("content/CoinText").GetComponent<Text>();
            m_BuyTime.Find("content/Buy10Btn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClickBuy10Btn);
            m_BuyTime.Find("content/Buy20Btn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClickBuy20Btn);
            m_BuyTime.Find("content/CloseBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClickBuyClose);
            m_BuyTime.gameObject.SetActive(false);

            m_GameOverTip = transform.Find("GameOverTip");
            m_GameOverTip.gameObject.SetActive(false);


            m_BoundsPoolTip = transform.Find("BounsPoolTip").gameObject;
            transform.Find("BounsPoolTip/Content/StartNow").GetComponent<Button>().onClick.AddListener(OnClickStartNow);

            m_BuyHouJian = transform.Find("BuyHuoJian").gameObject;
            m_BuyHouJian.transform.Find("content/Buy").GetComponent<Button>().onClick.AddListener(OnBuyHuoJian);
            m_BuyHouJian.transform.Find("content/NoBuy").GetComponent<Button>().onClick.AddListener(OnNoBuyHuoJian);

            m_HuoJianAnimation = transform.Find("HuoJianEffect/HuoJianAnimation").gameObject;

            m_BuyHuoJianButton = transform.Find("HuoJianEffect/HuoJian").GetComponent<Button>();
            m_BuyHuoJianButton.onClick.AddListener(OnClickShowBuyHuoJian);

            // The intro parts start hidden. ChildAwake runs last, so a subclass can already use
            // every field found above.
            this.m_Reading123.gameObject.SetActive(false);
            this.m_ReadGo.gameObject.SetActive(false);
            this.m_all.gameObject.SetActive(false);
            this.ChildAwake();
        }

        protected virtual void ChildAwake()
        {

        }

        private void Start()
        {
            this.ChildStart();
        }

        protected virtual void ChildStart()
        {
        }

        public void ShowReading123(UnityAction callback)
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.go321);
            this.m_all.gameObject.SetActive(true);
            this.m_Reading123.gameObject.SetActive(true);
            // A new UIAnimation is added on each call and destroyed in the scheduled cleanup.
            UIAnimation uiAnim = m_Reading123.gameObject.AddComponent<UIAnimation>();
            uiAnim.m_TimeInterval = 1f;
            SingleObject<SchudleManger>.instance.Schudle(delegate
            {
                // This uses Unity's overloaded null check. If this UI is destroyed within the 4
                // seconds, the cleanup and the callback are both skipped.
                if (gameObject!=null)
                {
                    Destroy(uiAnim);
                    this.m_Reading123.gameObject.SetActive(false);
                    this.m_all.gameObject.SetActive(false);

                    if (callback != null)
                    {
                        callback();
                    }
                }
            }, 4f, false, 0, null);
        }

        public void ShowReadGo(UnityAction callback)
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.ready_go);
            this.m_all.gameObject.SetActive(true);
            this.m_ReadGo.gameObject.SetActive(true);
            // Same guard as the countdown, but after 1 second.
            SingleObject<SchudleManger>.instance.Schudle(delegate
            {
                if (gameObject != null)
                {
                    this.m_ReadGo.gameObject.SetActive(false);
                    this.m_all.gameObject.SetActive(false);

                    if(callback!= null)
                    {
                        callback();
                    }
                }
            }, 1f, false, 0, null);
        }

        public void ShowBuyTime()
        {
            m_BuyTime.gameObject.SetActive(true);
            // The label shows the coin count at the moment the panel opens. OnBuyCoinSucess
            // refreshes it after a shop purchase.
            m_BuyTimeCoinText.text = PlayerGlobalData.PlayerCoinCount.ToString();
        }

        public void HideenBuyTime()
        {
            m_BuyTime.gameObject.SetActive(false);
        }

        /// <summary>
        /// Because the check is &gt;=, a player holding exactly costBuyTime10 coins can buy, and is
        /// left with zero.
        /// </summary>
        private void OnClickBuy10Btn()
        {
            if (PlayerGlobalData.PlayerCoinCount >= PlayerDataMannager.costBuyTime10)
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
                PlayerGlobalData.PlayerCoinCount -= PlayerDataMannager.costBuyTime10;
                m_BuyTimeCount += 1;
                BingoGameUiCtrl.instance.AddTime(10);
                m_BuyTime.gameObject.SetActive(false);
                // This hides the next-ball button, but HideenBuyHuoJianButton below shows it
                // again, so the button ends up visible.
                BingoGameUiCtrl.instance.ShowAndHidenNextBallButton(false);
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.add_time);

                HideenBuyHuoJianButton();
            }
            else
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
                // When coins are short, the shop opens with type 1 and its success hook refreshes
                // this panel's coin label. The buy-time panel stays open so the player can try
                // again.
                SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, delegate (GameObject obj)
                {
                    var ctrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                    ctrl.onBuyCoinSucess = OnBuyCoinSucess;
                    ctrl.SetType(1);
                });
            }
        }

        /// <summary>
        /// Same as the 10-second purchase but with costBuyTime20 and 20 seconds. Both purchases add
        /// one to the same counter.
        /// </summary>
        private void OnClickBuy20Btn()
        {
            if (PlayerGlobalData.PlayerCoinCount >= PlayerDataMannager.costBuyTime20)
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
                PlayerGlobalData.PlayerCoinCount -= PlayerDataMannager.costBuyTime20;
                m_BuyTimeCount += 1;
                BingoGameUiCtrl.instance.AddTime(20);
                m_BuyTime.gameObject.SetActive(false);
                BingoGameUiCtrl.instance.ShowAndHidenNextBallButton(false);
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.add_time);
                HideenBuyHuoJianButton();
            }
            else
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
                SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, delegate (GameObject obj)
                {
                    var ctrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                    ctrl.onBuyCoinSucess = OnBuyCoinSucess;
                    ctrl.SetType(1);
                });
            }
        }

        /// <summary>
        /// The count argument is ignored; the label reads the global coin total instead.
        /// </summary>
        private void OnBuyCoinSucess(int count)
        {
            m_BuyTimeCoinText.text = PlayerGlobalData.PlayerCoinCount.ToString();
        }

        /// <summary>
        /// With isDirctToGameSumary set, no purchase is offered: the tip appears after 3 seconds
        /// and the summary opens after 6.
        /// </summary>
        public void DoGameOver(bool isDirctToGameSumary = false)
        {
            if (isDirctToGameSumary)
            {
                SingleObject<SchudleManger>.instance.Schudle(delegate
                {

                    m_GameOverTip.gameObject.SetActive(true);
                },3);

                SingleObject<SchudleManger>.instance.Schudle(delegate
                {
                    BingoGameUiCtrl.instance.ColoseGameUI(UIType.BingoTimeSumary);
                },6);
                return;
            }
            ShowGameOver();
        }


        /// <summary>
        /// The tip shows at once. With nothing bought, the HuoJian button appears after 3 seconds
        /// and the buy-time check is scheduled for the same delay. After an earlier purchase, the
        /// HuoJian button is hidden now and only the buy-time check is scheduled.
        /// </summary>
        private void ShowGameOver()
        {
            m_GameOverTip.gameObject.SetActive(true);
            if (m_BuyTimeCount == 0 && m_BuyHuoJianCount == 0)
            {
                SingleObject<SchudleManger>.instance.Schudle(delegate
                {
                    m_GameOverTip.gameObject.SetActive(false);

                    ShowBuyHuoButton();
                }, 3);

                DoOpenBuyTime(3f);
            }
            else
            {
                DoOpenBuyTime(3f);
                HideenBuyHuoJianButton();
            }
        }

        /// <summary>
        /// The counters are checked when the delay ends, not when it is scheduled. For example,
        /// with both at zero, the panel opens unless the HuoJian offer cleared m_IsShowBuyTime.
        /// With one time purchase and no HuoJian, the summary opens. Any HuoJian purchase leaves
        /// the screen as it is.
        /// </summary>
        private void DoOpenBuyTime(float time)
        {
            SingleObject<SchudleManger>.instance.Schudle(delegate
            {
                if (m_BuyTimeCount == 0 && m_BuyHuoJianCount == 0)
                {
                    if(m_IsShowBuyTime)
                    {
                        ShowBuyTime();
                    }
                }
                else
                {
                    if(m_BuyHuoJianCount != 0)
                    {
                        return;
                    }
                    BingoGameUiCtrl.instance.ColoseGameUI(UIType.BingoTimeSumary);
                }
            }, time);
        }

        /// <summary>
        /// Closing the buy-time panel ends the round and goes to the summary.
        /// </summary>
        private void OnClickBuyClose()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            BingoGameUiCtrl.instance.ColoseGameUI(UIType.BingoTimeSumary);
        }

        /// <summary>
        /// Ignored once the game is over. Otherwise the game is paused and the content scales from
        /// zero to full size over 0.3 seconds. A new callback replaces any that is still pending.
        /// </summary>
        public void ShowBoundPoolTip(UnityAction callback=null)
        {
            
            if (PlayerDataMannager.gameState == GameState.GameOver)
            {
                return;
            }

            GameObject cont = m_BoundsPoolTip.transform.Find("Content").gameObject;

            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.bonus_get);
            PlayerDataMannager.gameState = GameState.Stop;
            m_BoundsPoolTip.SetActive(true);
            cont.transform.localScale = Vector3.zero;
            iTween.LinerScaleTo(cont, Vector3.one, 0.3f);
            m_BoundsPoolClose = callback;
        }

        private void OnClickStartNow()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.close_menu);
            GameObject cont = m_BoundsPoolTip.transform.Find("Content").gameObject;
            iTween.LinerScaleTo(cont, Vector3.zero, 0.3f);
            // Waits the same 0.3 seconds as the shrink before hiding. Play resumes after the
            // callback, so any game state the callback sets is overwritten.
            SingleObject<SchudleManger>.instance.Schudle(delegate
            {
                m_BoundsPoolTip.SetActive(false);

                if (m_BoundsPoolClose != null)
                {
                    m_BoundsPoolClose();
                    m_BoundsPoolClose = null;
                }
            PlayerDataMannager.gameState = GameState.PlayIng;
            }, 0.3f);
        }

        public void ShowBuyHuoButton()
        {
            m_BuyHuoJianButton.gameObject.SetActive(true);
            // The next-ball button is hidden while the HuoJian offer is on screen.
            BingoGameUiCtrl.instance.ShowAndHidenNextBallButton(false);
        }

        public void HideenBuyHuoJianButton()
        {
            m_BuyHuoJianButton.gameObject.SetActive(false);
            BingoGameUiCtrl.instance.ShowAndHidenNextBallButton(true);
        }

        private void OnBuyHuoJian()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            // This buys the entry at index 14 of myGoods. A failed purchase does nothing, and the
            // offer stays open.
            SingleObject<UnityInAppPurchManager>.instance.Purch(UnityInAppPurchManager.myGoods[14], delegate (bool ok, string id)
            {
                if (ok)
                {
                    BuyHuoJianSucess();
                }
            });
        }

        /// <summary>
        /// Hides both the buy-time panel and the HuoJian UI, then has BingoGameUiCtrl use the
        /// HuoJian. Unlike HideenBuyHuoJianButton, it does not show the next-ball button again.
        /// </summary>
        private void BuyHuoJianSucess()
        {
            HideenBuyTime();
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            m_BuyHuoJianCount++;
            m_BuyHouJian.SetActive(false);
            m_BuyHuoJianButton.gameObject.SetActive(false);
            BingoGameUiCtrl.instance.UseHuoJian();

        }

        /// <summary>
        /// Declining opens the buy-time panel directly, regardless of m_IsShowBuyTime.
        /// </summary>
        protected virtual void OnNoBuyHuoJian()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.close_menu);
            m_BuyHouJian.SetActive(false);
            ShowBuyTime();
        }

        private void OnClickShowBuyHuoJian()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            m_BuyHouJian.SetActive(true);

            m_IsShowBuyTime = false;
        }

        /// <summary>
        /// The clone is parented without keeping its world position, then placed at startPos in
        /// world space before it moves to endPos over time seconds.
        /// </summary>
        public void ShowHuoJianAnimation(Vector3 startPos, Vector3 endPos, float time,List<BingoGirdNode> nodes)
        {
            GameObject temp = GameObject.Instantiate(m_HuoJianAnimation);
            temp.SetActive(true);
            temp.transform.SetParent(transform, false);
            temp.transform.position = startPos;

            iTween.LinerMoveTo(temp, endPos, time);

            StartCoroutine(ChangeHuoJianGirdNode(endPos, nodes ,temp.transform));
        }

        /// <summary>
        /// Runs each frame while the HuoJian is below endPos.y, so it only handles upward movement.
        /// If endPos is not above the start, the clone is destroyed at once. For example, with the
        /// HuoJian at y 2, a node at y 1.5 is selected and becomes BingoEffect, while a node at y 3
        /// waits. The type check stops a node from being marked twice.
        /// </summary>
        IEnumerator ChangeHuoJianGirdNode(Vector3 endPos, List<BingoGirdNode> nodes ,Transform HuoJian)
        {
            while (HuoJian.position.y<endPos.y)
            {
                foreach (var item in nodes)
                {
                    if(item.girdItem.position.y < HuoJian.position.y&& item.itemType!= ItemType.BingoEffect)
                    {
                        item.SetNodeSelectd(true, true);
                        item.SetNodeItemType(ItemType.BingoEffect);
                    }
                }

                yield return null;
            }

            Destroy(HuoJian.gameObject);
        }

        /// <summary>
        /// Shows the game-over tip at once and opens the summary after 3 seconds, with no purchase
        /// offers.
        /// </summary>
        public void VidoBingoTimeGameOverNoDelay()
        {
            m_GameOverTip.gameObject.SetActive(true);

            SingleObject<SchudleManger>.instance.Schudle(delegate
            {
                BingoGameUiCtrl.instance.ColoseGameUI(UIType.BingoTimeSumary);
            }, 3);
        }
    }
}
