/*
 * Drives the number-reading side of the video bingo screen, adding three things to its base class:
 * a panel of all 75 numbers, a dialog for buying extra balls, and the HuoJian purchase button.
 * ChildAwake wires the buttons, and ChildStart builds the panel texts, records the panel's home
 * position and subscribes to three events of the game UI controller. Those events then drive the
 * panel: each called number recolors its text, running out of balls slides the panel aside and
 * allows the HuoJian button, and adding balls brings the panel back and hides that button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace BingoTime
{
    public class VdioBingoReadingUICtrl : BingoTimeReadingUICtrl
    {
        private GameObject _buyAddBallUI;
        private Transform _buyAddBallContent;
        private Transform _numberShowPanel;
        private Button _panelNumberShowAndHiddenButton;
        //需要显示的panel字体
        private List<UnityEngine.UI.Text> _panelNumbers = new List<Text>();
        //panel显示的颜色组
        private Color[] _panelNumberShowColor = new Color[]
        {
            new Color(248f / 256f, 23f / 256f, 22f / 256f, 1),
            new Color(143f / 256f, 184f / 256f, 255f / 256f, 1),
            new Color(152f / 256f, 48f / 256f, 215f / 256f, 1f),
            new Color(236f / 256f, 165f / 256f, 53f / 256f, 1),
            new Color(45f / 256f, 198f / 256f, 70f / 256f, 1)
        };

        /// <summary>
        /// Records the state that the next toggle click flips from; OnAddNumber and
        /// OnChangeNumberUseUp keep it in step with the animations they start.
        /// </summary>
        private bool _panelNumberIsShow = true;

        /// <summary>
        /// World position of the shown panel, captured in ChildStart; the hidden position is
        /// computed as an offset from it.
        /// </summary>
        private Vector3 _panelNumberShowPos = Vector3.zero;

        //游戏界面控制器
        private VdioBingoGameUICtrl _vdioBingoGameUiCtrl;


        //辅助ui控制器
        private VdioBingoToolsUICtrl _vdioToolsUiCtrl;

        /// <summary>
        /// Set when balls run out and cleared when balls are added; ShowHuoJianByPanel shows the
        /// HuoJian button only while it is true.
        /// </summary>
        private bool _CanShowHuoJian= false;

        protected override void ChildAwake()
        {
            //除了奖池和出号机外，额外增加一个panel 可以显示全部当前号码的的panel，以及购买按钮
            _buyAddBallUI = transform.Find("BuyAddBall").gameObject;
            _buyAddBallContent = _buyAddBallUI.transform.Find("content");
            _numberShowPanel = transform.Find("NumberShow");
            _panelNumberShowAndHiddenButton = _numberShowPanel.Find("HiddenAndShow").GetComponent<Button>();

            _buyAddBallContent.Find("Buy").GetComponent<Button>().onClick.AddListener(OnClickBuyAddBall);
            _buyAddBallContent.Find("NoBuy").GetComponent<Button>().onClick.AddListener(OnClickNoBuyAddBall);
            _panelNumberShowAndHiddenButton.onClick.AddListener(OnClickPanelShowAndHidden);
        }
        protected override void ChildStart()
        {
           
            InitPanelNumbers();
            // Captured after the texts are built and before any slide animation, so it holds the
            // shown position.
            _panelNumberShowPos = _numberShowPanel.position;
            // These casts throw if the singletons are not the video bingo controllers.
            _vdioBingoGameUiCtrl = (VdioBingoGameUICtrl)BingoGameUiCtrl.instance;
            _vdioToolsUiCtrl = (VdioBingoToolsUICtrl)BingoToolUiCtrl.instance;
            _vdioBingoGameUiCtrl.onChangeNumberBall += OnChangeNumber;
            _vdioBingoGameUiCtrl.onChangeBallUseUp += OnChangeNumberUseUp;
            _vdioBingoGameUiCtrl.onAddNumber += OnAddNumber;


        }
        public void VidoBingoTimeGameOver(bool isDirctToGameSumary)
        {
            // With a direct jump, the game-over tip appears after 3 seconds and the summary opens
            // after 6; otherwise the tip shows at once and is hidden 3 seconds later as the
            // summary opens.
            if(isDirctToGameSumary)
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    this.m_GameOverTip.gameObject.SetActive(true);

                }, 3f);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    BingoGameUiCtrl.instance.ColoseGameUI(UIType.BingoTimeSumary);
                }, 6f);

            }
            else
            {
                this.m_GameOverTip.gameObject.SetActive(true);
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    this.m_GameOverTip.gameObject.SetActive(false);
                    BingoGameUiCtrl.instance.ColoseGameUI(UIType.BingoTimeSumary);
                }, 3f);


            }
        }




        protected override void OnNoBuyHuoJian()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.close_menu, false, false);

            // The dialog is deactivated only after the same 0.3 s, so the shrink animation can
            // finish while it is still visible.
            iTween.LinerScaleTo(m_BuyHouJian.transform.Find("content").gameObject, Vector3.zero, 0.3f);
            SingleObject<SchudleManger>.instance.Schudle(
                () =>
                {
                    m_BuyHouJian.SetActive(false);
                }, 0.3f);



        }
        public void ShowBuyAddBall()
        {
            _buyAddBallUI.gameObject.SetActive(true);
            // Starting from zero scale each time makes the dialog grow in from nothing, even if it
            // was left at full size.
            _buyAddBallContent.localScale = Vector3.zero;
            iTween.LinerScaleTo(_buyAddBallContent.gameObject, Vector3.one, 0.3f);

        }
        public void HiddenBuyAddBall()
        {

            iTween.LinerScaleTo(_buyAddBallContent.gameObject, Vector3.zero, 0.3f);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                _buyAddBallUI.gameObject.SetActive(false);
            }, 0.3f);
        }
        private void OnClickBuyAddBall()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click, false, false);
            // The callback acts only on success; a failed purchase leaves the dialog open.
            SingleObject<UnityInAppPurchManager>.instance.Purch(UnityInAppPurchManager.myGoods[13], (ok,id)=>
            {
                if(ok)
                {
                    BuyAddBallSucess();
                }
            });
        }
        private void OnClickNoBuyAddBall()
        {
            HiddenBuyAddBall();

        }

        private void BuyAddBallSucess()
        {
            ((VdioBingoGameUICtrl)BingoGameUiCtrl.instance).AddNumberBall(3);
            HiddenBuyAddBall();
        }

        //初始化Panel的字体生成
        private void InitPanelNumbers()
        {
           Transform numbersTransform= _numberShowPanel.Find("Numbers");
            GameObject numberText = numbersTransform.GetChild(0).gameObject;
            // The template stays inactive and serves only as the source for the 75 clones.
            numberText.SetActive(false);
            Vector2 textSizeDelta = numberText.GetComponent< RectTransform>().sizeDelta;
            Vector3 textPos = numberText.transform.localPosition;

            Vector3 change = Vector3.zero;

            // Lays out 75 texts in 5 columns of 15, where i / 15 picks the column and i % 15 the
            // row going down. Example: i = 17 gives column 1, row 2, so the text sits one width
            // right and two heights below the template and shows 18.
            for (int i = 0; i < 75; i++)
            {
                var temp = Object.Instantiate(numberText);
                // Passing false keeps local values, so the position set below is relative to the
                // Numbers container.
                temp.transform.SetParent(numbersTransform, false);
                temp.SetActive(true);
                int x = i / 15;
                int y = i % 15;
                change.x = x * textSizeDelta.x;
                change.y = -y * textSizeDelta.y;

                temp.transform.localPosition =textPos+ change;
                Text tempText = temp.GetComponent<Text>();
                tempText.text = (i + 1).ToString();
                _panelNumbers.Add(tempText);
            }
        }

        public void ChangePanelTextColor(int number)
        {
            // number must be 1 to 75: 47 gives block (47 - 1) / 15 = 3, the fourth color, and text
            // index 46, which shows 47; any value outside that range throws an index error.
            Color color = _panelNumberShowColor[(number - 1) / 15];
            Text text = _panelNumbers[number - 1];
            text.color = color;
        }

        private void OnChangeNumber(int number)
        {
            ChangePanelTextColor(number);
        }

        private void OnClickPanelShowAndHidden()
        {
            if(_panelNumberIsShow)
            {
                _panelNumberIsShow = false;
            }
            else
            {
                _panelNumberIsShow = true;
            }
            HideenAndShowPanel(_panelNumberIsShow);
        }

        public void HideenAndShowPanel(bool isShow)
        {
            Vector3 targetPos = Vector3.zero;
            Vector3 targetRotation = Vector3.zero;
            if (!isShow)
            {

                // Hiding slides the panel 170 units right, scaled by
                // PlayerDataMannager.localToWroldRate.x, and turns the arrow back to 0 degrees;
                // showing turns the arrow to -180 and returns the panel to the recorded position.
                targetPos = _panelNumberShowPos + new Vector3(170 * PlayerDataMannager.localToWroldRate.x, 0, 0);
            }
            else
            {

                targetRotation = new Vector3(0, 0, -180);
                targetPos = _panelNumberShowPos;
            }
            
           
            iTween.MoveTo(_numberShowPanel.gameObject, targetPos, 0.5f);
            iTween.RotateTo(_panelNumberShowAndHiddenButton.transform.Find("Image").gameObject, targetRotation, 0.5f);
            // The HuoJian button follows the panel in reverse: it can be visible only while the
            // panel is hidden.
            ShowHuoJianByPanel(!isShow);


            
            
        }

        private void ShowHuoJianByPanel(bool isShow)
        {
            if(isShow)
            {
                if(_CanShowHuoJian)
                {

                    ShowBuyHuoButton();
                }
            }
            else
            {
                HideenBuyHuoJianButton();
            }
        }

        public void CenterPanel()
        {
            Transform temp= _numberShowPanel.Find("CenterPanel");
            // This moves the panel without updating _panelNumberShowPos, so a later show animation
            // returns it to the recorded position.
            _numberShowPanel.position = temp.position;
        }

        private void OnAddNumber(int cout)
        {
           
            // The flag is cleared before the panel is shown, and showing also hides the HuoJian
            // button; setting _panelNumberIsShow makes the next toggle click a hide.
            _CanShowHuoJian = false;
           HideenAndShowPanel(true);
            _panelNumberIsShow = true;

        }
        private void OnChangeNumberUseUp()
        {

            // The flag must be set before the call, because hiding the panel calls
            // ShowHuoJianByPanel(true), which checks the flag to decide whether to show the
            // button.
            _CanShowHuoJian = true;
            HideenAndShowPanel(false);
            _panelNumberIsShow = false;
            
        }

    }

}
