/*
 * Runs the end-of-round summary panel for a bingo round. Awake builds references and folds any
 * jackpot into the coin total. Start fills the counters, then starts a chain of scheduled steps.
 * The chain counts the totals up, flies coins, diamonds and XP to the top bar, opens the boxes one
 * by one, and finally shows the continue and lobby buttons. Each step is started by a delayed
 * SchudleManger callback from the step before it, so the timings below decide the order of events.
 * The totals are read from the PlayerGlobalData and PlayerDataMannager statics.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BingoTime
{
    public class BingoTimeSumaryCtrl : MonoBehaviour
    {
        /// <summary>
        /// Static handle to the live panel; it is assigned in Awake and never cleared here.
        /// </summary>
        public static BingoTimeSumaryCtrl instance = null;
        private Text m_BingoCount;

        /// <summary>
        /// Row container whose children are read by index: 0 coins, 1 diamonds (ZhuanShi), 2 XP, 3
        /// boxes.
        /// </summary>
        private Transform m_ToolsList;
        private Text m_CoinText;
        private Text m_ZhuanShiText;
        private Text m_XpText;
        private Text m_BoxText;
        /// <summary>
        /// The "tool" icons stay in place and also serve as templates that ShowCotiuneFlayObj
        /// clones for the flying copies.
        /// </summary>
        private GameObject m_CoinSprite;
        private GameObject m_ZhuanShiSprite;
        private GameObject m_XpSprite;
        private GameObject m_BoxSprite;
        /// <summary>
        /// Opened-box visual shown in place of m_BoxSprite while a box opens; its AddCount child
        /// shows the coins won.
        /// </summary>
        private GameObject m_BoxOpenobj;
        private GameObject m_BoxOpenAddCountText;
        //继续按钮的
        private Button m_ContinueBtn;
        private Button m_LobbyBtn;
        //每次总结动画的时间
        private float m_StartAddLerpTime = 1f;
        //每次飞行的Delay时间
        private float m_FlyDelayTime = 0.2f;

        //一共飞行的时间
        private float m_FlyTime = 0.5f;

        //最大飞行的数量
        private int m_FlyMaxCount = 5;

        private int StartLevel;
        private bool m_IsUpLevel = false;
        /// <summary>
        /// Set by InitUI when there are no coins, diamonds or XP to fly, so the sequence goes
        /// straight to the boxes.
        /// </summary>
        private bool m_IsDirctOpenBox = false;

        //一共的飞行动画最大可能会执行的时间
        private float m_FlyObjMaxUseTime = 0;
        //第一次动画的开始延迟时间
        private float m_StartFlyDelay = 1;
        private void Awake()
        {
            // Set before anything else so other code can reach the panel as soon as it wakes.
            instance = this;
            //初始化变量
            m_BingoCount = transform.Find("Content/BingoCount/Text").GetComponent<Text>();
            m_ToolsList = transform.Find("Content/ToolsList");

            m_ContinueBtn = transform.Find("Content/ContinueButton").GetComponent<Button>();
            m_ContinueBtn.onClick.AddListener(OnClickContiuneBtn);
            // Both buttons stay hidden until ShowContiuneButton runs at the end of the box
            // sequence.
            m_ContinueBtn.gameObject.SetActive(false);

            m_LobbyBtn = transform.Find("Content/LobbyButton").GetComponent<Button>();
            m_LobbyBtn.onClick.AddListener(OnClickLobbyBtn);
            m_LobbyBtn.gameObject.SetActive(false);

            m_CoinText = m_ToolsList.GetChild(0).Find("Count").GetComponent<Text>();
            m_ZhuanShiText = m_ToolsList.GetChild(1).Find("Count").GetComponent<Text>();
            m_XpText = m_ToolsList.GetChild(2).Find("Count").GetComponent<Text>();
            m_BoxText = m_ToolsList.GetChild(3).Find("Count").GetComponent<Text>();

            m_CoinSprite = m_ToolsList.GetChild(0).Find("tool").gameObject;
            m_ZhuanShiSprite = m_ToolsList.GetChild(1).Find("tool").gameObject;
            m_XpSprite = m_ToolsList.GetChild(2).Find("tool").gameObject;
            m_BoxSprite = m_ToolsList.GetChild(3).Find("tool").gameObject;

            m_BoxOpenobj = m_ToolsList.GetChild(3).Find("BoxOpen").gameObject;
            m_BoxOpenAddCountText = m_BoxOpenobj.transform.Find("AddCount").gameObject;
            //检查是否获得大奖
            CheckGetDajiang();
            //出现
            GetComponent<CanvasGroup>().alpha = 0;
            // Fades the CanvasGroup from 0 to 1 over the shared UI open time.
            ColorAnimation.OnlyCanvasGroup(gameObject, 1f, PlayerDataMannager.openUIUseTime, ColorAnimation.LoopType.None);
        }

        private void Start()
        {
            // Sets the top-bar level slider from the progress at PlayerXpNumber − 1, before the XP
            // flight adds the round's XP.
            TopBarCtrl.instance.levelSlider.value = PlayerGlobalData.GetLevelProgress(PlayerGlobalData.PlayerXpNumber - 1);
            TopBarCtrl.instance.topBarType = TopBarType.BingoTime;
            TopBarCtrl.instance.DisableButtons();
            StartLevel = PlayerGlobalData.PlayerCurrentLevel;
            InitUI();
            StartFlyAnimation();
        }

        /// <summary>
        /// Must run before InitUI, which reads getCoinForNowBureau both to choose the direct-box
        /// path and to size the flight time. The jackpot is added once to the round's coin total
        /// and then zeroed, so it is not counted twice.
        /// </summary>
        private void CheckGetDajiang()
        {
            if (PlayerDataMannager.UserIsGetBigJiangDiao)
            {
                PlayerGlobalData.getCoinForNowBureau += PlayerDataMannager.DaJiangNumber;
                PlayerDataMannager.DaJiangNumber = 0;
            }
        }

        //初始化UI
        private void InitUI()
        {
            m_CoinText.text = "0";
            m_ZhuanShiText.text = "0";
            m_XpText.text = "0";
            m_BoxText.text = "0";
            m_BingoCount.text = "0";
            // Adds PerBitCardCount diamonds for each bingo to the round's diamond total, before
            // the totals are checked.
            PlayerGlobalData.getZhuanShiForNowBureau += PlayerDataMannager.PerBitCardCount * PlayerDataMannager.getAllBingoCount;
            if (PlayerGlobalData.getCoinForNowBureau == 0 && PlayerGlobalData.getZhuanShiForNowBureau == 0 && PlayerGlobalData.getXpForNowBureau == 0)
            {
                m_IsDirctOpenBox = true;
            }
            // The longest flight is set by the largest of the three totals, capped at
            // m_FlyMaxCount. For example, 12 coins, 3 diamonds and 0 XP give max 12, capped to 5,
            // so 5 × 0.2 + 0.5 = 1.5 s. FlyXp waits this long before checking for a level-up.
            int maxNumber = Mathf.Max(PlayerGlobalData.getCoinForNowBureau, PlayerGlobalData.getZhuanShiForNowBureau, PlayerGlobalData.getXpForNowBureau);
            if (maxNumber > m_FlyMaxCount)
                maxNumber = m_FlyMaxCount;
            m_FlyObjMaxUseTime = maxNumber * m_FlyDelayTime + m_FlyTime;
        }

        //开始总结动画的飞行动画
        private void StartFlyAnimation()
        {
            //开始数字动画
            //开始飞币动画
            if (m_IsDirctOpenBox)
            {
                // With nothing to fly, the boxes open after the 1 s start delay and the count-up
                // is skipped.
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    OpenBox();
                }, m_StartFlyDelay);
            }
            else
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    // After the 1 s delay, all counters count up from 0 over m_StartAddLerpTime (1
                    // s).
                    StartAddLerpNumber();
                }, m_StartFlyDelay);

                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    // Scheduled at 1 + 1 × 2 = 3 s, which is 1 s after the count-up has finished
                    // at 2 s.
                    FlyCoin();
                }, m_StartAddLerpTime + m_StartFlyDelay * 2);
            }
        }

        //开始数值滚动动画
        private void StartAddLerpNumber()
        {
            // Every counter uses Format, so the values are floored and shortened.
            TextNumberLerp.TextLerp(m_CoinText.gameObject, 0, PlayerGlobalData.getCoinForNowBureau, m_StartAddLerpTime, Format);
            TextNumberLerp.TextLerp(m_ZhuanShiText.gameObject, 0, PlayerGlobalData.getZhuanShiForNowBureau, m_StartAddLerpTime, Format);
            TextNumberLerp.TextLerp(m_XpText.gameObject, 0, PlayerGlobalData.getXpForNowBureau, m_StartAddLerpTime, Format);
            TextNumberLerp.TextLerp(m_BoxText.gameObject, 0, PlayerDataMannager.getBoxForNowBureau, m_StartAddLerpTime, Format);
            TextNumberLerp.TextLerp(m_BingoCount.gameObject, 0, PlayerDataMannager.getAllBingoCount, m_StartAddLerpTime, Format);
        }

        //开始飞币的动画
        private void FlyCoin()
        {
            int ALLCoingCount = PlayerGlobalData.getCoinForNowBureau;
            // With no coins, control passes straight to the diamond stage.
            if (ALLCoingCount == 0)
            {
                FlyZhuanShi();
                return;
            }
            // At most 5 icons fly. For 12 coins: 5 icons, 5 × 0.2 + 0.5 = 1.5 s. The top-bar add
            // and the local count-down below both run over that same 1.5 s.
            int FlyCount = ALLCoingCount > m_FlyMaxCount ? m_FlyMaxCount : ALLCoingCount;
            float FlyUseTime = m_FlyDelayTime * FlyCount + m_FlyTime;

            TopBarCtrl.instance.LerpAddCoin(ALLCoingCount, FlyUseTime);

            // Counts the panel's coin number back down to 0 while the top bar counts up.
            TextNumberLerp.TextLerp(m_CoinText.gameObject, ALLCoingCount, 0, FlyUseTime, Format);
            ShowCotiuneFlayObj(m_CoinSprite, m_CoinSprite.transform.position, TopBarCtrl.instance.coinPos.position, m_FlyTime, m_FlyDelayTime, FlyCount);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                FlyZhuanShi();
            }, FlyUseTime);
        }

        //开始飞砖石的动画
        private void FlyZhuanShi()
        {
            // Same steps as FlyCoin, applied to the diamond total, and it hands over to FlyXp.
            int ALLZhuanShiCount = PlayerGlobalData.getZhuanShiForNowBureau;
            if (ALLZhuanShiCount == 0)
            {
                FlyXp();
                return;
            }
            int FlyCount = ALLZhuanShiCount > m_FlyMaxCount ? m_FlyMaxCount : ALLZhuanShiCount;
            float FlyUseTime = m_FlyDelayTime * FlyCount + m_FlyTime;

            TopBarCtrl.instance.LerpAddZhuanShi(ALLZhuanShiCount, FlyUseTime);

            TextNumberLerp.TextLerp(m_ZhuanShiText.gameObject, ALLZhuanShiCount, 0, FlyUseTime, Format);
            ShowCotiuneFlayObj(m_ZhuanShiSprite, m_ZhuanShiSprite.transform.position, TopBarCtrl.instance.zhuanShiPos.position, m_FlyTime, m_FlyDelayTime, FlyCount);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                FlyXp();
            }, FlyUseTime);

        }

        //开始飞行经验的动画
        private void FlyXp()
        {
            int playerLevel = PlayerGlobalData.PlayerXpNumber;
            int allXpNumber = PlayerGlobalData.getXpForNowBureau;
            // The XP text drops once per landed icon instead of through a tween. For 13 XP and 5
            // icons the step is 13 / 5 = 2 (integer division), giving 11, 9, 7, 5 and then 0 on
            // the last icon. The last step is set to 0 so the remainder is not left showing.
            if (allXpNumber != 0)
            {
                int flyCount = allXpNumber > m_FlyMaxCount ? m_FlyMaxCount : allXpNumber;
                int currCount = 0;
                ShowCotiuneFlayObj(m_XpSprite, m_XpSprite.transform.position, TopBarCtrl.instance.xpPos.position, m_FlyTime, m_FlyDelayTime, flyCount, () =>
                {
                    currCount++;
                    if (currCount == flyCount)
                    {
                        m_XpText.text = "0";
                    }
                    else
                    {
                        m_XpText.text = (allXpNumber - currCount * (allXpNumber / flyCount)).ToString();
                    }
                });
            }

            // Runs after m_FlyObjMaxUseTime even when there is no XP to fly. Its callback
            // refreshes the top bar and then starts OpenBox.
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                PriteSlotPlayerDataMannager.CheckPlayerLevelUpAndDoThing((bool isUp) =>
                {
                    TopBarCtrl.instance.InitTopBarData();
                    OpenBox();
                });
            }, m_FlyObjMaxUseTime);
        }
        //开始开箱子的动画
        public void OpenBox()
        {
            int boxCount = PlayerDataMannager.getBoxForNowBureau;
            for (int i = 0; i < boxCount; i++)
            {
                int tempIndex = i;
                // int Random.Range excludes the upper bound, so each box gives 300 to 799 coins.
                // The value is drawn now and captured per box.
                int tempSumm = Random.Range(300, 800);
                // Boxes open every 4 s (0, 4, 8 …), matching the 1.5 s + 2.5 s that
                // PlayOpenBoxAmimtaion takes. The counter shows the boxes still left after this
                // one.
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    m_BoxText.text = (boxCount - (tempIndex + 1)).ToString();
                    //播放开宝箱动画
                    PlayOpenBoxAmimtaion(tempSumm);
                }, i * 4);
            }
            // The final step waits until the last box slot has finished (3 boxes → 12 s), or only
            // 0.5 s if there are no boxes.
            float boxCarkUseTime = 0.5f;
            if (boxCount > 0)
            {
                boxCarkUseTime = boxCount * 4;
            }

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                // The continue and lobby buttons appear from inside the level-up check's callback.
                PriteSlotPlayerDataMannager.CheckPlayerLevelUpAndDoThing((bool isUp) =>
                {
                    //开启继续按钮
                    ShowContiuneButton();
                });
            }, boxCarkUseTime);

        }

        /// <summary>
        /// Scales the closed box to 1.7 over 1 s. At 1.5 s it swaps to the open visual, flies coins
        /// and raises the "+N" label by 60 units times localToWroldRate.y over 2 s. The label
        /// starts fading at 2.5 s, and at 4 s everything is reset so the next box can reuse the
        /// same objects.
        /// </summary>
        private void PlayOpenBoxAmimtaion(int BoxGetCoinNumber)
        {
            iTween.LinerScaleTo(m_BoxSprite.gameObject, new Vector3(1.7f, 1.7f, 1.7f), 1);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.open_chest);
                m_BoxSprite.gameObject.SetActive(false);
                m_BoxOpenobj.SetActive(true);
                OpenBoxFlyObj(BoxGetCoinNumber);
                m_BoxOpenAddCountText.GetComponent<Text>().text = "+" + BoxGetCoinNumber;
                // The local start position is saved so the label's world-space rise can be undone
                // in the reset step.
                Vector3 addCountStartPos = m_BoxOpenAddCountText.transform.localPosition;
                iTween.MoveTo(m_BoxOpenAddCountText, new Vector3(m_BoxOpenAddCountText.transform.position.x, m_BoxOpenAddCountText.transform.position.y + 60 * PlayerDataMannager.localToWroldRate.y, m_BoxOpenAddCountText.transform.position.z), 2f);

                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    ColorAnimation.ColorTo(m_BoxOpenAddCountText, new Color(1, 1, 1, 0), 1, ColorAnimation.LoopType.None);
                }, 1);

                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    //盒子回滚
                    m_BoxOpenAddCountText.transform.localPosition = addCountStartPos;
                    // Restores full alpha after the fade, otherwise the next box's "+N" would stay
                    // invisible.
                    m_BoxOpenAddCountText.GetComponent<Text>().color = new Color(1, 1, 1, 1);
                    m_BoxSprite.transform.localScale = Vector3.one;
                    m_BoxSprite.gameObject.SetActive(true);
                    m_BoxOpenobj.SetActive(false);
                }, 2.5f);
            }, 1.5f);
        }

        /// <summary>
        /// Same timing as FlyCoin, but the icons start at the opened box. For 500 coins, 5 icons
        /// fly over 1.5 s while the top bar adds 500.
        /// </summary>
        private void OpenBoxFlyObj(int Count)
        {
            int ALLCoingCount = Count;
            int FlyCount = ALLCoingCount > m_FlyMaxCount ? m_FlyMaxCount : ALLCoingCount;
            float FlyUseTime = m_FlyDelayTime * FlyCount + m_FlyTime;

            TopBarCtrl.instance.LerpAddCoin(ALLCoingCount, FlyUseTime);
            ShowCotiuneFlayObj(m_CoinSprite, m_BoxOpenobj.transform.position, TopBarCtrl.instance.coinPos.position, m_FlyTime, m_FlyDelayTime, FlyCount);
        }

        //通过延迟去进行多次执行不同外观动画的预设
        public void ShowCotiuneFlayObj(GameObject prefab, Vector3 startPos, Vector3 endPos, float time, float delay, int count, UnityAction callback = null)
        {
            // The scheduler is given delay, true and count. Callers budget count × delay + time
            // for the whole burst. Each clone is parented to this panel without keeping its world
            // position, then placed at startPos in world space. It moves and shrinks to half size
            // linearly over time, and is destroyed after time with the optional callback run once
            // per clone.
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                GameObject temp = Instantiate(prefab);
                temp.SetActive(true);
                temp.transform.SetParent(transform, false);
                temp.transform.position = startPos;
                iTween.LinerMoveTo(temp, endPos, time);
                iTween.LinerScaleTo(temp, new Vector3(0.5f, 0.5f, 0.5f), time);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    Destroy(temp);
                    if (callback != null)
                    {
                        callback();
                    }
                }, time);
            }, delay, true, count);
        }

        private void OnClickLobbyBtn()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            // Opens the lobby and closes this panel 0.5 s after the click sound.
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                SingleObject<GameTypeMannager>.instance.OpenDating();
                SingleObject<UIManager>.instance.Close(UIType.BingoTimeSumary);
            }, 0.5f);

        }

        private void OnClickContiuneBtn()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            SingleObject<AdsSuperManager>.instance.FromClickContiuneBtn();
            // The panel fades to UICloseAlpha and closes only after the next UI (BingoTimeYaZhu)
            // has opened, and it waits for the close fade time before closing.
            SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimeYaZhu, null, (GameObject obj) =>
            {
                ColorAnimation.OnlyCanvasGroup(gameObject, PlayerDataMannager.UICloseAlpha, PlayerDataMannager.colseUIUseTime, ColorAnimation.LoopType.None);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    SingleObject<UIManager>.instance.Close(UIType.BingoTimeSumary);
                }, PlayerDataMannager.colseUIUseTime);
            });
        }

        public void ShowContiuneButton()
        {
            m_ContinueBtn.gameObject.SetActive(true);
            m_LobbyBtn.gameObject.SetActive(true);
            //监听
            SingleObject<GamePlayPosManager>.instance.onAnglePress.AddListener(BackDating);
            TopBarCtrl.instance.onClickBackHome.AddListener(BackDating);
        }

        private string Format(float number)
        {
            // Floors the tweened value to an int and formats it with GetBigNumberString using
            // "f2".
            return PlayerGlobalData.GetBigNumberString(Mathf.FloorToInt(number), "f2");
        }

        /// <summary>
        /// 返回大厅
        /// </summary>
        private void BackDating()
        {
            SingleObject<GameTypeMannager>.instance.OpenDating();
            SingleObject<UIManager>.instance.Close(UIType.BingoTimeSumary);
        }

        /// <summary>
        /// Removes the two BackDating listeners added in ShowContiuneButton, so a destroyed panel
        /// is not invoked later.
        /// </summary>
        private void OnDestroy()
        {
            SingleObject<GamePlayPosManager>.instance.onAnglePress.RemoveListener(BackDating);
            TopBarCtrl.instance.onClickBackHome.RemoveListener(BackDating);
        }
    }
}
