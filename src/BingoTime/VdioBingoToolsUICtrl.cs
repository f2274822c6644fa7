/*
 * Runs the ball strip and side controls of the video bingo screen. A newly called ball first plays
 * a pop animation in the show area through PlayBallStartShowAnimation. AddBall then slides it into
 * a row of at most five balls and destroys the oldest. The game controller's onChangeBallUseUp and
 * onAddNumber events, hooked up in ChildStart, switch between the power panel and the game-time
 * panel with its end button, and can offer a one-time add-ball button. One-off finger hints kept
 * in PlayerPrefs point at the menu and the game timer, and the power button opens the shop.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

namespace BingoTime
{
    /// <summary>
    /// 视讯Bingo游戏道具
    /// </summary>
    public class VdioBingoToolsUICtrl : BingoToolUiCtrl
    {
        /// <summary>
        /// 弹奏的BingoBall
        /// </summary>
        private Transform _showBall;
        /// <summary>
        /// 展示Ball的容器
        /// </summary>
        private Transform _uiBallContainer;
        /// <summary>
        /// 菜单按钮
        /// </summary>
        private Button _menuButton;
        /// <summary>
        /// 结束游戏按钮
        /// </summary>
        private Button _endGameButton;
        /// <summary>
        /// 游戏时间Obj
        /// </summary>
        private GameObject _gameTimeObj;
        /// <summary>
        /// 展示被Call够的个数
        /// </summary>
        private Text _numberLeftText;
        /// <summary>
        /// 增加了BingoBall容器
        /// </summary>
        private List<GameObject> _ballContainer = new List<GameObject>();
        /// <summary>
        /// 展示个数限制
        /// </summary>
        private int _containerMaxCount = 5;
        /// <summary>
        /// 展示小球移动距离
        /// </summary>
        private Vector3 _ballMoveDistance = Vector3.zero;
        /// <summary>
        /// 展示小球动画播放前的大小
        /// </summary>
        private Vector3 _ballStartShowScal = new Vector3(1.2f, 1.2f, 1.2f);
        /// <summary>
        /// 添加ballButton模板
        /// </summary>
        private GameObject _addBallButtonTemp;
        /// <summary>
        /// 是否展示增加ball的按钮
        /// </summary>
        private bool _isShowAddBallButton = true;
        /// <summary>
        /// 手指提示
        /// </summary>
        private GameObject _tipHand;
        /// <summary>
        /// 视频游戏逻辑管理器
        /// </summary>
        private VdioBingoGameUICtrl _vdioBingoGameUICtrl;
        /// <summary>
        /// 视讯阅读时间
        /// </summary>
        private VdioBingoReadingUICtrl _vdioBingoReadingUI;
        #region Overrde
        protected override void ChildAwake()
        {
            // Every child is found by a fixed path under this object, so renaming a child in the
            // prefab makes Find return null and the following GetComponent or gameObject access
            // throws.
            _uiBallContainer = transform.Find("BallContaner");
            _showBall = transform.Find("Ball");
            _menuButton = transform.Find("menu").GetComponent<Button>();
            _gameTimeObj = transform.Find("GameTime").gameObject;
            _endGameButton = _gameTimeObj.transform.Find("EndButton").GetComponent<Button>();
            _numberLeftText = transform.Find("NumberLeft").GetComponent<Text>();
            // The add-ball button is a hidden template under the ball show area; ShowAddBallButton
            // clones it each time it is offered.
            _addBallButtonTemp = _showBall.Find("AddBallButton").gameObject;
            _tipHand = transform.Find("Hand").gameObject;
            // m_Power comes from the base class and must already be assigned when ChildAwake runs.
            m_Power.Find("PowerTip/NoPower/AddPowerButton").GetComponent<Button>().onClick.AddListener(OnClickAddPower);
            _menuButton.onClick.AddListener(OnClickMenuButton);
            _endGameButton.onClick.AddListener(OnClickEndGame);
        }
        #endregion
        public void ShowLeftNumber(int count)
        {
            _numberLeftText.text = count.ToString();
        }
        /// <summary>
        /// 自动换号
        /// </summary>
        private void OnChangeBallUseUp()
        {
            // Once the add-ball button has been used, the panels switch after a fixed half second.
            // Otherwise the switch waits one second longer than the button, which itself waits for
            // the call speed capped at 3 s. For example, a speed of 5 gives the button at 3 s and
            // the panel switch at 4 s; a speed of 2 gives 2 s and 3 s.
            float timer = 0.5f;
            if (_isShowAddBallButton)
            {
                timer = Mathf.Min(PlayerDataMannager.callNumberSpeedToTime, 3f) + 1f;
            }
            SingleObject<SchudleManger>.instance.Schudle(
                    () =>
                    {
                        // Hides the power panel and shows the game-time panel with its end button,
                        // together with the reading UI's buy button; OnAddNumber reverses exactly
                        // these steps.
                        m_Power.gameObject.SetActive(false);
                        TimeTipShowHand();
                        _gameTimeObj.SetActive(true);
                        _vdioBingoReadingUI.ShowBuyHuoButton();
                    },
                    timer);

            if (_isShowAddBallButton)
            {
                SingleObject<SchudleManger>.instance.Schudle(
                    () =>
                    {
                        ShowAddBallButton();
                    },
                    Mathf.Min(PlayerDataMannager.callNumberSpeedToTime, 3f));
            }
        }
        /// <summary>
        /// 手动选号
        /// </summary> 
        /// <param name="count"></param>
        private void OnAddNumber(int count)
        {
            // Undoes OnChangeBallUseUp: the buy button is hidden, the power panel returns and the
            // game-time panel goes away.
            _vdioBingoReadingUI.HideenBuyHuoJianButton();
            m_Power.gameObject.SetActive(true);
            _gameTimeObj.SetActive(false);
        }
        protected override void ChildStart()
        {
            // One row slot is the ball's UI width in world units plus a 10% gap. For example, a
            // width of 100 with a rate of 0.01 gives 1 + 0.1 = 1.1 world units between balls.
            var ballSize = m_BallShowPos.GetComponent<RectTransform>().sizeDelta;
            _ballMoveDistance = new Vector3(
                    ballSize.x * PlayerDataMannager.localToWroldRate.x + ballSize.x * 0.1f * PlayerDataMannager.localToWroldRate.x,
                    0, 0);
            ShowTipMuenButton();
            // The casts require the current game and reading controllers to be the video variants;
            // any other type throws InvalidCastException here.
            _vdioBingoGameUICtrl = (VdioBingoGameUICtrl)BingoGameUiCtrl.instance;
            _vdioBingoReadingUI = (VdioBingoReadingUICtrl)BingoTimeReadingUICtrl.instance;
            // Subscribed in Start rather than Awake so that the controller singletons already
            // exist.
            _vdioBingoGameUICtrl.onChangeBallUseUp += OnChangeBallUseUp;
            _vdioBingoGameUICtrl.onAddNumber += OnAddNumber;
        }
        /// <summary>
        /// 第一次进入游戏提示按钮位置
        /// </summary>
        private void ShowTipMuenButton()
        {
            // The key is written before the hint is shown, so the menu hint appears only once per
            // PlayerPrefs store; it hides after 10 s or when the menu is tapped.
            if (!PlayerPrefs.HasKey("vdioBingoShowTipMuen"))
            {
                PlayerPrefs.SetInt("vdioBingoShowTipMuen", 1);
                ShowTipHandPos(_menuButton.transform.position);
                SingleObject<SchudleManger>.instance.Schudle(
                    () =>
                    {
                        HiddenTipHand();
                    },
                    10f);
            }
        }

        /// <summary>
        /// 播放Ball开始动画
        /// </summary>
        public void PlayBallStartShowAnimation(GameObject numberBall)
        {
            // Parenting with worldPositionStays false and then setting the world position places
            // the ball exactly on the create point, whatever the parent's transform.
            numberBall.transform.SetParent(_showBall, false);
            numberBall.transform.position = m_BallAnimaTionCreatePos.position;
            numberBall.transform.localScale = _ballStartShowScal;
            numberBall.GetComponent<Animation>().Play("VdioNumberBall");
        }
        /// <summary>
        /// 添加ball
        /// </summary>
        /// <param name="numberBall"></param>
        public void AddBall(GameObject numberBall)
        {
            // Plain SetParent keeps the ball's current world position, so it starts moving from
            // wherever the start animation left it.
            numberBall.transform.SetParent(_uiBallContainer);
            // Index 0 holds the newest ball, so ball i's target is the destroy position plus i
            // slot widths.
            _ballContainer.Insert(0, numberBall);
            for (int i = 0; i < _ballContainer.Count; i++)
            {
                // Copies of the index and the ball are taken so that each scheduled closure keeps
                // its own values.
                int temp = i;
                GameObject tempBall = _ballContainer[i];
                SingleObject<SchudleManger>.instance.Schudle(
                    () =>
                    {
                        Vector3 desPos = m_BallAnimaTionDestroyPos.position + _ballMoveDistance * temp;
                        iTween.LinerMoveTo(tempBall, desPos, 1f);
                        iTween.LinerScaleTo(tempBall, Vector3.one, 1f);
                        tempBall.GetComponent<Animation>().Play("VdioBallRotation");
                    },
                   0.1f * (_ballContainer.Count - 1) - 0.1f * i);
            }
            // The check comes after the loop, so an extra sixth ball is still moved one slot
            // further before it leaves the list.
            int count = _ballContainer.Count;
            if (count > _containerMaxCount)
            {
                GameObject temp = _ballContainer[count - 1];
                _ballContainer.RemoveAt(count - 1);
               // Destruction waits 1 s, the length of the move tween; the null check covers a ball
               // already destroyed by then.
               SingleObject<SchudleManger>.instance.Schudle
                    (
                        () =>
                         {
                             if (temp != null)
                             {
                                 Destroy(temp);
                             }
                         }, 1f
                    );
            }
        }
        /// <summary>
        /// 菜单事件
        /// </summary>
        private void OnClickMenuButton()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            SingleObject<UIManager>.instance.OpenUI(UIType.VdioBingoSetUI);
            // Only a running game is paused. Other states, such as GameOver, are left unchanged
            // when the menu opens.
            if (PlayerDataMannager.gameState == GameState.PlayIng)
            {
                PlayerDataMannager.gameState = GameState.Stop;
            }
            HiddenTipHand();
        }
        /// <summary>
        /// 提示显示手指
        /// </summary>
        public void ShowTipHandPos(Vector3 pos)
        {
            _tipHand.SetActive(true);
            _tipHand.transform.position = pos;
        }
        public void HiddenTipHand()
        {
            _tipHand.SetActive(false);
        }
        /// <summary>
        /// 时间提示
        /// </summary>
        private void TimeTipShowHand()
        {
            // The game-time hint keeps reappearing on each panel switch until TimeTipHiddenHand
            // stores its key, which only ending the game does.
            if (!PlayerPrefs.HasKey("vdioBingoShowTipHand"))
            {
                ShowTipHandPos(_gameTimeObj.transform.position);
            }
        }
        private void TimeTipHiddenHand()
        {
            PlayerPrefs.SetInt("vdioBingoShowTipHand", 1);
            HiddenTipHand();
        }
        /// <summary>
        /// 结束游戏
        /// </summary>
        private void OnClickEndGame()
        {
            TimeTipHiddenHand();
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            // The state is set to GameOver before DoGameOver so that code reacting to the game
            // over already sees it.
            PlayerDataMannager.gameState = GameState.GameOver;
            _vdioBingoGameUICtrl.DoGameOver(false);
        }

        /// <summary>
        /// 展示增加Ball按钮
        /// </summary>
        public void ShowAddBallButton()
        {
            GameObject temp = Instantiate(_addBallButtonTemp);
            temp.transform.SetParent(_showBall, false);
            temp.SetActive(true);
            // The listener captures this clone, so a click destroys only its own copy while the
            // template stays hidden.
            temp.GetComponent<Button>().onClick.AddListener(
                    () =>
                    {
                        OnClickAddBallButton(temp);
                    }
                );
        }
        /// <summary>
        /// 增加Ball按钮响应
        /// </summary>
        /// <param name="obj"></param>
        private void OnClickAddBallButton(GameObject obj)
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            // Clearing the flag stops further add-ball buttons and shortens later panel switches
            // to 0.5 s.
            _isShowAddBallButton = false;
            _vdioBingoReadingUI.ShowBuyAddBall();
            if (obj != null)
            {
                Destroy(obj);
            }
        }
        /// <summary>
        /// 增加道具
        /// </summary>
        private void OnClickAddPower()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimeShop, null,
                (obj) =>
                {
                    BingoShopUICtrl shopuictrl = obj.GetComponent<BingoShopUICtrl>();
                    // After a purchase in the shop, the game controller rebuilds its list of
                    // usable tools.
                    shopuictrl.onBuyFinish =
                        () =>
                        {
                            _vdioBingoGameUICtrl.InitCanuseTools();
                        };
                });
        }
    }
}
