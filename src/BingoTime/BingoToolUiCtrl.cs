/*
 * Drives the in-game HUD of a bingo round: the drawn-number ball display, floating reward pop-ups,
 * the five-slot diamond bonus with its 24-hour countdown, the round timer and the power-up charge
 * and cool-down gauge. Awake resolves every child by fixed path and hides the FlyObj templates and
 * marker transforms. It then lets a subclass hook in through ChildAwake, and InitToolsUI restores
 * the bonus panel from PlayerDataMannager. Pop-ups are cloned from the hidden templates into
 * TempObjParent, animated with iTween and ColorAnimation, and destroyed by delayed callbacks
 * queued on SchudleManger, so those delays set their lifetimes. Update spins the ball background
 * and refreshes the bonus countdown about once a second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using LuaFramework;

namespace BingoTime
{
    /// <summary>
    /// Subclasses extend setup through ChildAwake and ChildStart, which run after this class's own
    /// Awake lookups and Start work, and can use the protected ball transforms and m_Power.
    /// </summary>
    public class BingoToolUiCtrl : MonoBehaviour
    {

        #region 布局用组件
        private const int m_BallPrefabsCount = 5;
        /// <summary>
        /// Indexed by (int)BallColor in CreateBall, so the child order under Ballprefabs must
        /// follow the BallColor enum order; InitToolsUI fills all five slots from the first five
        /// children.
        /// </summary>
        protected GameObject[] m_BallPrefabs = new GameObject[m_BallPrefabsCount];
        /// <summary>
        /// Marks where the current ball sits; Awake hides it, so balls are parented to its parent
        /// and only copy its position.
        /// </summary>
        protected Transform m_BallShowPos = null;
        //小球旋转速度
        private Vector3 m_BallBackgroundRotaSpeed = new Vector3(0, 0, -30);

        protected Transform m_BallAnimaTionCreatePos = null;
        protected Transform m_BallAnimaTionDestroyPos = null;
        private Transform m_BallBackGround = null;
        /// <summary>
        /// Set by RotaBallBackground and read every frame in Update.
        /// </summary>
        private bool m_BallBackgroundIsRota;
        /// <summary>
        /// The ball now on display; ShowCurrentNumber destroys it when a newer ball takes its
        /// place.
        /// </summary>
        private Transform m_CurrentBall = null;

        //目标码球缩放比例
        private Vector3 m_BallTargetBallStartScale = new Vector3(2.0f, 2.0f, 1.0f);

        //下标从ui底部开始创建
        public Transform moveSelecdStartPos = null;

        /// <summary>
        /// Assigned in Awake, so with several controllers it refers to whichever awoke last.
        /// </summary>
        public static BingoToolUiCtrl instance = null;
        public GameObject coinPrefab;
        public GameObject xpPrefab;
        public GameObject diamonPrefab;
        public GameObject addXpPrefab;
        public GameObject addCoinPrefab;
        public GameObject bingoEffectPrefab;
        public GameObject bingoPrefab;
        public GameObject boxPrefab;
        public GameObject addTimePrefab;
        public GameObject auto1Prefab;
        public GameObject auto2Prefab;
        public GameObject auto3Prefab;
        public GameObject auto4Prefab;
        public GameObject zhuanShiPrefab;

        /// <summary>
        /// Parent for every temporary pop-up clone.
        /// </summary>
        private Transform m_TempObjParent;

        /// <summary>
        /// Moment the first bonus diamond was taken, restored from the tick count stored in
        /// PlayerGetFirstGetGameDiamonTime; the countdown is measured from it.
        /// </summary>
        private DateTime m_FirstGetDiaminTime = DateTime.Now;
        private Transform m_BunsPooL;
        private Transform m_BunsDiamonList;
        private Text m_BunsTimeText;
        /// <summary>
        /// Remaining bonus time, m_TotalTimeSpan minus the time elapsed since m_FirstGetDiaminTime;
        /// at or below zero the bonus resets.
        /// </summary>
        private TimeSpan m_BunsTimeSpan = TimeSpan.MinValue;
        private TimeSpan m_TotalTimeSpan = new TimeSpan(24, 0, 0);
        /// <summary>
        /// Gates the countdown refresh in Update.
        /// </summary>
        private bool m_IsShowBunsTime = false;
        /// <summary>
        /// Seconds accumulated since the countdown text was last refreshed.
        /// </summary>
        private float m_CurrentBounUpTextTime;
        private Text m_BunsCoinText;
        private Color m_HueColor = new Color(0.3f, 0.3f, 0.3f, 1);
        private Text m_BunsAddCoinText;

        /// <summary>
        /// Exposes the gauge's Background/Image transform, the same object whose Image is
        /// m_PowerIcon.
        /// </summary>
        public Transform powerIcon
        {
            get
            {
                return m_PowerCoin;
            }
        }

        protected Transform m_Power;
        private Transform m_PowerCoin;
        private Transform m_PowerTips;
        private Slider m_ChargingSlider;
        private Slider m_CoolDownSlider;
        private Image m_NoPowerImage;
        private Image m_PowerIcon;
        /// <summary>
        /// Item type last passed to ChangeToolsIcon; ChangePowerIcon uses it to pick the charging
        /// icon.
        /// </summary>
        private ItemType m_CurrentType;

        private Text m_TimeText;
        private Transform m_ReduceTimeEffect;
        private Transform m_AddTimeEffect;
        private Button m_BackHomeBtn;

        private Transform m_BingoEffectParent;
        /// <summary>
        /// Filled from BingoEffect's children in child order; ShowBingoEffect reads it with a
        /// 1-based index.
        /// </summary>
        private Transform[] m_BingoEffectPrefabs = new Transform[5];
        #endregion
        /// <summary>
        /// Every lookup uses a fixed child path, so a renamed or moved child breaks setup. FlyObj
        /// is deactivated after its children are captured, so the templates stay hidden and each
        /// clone must be activated explicitly. ChildAwake runs after all fields are resolved and
        /// before InitToolsUI.
        /// </summary>
        private void Awake()
        {
            instance = this;
            m_BallShowPos = transform.Find("Ball/Target");
            m_BallAnimaTionCreatePos = transform.Find("Ball/AnimaCreatePos");
            m_BallAnimaTionDestroyPos = transform.Find("Ball/AnimDestroyPos");
            m_BallBackGround = transform.Find("Ball/Background");
            moveSelecdStartPos = transform.Find("SelecdMoveStarPos");
            coinPrefab = transform.Find("FlyObj/Coin").gameObject;
            xpPrefab = transform.Find("FlyObj/Xp").gameObject;
            diamonPrefab = transform.Find("FlyObj/diamon").gameObject;
            addXpPrefab = transform.Find("FlyObj/AddXp").gameObject;
            addCoinPrefab = transform.Find("FlyObj/AddCoin").gameObject;
            bingoPrefab = transform.Find("FlyObj/Bingo").gameObject;
            boxPrefab = transform.Find("FlyObj/Box").gameObject;
            addTimePrefab = transform.Find("FlyObj/AddTime").gameObject;
            auto1Prefab = transform.Find("FlyObj/Auto1").gameObject;
            auto2Prefab = transform.Find("FlyObj/Auto2").gameObject;
            auto3Prefab = transform.Find("FlyObj/Auto3").gameObject;
            auto4Prefab = transform.Find("FlyObj/Auto4").gameObject;
            zhuanShiPrefab = transform.Find("FlyObj/ZhuanShi").gameObject;
            bingoEffectPrefab = transform.Find("FlyObj/BingoEffect").gameObject;

            m_TempObjParent = transform.Find("TempObjParent");
            transform.Find("FlyObj").gameObject.SetActive(false);

            m_BunsPooL = transform.Find("BunsPooL");
            m_BunsDiamonList = m_BunsPooL.Find("DiamondList");
            m_BunsTimeText = m_BunsPooL.Find("TimeText").GetComponent<Text>();
            m_BunsCoinText = m_BunsPooL.Find("Coin").GetComponent<Text>();
            m_BunsAddCoinText = m_BunsPooL.Find("AddCoinText").GetComponent<Text>();
            // AddCoinText stays hidden and serves as the template cloned by ShowBunsAddCoinEffect.
            m_BunsAddCoinText.gameObject.SetActive(false);

            m_Power = transform.Find("Power");
            m_PowerCoin = m_Power.Find("Background/Image");
            m_PowerTips = m_Power.Find("PowerTip");
            m_ChargingSlider = m_Power.Find("PowerUp").GetComponent<Slider>();
            m_CoolDownSlider = m_Power.Find("Cooling").GetComponent<Slider>();
            m_NoPowerImage = m_Power.Find("Background/NoPower").GetComponent<Image>();
            m_PowerIcon = m_PowerCoin.GetComponent<Image>();
            // Both bars start hidden; the power methods switch between them.
            m_ChargingSlider.gameObject.SetActive(false);
            m_CoolDownSlider.gameObject.SetActive(false);

            m_TimeText = transform.Find("GameTime/Time").GetComponent<Text>();
            m_ReduceTimeEffect = transform.Find("GameTime/TimeReduceEeffect");
            m_AddTimeEffect = transform.Find("GameTime/TimeAddEeffect");

            m_BackHomeBtn = transform.Find("BackHome").GetComponent<Button>();
            m_BackHomeBtn.onClick.AddListener(OnClickBackHomeBtn);

            m_BingoEffectParent = transform.Find("BingoEffect");

            // The three markers only supply positions, so they are kept out of view.
            m_BallShowPos.gameObject.SetActive(false);
            m_BallAnimaTionCreatePos.gameObject.SetActive(false);
            m_BallAnimaTionDestroyPos.gameObject.SetActive(false);

            ChildAwake();
            InitToolsUI();
        }

        protected virtual void ChildAwake()
        {

        }

        /// <summary>
        /// Restores the bonus panel from saved player data and caches the ball and bingo-effect
        /// templates.
        /// </summary>
        private void InitToolsUI()
        {

            m_BunsCoinText.text = PlayerGlobalData.GetMonoyString(PlayerDataMannager.PlayerGameCoinForDiamon, ',', 3);
            // No stored time means no diamond has been taken in the current bonus cycle, so the
            // countdown stays off.
            if (string.IsNullOrEmpty(PlayerDataMannager.PlayerGetFirstGetGameDiamonTime))
            {
                m_IsShowBunsTime = false;
                m_BunsTimeText.text = "00:00:00";
            }
            else
            {
                // The stored string is parsed as DateTime ticks; a first diamond taken 23 hours
                // ago leaves 1 hour, while 25 hours ago gives minus 1 hour and triggers the reset.
                m_FirstGetDiaminTime = new DateTime(long.Parse(PlayerDataMannager.PlayerGetFirstGetGameDiamonTime));
                m_BunsTimeSpan = m_TotalTimeSpan - (DateTime.Now - m_FirstGetDiaminTime);
                if (m_BunsTimeSpan.TotalSeconds <= 0)
                {
                    ResetBunsDiamonData();
                }
                else
                {
                    m_IsShowBunsTime = true;
                }
            }

            Transform tempPreFabParent = transform.Find("Ballprefabs");
            for (int i = 0; i < m_BallPrefabsCount; i++)
            {
                m_BallPrefabs[i] = tempPreFabParent.GetChild(i).gameObject;
            }
            // Collected diamonds lose their Hue overlay: with playerGameDiamonCount 2, slots 0 and
            // 1 show uncovered and slots 2 to 4 keep Hue. The count must not exceed DiamondList's
            // child count.
            for (int i = 0; i < PlayerDataMannager.playerGameDiamonCount; i++)
            {
                m_BunsDiamonList.GetChild(i).Find("Hue").gameObject.SetActive(false);
            }

            for (int i = 0; i < m_BingoEffectParent.childCount; i++)
            {
                m_BingoEffectPrefabs[i] = m_BingoEffectParent.GetChild(i);
            }
        }

        void Start()
        {
            // The background spins from the first frame.
            RotaBallBackground(true);
            ChildStart();
        }

        protected virtual void ChildStart()
        {

        }

        void Update()
        {
            if (m_BallBackgroundIsRota)
            {
                // Scaled by deltaTime, so the background turns 30 degrees per second around z
                // (clockwise on screen) at any frame rate.
                m_BallBackGround.Rotate(m_BallBackgroundRotaSpeed * Time.deltaTime);
            }

            if (m_IsShowBunsTime)
            {
                m_CurrentBounUpTextTime += Time.deltaTime;
                // The text refreshes on the first frame after more than one second has
                // accumulated, not exactly on each second.
                if (m_CurrentBounUpTextTime > 1)
                {
                    m_CurrentBounUpTextTime = 0;
                    m_BunsTimeSpan = m_TotalTimeSpan - (DateTime.Now - m_FirstGetDiaminTime);
                    // Each part is zero-padded to two digits, so 5 h 7 min 42 s shows as 05:07:42;
                    // days are not included in the text.
                    m_BunsTimeText.text = (m_BunsTimeSpan.Hours > 9 ? m_BunsTimeSpan.Hours.ToString() : "0" + m_BunsTimeSpan.Hours)
                        + ":" + (m_BunsTimeSpan.Minutes > 9 ? m_BunsTimeSpan.Minutes.ToString() : "0" + m_BunsTimeSpan.Minutes)
                        + ":" + (m_BunsTimeSpan.Seconds > 9 ? m_BunsTimeSpan.Seconds.ToString() : "0" + m_BunsTimeSpan.Seconds);
                    // Expiry is noticed here at most about once a second; the reset then stops
                    // further refreshes.
                    if (m_BunsTimeSpan.TotalSeconds <= 0)
                    {
                        ResetBunsDiamonData();
                    }
                }

            }
        }

        /// <summary>
        /// Ends a bonus cycle: puts the Hue overlay back on the first five diamond slots, stops the
        /// countdown, shows zero time and sets the collected count to 0.
        /// </summary>
        void ResetBunsDiamonData()
        {
            if (m_BunsDiamonList != null)
            {
                for (int i = 0; i < 5; i++)
                {
                    m_BunsDiamonList.GetChild(i).Find("Hue").gameObject.SetActive(true);
                }
            }
            m_IsShowBunsTime = false;
            m_BunsTimeText.text = "00:00:00";
            PlayerDataMannager.playerGameDiamonCount = 0;
        }

        /// <summary>
        /// Formats seconds as minutes and seconds with a leading zero before the minutes; 125 gives
        /// fen 2, sho 5 and the text 02:05.
        /// </summary>
        public void ShowTime(int time)
        {
            int fen = time / 60;
            int sho = time % 60;
            string shoStr = sho < 10 ? "0" + sho : sho.ToString();
            m_TimeText.text = "0" + fen + ":" + shoStr;
        }

        /// <summary>
        /// Does nothing while no first-diamond time is stored. Otherwise it adds count to
        /// PlayerGameCoinForDiamon at once. It floats a +count copy of AddCoinText up by 50 units
        /// scaled by localToWroldRate.y over 2, fading it in over 1 and out from 1. At 2.1 it
        /// refreshes the coin total and destroys the copy; the null checks cover either being
        /// destroyed before then.
        /// </summary>
        public void ShowBunsAddCoinEffect(int count = 50)
        {
            if (string.IsNullOrEmpty(PlayerDataMannager.PlayerGetFirstGetGameDiamonTime))
            {
                return;
            }
            PlayerDataMannager.PlayerGameCoinForDiamon += count;
            string showText = "+" + count;
            GameObject temp = Instantiate(m_BunsAddCoinText.gameObject);
            temp.SetActive(true);
            temp.GetComponent<Text>().text = showText;
            temp.transform.SetParent(m_TempObjParent, false);
            temp.transform.position = m_BunsAddCoinText.transform.position;
            Vector3 endPos = m_BunsAddCoinText.transform.position + new Vector3(0, 50, 0) * PlayerDataMannager.localToWroldRate.y;
            iTween.LinerMoveTo(temp, endPos, 2);
            ColorAnimation.ColorTo(temp, new Color(1, 1, 1, 1), 1, ColorAnimation.LoopType.None);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                ColorAnimation.ColorTo(temp, new Color(1, 1, 1, 0), 1, ColorAnimation.LoopType.None);
            }, 1);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (m_BunsCoinText != null)
                {
                    m_BunsCoinText.text = PlayerGlobalData.GetMonoyString(PlayerDataMannager.PlayerGameCoinForDiamon, ',', 3);
                }
                if (temp != null)
                {
                    Destroy(temp);
                }
            }, 2.1f);
        }

        /// <summary>
        /// The absolute value fixes the sign whatever the caller passes, so ShowTimeAddEffect(-5)
        /// still shows +5.
        /// </summary>
        public void ShowTimeAddEffect(int count)
        {
            ShowTimeEffect(Mathf.Abs(count), m_AddTimeEffect.gameObject);
        }

        /// <summary>
        /// ShowTimeReduceEffect(5) and ShowTimeReduceEffect(-5) both show -5.
        /// </summary>
        public void ShowTimeReduceEffect(int count)
        {
            ShowTimeEffect(-Mathf.Abs(count), m_ReduceTimeEffect.gameObject);
        }

        /// <summary>
        /// Clones the GameTime effect beside its template, writes the signed count into its Time
        /// child and scales that text from zero to full over 0.7. It adds a UIAnimation with a 0.2
        /// interval to the Animation child and destroys the clone after 1. A count of 0 takes the
        /// else branch and shows 0 without a sign.
        /// </summary>
        private void ShowTimeEffect(int count, GameObject prefab)
        {
            GameObject temp = Instantiate(prefab);
            temp.SetActive(true);
            temp.transform.SetParent(prefab.transform.parent, false);
            GameObject animationObj = temp.transform.Find("Animation").gameObject;
            GameObject stringObj = temp.transform.Find("Time").gameObject;
            if (count > 0)
            {
                stringObj.GetComponent<Text>().text = "+" + count;
            }
            else
            {
                stringObj.GetComponent<Text>().text = count.ToString();
            }

            stringObj.transform.localScale = Vector3.zero;
            iTween.ScaleTo(stringObj, Vector3.one, 0.7f);
            UIAnimation temgAnima = animationObj.AddComponent<UIAnimation>();
            temgAnima.m_TimeInterval = 0.2f;
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (temp != null)
                {
                    Destroy(temp);
                }
            }, 1);
        }

        public void RotaBallBackground(bool isRota)
        {
            m_BallBackgroundIsRota = isRota;
        }

        /// <summary>
        /// Clones the template for the colour, activates it and labels its Number child. It is
        /// parented beside the hidden Target marker and keeps whatever position the caller gives
        /// it.
        /// </summary>
        public GameObject CreateBall(BallColor color, int number)
        {
            GameObject obj = m_BallPrefabs[(int)color];
            obj = Instantiate(obj);
            obj.SetActive(true);
            obj.transform.SetParent(m_BallShowPos.parent, false);
            obj.transform.Find("Number").GetComponent<Text>().text = number.ToString();
            return obj;
        }

        public GameObject CreateBall(int number)
        {
            // The colour comes from GetBallColor, so 47 becomes a yellow ball.
            return CreateBall(GetBallColor(number), number);
        }

        /// <summary>
        /// With animation, the new ball slides from AnimaCreatePos to Target over 0.3 while the
        /// previous ball slides to AnimDestroyPos and shrinks to 0.3 scale. After 0.3 the old ball
        /// is destroyed, the number is announced and the new ball becomes m_CurrentBall. Without
        /// animation the swap is immediate and no sound plays.
        /// </summary>
        public void ShowCurrentNumber(int number, bool isShowAnimation = true)
        {
            BallColor color = GetBallColor(number);
            var tempObj = CreateBall(color, number);
            if (isShowAnimation)
            {
                tempObj.transform.position = m_BallAnimaTionCreatePos.position;
                iTween.MoveTo(tempObj, m_BallShowPos.position, 0.3f);
                if (m_CurrentBall != null)
                {
                    iTween.MoveTo(m_CurrentBall.gameObject, m_BallAnimaTionDestroyPos.position, 0.3f);
                    iTween.ScaleTo(m_CurrentBall.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.3f);
                }
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    if (m_CurrentBall != null)
                    {
                        Destroy(m_CurrentBall.gameObject);
                    }
                    SingleObject<SoundManager>.instance.PlayNumber(number);
                    m_CurrentBall = tempObj.transform;
                }, 0.3f);
            }
            else
            {
                tempObj.transform.position = m_BallShowPos.position;
                if (m_CurrentBall != null)
                {
                    Destroy(m_CurrentBall.gameObject);
                }
                m_CurrentBall = tempObj.transform;
            }
        }

        /// <summary>
        /// Splits numbers into bands of 15: below 16 red, 16 to 30 blue, 31 to 45 purple, 46 to 60
        /// yellow, 61 and above green. Zero and negative numbers fall into red.
        /// </summary>
        public BallColor GetBallColor(int number)
        {
            if (number < 16)
            {
                return BallColor.BallRed;
            }
            else if (number < 31)
            {
                return BallColor.BallBlue;
            }
            else if (number < 46)
            {
                return BallColor.BallPurple;
            }
            else if (number < 61)
            {
                return BallColor.BallYellow;
            }
            else
            {
                return BallColor.BallGreen;
            }
        }

        /// <summary>
        /// Maps each handled ItemType to its FlyObj template; any other type returns null, which
        /// ChangeToolsIcon and ChangePowerIcon treat as nothing to show.
        /// </summary>
        public GameObject GetFlyPreFabByItemType(ItemType type)
        {
            if (type == ItemType.Xp)
            {
                return xpPrefab;
            }
            if (type == ItemType.Coin)
            {
                return coinPrefab;
            }
            if (type == ItemType.Diamond)
            {
                return diamonPrefab;
            }
            if (type == ItemType.Box)
            {
                return boxPrefab;
            }
            if (type == ItemType.AddTime)
            {
                return addTimePrefab;
            }
            if (type == ItemType.Bingo)
            {
                return bingoPrefab;
            }
            if (type == ItemType.ZhuanShi)
            {
                return zhuanShiPrefab;
            }
            if (type == ItemType.BingoEffect)
            {
                return bingoEffectPrefab;
            }
            if (type == ItemType.AutoSelect1)
            {
                return auto1Prefab;
            }
            if (type == ItemType.AutoSelect2)
            {
                return auto2Prefab;
            }
            if (type == ItemType.AutoSelect3)
            {
                return auto3Prefab;
            }
            if (type == ItemType.AutoSelect4)
            {
                return auto4Prefab;
            }
            return null;
        }

        //经验加成
        public void ShowFlyXp(Vector3 startPos, int cout = 1)
        {
            // With the default cout of 1 the text reads +1XP.
            string showText = "+" + cout + "XP";
            ShowFlayAdd(startPos, addXpPrefab, showText);

        }
        //金币加成
        public void ShowFlyCoin(Vector3 startPos, int count = 100)
        {
            // The default count of 100 gives +100; XP and coin pop-ups both go through
            // ShowFlayAdd.
            string showText = "+" + count;
            ShowFlayAdd(startPos, addCoinPrefab, showText);
        }

        /// <summary>
        /// Expects playerGameDiamonCount to already include this diamond, at least 1 and within
        /// DiamondList's children, because the target slot is count minus 1. The clone grows to
        /// 1.3, fades in and flies to that slot over 1. After 1 it is destroyed and that slot's Hue
        /// overlay is removed.
        /// </summary>
        public void ShowFlyDiamon(Vector3 startPos)
        {
            Vector3 endPos = m_BunsDiamonList.GetChild(PlayerDataMannager.playerGameDiamonCount - 1).position;
            GameObject temp = Instantiate(diamonPrefab);
            temp.transform.SetParent(m_TempObjParent, false);
            temp.SetActive(true);
            Image tempImage = temp.GetComponentInChildren<Image>();
            Color color = new Color(tempImage.color.r, tempImage.color.g, tempImage.color.b, 0);
            tempImage.color = PlayerDataMannager.ToolsOnGirdColor;
            temp.transform.position = startPos;
            iTween.ScaleTo(temp, new Vector3(1.3f, 1.3f, 1), 1);
            ColorAnimation.ColorTo(temp, new Color(1, 1, 1, 1), 1, ColorAnimation.LoopType.None);
            iTween.MoveTo(temp, endPos, 1);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                Destroy(temp);
                Transform tempChild = m_BunsDiamonList.GetChild(PlayerDataMannager.playerGameDiamonCount - 1);
                tempChild.Find("Hue").gameObject.SetActive(false);
                // The first diamond of a cycle starts the countdown, reading the stored start time
                // if it is set by then.
                if (PlayerDataMannager.playerGameDiamonCount == 1)
                {
                    m_IsShowBunsTime = true;
                    if (!string.IsNullOrEmpty(PlayerDataMannager.PlayerGetFirstGetGameDiamonTime))
                    {
                        m_FirstGetDiaminTime = new DateTime(long.Parse(PlayerDataMannager.PlayerGetFirstGetGameDiamonTime));
                    }
                }

                // The fifth diamond completes the set; 2 later ResetBunsDiamonData covers all
                // slots and zeroes the count for a new cycle.
                if (PlayerDataMannager.playerGameDiamonCount == 5)
                {
                    SingleObject<SchudleManger>.instance.Schudle(() =>
                    {
                        ResetBunsDiamonData();
                    }, 2);
                }

            }, 1);
        }

        /// <summary>
        /// Pops a clone of prefab at startPos carrying showText, tints it with the grid colour,
        /// lifts it and fades it out.
        /// </summary>
        public void ShowFlayAdd(Vector3 startPos, GameObject prefab, string showText = "")
        {
            GameObject temp = Instantiate(prefab);
            temp.transform.SetParent(m_TempObjParent, false);
            temp.SetActive(true);
            Text tempText = temp.GetComponentInChildren<Text>();
            Color endColor = Color.white;
            if (tempText != null)
            {
                tempText.text = showText;
                // Only a Text nested below a direct child gets the grid tint; a Text that is a
                // direct child keeps its template colour.
                if (tempText.transform.parent != temp.transform)
                {
                    tempText.color = PlayerDataMannager.ToolsOnGirdColor;
                }
                endColor = new Color(tempText.color.r, tempText.color.g, tempText.color.b, 0);
            }

            // When an Image exists, its colour sets the fade target instead of the Text's, and the
            // Image is then tinted.
            Image tempImage = temp.GetComponentInChildren<Image>();
            if (tempImage != null)
            {
                endColor = new Color(tempImage.color.r, tempImage.color.g, tempImage.color.b, 0);
                tempImage.color = PlayerDataMannager.ToolsOnGirdColor;
            }

            // Rise of 60 units converted to world space with localToWroldRate.x.
            Vector3 endPos = startPos + new Vector3(0, 60 * PlayerDataMannager.localToWroldRate.x, 0);
            temp.transform.position = startPos;
            iTween.ScaleTo(temp, new Vector3(1.3f, 1.3f, 1), 0.5f);
            ColorAnimation.ColorTo(temp, new Color(1, 1, 1, 1), 0.5f, ColorAnimation.LoopType.None);

            // Timeline: 0 to 0.5 scale to 1.3 and fade in; 0.5 to 1 move up; 1 to 1.5 fade to
            // endColor, whose alpha is 0; destroyed at 1.6, after the fade ends.
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                ColorAnimation.ColorTo(temp, endColor, 0.5f, ColorAnimation.LoopType.None);
            }, 1);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                iTween.MoveTo(temp, endPos, 0.5f);
            }, 0.5f);

            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                Destroy(temp);
            }, 1.6f);
        }

        /// <summary>
        /// Spawns count clones through a repeating SchudleManger call with the given delay. Each
        /// clone moves from startPos to endPos over time and is destroyed after time. currentCout
        /// is shared by all these callbacks, and every destroy step that finds it equal to count
        /// runs the callback.
        /// </summary>
        private void ShowCotiuneFlayObj(GameObject prefab, Vector3 startPos, Vector3 endPos, float time, float delay, int count, UnityAction callback)
        {
            int currentCout = 0;
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                GameObject temp = Instantiate(prefab);
                temp.SetActive(true);
                temp.transform.SetParent(m_TempObjParent, false);
                temp.transform.position = startPos;
                iTween.MoveTo(temp, endPos, time);
                currentCout++;
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    Destroy(temp);
                    if (currentCout == count && callback != null)
                    {
                        callback();
                    }
                }, time);
            }, delay, true, count);
        }

        /// <summary>
        /// Each value doubles as a child index under PowerTip, so the enum order must match the
        /// child order.
        /// </summary>
        public enum PowerTipType
        {
            Charging,
            PowerUp,
            NoPower,
            CoolDown,
            None,
        }

        /// <summary>
        /// Shows only the PowerTip child whose index equals the type's value; None (4) hides every
        /// child unless PowerTip has a fifth.
        /// </summary>
        private void ShowPowerTip(PowerTipType type)
        {
            for (int i = 0; i < m_PowerTips.childCount; i++)
            {
                m_PowerTips.GetChild(i).gameObject.SetActive(i == (int)type);
            }
        }

        /// <summary>
        /// Full-charge state: charging bar at 1, PowerUp tip, icon untinted; after 1 it moves on to
        /// ShowCoolDown.
        /// </summary>
        private void ShowPowerUp()
        {
            m_ChargingSlider.gameObject.SetActive(true);
            m_ChargingSlider.value = 1;
            ShowPowerTip(PowerTipType.PowerUp);
            m_PowerIcon.color = Color.white;
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                ShowCoolDown();
            }, 1);
        }

        /// <summary>
        /// Animates the charging bar from its current value to value over 1 and shows the current
        /// tool's icon. Only a value exactly 1 continues the sequence: ShowPowerUp at 1, then
        /// ShowCoolDown 1 later. A value such as 0.999 stays in the charging state.
        /// </summary>
        public void ShowPowerCharge(float value)
        {
            m_ChargingSlider.gameObject.SetActive(true);
            m_CoolDownSlider.gameObject.SetActive(false);
            ShowPowerTip(PowerTipType.Charging);
            ChangePowerIcon();
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.powerup_charge);
            StartCoroutine(LerpSlider(m_ChargingSlider, value, 1));
            if (value == 1)
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    ShowPowerUp();
                }, 1);
            }
        }

        /// <summary>
        /// Skips the swap when the icon already shows a sprite with the template's name, so
        /// repeated charge steps keep the current tint; otherwise it sets the template sprite and
        /// the grid tint.
        /// </summary>
        private void ChangePowerIcon()
        {
            GameObject prefab = GetFlyPreFabByItemType(m_CurrentType);
            if (prefab == null)
            {
                return;
            }

            if (m_PowerIcon.overrideSprite.name == prefab.GetComponent<Image>().sprite.name)
            {
                return;
            }
            m_PowerIcon.overrideSprite = prefab.GetComponent<Image>().sprite;
            m_PowerIcon.color = PlayerDataMannager.ToolsOnGirdColor;
        }

        /// <summary>
        /// Records the type for later charging and hides the charging bar. A type with no template
        /// stops there and keeps the old icon. If the cool-down bar is visible, it drains over 1,
        /// and the icon swap, bar reset and tip clearing wait 1; otherwise they happen at once.
        /// </summary>
        public void ChangeToolsIcon(ItemType type)
        {
            m_CurrentType = type;
            GameObject prefab = GetFlyPreFabByItemType(type);
            m_ChargingSlider.gameObject.SetActive(false);
            if (prefab == null)
            {
                return;
            }
            if (m_CoolDownSlider.gameObject.activeSelf)
            {
                StartCoroutine(LerpSlider(m_CoolDownSlider, 0, 1));
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    m_PowerIcon.overrideSprite = prefab.GetComponent<Image>().sprite;
                    m_PowerIcon.color = PlayerDataMannager.ToolsOnGirdColor;
                    m_CoolDownSlider.gameObject.SetActive(false);
                    m_ChargingSlider.value = 0;
                    ShowPowerTip(PowerTipType.None);
                }, 1);
            }
            else
            {
                m_PowerIcon.overrideSprite = prefab.GetComponent<Image>().sprite;
                m_PowerIcon.color = PlayerDataMannager.ToolsOnGirdColor;
                m_ChargingSlider.value = 0;
                ShowPowerTip(PowerTipType.None);
            }
        }


        /// <summary>
        /// Shows the no-power sprite and tip with both bars hidden.
        /// </summary>
        public void ShowNoPower()
        {
            m_ChargingSlider.gameObject.SetActive(false);
            m_CoolDownSlider.gameObject.SetActive(false);
            m_PowerIcon.overrideSprite = m_NoPowerImage.sprite;
            m_PowerIcon.color = PlayerDataMannager.ToolsOnGirdColor;
            ShowPowerTip(PowerTipType.NoPower);
        }

        /// <summary>
        /// Fills the cool-down bar to 1, hides the charging bar and shows the no-power sprite with
        /// the CoolDown tip; ChangeToolsIcon later drains this bar.
        /// </summary>
        private void ShowCoolDown()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.cooldown);
            m_ChargingSlider.gameObject.SetActive(false);
            m_CoolDownSlider.gameObject.SetActive(true);
            m_CoolDownSlider.value = 1;
            m_PowerIcon.overrideSprite = m_NoPowerImage.sprite;
            m_PowerIcon.color = PlayerDataMannager.ToolsOnGirdColor;
            ShowPowerTip(PowerTipType.CoolDown);
        }

        /// <summary>
        /// Moves slider.value linearly from its starting value to value over time seconds of game
        /// time. Mathf.Lerp clamps its factor, so the frame that passes time writes exactly value
        /// before the loop ends. With start 0.2, target 1 and time 1, half a second in gives 0.6. A
        /// time of 0 or less leaves the slider unchanged.
        /// </summary>
        IEnumerator LerpSlider(Slider slider, float value, float time)
        {
            if (time <= 0)
            {
                yield break;
            }
            float startTime = Time.time;
            float startValue = slider.value;
            while (true)
            {
                slider.value = Mathf.Lerp(startValue, value, (Time.time - startTime) / time);
                if (Time.time - startTime > time)
                {
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Ignored unless the game state is PlayIng. Fades BingoGameUiCtrl's canvas group and opens
        /// the BingoTimeYaZhu UI. Once that UI reaches the callback, it fades this HUD and closes
        /// GameMain after colseUIUseTime.
        /// </summary>
        void OnClickBackHomeBtn()
        {
            if (PlayerDataMannager.gameState != GameState.PlayIng)
            {
                return;
            }
            ColorAnimation.OnlyCanvasGroup(BingoGameUiCtrl.instance.gameObject, PlayerDataMannager.UICloseAlpha, PlayerDataMannager.colseUIUseTime);
            SingleObject<UIManager>.instance.OpenUI(UIType.BingoTimeYaZhu, null, new UnityAction<GameObject>
                ((obj) =>
                {
                    ColorAnimation.OnlyCanvasGroup(gameObject, PlayerDataMannager.UICloseAlpha, PlayerDataMannager.colseUIUseTime);
                    SingleObject<SchudleManger>.instance.Schudle(() =>
                    {
                        SingleObject<UIManager>.instance.Close(UIType.GameMain);
                    }, PlayerDataMannager.colseUIUseTime);
                }
                ));
        }

        /// <summary>
        /// index is 1-based, 1 to 5, selecting m_BingoEffectPrefabs[index - 1]. The clone grows
        /// from zero to full over 0.8, is scaled back to zero with zero duration at 2, and is
        /// destroyed 0.5 later; the null checks cover it being destroyed earlier.
        /// </summary>
        public void ShowBingoEffect(Vector3 pos, int index)
        {
            GameObject temp = Instantiate(m_BingoEffectPrefabs[index - 1].gameObject);
            temp.SetActive(true);
            temp.transform.SetParent(m_TempObjParent, false);
            temp.transform.position = pos;
            temp.transform.localScale = Vector3.zero;
            iTween.LinerScaleTo(temp, Vector3.one, 0.8f);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                if (temp != null)
                {
                    iTween.ScaleTo(temp, Vector3.zero, 0.0f);
                }
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    if (temp != null)
                    {
                        Destroy(temp);
                    }
                }, 0.5f);
            }, 2);
        }
    }
}
