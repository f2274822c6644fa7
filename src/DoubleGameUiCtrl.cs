/*
 * Runs a double-or-nothing card game after a slot win. Awake fades the panel in and switches the
 * game state to SmallGame. Start waits for that fade, then ShowNumber cycles digits before
 * revealing a target number, and InitUi wires the card buttons. Picking a card deals two numbers
 * above the target and two below it, then flips all the cards. ShowReuslt then either doubles
 * m_NowWinCount and offers another round, or shows the paid retry panel. ColseUI pays the
 * difference between the final and starting win to the top bar, restores the previous game state
 * and hands control back to the active slot machine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DoubleGameUiCtrl : MonoBehaviour
{
    private Transform m_Content;
    private Text m_NumberText;
    private Transform m_PukerList;
    /// <summary>
    /// Target number for the current round, set to 3..6 by ShowNumber; a card wins only if its
    /// number is strictly greater.
    /// </summary>
    private int m_Number = 1;
    private float m_NumberInterval = 0.1f;
    /// <summary>
    /// Number of ticks in the ShowNumber count-up; the last tick shows m_Number instead of a
    /// cycling digit.
    /// </summary>
    private int m_NumberCount = 8;
    private int m_SelectNumber = 1;
    /// <summary>
    /// Delay in seconds between flipping the chosen card and flipping the others, and again before
    /// the result, so the result appears 2 × 0.5 = 1 second after the click.
    /// </summary>
    private float m_PukerRotationTime = 0.5f;

    /// <summary>
    /// Gates card clicks; true only from the end of the ShowNumber count-up until a card is picked.
    /// </summary>
    private bool m_CanSelectPuker;

    /// <summary>
    /// Numbers dealt for the current round, indexed like the children of m_PukerList.
    /// </summary>
    private List<int> m_NumberList;

    private Text m_PlayerWinText;
    private GameObject m_WinlateButtns;


    private Transform m_LostUI;
    private Transform m_LostContent;
    private Text m_LostDiamonCount;
    private Text m_LostUseDiamonCount;

    private Image m_Background;
    /// <summary>
    /// Win being gambled; it starts as the slot win and doubles on each won round.
    /// </summary>
    private int m_NowWinCount;
    /// <summary>
    /// Result of the last round; ColseUI zeroes the payout when this is false, so leaving from the
    /// lost panel forfeits the whole win.
    /// </summary>
    private bool isDoubleSucess;
    /// <summary>
    /// Paid retries used; once it is non-zero, a further loss closes the panel instead of offering
    /// another retry.
    /// </summary>
    private int m_TryAginTimes;
    /// <summary>
    /// Diamond price of a retry; ShowLost only ever raises it.
    /// </summary>
    private int m_UseDiamonCount = 2;


    /// <summary>
    /// State that ColseUI writes back when the panel closes.
    /// </summary>
    private GameState m_oldState = GameState.None;
    private void Awake()
    {
        m_Content = transform.Find("Content");
        m_NumberText = m_Content.Find("Number").GetComponent<Text>();
        m_PukerList = m_Content.Find("PukerList");

        m_PlayerWinText = m_Content.Find("WinText").GetComponent<Text>();

        m_WinlateButtns = m_Content.Find("WinHou").gameObject;
        m_WinlateButtns.transform.Find("DoubleAgin").GetComponent<Button>().onClick.AddListener(OnClickDoubleAgin);
        m_WinlateButtns.transform.Find("TakeIn").GetComponent<Button>().onClick.AddListener(OnClickCancel);

        m_Background = m_Content.Find("Unimportant").GetComponent<Image>();

        m_LostUI = transform.Find("LostUI");
        m_LostContent = m_LostUI.Find("Content");


        m_LostDiamonCount = m_LostContent.Find("DiamonCount").GetComponent<Text>();
        m_LostUseDiamonCount = m_LostContent.Find("CostCount").GetComponent<Text>();

        m_LostContent.Find("Cancel").GetComponent<Button>().onClick.AddListener(OnClickCancel);
        m_LostContent.Find("BackGame").GetComponent<Button>().onClick.AddListener(OnClickCancel);
        m_LostContent.Find("TryAgin").GetComponent<Button>().onClick.AddListener(OnClickTryAgin);

        // Start fully transparent so the fade below animates alpha from 0 to 1.
        GetComponent<CanvasGroup>().alpha = 0;
      


        ColorAnimation.OnlyCanvasGroup(gameObject, 1, PlayerGlobalData.openUIUseTime);

        m_oldState = PriteSlotPlayerDataMannager.gameState;
        PriteSlotPlayerDataMannager.gameState = GameState.SmallGame;
        m_Background.overrideSprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex() + "/bg");
    }

    private void Start()
    {
        m_NowWinCount = PriteSlotPlayerDataMannager.playerNowBreauWinCount;
           

        // Start the count-up and attach the card listeners only once the open fade has finished.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            ShowNumber();
            InitUi();
        }, PlayerGlobalData.openUIUseTime);
    }

    private void InitUi()
    {
        for (int a = 0; a < m_PukerList.childCount; a++)
        {
            // Copy the loop variable so each listener captures its own index instead of the shared
            // loop counter.
            int temp = a;
            m_PukerList.GetChild(a).Find("Puker").GetComponent<Button>().onClick.AddListener(() =>
            {
                OnSelectPuker(temp);
            });
        }

        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(m_NowWinCount);
        }
        // Diamond payouts show the coin win converted by coinToDiamonTimes: the floored whole
        // part, followed by a unit string built from the unrounded value.
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(((float)m_NowWinCount) / PriteSlotPlayerDataMannager.coinToDiamonTimes)) + PlayerGlobalData.GetMoneyFloatUnit(((float)m_NowWinCount) / PriteSlotPlayerDataMannager.coinToDiamonTimes);
        }
    }

    private void ResetData()
    {

    }

    private void Update()
    {

    }

    public void ShowNumber()
    {
        // Integer Random.Range excludes its upper bound, so the target is 3, 4, 5 or 6. This
        // leaves at least two dealable numbers on each side within 1..8.
        m_Number = Random.Range(3, 7);
        int addCount = 0;
        int tempNumbeer = 1;

        // Repeats every m_NumberInterval seconds, with m_NumberCount passed as its count. With the
        // defaults, the first seven ticks show 2, 3 ... 8 (wrapping past 8 back to 1), and the
        // eighth shows m_Number and enables card selection.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            addCount++;
            if (addCount == m_NumberCount)
            {
                m_CanSelectPuker = true;
                m_NumberText.text = m_Number.ToString();
            }
            else
            {
                tempNumbeer++;
                if (tempNumbeer > 8)
                {
                    tempNumbeer = 1;
                }
                m_NumberText.text = tempNumbeer.ToString();
            }
        }, m_NumberInterval, true, m_NumberCount);
    }

    private void OnSelectPuker(int index)
    {
        // Ignores clicks before the number is revealed and while a round is resolving.
        if (!m_CanSelectPuker)
        {
            return;
        }
        m_CanSelectPuker = false;
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_double_flip);
        // Cards get their numbers only at click time, so the values exist before m_NumberList is
        // read below.
        InitPukerNumber();

        m_PukerList.GetChild(index).GetComponent<Animation>().Play();

        // After one rotation time, flip every other card; after another, show the result.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            for (int a = 0; a < m_PukerList.childCount; a++)
            {
                if (a != index)
                {
                    SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_double_flip);
                    m_PukerList.GetChild(a).GetComponent<Animation>().Play();
                }
            }
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                ShowReuslt();
            }, m_PukerRotationTime);
        }, m_PukerRotationTime);

        // Set right away, well before the delayed ShowReuslt reads it.
        m_SelectNumber = m_NumberList[index];
    }

    /// <summary>
    /// Draws distinct values from 1..8 until it has exactly two above m_Number and two below it. A
    /// value equal to m_Number, or one whose side is already full, is discarded and drawn again.
    /// Example with m_Number 6: the upper side can only be 7 and 8, and the lower side is any two
    /// of 1..5. The list keeps the random draw order and is written to the cards by child index.
    /// </summary>
    private void InitPukerNumber()
    {
        List<int> newList = new List<int>();
        int bigCount = 0;
        int smallCount = 0;

        while (newList.Count < 4)
        {
            int randomPingPai = Random.Range(1, 9);
            if (newList.IndexOf(randomPingPai) != -1)
            {
                continue;
            }

            if (randomPingPai > m_Number && bigCount < 2)
            {
                bigCount++;
                newList.Add(randomPingPai);
            }
            if (randomPingPai < m_Number && smallCount < 2)
            {
                smallCount++;
                newList.Add(randomPingPai);
            }

        }

        for (int a = 0; a < m_PukerList.childCount; a++)
        {
            m_PukerList.GetChild(a).Find("Text").GetComponent<Text>().text = newList[a].ToString();
        }

        m_NumberList = newList;
    }

    private void ShowReuslt()
    {
        // Strictly greater wins; dealt numbers never equal m_Number, so every card is either a win
        // or a loss.
        if (m_SelectNumber > m_Number)
        {
            // Example: a win of 500 becomes 1000.
            m_NowWinCount *= 2;
            isDoubleSucess = true;
            ShowDoubleWin();
        }
        else
        {
            isDoubleSucess = false;
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_double_lost);
            // The first loss offers the paid retry; a loss after a retry closes the panel after
            // one second.
            if (m_TryAginTimes == 0)
            {
                ShowLost();
            }
            else
            {
                SingleObject<SchudleManger>.instance.Schudle(() =>
                {
                    ColseUI();
                }, 1);
            }
        }

        // Refresh the displayed win in the same format InitUi uses.
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(m_NowWinCount);
        }
        if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
        {
            m_PlayerWinText.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(((float)m_NowWinCount) / PriteSlotPlayerDataMannager.coinToDiamonTimes)) + PlayerGlobalData.GetMoneyFloatUnit(((float)m_NowWinCount) / PriteSlotPlayerDataMannager.coinToDiamonTimes);
        }
    }

    private void ShowLost()
    {
        m_LostUI.gameObject.SetActive(true);
        // Scale from zero so the panel grows in to full size.
        m_LostContent.localScale = Vector3.zero;
        iTween.LinerScaleTo(m_LostContent.gameObject,Vector3.one,PlayerGlobalData.openSecodeUiUseTime);
        m_LostDiamonCount.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PlayerGlobalData.PlayerDiamonCount));
        // Retry cost is one diamond per 200 of win, rounded up, and never below the current price.
        // Example: a win of 1000 needs 5, which exceeds 2 and becomes the price. A win of 250
        // needs 2, which leaves the price at 2.
        int nextNeedDiamonCount = Mathf.CeilToInt(((float)m_NowWinCount) / 200);

        if (nextNeedDiamonCount > m_UseDiamonCount)
        {
            m_UseDiamonCount = nextNeedDiamonCount;
        }

        m_LostUseDiamonCount.text = m_UseDiamonCount.ToString();
    }

    private void OnClickCancel()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        ColseUI();
      
    }

    private void ColseUI()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_back_game);
        // Fade out over half the open time; everything else runs once the fade ends.
        ColorAnimation.OnlyCanvasGroup(gameObject, 0, PlayerGlobalData.openUIUseTime / 2);
        TopBarCtrl.instance.InitTopBarData();
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            
             // Pays out the change relative to the starting win. Example: a starting win of 100,
             // doubled once and taken, gives +100. A loss leaves 0 and gives -100, removing the
             // original win.
             if(!isDoubleSucess)
            {
                m_NowWinCount = 0;
            }
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
            {
                TopBarCtrl.instance.LerpAddCoin(m_NowWinCount- PriteSlotPlayerDataMannager.playerNowBreauWinCount);
            }
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
            {
                TopBarCtrl.instance.LerpAddZhuanShi((m_NowWinCount- PriteSlotPlayerDataMannager.playerNowBreauWinCount) / PriteSlotPlayerDataMannager.coinToDiamonTimes);
            }
            // Clear the stored win so it is not paid again. Then restore the state and tell
            // whichever slot machine controller exists that the post-spin work is done, checking
            // classic first, then jackpot, then the default.
            PriteSlotPlayerDataMannager.playerNowBreauWinCount = 0;
            SingleObject<UIManager>.instance.Close(UIType.DoubleGameUI);
            PriteSlotPlayerDataMannager.gameState = m_oldState;
            if (ClassSlotMachineCtrl.instance != null) ClassSlotMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
            else if (JackpotSlotsMachineCtrl.instance != null) JackpotSlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
            else SlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
        }, PlayerGlobalData.openUIUseTime / 2);
    }

    private void OnClickTryAgin()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);

        // When short of diamonds, open the shop in mode 2 and return without charging or counting
        // a retry. A purchase only refreshes the balance text, so the player must press retry
        // again.
        if (m_UseDiamonCount > PlayerGlobalData.PlayerDiamonCount)
        {
            SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) =>
            {
                BuyCoinAndDiamonShopUICtrl tempSocitp = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                tempSocitp.SetType(2);
                tempSocitp.onBuyDiamonSucess = OnBuyDioamonSucess;
            });
            return;
        }

        // Counting the retry before replaying makes the next loss close the panel instead of
        // offering another retry.
        m_TryAginTimes++;

        PlayerGlobalData.PlayerDiamonCount -= m_UseDiamonCount;

        iTween.LinerScaleTo(m_LostContent.gameObject,Vector3.zero, PlayerGlobalData.openUIUseTime/2);

        ResetPuker();
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            m_LostUI.gameObject.SetActive(false);
            ShowNumber();
            // ShowNumber enables selection only on its last tick, so clearing the flag here keeps
            // the cards locked during the count-up.
            m_CanSelectPuker = false;
        }, PlayerGlobalData.openUIUseTime / 2);
    }


    private void OnBuyDioamonSucess(int count)
    {
        // Shows the balance read from PlayerGlobalData rather than the purchased count.
        m_LostDiamonCount.text = PlayerGlobalData.GetMonoyString(Mathf.FloorToInt(PlayerGlobalData.PlayerDiamonCount)) + PlayerGlobalData.GetMoneyFloatUnit(PlayerGlobalData.PlayerDiamonCount);
    }

    private void ShowDoubleWin()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_double_win);
        // Shows the double-again and take-in buttons; take-in keeps the doubled win because
        // isDoubleSucess is true.
        m_WinlateButtns.SetActive(true);
    }

    private void OnClickDoubleAgin()
    {
        m_WinlateButtns.SetActive(false);
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        // The new round gambles the already doubled m_NowWinCount; a loss sets isDoubleSucess to
        // false and the whole amount is forfeited.
        ResetPuker();

        ShowNumber();
        m_CanSelectPuker = false;
    }

    /// <summary>
    /// Returns every card to its face-down look with zero rotation, so the flip animation starts
    /// from the same pose, and hides each number until its card flips.
    /// </summary>
    private void ResetPuker()
    {
        for(int a =0;a<m_PukerList.childCount;a++)
        {
            Transform pukerParent = m_PukerList.GetChild(a);
            Transform textTransform = pukerParent.Find("Text");

            textTransform.gameObject.SetActive(false);
            textTransform.rotation = Quaternion.Euler(Vector3.zero);

            Transform pukerTransform = pukerParent.Find("Puker");
            pukerTransform.gameObject.SetActive(true);
            pukerTransform.rotation = Quaternion.Euler(Vector3.zero);

            Transform backPukerTransform = pukerParent.Find("back");
            backPukerTransform.gameObject.SetActive(false);
            backPukerTransform.rotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
