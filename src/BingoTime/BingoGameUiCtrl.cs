/*
 * Runs one timed bingo round on a screen that holds several number cards, shown two per page.
 * Awake and Start build the cards from a hidden template, fade the screen in and, after scheduled
 * delays, seed bonus items, show the intro countdown and then switch the shared
 * PlayerDataMannager.gameState to PlayIng. While playing, Update counts elapsed time against the
 * card-based limit and plays warning loops. GetNextNumber draws the called number, which the
 * player daubs by hand, or which the auto-select toggle daubs on a timed chain. Correct daubs
 * charge a random power-up, wrong ones cost three seconds, and the round ends through DoGameOver,
 * the rocket, or the tourist-guide script.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using System;

namespace BingoTime
{
    /// <summary>
    /// Controller for the bingo round screen; it also acts as the ITouristGuide that the guide
    /// manager calls back through StartGuide and EndGuide.
    /// </summary>
    public class BingoGameUiCtrl : MonoBehaviour, ITouristGuide
    {
        /// <summary>
        /// Set in Awake, so other screens reach the live round through it; a newer instance
        /// overwrites it.
        /// </summary>
        public static BingoGameUiCtrl instance = null;
        //游戏面板容器 [管理所有面板]
        public List<BingoTimeGamePanelCtrl> m_Panels = new List<BingoTimeGamePanelCtrl>();
        //取消面板的高度
        private float m_PanelHeight = 620;
        // 容器
        private Transform m_PanelTemp;
        // 面板容器
        private Transform m_PanelContainer;
        //切换面板按钮资源
        private Transform m_ChangeCardBtn;
        //下一个球按钮资源
        protected Transform m_NetBallBtn;
        //页数显示
        private Text m_PageNumber;

        //当前显示的面板的分页
        protected int m_PanelCurrentPage = 1;
        //总的页数
        private int m_PanelMaxPage = 1;

        //单前选中的数字
        public int currentNumber;

        //是否允许切换面板
        protected bool m_IsAllowChangePage = false;

        /// <summary>
        /// Auto-daub toggle; its value is saved in PlayerDataMannager.bingoSpeedIsAutoSelectNumber
        /// as 1 or 0.
        /// </summary>
        protected Toggle _autoSelectButton;

        //游戏使用时间
        protected float m_GameUseTime = 0;

        //能够点击的按钮的次数
        private int m_NowClickTimes;

        //当前道具的类型
        private ItemType m_CurrentUseToolsType;

        //当前允许使用的工具
        private List<int> m_CanUseNumber = new List<int>();

        //游戏时长
        protected float m_GameCanUseTime = 10;

        //背景
        private Image m_Background;

        //当前允许使用的工具
        protected List<ItemType> m_CanUseTools = new List<ItemType>();

        /// <summary>
        /// These three flags are true while their warning sound is armed. The 10 and 5 second flags
        /// are re-armed when remaining time climbs back above the threshold, for example after
        /// AddTime, so their loops can start again later.
        /// </summary>
        private bool m_IsPlay10LastSound = true;
        private bool m_IsPlay5LastSound = true;
        private bool m_IsPlay15LastSound = true;

        /// <summary>
        /// Indexed by panel count minus one; CallNumberInCard forces a number taken from a card
        /// every Nth call. With 2 cards N is 6, so every sixth draw comes from a card.
        /// </summary>
        private int[] m_CallCarNumberStep = new int[] { 9, 6, 5, 4 };//叫牌池游戏结束时间
        /// <summary>
        /// Draw counter for the step above; reset to 0 each time it reaches the step.
        /// </summary>
        private int m_ChangeBallNumberCount = 0;

        protected bool _isAutoSelectNumber;

        /// <summary>
        /// Generation token for the auto-daub chain. Each DoAutoSelectNumber call increments it,
        /// and a scheduled callback that sees a newer value exits, so only the latest chain keeps
        /// running.
        /// </summary>
        private int _autoSelectChainId = 0;

        protected List<int> touriguideNumber;

        /// <summary>
        /// Cleared when the guide starts, which stops GameTimeCalt from counting elapsed time.
        /// </summary>
        private bool isUpdateTime = true;

        /// <summary>
        /// When false, a correct daub no longer draws the next number automatically; the guide sets
        /// numbers itself.
        /// </summary>
        private bool canAutoChangeNumber = true;

        /// <summary>
        /// Numbers GetNextNumber must not return; if every remaining pool number is in here it
        /// returns -1.
        /// </summary>
        public List<int> cantUseNumbers = new List<int>();

        /// <summary>
        /// Id of the tourist-guide step that gates auto-select, page changes and the first call;
        /// state 1 is treated as finished.
        /// </summary>
        private int touriguideIndex = 21;

        /// <summary>
        /// Runs before Start: finds child transforms by fixed paths, so renaming a child in the
        /// prefab breaks these lookups with a null reference.
        /// </summary>
        private void Awake()
        {
            instance = this;
            m_PanelTemp = transform.Find("GameContent/CardView/CardCotant/Panel");
            m_PanelContainer = transform.Find("GameContent/CardView/CardCotant");

            m_ChangeCardBtn = transform.Find("GameContent/ChangeCard");
            m_NetBallBtn = transform.Find("GameContent/NextBall");
            m_PageNumber = m_ChangeCardBtn.Find("Page").GetComponent<Text>();
            m_Background = transform.Find("UnImprotant/Background").GetComponent<Image>();
            // The background sprite path is read from player data, so the backdrop follows the
            // player's chosen theme.
            m_Background.overrideSprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PlayerDataMannager.backGroundPath);
            _autoSelectButton = transform.Find("GameContent/AutoSelect").GetComponent<Toggle>();

            // Registered here, so setting _autoSelectButton.isOn in code later also runs
            // OnCickAutoSelectBall whenever the value actually changes.
            _autoSelectButton.onValueChanged.AddListener(OnCickAutoSelectBall);
            // Subclass hook runs after the shared lookups, so overrides can use the found
            // transforms, and before InitGameUi wires the buttons.
            ChildAwake();
            InitGameUi();
            // Starts fully transparent and fades to 1 over openUIUseTime; Start's first schedule
            // waits that long plus 0.1s.
            GetComponent<CanvasGroup>().alpha = 0;
            ColorAnimation.OnlyCanvasGroup(this.gameObject, 1, PlayerDataMannager.openUIUseTime, ColorAnimation.LoopType.None);

            // Escape-back stays disabled during the round; the angle-press back action is only
            // added once the countdown ends.
            SingleObject<GamePlayPosManager>.instance.canUseEscapeBack = false;
            // Play count for this session's level; ShowReading shows the rules box only when it
            // equals 1.
            PlayerGlobalData.playerPlayerCurrentlevelTimes++;
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.bingo_backgorund, true, false);
        }

        /// <summary>
        /// Empty hook for subclasses, called from Awake.
        /// </summary>
        protected virtual void ChildAwake()
        {

        }

        /// <summary>
        /// Toggle callback: stores the choice for later rounds and, when turned on, starts the
        /// auto-daub chain at once. Turning it off needs no extra work because pending chain
        /// callbacks check _isAutoSelectNumber and exit.
        /// </summary>
        protected virtual void OnCickAutoSelectBall(bool isAuto)
        {
            _isAutoSelectNumber = isAuto;
            PlayerDataMannager.bingoSpeedIsAutoSelectNumber = isAuto ? 1 : 0;
            if (isAuto)
            {
                DoAutoSelectNumber();
            }
        }
        protected virtual void CloseAutoSelectNumber()
        {
            // Through the toggle's value-changed listener this ends up in
            // OnCickAutoSelectBall(false), which also saves the off state.
            _autoSelectButton.isOn = false;
        }

        /// <summary>
        /// Back action bound to onAnglePress: opens the YaZhu screen, then fades this screen to
        /// UICloseAlpha and closes GameMain once the fade time has passed.
        /// </summary>
        private void BackYaZhu()
        {
            SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimeYaZhu, null, (GameObject obj)=>
            {
                ColorAnimation.OnlyCanvasGroup(this.gameObject, PlayerDataMannager.UICloseAlpha, PlayerDataMannager.colseUIUseTime, ColorAnimation.LoopType.None);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    SingleObject<UIManager>.instance.Close(UIType.GameMain);
                }, PlayerDataMannager.colseUIUseTime);
            });
        }

        //初始化游戏界面
        private void InitGameUi()
        {
            // The template panel stays hidden; CreatePanel clones it and activates each clone.
            m_PanelTemp.gameObject.SetActive(false);
            m_NetBallBtn.GetComponent<Button>().onClick.AddListener(OnClickNetBallBtn);
            m_ChangeCardBtn.GetComponent<Button>().onClick.AddListener(OnClickChangeCardBtn);
        }

        // Use this for initialization
        private void Start()
        {
            // Init state keeps Update's timer idle and lets OnReadingFish start the round exactly
            // once.
            PlayerDataMannager.gameState = GameState.Init;
            // Card count comes from player data; GameInit builds cards, pages, time limit and the
            // first power-up.
            GameInit(PlayerDataMannager.CardCount);
            // Waits for the fade-in to finish before starting the delayed item seeding and
            // countdown.
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                DelayGameStart();
            }, PlayerDataMannager.openUIUseTime + 0.1f);
            ChildStart();
        }

        /// <summary>
        /// Restores the saved auto-select state. Setting isOn fires OnCickAutoSelectBall, but
        /// gameState is still Init then, so DoAutoSelectNumber returns without starting a chain.
        /// </summary>
        protected virtual void ChildStart()
        {
            _autoSelectButton.isOn = PlayerDataMannager.bingoSpeedIsAutoSelectNumber == 1;
            _isAutoSelectNumber = PlayerDataMannager.bingoSpeedIsAutoSelectNumber == 1;

            // The toggle is hidden until guide step 21 is finished, so new players cannot
            // auto-daub during the guide.
            if (TouristGuideManager.GetTouristGuideState(touriguideIndex) != 1)
            {
                _autoSelectButton.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Item seeding runs 0.2s after the fade; the countdown waits for the fly-in time plus 0.5s
        /// so seeded items land first.
        /// </summary>
        private void DelayGameStart()
        {
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                GameStartCreateDiamon();
            }, 0.2f);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                ShowReading();
            }, PlayerDataMannager.gameStartFlyObjUseTime + 0.5f);
        }

        /// <summary>
        /// Only the first play of the session shows the rules box; its close callback starts the
        /// same countdown as the else branch, and both end in OnReadingFish.
        /// </summary>
        protected virtual void ShowReading()
        {
            if (PlayerGlobalData.playerPlayerCurrentlevelTimes == 1)
            {
                MessageBoxCtrl.OpenMessageBox(MessageBoxType.BingoTip, "Speed Bingo", "  Reward Way: 5 horizontal,5 vertical, 2 diagonal and the corner.\n\r\n\r  Rules: No bad daub, it’s will cost 3s; when the timer is out,the round is over. \n\r\n\r                          Let’s go bingo! ", (bool isOk) =>
               {
                   BingoTimeReadingUICtrl.instance.ShowReading123(OnReadingFish);
               }, true);
            }
            else
            {
                BingoTimeReadingUICtrl.instance.ShowReading123(OnReadingFish);
            }
        }
        /// <summary>
        /// 游戏计时器
        /// </summary>
        protected virtual void GameTimeCalt()
        {
            // Frozen during the guide.
            if (!isUpdateTime) return;
            // Elapsed time can also be moved by outside events: bad daubs add 3 and AddTime
            // subtracts.
            m_GameUseTime += Time.deltaTime;
            if (m_GameUseTime < m_GameCanUseTime)
            {
                // Remaining seconds are truncated for display; with 10s limit and 3.7s used it
                // shows 6.
                BingoToolUiCtrl.instance.ShowTime((int)(m_GameCanUseTime - m_GameUseTime));
            }
            else
            {
                // Leaving PlayIng stops Update from calling this again, so DoGameOver runs once
                // per timeout.
                PlayerDataMannager.gameState = GameState.GameOver;

                DoGameOver();
            }
        }

        /// <summary>
        /// 倒计时音效
        /// </summary>
        protected virtual void PlayeGameTimeLostSound()
        {
            // Plays the 15 second warning once; this flag is never re-armed.
            if (m_GameCanUseTime - m_GameUseTime < 15 && m_IsPlay15LastSound)
            {
                m_IsPlay15LastSound = false;
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.last15, false, false);
            }
            // Under 10 seconds the first warning loop starts; going back above 10 stops it and
            // re-arms.
            if (m_GameCanUseTime - m_GameUseTime < 10)
            {
                if (m_IsPlay10LastSound)
                {
                    m_IsPlay10LastSound = false;
                    SingleObject<SoundManager>.instance.PlayLoopEffectSound(SoundType.last10_1);
                }
            }
            else
            {
                // Reached after AddTime lifts remaining time back to 10 or more.
                if (!m_IsPlay10LastSound)
                {
                    SingleObject<SoundManager>.instance.PlayLoopEffectSound(SoundType.last10_1, true);
                    m_IsPlay10LastSound = true;
                }
            }

            // Under 5 seconds the first loop is swapped for the faster second loop.
            if (m_GameCanUseTime - m_GameUseTime < 5)
            {
                if (m_IsPlay5LastSound)
                {
                    m_IsPlay5LastSound = false;
                    // Stops the first loop before starting the second so only one warning loop
                    // plays.
                    SingleObject<SoundManager>.instance.PlayLoopEffectSound(SoundType.last10_1, true);
                    SingleObject<SoundManager>.instance.PlayLoopEffectSound(SoundType.last10_2);
                }
            }
            else
            {
                if (!m_IsPlay5LastSound)
                {
                    SingleObject<SoundManager>.instance.PlayLoopEffectSound(SoundType.last10_2, true);
                    m_IsPlay5LastSound = true;
                }
            }

            // Stops the final loop just before time reaches zero.
            if (m_GameCanUseTime - m_GameUseTime < 0.1f)
            {
                SingleObject<SoundManager>.instance.PlayLoopEffectSound(SoundType.last10_2, true);
            }
        }
        
        // Update is called once per frame
        private void Update()
        {
            // Timer and warning sounds only run in PlayIng, so the countdown, guide pauses and
            // game over all freeze them.
            if (PlayerDataMannager.gameState == GameState.PlayIng)
            {
                GameTimeCalt();
                PlayeGameTimeLostSound();
            }
            // Subclass hook runs each frame whatever the game state.
            ChildUpdate();
        }

        protected virtual void ChildUpdate()
        {

        }

        /// <summary>
        /// Loop sounds are stopped here because the timer may end mid-warning; the back listener is
        /// removed so the manager does not call into a destroyed screen.
        /// </summary>
        private void OnDestroy()
        {
            SingleObject<SoundManager>.instance.PlayLoopEffectSound(SoundType.last10_1, true);
            SingleObject<SoundManager>.instance.PlayLoopEffectSound(SoundType.last10_2, true);
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.bingo_backgorund, true, true);
            SingleObject<GamePlayPosManager>.instance.onAnglePress.RemoveListener(BackYaZhu);
        }

        /// <summary>
        /// 创建可以使用的道具
        /// </summary>
        public void InitCanuseTools()
        {
            // Saves tool counts before picking, so the count lowered by the previous GameUseTool
            // is stored.
            PlayerDataMannager.SaveToolsData();
            //获取单前可以使用的工具类型
            m_CurrentUseToolsType = GetRandCanUseType();
            // A tool with stock resets the charge to 0; with none, -1 makes UpDateToolsCharge
            // ignore further daubs.
            if (m_CurrentUseToolsType != ItemType.None)
            {
                BingoToolUiCtrl.instance.ChangeToolsIcon(m_CurrentUseToolsType);
                m_NowClickTimes = 0;
            }
            else
            {
                BingoToolUiCtrl.instance.ShowNoPower();
                // Stays -1 until InitCanuseTools runs again and finds a tool in stock.
                m_NowClickTimes = -1;
            }

        }

        /// <summary>
        /// Rebuilds m_CanUseTools from every tool key with a count above zero and returns one at
        /// random, or None when the list is empty.
        /// </summary>
        protected virtual ItemType GetRandCanUseType()
        {
            ItemType useType = ItemType.None;
            m_CanUseTools.Clear();
            foreach (var keys in PlayerDataMannager.allToolsData.Keys)
            {
                // Keys are read through an untyped collection, hence the cast to string before
                // mapping to an ItemType.
                var keyString = keys as string;
                var tempType = PlayerDataMannager.ToolsKeyToType(keyString as string);
                int count = PlayerDataMannager.GetToolsCount(tempType);
                if (count > 0)
                {
                    m_CanUseTools.Add(tempType);
                }
            }
            if (m_CanUseTools.Count > 0)
            {
                useType = m_CanUseTools[UnityEngine.Random.Range(0, m_CanUseTools.Count)];
            }
            return useType;
        }
        /// <summary>
        /// Called 0.1s after each correct daub. It counts daubs toward a charge of three: 1/3, 2/3
        /// and 1 are shown, the third daub fires the tool, and the fourth picks a new tool and
        /// resets to 0.
        /// </summary>
        public virtual void UpDateToolsCharge()
        {
            // Charging is off while no tool is in stock.
            if (m_NowClickTimes < 0) return;
            m_NowClickTimes++;

            // Float division keeps the fraction; with 2 daubs the bar shows 0.667.
            var tempTime = m_NowClickTimes / 3.0f;
            if (m_NowClickTimes < 4)
            {
                BingoToolUiCtrl.instance.ShowPowerCharge(tempTime);
            }

            // Fires the tool exactly when the charge bar shows full.
            if (m_NowClickTimes == 3)
            {
                GameUseTool();
            }

            // The fourth daub starts a new cycle; InitCanuseTools sets the count back to 0.
            if (m_NowClickTimes == 4)
            {
                InitCanuseTools();
            }
        }

        //游戏初始化
        private void GameInit(int panelCount)
        {
            // Each card needs its own clone before paging and time setup.
            CreatePanel(panelCount);
            // Two cards fit on a page, so 3 cards give 2 pages and 1 or 2 cards give 1 page.
            m_PanelMaxPage = Mathf.CeilToInt(panelCount / 2f);
            m_PageNumber.text = m_PanelCurrentPage.ToString() + "/" + m_PanelMaxPage.ToString();
            if (m_PanelMaxPage == 1)
            {
                m_ChangeCardBtn.gameObject.SetActive(false);
            }
            // Time limit comes from a table indexed by card count minus one, so card counts must
            // stay within that table.
            m_GameCanUseTime = PlayerDataMannager.CardToCanUseTime[PlayerDataMannager.CardCount - 1];
            BingoToolUiCtrl.instance.ShowTime((int)(m_GameCanUseTime - m_GameUseTime));
            InitCanuseTools();
        }

        /// <summary>
        /// Countdown callback. The state check keeps a second countdown, such as the one in
        /// AddTime, from restarting the round.
        /// </summary>
        protected void OnReadingFish()
        {
            if (PlayerDataMannager.gameState == GameState.Init)
            {
                GameStart();
            }
            // Back navigation is enabled only from here on.
            SingleObject<GamePlayPosManager>.instance.onAnglePress.AddListener(BackYaZhu);
        }

        /// <summary>
        /// Sets PlayIng first, since the first ChangeTargetNumber and DoAutoSelectNumber only act
        /// in that state.
        /// </summary>
        protected virtual void GameStart()
        {
            PlayerDataMannager.gameState = GameState.PlayIng;
            // Guide finished: call the first number and allow paging. Otherwise run the guide with
            // the timer and auto-advance frozen; the guide then sets numbers via StartGuide and
            // EndGuide.
            if (TouristGuideManager.GetTouristGuideState(touriguideIndex) == 1)
            {
                ChangeTargetNumber(-1);
                m_IsAllowChangePage = true;
            }
            else
            {
                // Guide callbacks reach this object through its ITouristGuide interface.
                TouristGuideManager.TouristGuide(touriguideIndex, this);
                isUpdateTime = false;
                canAutoChangeNumber = false;
            }
        }

        //创建
        private void CreatePanel(int panelCount)
        {
            // Panel ids are 1-based, matching isCurentPage, while list indices are 0-based.
            for (int i = 0; i < panelCount; i++)
            {
                var panelObj = GameObject.Instantiate(m_PanelTemp.gameObject);
                panelObj.SetActive(true);
                panelObj.transform.SetParent(m_PanelContainer, false);
                BingoTimeGamePanelCtrl panel = panelObj.GetComponent<BingoTimeGamePanelCtrl>();
                // Adds the controller if the template lacks it, so every panel in m_Panels has
                // one.
                if (panel == null)
                {
                    panel = panelObj.AddComponent<BingoTimeGamePanelCtrl>();
                }
                // Every daub on any card goes through OnPanelSelectNumber, which decides right,
                // wrong or penalty.
                panel.onSelectNumber = OnPanelSelectNumber;

                panel.PanalId = i + 1;
                m_Panels.Add(panel);
            }
        }

        //切换牌面
        private void OnClickChangeCardBtn()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            // The click sound plays even while paging is locked.
            if (!m_IsAllowChangePage) return;
            var pos = m_PanelContainer.localPosition;
            // Moves up one page of 620 units until the last page, then steps back down one page;
            // with two pages this toggles between them.
            if (m_PanelCurrentPage < m_PanelMaxPage)
            {
                pos += new Vector3(0, m_PanelHeight);
                m_PanelCurrentPage += 1;
            }
            else
            {
                pos -= new Vector3(0, m_PanelHeight);
                m_PanelCurrentPage -= 1;
            }

            iTween.LocalMoveTo(m_PanelContainer.gameObject, pos, 0.3f);
            ReBuildPanelGirdPos(0.4f);
            // Locked until ReBuildPanelGirdPos finishes 0.4s later, after the 0.3s move, so clicks
            // mid-move are ignored.
            m_IsAllowChangePage = false;
            m_PageNumber.text = m_PanelCurrentPage.ToString() + "/" + m_PanelMaxPage.ToString();
        }

        /// <summary>
        /// After the delay rebuilds every card's grid at its new position, then unlocks paging.
        /// </summary>
        private void ReBuildPanelGirdPos(float time)
        {
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                for (int i = 0; i < m_Panels.Count; i++)
                {
                    m_Panels[i].ReBuildGrid();
                }
                m_IsAllowChangePage = true;
            }, time);
        }

        /// <summary>
        /// A value other than -1 sets the call directly (guide use); -1 draws from GetNextNumber. A
        /// draw of -1 is stored but not shown. It always ends by trying the next auto-daub step.
        /// </summary>
        private void ChangeTargetNumber(int number = -1)
        {
            if (number != -1)
            {
                currentNumber = number;
            }
            else
            {
                currentNumber = GetNextNumber();
            }
            // Keeps the last shown ball on screen when no number could be drawn.
            if (currentNumber != -1)
            {
                BingoToolUiCtrl.instance.ShowCurrentNumber(currentNumber);
            }
            // Each new call keeps a running auto-daub chain going; it returns at once when
            // auto-select is off.
            DoAutoSelectNumber();
        }

        /// <summary>
        /// 处理自动选择灯泡的逻辑
        /// </summary>
        private void DoAutoSelectNumber()
        {
            // Starts or restarts the auto loop: after 0.5s it daubs the called number on every
            // card, then after the configured speed time calls ChangeTargetNumber, which comes
            // back here.
            if (!_isAutoSelectNumber || PlayerDataMannager.gameState != GameState.PlayIng) return;
            // Taking a new id makes any earlier pending callbacks stale, so two overlapping calls
            // never produce two parallel chains.
            int chainId = ++_autoSelectChainId;
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                // Stale or switched off: stop without daubing.
                if (chainId != _autoSelectChainId || !_isAutoSelectNumber) return;
                AutoSelectNumber(currentNumber);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    // The game state is checked again because the round may have ended during the
                    // wait.
                    if (chainId != _autoSelectChainId || !_isAutoSelectNumber || PlayerDataMannager.gameState != GameState.PlayIng) return;
                    ChangeTargetNumber(-1);
                }, PlayerDataMannager.bingoSpeedAutoChangeNumberSpeedTime);
            }, 0.5f);
        }

        /// <summary>
        /// Manual next-ball button; pressing it always switches auto-select off first.
        /// </summary>
        private void OnClickNetBallBtn()
        {
            // Switches auto-select off through the toggle.
            CloseAutoSelectNumber();
            if (PlayerDataMannager.gameState != GameState.PlayIng)
            {
                return;
            }
            // The ball may only be skipped once no card still lists it in panelDontUseNumbers;
            // skipping a ball that is still on a card costs 3 seconds.
            if (CheckCanChangeNumber())
            {
                ChangeTargetNumber(-1);
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            }
            else
            {
                // Adding to elapsed time takes 3 seconds off the remaining time.
                m_GameUseTime += 3;
                BingoToolUiCtrl.instance.ShowTimeReduceEffect(3);
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.bad_daub);
            }
        }

        /// <summary>
        /// 检测是否可以切换
        /// </summary>
        /// <returns></returns>
        private bool CheckCanChangeNumber()
        {
            // Returns false if any panel's panelDontUseNumbers still holds the called number; true
            // when none does, including with no panels.
            for (int i = 0; i < m_Panels.Count; i++)
            {
                BingoTimeGamePanelCtrl panel = m_Panels[i];
                for (int j = 0; j < panel.panelDontUseNumbers.Count; j++)
                {
                    if (panel.panelDontUseNumbers[j] == currentNumber)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 获取所有面板中相同数字的个数
        /// </summary>
        /// <returns>The panels equel current number count.</returns>
        private int GetPanelsEquelCurrentNumberCount()
        {
            // Counts matches across all panels, so a number held by two cards gives 2.
            int count = 0;
            for (int i = 0; i < m_Panels.Count; i++)
            {
                BingoTimeGamePanelCtrl panel = m_Panels[i];
                for (int j = 0; j < panel.panelDontUseNumbers.Count; j++)
                {
                    if (panel.panelDontUseNumbers[j] == currentNumber)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// 获取下一个数字
        /// </summary>
        /// <returns></returns>
        public int GetNextNumber()
        {
            // Draw order: a diamond number, then every Nth draw a number from a card, else a
            // random pool number. Each returned number leaves the pool, and the pool refills to
            // 1..75 once empty.
            int callNumber = -1;
            // Refilling only when empty means no number repeats until all 75 have been called.
            if (m_CanUseNumber.Count == 0)
            {
                for (int i = 1; i < 76; i++)
                {
                    m_CanUseNumber.Add(i);
                }
            }

            // Only tried while the player's diamond count is 0.
            callNumber = CallDiamonNumber();
            if (callNumber == -1)
            {
                callNumber = CallNumberInCard();
            }


            // Falls back to a random pool number. If a card holds it, one more draw is made, and
            // that second result is kept whatever it is.
            if (callNumber == -1)
            {
                callNumber = RandomGetNumber();
                // IsCallCardNumber only scans from a random panel onward, so a card number can
                // pass this check.
                if (IsCallCardNumber(callNumber) != -1)
                {
                    callNumber = RandomGetNumber();
                }
            }

            // A banned number is redrawn by recursion while at least one pool number is not
            // banned; if all remaining pool numbers are banned, -1 is returned.
            if (cantUseNumbers.Count > 0 && cantUseNumbers.IndexOf(callNumber) != -1)
            {
                foreach (var value in m_CanUseNumber)
                {
                    if (cantUseNumbers.IndexOf(value) == -1)
                    {
                        return GetNextNumber();
                    }
                }
                return -1;
            }

            // Removing here keeps the pool free of numbers that were already called.
            if (callNumber != -1 && m_CanUseNumber.IndexOf(callNumber) != -1)
            {
                m_CanUseNumber.Remove(callNumber);
            }
            return callNumber;
        }

        /// <summary>
        /// Returns a diamond node's number or -1.
        /// </summary>
        protected int CallDiamonNumber()
        {
            int number = -1;
            // With one or more diamonds already earned this path is skipped entirely.
            if (PlayerDataMannager.playerGameDiamonCount == 0)
            {
                number = GetdiamonNumber(m_CanUseNumber);
            }
            return number;
        }
        /// <summary>
        /// Scans panels from a random start index to the end and returns the first index whose
        /// panelDontUseNumbers contains the number; panels before the start are not checked.
        /// Returns -1 when none matches.
        /// </summary>
        private int IsCallCardNumber(int number)
        {
            for (int i = UnityEngine.Random.Range(0, m_Panels.Count); i < m_Panels.Count; i++)
            {
                var list = m_Panels[i].panelDontUseNumbers;
                if (list.IndexOf(number) != -1)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Uniform pick from the pool; the modulo keeps the index in range when Random.value
        /// returns exactly 1. The pool must not be empty here.
        /// </summary>
        private int RandomGetNumber()
        {
            int callNumber = m_CanUseNumber[((int)(UnityEngine.Random.value * m_CanUseNumber.Count)) % m_CanUseNumber.Count];
            return callNumber;
        }

        /// <summary>
        /// 1、获取要去缺少选最少的一条line
        /// 2、返回需要叫到的数字
        /// </summary>
        /// <param name="pannelIndex">Panel index.</param>
        private int GetNumberForSmallProbabilityToBingo(int pannelIndex)
        {
            // Returns a number that would help a nearly complete line: lines are sorted by how
            // many Nomal nodes remain, and only lines with 3 or fewer open nodes are candidates.
            if (m_Panels[pannelIndex].bingoShape == null)
            {
                return -1;
            }
            var bingoLines = m_Panels[pannelIndex].bingoShape;

            var items = new List<ShapeItem>();

            // Tracks the largest open count across all lines.
            int maxUnSelect = 0;
            for (int i = 0; i < bingoLines.Count; i++)
            {
                int uncount = GetUnSelectCount(bingoLines[i]);
                if (uncount > maxUnSelect)
                {
                    maxUnSelect = uncount;
                }
                var item = new ShapeItem(bingoLines[i], uncount);

                items.Add(item);
            }

            // If even the emptiest line has fewer than 3 open nodes, no number is suggested.
            if (maxUnSelect < 3)
            {
                return -1;
            }

            // Ascending order puts the lines closest to a bingo first.
            items.Sort((ShapeItem a, ShapeItem b) =>
            {
                return a.unselectCount.CompareTo(b.unselectCount);
            });

            // Stops at the first line with more than 3 open nodes, since all later lines have at
            // least as many. Each candidate line gets one random node pick; e.g. a line with 2
            // open nodes may hit a selected node and move on.
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].unselectCount > 3)
                {
                    return -1;
                }

                // The picked node must still be unselected and its number still in the pool.
                var tempNode = items[i].line[UnityEngine.Random.Range(0, items[i].line.Count)];
                if (tempNode.itemState != ItemState.Selected && m_CanUseNumber.IndexOf(tempNode.number) != -1)
                {

                    return tempNode.number;
                }
            }

            return -1;
        }

        /// <summary>
        /// 获取一条线中数字还是Nomal状态的个数
        /// </summary>
        /// <param name="line">Line.</param>
        private int GetUnSelectCount(List<BingoGirdNode> line)
        {
            // Counts only nodes whose state is Nomal.
            int count = 0;
            for (int i = 0; i < line.Count; i++)
            {
                if (line[i].itemState == ItemState.Nomal)
                {
                    count++;
                }
            }
            return count;
        }

        //随机在卡牌中选择
        private int CallNumberInCard()
        {
            int callNumber = -1;
            // Only every m_CallCarNumberStep-th call returns a card number; the others return -1,
            // so GetNextNumber falls back to a random draw.
            m_ChangeBallNumberCount++;

            // With 4 cards the step is 4, so every fourth call picks from a card.
            if (m_ChangeBallNumberCount == m_CallCarNumberStep[m_Panels.Count - 1])
            {
                m_ChangeBallNumberCount = 0;
                callNumber = GetNumberInPanel(m_CanUseNumber);
            }

            return callNumber;
        }

        //根据牌面数获取所有可以用到数字个数，个数不重复
        private int GetCanUseNuberForPanelCount()
        {
            // Collects the distinct numbers of all unselected nodes across panels; a number on two
            // cards counts once.
            var numberItems = new List<int>();

            for (int i = 0; i < m_Panels.Count; i++)
            {
                var allGridList = m_Panels[i].GetAllUnSelectGridNodes();
                foreach (var girdNode in allGridList)
                {
                    if (numberItems.IndexOf(girdNode.number) == -1)
                    {
                        numberItems.Add(girdNode.number);
                    }
                }
            }
            return numberItems.Count;
        }

        /// <summary>
        /// Returns the number of the first diamond node on the cards, about 40 percent of the time,
        /// and only while that number is still in the pool.
        /// </summary>
        private int GetdiamonNumber(List<int> m_CanUseNumber)
        {
            int callNumber = -1;
            if (m_CanUseNumber == null || m_CanUseNumber.Count < 1)
            {
                return callNumber;
            }

            // Floor of value times 10 gives 0 to 9 for most draws; only 0 to 3 go on, so about 60
            // percent of calls return -1 here.
            if (Mathf.FloorToInt(UnityEngine.Random.value * 10) > 3)
            {
                return callNumber;
            }

            // Only the first diamond found is considered, scanning panels in order.
            var nodes = GetNodesByType(ItemType.Diamond);
            if (nodes.Count < 1)
            {
                return callNumber;
            }

            // An already-called diamond number is not called again.
            if (m_CanUseNumber.IndexOf(nodes[0].number) == -1)
            {
                return callNumber;
            }

            callNumber = nodes[0].number;
            return callNumber;
        }

        /// <summary>
        /// Picks a random panel and returns a random number from its panelDontUseNumbers that is
        /// still in the pool. Panels with no such number are dropped and another is tried, so -1
        /// comes back only when no panel has one.
        /// </summary>
        private int GetNumberInPanel(List<int> allCanUseNumbers)
        {
            var panels = new List<BingoTimeGamePanelCtrl>();
            for (int i = 0; i < m_Panels.Count; i++)
            {
                panels.Add(m_Panels[i]);
            }
            List<int> numbers = null;
            while (panels.Count > 0)
            {
                // Value times 10 modulo count picks the panel; with 3 panels the indices 0, 1 and
                // 2 come up for 4, 3 and 3 of the ten buckets.
                BingoTimeGamePanelCtrl panel = panels[(int)(UnityEngine.Random.value * 10) % panels.Count];
                numbers = GetCanUseNumbers(allCanUseNumbers, panel.panelDontUseNumbers);
                if (numbers != null && numbers.Count > 0)
                {
                    break;
                }
                panels.Remove(panel);
            }

            // Every panel was tried without a match.
            if (numbers == null || numbers.Count < 1)
            {
                return -1;
            }
            return numbers[(int)(UnityEngine.Random.value * numbers.Count) % numbers.Count];
        }

        /// <summary>
        /// Returns the entries of Numbers that also appear in useNumberSources, in Numbers' order;
        /// an empty list when either input is null or empty.
        /// </summary>
        private List<int> GetCanUseNumbers(List<int> useNumberSources, List<int> Numbers)
        {
            var result = new List<int>();
            // An empty result rather than null lets callers check Count without a null test.
            if (useNumberSources == null || useNumberSources.Count < 1 || Numbers == null || Numbers.Count < 1)
            {
                return result;
            }

            for (int i = 0; i < Numbers.Count; i++)
            {
                if (useNumberSources.IndexOf(Numbers[i]) != -1)
                {
                    result.Add(Numbers[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取所有面板中类型(康定灯泡、随机崩起的道具)相同的节点
        /// </summary>
        /// <returns>The nodes by type.</returns>
        /// <param name="type">Type.</param>
        public List<BingoGirdNode> GetNodesByType(ItemType type)
        {
            // Gathers matching nodes from every panel in panel order, which GetdiamonNumber relies
            // on when it takes the first.
            var results = new List<BingoGirdNode>();

            for (int i = 0; i < m_Panels.Count; i++)
            {
                var items = m_Panels[i].GetNodesByType(type);
                if (items.Count > 0)
                {
                    foreach (var value in items)
                    {
                        results.Add(value);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// 获取所有面板中数字相同的节点
        /// </summary>
        /// <returns>The nodes by number.</returns>
        /// <param name="number">Number.</param>
        public List<BingoGirdNode> GetNodesByNumber(int number)
        {
            // Collects matching nodes from all panels in panel order.
            var results = new List<BingoGirdNode>();

            for (int i = 0; i < m_Panels.Count; i++)
            {
                // The false flag is passed through to each panel unchanged.
                var items = m_Panels[i].GetNodesByNumber(number, false);
                if (items.Count > 0)
                {
                    foreach (var value in items)
                    {
                        results.Add(value);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Takes a 1-based panel id; page p holds ids 2p-1 and 2p, so page 2 covers ids 3 and 4.
        /// </summary>
        public bool isCurentPage(int pageIndex)
        {
            // True only when the id falls on the page now showing.
            if (pageIndex > (m_PanelCurrentPage - 1) * 2 && pageIndex <= m_PanelCurrentPage * 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 容器选中数字回颁
        /// </summary>
        /// <param name="number">数字</param>
        /// <returns>如果点击成功返回 TRUE 否则返回false </returns>
        protected virtual bool OnPanelSelectNumber(int number)
        {
            // Any tap on a card stops auto-select first, even a correct one.
            CloseAutoSelectNumber();
            bool result = false;
            if (number == currentNumber)
            {
                // Delayed so the panel's own daub handling runs before the power-up charge
                // advances.
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    UpDateToolsCharge();
                }, 0.1f);

                // Auto-advances only when fewer than two entries across panels still list the
                // number; while another card still needs it, the call stays.
                if (GetPanelsEquelCurrentNumberCount() < 2 && canAutoChangeNumber)
                {
                    ChangeTargetNumber(-1);
                }


                result = true;
            }
            else
            {
                // A wrong tap costs 3 seconds only while the called number is still undaubed
                // somewhere; once it is fully daubed, a wrong tap only plays a sound.
                if (!CheckCanChangeNumber())
                {
                    SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.bad_daub);
                    result = false;
                    m_GameUseTime += 3;
                    BingoToolUiCtrl.instance.ShowTimeReduceEffect(3);
                }
                else
                {
                    SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.daub_wrong);
                }
            }
            return result;
        }

        /// <summary>
        /// 游戏开始鱼道盒子生成，奖励钻石 
        /// </summary>
        private void GameStartCreateDiamon()
        {
            // Each panel runs its own start-up actions before bonus items are placed.
            for (int i = 0; i < m_Panels.Count; i++)
            {
                m_Panels[i].GameStartAutoOpreation();
            }

            // Half the rounds get a box on a random card.
            if (UnityEngine.Random.value < 0.5f)
            {
                GameStartCreteBox();
            }

            // Diamond chance in percent by diamonds already earned: 0 earned is 100, 1 is 50, 2 is
            // 10, 3 is 5, 4 is 1. The earned count is used as the index, so it must stay within 0
            // to 4.
            int[] possibilities = { 100, 50, 10, 5, 1 };
            if (UnityEngine.Random.value * 100 > possibilities[PlayerDataMannager.playerGameDiamonCount])
            {
                return;
            }
            int count2 = UnityEngine.Random.Range(0, m_Panels.Count);
            // Cards at index 0 and 1 are on page 1, which is the page showing at start.
            bool isCurrentPage2 = count2 + 1 <= 2;
            m_Panels[count2].RealCreateSmallTools(ItemType.Diamond, isCurrentPage2);// true :在面板1或2上生成；false：在面板2之后生成
        }

        /// <summary>
        /// Places a Box item on a random card; the flag is true for the first page.
        /// </summary>
        private void GameStartCreteBox()
        {
            int count = UnityEngine.Random.Range(0, m_Panels.Count);
            bool isCurrentPage = count + 1 <= 2;
            m_Panels[count].RealCreateSmallTools(ItemType.Box, isCurrentPage);// true :在面板1或2上生成；false：在面板2之后生成
        }

        /// <summary>
        /// Same placement as the box, for the ZhuanShi item type.
        /// </summary>
        private void GameStartCreteZhuanShi()
        {
            int count = UnityEngine.Random.Range(0, m_Panels.Count);
            bool isCurrentPage = count + 1 <= 2;
            m_Panels[count].RealCreateSmallTools(ItemType.ZhuanShi, isCurrentPage);// true :在面板1或2上生成；false：在面板2之后生成
        }

        /// <summary>
        /// 使用道具
        /// </summary>
        private void GameUseTool()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.powerup_use);

            // The four auto-select tools daub 1 to 4 random cells and are always charged.
            if (m_CurrentUseToolsType == ItemType.AutoSelect1)
            {
                AutoSelect(1);
                PlayerDataMannager.ChangeToolsCount(m_CurrentUseToolsType, -1);
                return;
            }

            if (m_CurrentUseToolsType == ItemType.AutoSelect2)
            {
                AutoSelect(2);
                PlayerDataMannager.ChangeToolsCount(m_CurrentUseToolsType, -1);
                return;
            }

            if (m_CurrentUseToolsType == ItemType.AutoSelect3)
            {
                AutoSelect(3);
                PlayerDataMannager.ChangeToolsCount(m_CurrentUseToolsType, -1);
                return;
            }

            if (m_CurrentUseToolsType == ItemType.AutoSelect4)
            {
                AutoSelect(4);
                PlayerDataMannager.ChangeToolsCount(m_CurrentUseToolsType, -1);
                return;
            }


            // Other tools target a random card and are only charged when UseTools reports success.
            int count = UnityEngine.Random.Range(0, m_Panels.Count);
            // Index range of the current page; with 3 cards on page 2 this is index 2 only, since
            // GetPanelMax returns 3.
            bool isCurrentPage = (count >= ((m_PanelCurrentPage - 1) * 2) && count <= (GetPanelMax() - 1));
            if (m_Panels[count].UseTools(m_CurrentUseToolsType, null, isCurrentPage))
            {
                PlayerDataMannager.ChangeToolsCount(m_CurrentUseToolsType, -1);
            }
        }

        /// <summary>
        /// 自动选择count 个灯泡
        /// </summary>
        /// <param name="count">Count.</param>
        public void AutoSelect(int count)
        {
            // Picks a random card count times, so one card can be chosen more than once; 0 does
            // nothing.
            if (count == 0)
            {
                return;
            }

            // Each pick asks its card to daub one cell after a 1 second delay.
            for (int i = 0; i < count; i++)
            {
                int index = UnityEngine.Random.Range(0, m_Panels.Count);
                // Same current-page test as GameUseTool, written with the exclusive bound.
                bool isCurrentPage = (index >= ((m_PanelCurrentPage - 1) * 2) && index < (GetPanelMax()));
                m_Panels[index].AutoDeleaySelect(1.0f, null, isCurrentPage);
            }
        }

        /// <summary>
        /// 关闭游戏界面 (可重载子类实现特别的游戏逻辑)
        /// </summary>
        public virtual void CloseUI()
        {
            // Closes the whole GameMain screen, which runs OnDestroy.
            SingleObject<UIManager>.instance.Close(UIType.GameMain);
        }

        /// <summary>
        /// 游戏结束 (游戏超时、使用火箭都会调用此方法)
        /// </summary>
        public virtual void DoGameOver(bool isDirctToGameSumary = false)
        {
            // The bingo total is saved before the reading UI shows the game over flow.
            UpDateAllBingoCount();
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.round_over);
            BingoTimeReadingUICtrl.instance.DoGameOver(isDirctToGameSumary);
        }

        /// <summary>
        /// 增加时间
        /// </summary>
        /// <param name="count">Count.</param>
        public void AddTime(int count, bool isShowReading = true)
        {

            // With the reading, a go countdown runs first and the callback restores PlayIng;
            // without it only the time changes and the state is left as is.
            if (isShowReading)
            {
                BingoTimeReadingUICtrl.instance.ShowReadGo(() =>
                {
                    BingoToolUiCtrl.instance.ShowTimeAddEffect(count);
                    PlayerDataMannager.gameState = GameState.PlayIng;
                    // Subtracts count plus one from elapsed time, so adding 5 gains 6 seconds of
                    // elapsed time.
                    m_GameUseTime -= (count + 1);
                    BingoToolUiCtrl.instance.ShowTime((int)(m_GameCanUseTime - m_GameUseTime));
                });
            }
            else
            {
                m_GameUseTime -= (count + 1);
                BingoToolUiCtrl.instance.ShowTime((int)(m_GameCanUseTime - m_GameUseTime));
            }


        }

        /// <summary>
        /// Fires the rocket on every card, flagged by whether the card is on the current page; 5
        /// seconds later it saves the bingo total and opens the summary screen.
        /// </summary>
        public virtual void UseHuoJian()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.rocket);
            int max = GetPanelMax();
            for (int i = 0; i < m_Panels.Count; i++)
            {
                // The same page test as AutoSelect, computed once per card.
                bool isCurrentPage = (i >= ((m_PanelCurrentPage - 1) * 2) && i < max);
                m_Panels[i].UseHuoJian(isCurrentPage);
            }

            // The delay gives the card effects time to play before the screen switches.
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                UpDateAllBingoCount();
                ColoseGameUI(UIType.BingoTimeSumary);
            }, 5);
        }

        /// <summary>
        /// Shows or hides the next-ball button.
        /// </summary>
        public virtual void ShowAndHidenNextBallButton(bool IsShow)
        {
            m_NetBallBtn.gameObject.SetActive(IsShow);
        }

        /// <summary>
        /// Exclusive end index of the cards on the current page: page 1 of any layout gives 2, and
        /// the last page gives 2(p-1)+1 with an odd card count. With 3 cards, page 2 gives 3.
        /// </summary>
        protected int GetPanelMax()
        {
            // An odd card count leaves one card on the last page.
            int add = (m_Panels.Count % 2 == 0) ? 2 : 1;
            if (m_PanelCurrentPage == m_PanelMaxPage)
            {
                return ((m_PanelCurrentPage - 1) * 2) + add;
            }
            return (m_PanelCurrentPage - 1) * 2 + 2;
        }

        /// <summary>
        /// Sums bingos per card into getAllBingoCount. A card with up to 4 adds its count. Above 4,
        /// 13 net of tool bingos adds 13, below 13 adds 4, and above 13 adds nothing. For example,
        /// 7 bingos with 1 from tools adds 4.
        /// </summary>
        public void UpDateAllBingoCount()
        {
            int tempCount = 0;
            for (int i = 0; i < m_Panels.Count; i++)
            {
                // Net bingos are bingoCount minus useBingoToolsCount; the card contributes by the
                // rule above.
                if (m_Panels[i].bingoCount > 4)
                {
                    if (m_Panels[i].bingoCount - m_Panels[i].useBingoToolsCount == 13)
                    {
                        tempCount += 13;
                    }
                    if (m_Panels[i].bingoCount - m_Panels[i].useBingoToolsCount < 13)
                    {
                        tempCount += 4;
                    }
                }
                else
                {
                    tempCount += m_Panels[i].bingoCount;
                }
            }
            PlayerDataMannager.getAllBingoCount = tempCount;
        }

        /// <summary>
        /// Opens the target screen first, then fades this one and closes GameMain after the close
        /// time, so the two screens overlap during the switch.
        /// </summary>
        public virtual void ColoseGameUI(GameAsset openUIType)
        {
            SingleObject<UIManager>.instance.OpenUI(openUIType, null, (GameObject obj) =>
             {
                 ColorAnimation.OnlyCanvasGroup(this.gameObject, PlayerDataMannager.UICloseAlpha, PlayerDataMannager.colseUIUseTime, ColorAnimation.LoopType.None);
                 SingleObject<SchudleManger>.instance.Schudle(() =>
                 {
                     SingleObject<UIManager>.instance.Close(UIType.GameMain);
                 }, PlayerDataMannager.colseUIUseTime);
             });
        }

        /// <summary>
        /// Ends without the usual delay; the guide's final step uses this.
        /// </summary>
        public void DoGameNoDelayOver()
        {
            UpDateAllBingoCount();
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.round_over);
            BingoTimeReadingUICtrl.instance.VidoBingoTimeGameOverNoDelay();
        }

        /// <summary>
        /// 新手引导的开始回调方法
        /// </summary>
        public virtual void StartGuide(int index)
        {
            // Guide step 3: blocks tapping on every card, calls the number in slot 14 of card 0,
            // and shows the guide arrow one second later.
            if (index == 3)
            {
                for (int i = 0; i < m_Panels.Count; i++)
                {
                    // Cards stay unclickable so only the guide arrow drives play.
                    m_Panels[i].gird.girdCanClick = false;
                }
                ChangeTargetNumber(m_Panels[0].panelNumber[14]);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    BingoTimeGuideUICtrl.instance.ShowArrowAndButton();
                }, 1);
            }
        }
        /// <summary>
        /// 新手引导的节点结束回调方法
        /// </summary>
        public virtual void EndGuide(int index)
        {
            // Steps 3 to 7 daub the step's cell on card 0 for the player; for steps up to 6 it
            // then calls the next guide number and resumes the guide after another second.
            if (index <= 7)
            {
                int currentNumber = GetSelectNumbert(index);
                // 0 means this step has no cell to daub, as with step 5.
                if (currentNumber != 0)
                {
                    var bingoBall = m_Panels[0].GetNodesByNumber(currentNumber, false)[0];
                    m_Panels[0].AutoSelectNode(bingoBall);
                }
                // Step 7 is the last numbered step, so no further number is called.
                if (index < 7)
                {
                    SingleObject<SchudleManger>.instance.Schudle(() =>
                    {
                        ChangeTargetNumber(GetGuideNexNumbert(index));
                        SingleObject<SchudleManger>.instance.Schudle(() =>
                        {
                            BingoTimeGuideUICtrl.instance.ContiuneTouristGuide();
                        }, 1);
                    }, 0.5f);
                }
            }
            // Two seconds after step 7, guide 25 starts with this screen as the callback target.
            if (index == 7)
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    TouristGuideManager.TouristGuide(25, this);
                }, 2);
            }
            // Finishing guide 25 ends the round at once.
            if (index == 25)
            {
                DoGameNoDelayOver();
            }
        }

        /// <summary>
        /// Cell to daub when a guide step ends: slots 14, 13, 11 and 10 of card 0 for steps 3, 4, 6
        /// and 7; 0 for other steps.
        /// </summary>
        private int GetSelectNumbert(int index)
        {
            int num = 0;
            if (index == 3)
            {
                num = m_Panels[0].panelNumber[14];
            }
            if (index == 4)
            {
                num = m_Panels[0].panelNumber[13];
            }
            if (index == 6)
            {
                num = m_Panels[0].panelNumber[11];
            }
            if (index == 7)
            {
                num = m_Panels[0].panelNumber[10];
            }
            return num;
        }

        /// <summary>
        /// Number called after a guide step: slot 13 after step 3, a number on no card after step
        /// 4, and slots 11 and 10 after steps 5 and 6; 0 for other steps.
        /// </summary>
        private int GetGuideNexNumbert(int index)
        {
            int num = 0;
            if (index == 3)
            {
                num = m_Panels[0].panelNumber[13];
            }
            if (index == 4)
            {
                num = GetNumberNotInPanne();
            }
            if (index == 5)
            {
                num = m_Panels[0].panelNumber[11];
            }
            if (index == 6)
            {
                num = m_Panels[0].panelNumber[10];
            }
            return num;
        }


        /// <summary>
        /// Returns the lowest number from 1 to 75 that is on no card, or -1 if every number
        /// appears.
        /// </summary>
        protected int GetNumberNotInPanne()
        {
            for (int i = 1; i < 76; i++)
            {
                if (!NumberIsInPanels(i))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Asks every card to daub the given number; a card without it is left to its own handling.
        /// </summary>
        public void AutoSelectNumber(int number)
        {
            for (int i = 0; i < m_Panels.Count; i++)
            {
                m_Panels[i].AutoSelectBallByNumber(number);
            }
        }

        /// <summary>
        /// True if any card holds the number; a null list from a panel counts as absent.
        /// </summary>
        public bool NumberIsInPanels(int number)
        {
            for (int i = 0; i < m_Panels.Count; i++)
            {
                var tempList = m_Panels[i].GetNodesByNumber(number, false);
                if (tempList != null && tempList.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Simulation coroutine: plays the given number of rounds with carCount cards, paying
        /// carCount diamonds per round and adding each round's bingos back. It logs every round and
        /// then a histogram of bingos per round.
        /// </summary>
        protected virtual IEnumerator StartTest(int times, int carCount, int startDiamon)
        {
            // Clears all saved PlayerPrefs data before the run.
            PlayerPrefs.DeleteAll();
            int nowTimes = 0;
            int[] bingoShowList = new int[30];

            float callNumberSpeed = 3.5f;
            while (nowTimes < times)
            {
                nowTimes++;

                // The run stops early once diamonds cannot cover a round.
                if (startDiamon < carCount) break;

                startDiamon -= carCount;

                var panelNumbers = new List<List<int>>();
                for (int i = 0; i < carCount; i++)
                {
                    panelNumbers.Add(CreateUseNumbers());
                }
                //生成结束
                //开始游戏获取数字
                //根据当前使用的卡牌获取获取叫牌池大小
                int callBallNubmerCount = Mathf.CeilToInt(PlayerDataMannager.CardToCanUseTime[carCount - 1] / callNumberSpeed);
                // A quarter of the calls, rounded up, are taken from the cards themselves; with 18
                // calls that is 5.
                int callPanelNumberTimes = Mathf.CeilToInt(callBallNubmerCount * 1.0f / 4f);

                var callNumbers = new List<int>();
                // Card numbers go in first, then the list is topped up with random distinct
                // numbers.
                callNumbers.AddRange(GetNubmers(panelNumbers, callPanelNumberTimes));

                // Keeps requesting batches of 70 until enough distinct numbers are collected,
                // skipping repeats.
                while (callNumbers.Count < callBallNubmerCount)
                {
                    // Random numbers for the top-up, requested with bounds 1 and 76.
                    var list = PlayerDataMannager.CreateNumbersForRange(1, 76, 70, true);
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (callNumbers.Count == callBallNubmerCount)
                        {
                            break;
                        }
                        if (callNumbers.IndexOf(list[i]) != -1)
                        {
                            continue;
                        }
                        callNumbers.Add(list[i]);
                    }
                }
                //游戏开始
                var shapes = new List<BingoShape>();
                for (int i = 0; i < panelNumbers.Count; i++)
                {
                    var shape = new BingoShape(5, 5);
                    shape.InitShapeNumber(panelNumbers[i]);
                    shapes.Add(shape);
                }

                int shapeBingoCount = 0;

                // Each card is marked with the calls and the free centre cell, scored, and then
                // cleared.
                for (int i = 0; i < shapes.Count; i++)
                {
                    //设置中间为选中状态
                    shapes[i].shape[2, 2].isSelect = true;
                    shapes[i].SetShapeState(callNumbers);
                    var bingoList = shapes[i].GetShapeBingo();
                    if (bingoList.Count > 0)
                    {
                        shapeBingoCount += bingoList.Count;
                    }
                    shapes[i].ClearnState(false);
                }

                // Bingo count is the round's payout in diamonds.
                startDiamon += shapeBingoCount;

                Debug.Log("[times:" + nowTimes + "] [bingo count:" + shapeBingoCount + "] [startDiamon:" + startDiamon + "] ");
                // The histogram has 30 slots, indexed by bingos per round.
                bingoShowList[shapeBingoCount] = bingoShowList[shapeBingoCount] + 1;
                yield return null;
            }
            string temp = "->>>the test reulst: ";
            for (int i = 0; i < bingoShowList.Length; i++)
            {
                temp = temp + "[" + i + ":" + bingoShowList[i] + "] ";
            }
            Debug.Log(temp);
        }

        /// <summary>
        /// Shuffles the card list and each card's numbers, then takes distinct numbers in that
        /// order until count is reached or the cards run out.
        /// </summary>
        private List<int> GetNubmers(List<List<int>> soruce, int count)
        {
            // Shuffling first makes the chosen card numbers differ between rounds.
            CommonTools.RandomConfuseList<List<int>>(soruce);
            var result = new List<int>();
            foreach (var value in soruce)
            {
                CommonTools.RandomConfuseList<int>(value);
                for (int i = 0; i < value.Count; i++)
                {
                    if (result.Count == count)
                    {
                        return result;
                    }
                    if (result.IndexOf(value[i]) != -1)
                    {
                        continue;
                    }
                    result.Add(value[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a test card column by column: five numbers per column, with ranges starting at 1,
        /// 16, 31, 46 and 61.
        /// </summary>
        protected virtual List<int> CreateUseNumbers()
        {
            var result = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                // The column start, with the upper argument 15 above it; column 2 passes 31 and
                // 46.
                int tempMin = i * 15 + 1;
                var current = PlayerDataMannager.CreateNumbersForRange(tempMin, tempMin + 15, 5, true);
                result.AddRange(current);
            }

            return result;
        }
    }

}
