/*
 * Presents the map reward: ten chest boxes rise and fade in one after another, each click reveals
 * a random coin amount on that box, and after the tenth click the total is shown, added to the top
 * bar and the panel fades and closes. Selection is blocked by m_CanSelect until the entrance
 * animation has had time to finish, and m_ClickBoxCount decides when the finish sequence runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapRewardUICtr : MonoBehaviour
{
    private Transform m_BoxList;
    private bool m_CanSelect = false;

    private Transform m_OpenBox;
    private ParticleSystem m_CoinEffect;
    private Text m_OpenBoxAddText;
    private Image m_Background;
    private Transform m_CoinPrefab;

    private int m_GetCoinSum = 0;
    private int m_ClickBoxCount = 0;

    /// <summary>
    /// Each box starts this far below its resting place, scaled by the local-to-world rate y.
    /// </summary>
    private Vector3 m_StartOffset = new Vector3(0f, 50f, 0f);

    private float m_ShowTime = 1f;
    private float m_Interval = 0.2f;
    private float m_OpenBoxUseTime = 1f;
    void Start()
    {
        m_BoxList = transform.Find("Content/BoxList");
        m_OpenBox = transform.Find("Content/OpenBox");
        m_OpenBoxAddText = m_OpenBox.Find("AddText").GetComponent<Text>();
        m_CoinEffect = m_OpenBox.Find("CoinEffect").GetComponent<ParticleSystem>();
        m_CoinPrefab = transform.Find("Content/GetCoinPrefab");
        InitUI();
        m_Background = transform.Find("Content/Unimportant").GetComponent<Image>();
        m_Background.overrideSprite= SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex(-1) + "/bg");

    }

    private void InitUI()
    {
        for (int i = 0; i < m_BoxList.childCount; i++)
        {
            Transform temp = m_BoxList.GetChild(i);
            int index = i;
            Vector3 enPos = temp.transform.position;
            // Example with rate 1: a box resting at y 300 starts at y 250 and moves back up over
            // m_ShowTime.
            temp.transform.position = enPos - m_StartOffset * PriteSlotPlayerDataMannager.localToWroldRate.y;
            temp.GetComponent<Image>().color = PlayerGlobalData.transparent;
            temp.GetComponent<Button>().onClick.AddListener(()=> {
                OnClickBox(index);
            });
            // Box i starts its rise at i times 0.2 s, so the tenth box starts at 1.8 s and arrives
            // at 2.8 s.
            SingleObject<SchudleManger>.instance.Schudle(() => {
                iTween.MoveTo(temp.gameObject, enPos, m_ShowTime);
                ColorAnimation.ColorTo(temp.gameObject, Color.white, m_ShowTime);
            }, i * m_Interval);
        }

        // Unlocks selection at 10 times 0.2 plus 1, i.e. 3 s, just after the tenth box settles.
        SingleObject<SchudleManger>.instance.Schudle(()=> {
            m_CanSelect = true;
        }, 10 * m_Interval + m_ShowTime);
    }

    private void OnClickBox(int index)
    {
        if (!m_CanSelect)
        {
            return;
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_puzzle_click);
        // Integer Random.Range gives 6 to 29; with perBit 100 a box pays 600 to 2900 coins.
        int coin = Random.Range(6, 30) * PriteSlotPlayerDataMannager.perBit;
        m_GetCoinSum += coin;
        GameObject temp = m_BoxList.GetChild(index).gameObject;
        CreateCoinPrefab(temp.transform, coin);
        // Disabling the button keeps a box from being counted twice.
        temp.GetComponent<Button>().interactable = false;
        ColorAnimation.ColorTo(temp, PlayerGlobalData.transparent, 1.5f);

        m_ClickBoxCount++;

        // The finish runs once, 1.5 s later, matching the box's fade-out.
        if (m_ClickBoxCount == 10)
        {
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                DoClickFinishThing();
            }, 1.5f);
        }
    }

    private void DoClickFinishThing()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_puzzle_comp);
        ShowOpenBox(m_GetCoinSum);
        TopBarCtrl.instance.LerpAddCoin(m_GetCoinSum, 2f);
        // Closing waits 4 s so the total and coin effect stay visible while the top bar counts up
        // over 2 s.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            ColoseUI();
        }, 4f);
    }

    private void ShowOpenBox(int coin)
    {
        m_OpenBox.gameObject.SetActive(true);
        m_OpenBoxAddText.text = "+" + PlayerGlobalData.GetMonoyString(coin);
        m_OpenBox.gameObject.SetActive(true);
        m_CoinEffect.Play();
    }
    private void ColoseUI()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_back_game);
        // The panel fades over 1 s while cleanup waits openUIUseTime; afterwards the map is
        // reinitialised, the slot machine resumes and the UI is closed.
        ColorAnimation.OnlyCanvasGroup(this.gameObject, 0, 1f);
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            PrivateToolsUICtrl.instance.InitMap();
            SlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
            SingleObject<UIManager>.instance.Close(UIType.MapRewardUI);
        }, PlayerGlobalData.openUIUseTime);
    }

    private void CreateCoinPrefab(Transform parent, int count)
    {
        GameObject temp = Instantiate(m_CoinPrefab.gameObject);
        temp.SetActive(true);
        temp.transform.SetParent(parent, false);
        temp.transform.localPosition = Vector3.zero;
        temp.transform.Find("AddText").GetComponent<Text>().text = count.ToString();
    }
}
