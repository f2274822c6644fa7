/*
 * Drives the betting screen shown before a bingo round. Awake resets per-game data, finds the UI
 * children and wires the buttons. Start schedules the card-toggle setup 0.1 seconds later. The
 * player picks a card count with toggles and steps the per-card bet through the level table copied
 * from PlayerDataMannager.yaZhuLevel; each change recomputes the total bet kept in
 * PlayerDataMannager and refreshes the labels. Update raises the shared jackpot figure about once
 * a second, and starting a round takes the total from the player's diamonds or, if they are short,
 * opens the shop.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace BingoTime{
    public class BingYaZhuaCtrl : MonoBehaviour,ITouristGuide {
        private Text m_BitPerCardText; //每张卡多少
        private Text m_TotalBetText;// 总计
        private Button m_AddBitPreCardBtn; //增加每张卡下注数
        private Button m_ReduceBitPreCardBtn; //减少每张卡下注数
        private Transform m_CardList;// 卡组
        private Transform m_BingoModels;// 按钮列表
        /// <summary>
        /// UpdaeBingoModel fills one slot per child of m_BingoModels and then writes text into all
        /// four slots, so that list is expected to have four children.
        /// </summary>
        private Text[] m_BingoModelNumbers = new Text[4];//对应按钮文字
        private Text m_DaJiangNumber;//显示大奖数字
        private Transform m_DajiangTip;// 大奖奖励说明
        /// <summary>
        /// The add and reduce buttons move through this array by index, so its order is the order
        /// in which the player steps through bets.
        /// </summary>
        private int[] m_PerCardLevel; // 不同难度等级 每张卡下注数
        /// <summary>
        /// Seconds accumulated since the last jackpot tick.
        /// </summary>
        private float m_UpdateJackpot; //更新JackPot 更新时间
        private Image m_Background;
        private Image m_Title;
        void Awake()
        {
            // Both resets run first so nothing below reads data left over from a previous round.
            PlayerDataMannager.ResetOnGameStart ();
            PlayerGlobalData.ResetOnGameStart ();
            m_CardList = this.transform.Find ("YaZhuTip/UseCarList/ItemList");
            m_TotalBetText = this.transform.Find ("YaZhuTip/UseCarList/TotalBet").GetComponent<Text> ();
            m_AddBitPreCardBtn = this.transform.Find ("YaZhuTip/UseCount/Add").GetComponent<Button> ();
            m_ReduceBitPreCardBtn = this.transform.Find ("YaZhuTip/UseCount/Reduce").GetComponent<Button> ();
            m_BitPerCardText = this.transform.Find ("YaZhuTip/UseCount/Count").GetComponent<Text> ();
            this.transform.Find ("BuyButton/BuyPower").GetComponent<Button> ().onClick.AddListener (OnClickBuyPower);
            this.transform.Find ("BuyButton/PlayBinoNow").GetComponent<Button> ().onClick.AddListener (OnCickStartGame);
            m_BingoModels = this.transform.Find ("YaZhuTip/BingModleList");
            m_DajiangTip = this.transform.Find ("DaJiangTip");
            m_DaJiangNumber = this.transform.Find ("YaZhuTip/DaJiang/DajiangObj/Text").GetComponent<Text> ();
            this.transform.Find ("YaZhuTip/DaJiang/DajiangObj/Tip").GetComponent<Button> ().onClick.AddListener (OnClickDajiangTip);
            m_DajiangTip.Find ("Content/CloseButton").GetComponent<Button> ().onClick.AddListener (OnClickDaJiangTipClose);
            m_Background = this.transform.Find ("UnImprotant/Backround").GetComponent<Image> ();
            m_Title = this.transform.Find ("YaZhuTip/UnImportant/Title").GetComponent<Image> ();
            m_Title.overrideSprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite> (string.Empty, PlayerDataMannager.titlePath);
            // Starts transparent and fades in over openUIUseTime.
            GetComponent<CanvasGroup> ().alpha = 0;
            ColorAnimation.OnlyCanvasGroup (this.gameObject, 1, PlayerDataMannager.openUIUseTime, ColorAnimation.LoopType.None);
            m_PerCardLevel = PlayerDataMannager.yaZhuLevel;
            SingleObject<GamePlayPosManager>.instance.canUseEscapeBack = true;
        }
        // Use this for initialization
        void Start () {
            // World-space offset between local (1,1,1) and the local origin; with no rotation this
            // is the per-axis local-to-world scale, e.g. a canvas scaled 0.01 gives (0.01, 0.01,
            // 0.01).
            PlayerDataMannager.localToWroldRate = this.transform.TransformPoint (Vector3.one) - this.transform.TransformPoint (Vector3.zero);
            // Both the angle press and the top bar's home button lead back to the dating screen;
            // OnDestroy removes these listeners.
            SingleObject<GamePlayPosManager>.instance.onAnglePress.AddListener (BackDating);
            TopBarCtrl.instance.onClickBackHome.AddListener (BackDating);
            // The toggle setup waits 0.1 seconds, which lets DoTouristGuideThing below set
            // playerLastCardCount before InitYaZhuUI reads it.
            SingleObject<SchudleManger>.instance.Schudle(() =>{
                InitYaZhuUI ();
            }, 0.1f);
            TopBarCtrl.instance.topBarType = TopBarType.BingoTime;
            // The level-up check waits until the opening fade has finished.
            SingleObject<SchudleManger>.instance.Schudle(DoCheckUserLeveUp,PlayerDataMannager.openUIUseTime);
            DoTouristGuideThing ();
        }
        /// <summary>
        /// While guide 22 (BingoTime) or guide 26 (VdioBingo) is not in state 1, the last card
        /// count is forced to 2, so InitYaZhuUI later selects the second toggle.
        /// </summary>
        private void DoTouristGuideThing(){
            if (GameTypeMannager.gamePlayType == GamePalyType.BingoTime) {
                TouristGuideManager.TouristGuide (22, this);
                if (TouristGuideManager.GetTouristGuideState (22) != 1) {
                    PlayerDataMannager.playerLastCardCount = 2;
                }
            }
            if (GameTypeMannager.gamePlayType == GamePalyType.VdioBingo) {

                TouristGuideManager.TouristGuide (26, this);
                if (TouristGuideManager.GetTouristGuideState (26) != 1) {
                    PlayerDataMannager.playerLastCardCount = 2;
                }
            }
        }
        private void BackDating(){
            SingleObject<GameTypeMannager>.instance.OpenDating ();
            SingleObject<UIManager>.instance.Close (UIType.BingoTimeYaZhu);
        }
        /// <summary>
        /// Removing the listeners stops the long-lived managers from calling BackDating on a
        /// destroyed object.
        /// </summary>
        void OnDestroy(){
            SingleObject<GamePlayPosManager>.instance.onAnglePress.RemoveListener (BackDating);
            TopBarCtrl.instance.onClickBackHome.RemoveListener (BackDating);
        }
        private void DoCheckUserLeveUp(){
            PriteSlotPlayerDataMannager.CheckPlayerLevelUpAndDoThing (null);
        }
        // Update is called once per frame
        void Update () {
            m_UpdateJackpot += Time.deltaTime;
            // The timer resets to 0 rather than subtracting 1, so leftover time is dropped: frames
            // of 0.6 s give 0.6, then 1.2, then a tick and a restart from 0.
            if (m_UpdateJackpot > 1) {
                m_UpdateJackpot = 0;
                PlayerDataMannager.DaJiangNumber += PlayerDataMannager.bigJiangAddPerSecode;
                ShowDajiangNumber ();
            }
        }
        private void InitYaZhuUI(){
            // The toggle lambdas capture this local, so the isOn set made during setup plays no
            // click sound, and later taps do.
            bool isCanPlaySount = false;
            for (int i = 0; i < m_CardList.childCount; i++) {
                // Each lambda needs its own copy of the 1-based card count; capturing i would give
                // every toggle the final value.
                int temp = i + 1;
                Transform cardSelect = m_CardList.GetChild (i).Find ("Select");
                cardSelect.gameObject.SetActive (true);
                // Each Select marker starts at double scale and 1 unit higher, then tweens back to
                // its original scale and position over 2 seconds.
                Vector3 pos = cardSelect.position;
                cardSelect.localScale = new Vector3 (2, 2, 2);
                cardSelect.position = new Vector3 (cardSelect.position.x,cardSelect.position.y + 1,cardSelect.position.z);
                iTween.ScaleTo (cardSelect.gameObject, new Vector3 (1,1,1), 2);
                iTween.MoveTo (cardSelect.gameObject, pos, 2);
                m_CardList.GetChild (i).GetComponent<Toggle> ().onValueChanged.AddListener ((a) => {
                    if(isCanPlaySount){
                        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
                    }
                    OnCardSelect(temp);
                });
            }
            // playerLastCardCount is 1-based and must be between 1 and the number of cards;
            // switching this toggle on raises onValueChanged, which calls OnCardSelect and so sets
            // CardCount.
            m_CardList.GetChild (PlayerDataMannager.playerLastCardCount - 1).GetComponent<Toggle> ().isOn = true;
            isCanPlaySount = true;
            m_AddBitPreCardBtn.onClick.AddListener (OnClickAddPitPerBtn);
            m_ReduceBitPreCardBtn.onClick.AddListener (OnClikcReducePerBtn);
            InitStartGameData ();
            UpdateUI ();
        }
        //找到可以下多大的牌 最后记录会再用
        private int GetPerCardBit(){
            if (PlayerGlobalData.lastYaZhuLevel != -1) {
                return m_PerCardLevel [PlayerGlobalData.lastYaZhuLevel];
            }
            int perCardTotalBit = Mathf.FloorToInt (PlayerGlobalData.PlayerDiamonCount) / 20;
            int index = 0;
            int minObjValue = 10000;
            for (int i = 0; i < m_PerCardLevel.Length; i++) {
                if (Mathf.Abs (m_PerCardLevel [i] - perCardTotalBit) < minObjValue) {
                    index = m_PerCardLevel [i];
                    minObjValue = Mathf.Abs (m_PerCardLevel [i] - perCardTotalBit);
                } 
            }
            return index;
        }
        //找到下注的index
        private int GetIndexPerCardBit(int perBit){
            for(int i =0 ; i < m_PerCardLevel.Length;i++){
                if (m_PerCardLevel [i] == perBit) {
                    return i;
                }
            }
            return -1;
        }
        private void InitStartGameData(){
            PlayerDataMannager.PerBitCardCount = GetPerCardBit ();
            // UpdateUI recomputes this same product right after InitStartGameData, once CardCount
            // has been set by the toggle.
            PlayerDataMannager.TatalBetNumber =  PlayerDataMannager.PerBitCardCount * PlayerDataMannager.CardCount;
            ShowTatal ();
            ShowBitper ();
            ShowDajiangNumber ();
            UpdaeBingoModel ();
        }
        /// <summary>
        /// i is the 1-based number of cards; it is also stored as the card count to preselect next
        /// time.
        /// </summary>
        private void OnCardSelect(int i){
            PlayerDataMannager.CardCount = i;
            PlayerDataMannager.playerLastCardCount = i;
            UpdateUI ();
        }
        private void ShowTatal(){
            m_TotalBetText.text = PlayerGlobalData.GetMonoyString (PlayerDataMannager.TatalBetNumber, ',', 3);
        }
        private void ShowBitper(){
            m_BitPerCardText.text = PlayerGlobalData.GetMonoyString (PlayerDataMannager.PerBitCardCount, ',', 3);
        }
        //响应点击加号
        private void OnClickAddPitPerBtn(){
            SingleObject<SoundManager>.instance.PlayBingoSound (SoundType.click);
            int index = GetIndexPerCardBit (PlayerDataMannager.PerBitCardCount);
            // Stops at the last level; the reduce button likewise stops at level 0.
            if (index >= m_PerCardLevel.Length - 1) {
                return;
            }
            PlayerDataMannager.PerBitCardCount = m_PerCardLevel [index + 1];
            // Saving the level makes GetPerCardBit return this bet the next time the screen opens.
            PlayerGlobalData.lastYaZhuLevel = index + 1;
            UpdateUI ();
        }
        //响应点击减号
        private void OnClikcReducePerBtn(){
            SingleObject<SoundManager>.instance.PlayBingoSound (SoundType.click);
            int index = GetIndexPerCardBit (PlayerDataMannager.PerBitCardCount);
            if (index <= 0) {
                return;
            }
            PlayerDataMannager.PerBitCardCount = m_PerCardLevel [index -1 ];
            PlayerGlobalData.lastYaZhuLevel = index - 1;
            UpdateUI ();
        }
        //更新UI
        private void UpdateUI(){
            PlayerDataMannager.TatalBetNumber = PlayerDataMannager.CardCount * PlayerDataMannager.PerBitCardCount;
            ShowTatal ();
            ShowBitper ();
            UpdaeBingoModel ();
        }
        // 更新Bingo游戏列表
        private void UpdaeBingoModel(){
            // The labels are looked up only on the first call, when slot 0 is still empty.
            if (m_BingoModelNumbers [0] == null) {
                for (int i = 0; i < m_BingoModels.childCount; i++) {
                    m_BingoModelNumbers [i] = m_BingoModels.GetChild (i).Find ("Number").GetComponent<Text> ();
                }
            }
            for (int i = 0; i < m_BingoModelNumbers.Length; i++) {
                // Slot i shows the bet times (i + 1); a bet of 500 gives 500, 1000, 1500 and 2000
                // before formatting.
                m_BingoModelNumbers [i].text = FormatNumber (PlayerDataMannager.PerBitCardCount * (i + 1));
            }
        }
        // 响应开始游戏
        private void OnCickStartGame(){
            // Cost is cards times bet per card. If the diamonds fall short, the coin/diamond shop
            // opens and SetType(2) is applied in the callback once its object exists.
            if (PlayerGlobalData.PlayerDiamonCount < PlayerDataMannager.CardCount * PlayerDataMannager.PerBitCardCount) {
                SingleObject<UIManager>.instance.OpenUI (UIType.BuyCoinAndDiamon, null, (obj) => {
                    BuyCoinAndDiamonShopUICtrl temp = obj.GetComponent<BuyCoinAndDiamonShopUICtrl> ();
                    temp.SetType (2);
                });
                SingleObject<SoundManager>.instance.PlayBingoSound (SoundType.click);
                return;
            }
            // The deduction happens here, before the main game opens, and each started round adds
            // 1 XP.
            PlayerGlobalData.PlayerDiamonCount -= PlayerDataMannager.CardCount * PlayerDataMannager.PerBitCardCount;
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click,false,false);
            OpenGameManUI ();
            PlayerGlobalData.PlayerXpNumber ++;
        }

        private void OpenGameManUI(){
            SingleObject<GameTypeMannager>.instance.OpenBingoMainGame ();
            // The close waits colseUIUseTime so the main game opens before this screen is removed.
            SingleObject<SchudleManger>.instance.Schudle(() =>{
                SingleObject<UIManager>.instance.Close (UIType.BingoTimeYaZhu);
            },PlayerDataMannager.colseUIUseTime);
        }
        private string FormatNumber(int number){
            // Values above 99999 use the big-number form with the "f2" format; smaller ones use
            // the money string with ',' every 3 digits.
            if (number > 99999) {
                return PlayerGlobalData.GetBigNumberString (number, "f2");
            } else {
                return PlayerGlobalData.GetMonoyString (number, ',', 3);
            }
        }
        // 响应购买点击
        private void OnClickBuyPower(){
            SingleObject<SoundManager>.instance.PlayBingoSound (SoundType.click);
            SingleObject<UIManager>.instance.OpenUI (UIType.BingoTimeShop);
        }
        //显示大奖数字
        private void ShowDajiangNumber(){
            m_DaJiangNumber.text = PlayerGlobalData.GetMonoyString (PlayerDataMannager.DaJiangNumber, ',', 3);
        }
        /// <summary>
        /// 响应点击显示大奖提示
        /// </summary>
        private void OnClickDajiangTip(){
            SingleObject<SoundManager>.instance.PlayBingoSound (SoundType.click);
            // Alpha is set to 0 before activation so the tip fades in from transparent over 0.5 s.
            m_DajiangTip.gameObject.GetComponent<CanvasGroup> ().alpha = 0;
            ColorAnimation.OnlyCanvasGroup (m_DajiangTip.gameObject, 1, 0.5f, ColorAnimation.LoopType.None);
            m_DajiangTip.gameObject.SetActive (true);
        }
        // 响应点击关闭大奖提示
        private void OnClickDaJiangTipClose(){
            SingleObject<SoundManager>.instance.PlayBingoSound (SoundType.click);
            ColorAnimation.OnlyCanvasGroup (m_DajiangTip.gameObject, 0, 0.5f, ColorAnimation.LoopType.None);
            // Deactivation waits for the 0.5 s fade-out to finish.
            SingleObject<SchudleManger>.instance.Schudle(() =>{
                m_DajiangTip.gameObject.SetActive(false);
            },0.5f);
        }
        #region ITouristGuide implementation

        /// <summary>
        /// Nothing happens when a guide starts.
        /// </summary>
        public void StartGuide (int index)
        {
        }

        /// <summary>
        /// Ending a guide starts the round through the same path as the play button, including the
        /// diamond check.
        /// </summary>
        public void EndGuide (int index)
        {
            OnCickStartGame ();
        }

        #endregion
    }
}
