/*
 * Drives the slot game's overlay layer: a map-collection counter, an auto-spin picker that slides
 * between a shown and a hidden position, a box that costs diamonds and pays coins, flying coin or
 * diamond icons, two timed scale-in/scale-out effect panels and a free-spin banner. Awake caches
 * children by path, and Start records the picker's shown position before wiring buttons. Most
 * sequences are chains of SchudleManger.Schudle callbacks whose times match the iTween durations.
 * The flags m_IsAutoShowBounds and m_OpenBigBoxClosing block re-entry while a chain runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ToolUiCtrl : MonoBehaviour {

    public static ToolUiCtrl instance = null;

    Transform m_CollectMap;
    Text m_NowMapCount;
    Slider m_NowMapProGress;
    Transform m_FlyMapTargetPos;

    Transform m_AutoSpinSelect;
    Transform m_AutoSpinhidPos;
    Transform m_AutoSpinContent;
    /// <summary>
    /// Placeholder only. Start overwrites it with the content's laid-out position before moving the
    /// content to the hidden point.
    /// </summary>
    Vector3 m_AutoSpinShowPos = Vector3.one;
    GameObject m_AutoSpinBackButton;


    Transform m_OpenBigBox;
    Transform m_OpenBigBoxContent;
    Text m_OpenBigBoxUseDiamonCountText;
    Transform m_OpenBox;
    ParticleSystem m_CoinEffect;
    Text m_OpenBoxAddText;
    Transform m_OpenBigBoxIcon;
    /// <summary>
    /// Per-click counters. An odd count shows the panel and an even count hides it.
    /// </summary>
    float m_OpenBoxUseTime = 1f;
    bool m_OpenBigBoxClosing = false;

    Transform m_FlyCoin;
    GameObject m_FlyCoinTemp;
    GameObject m_FlyDiamonTemp;
    Transform m_FlyCoinTempParent;


    Transform m_FiveKindEffect;
    Transform m_FiveKindEffectContent;


    Transform m_BigWinEffect;
    Transform m_BigWinEffectContent;

    GameObject m_FreeSpinTip;


    bool m_IsAutoShowBounds = false;
    bool m_IsAutoShowMap = false;
    /// <summary>
    /// Duration used for both the delay before a flying icon appears and the picker slide.
    /// flyObjUseTime is the flight time of an icon.
    /// </summary>
    int m_ClickBoundsShowClick = 0;
    int m_ClickMapShowClick = 0;
    float showToolsUiUseTime = 0.5f;
    float flyObjUseTime = 1f;
    /// <summary>
    /// The current cost of opening the box. ShowOpenBigBox resets it to the minimum of 2 and may
    /// raise it with the bet.
    /// </summary>
    int m_OpenBigBoxUseDiamonCount = 2;
    int m_OpenBigBoxUseMinDiamonCount = 2;
    /// <summary>
    /// Spin counts for picker buttons 0 to 3, so button 0 starts 500 auto spins.
    /// </summary>
    int[] m_AutoSpinTimes = new int[] { 500, 200, 100, 50 };



    void Awake()
    {
        instance = this;

        m_CollectMap = transform.Find("CollectMap");
        m_NowMapCount = m_CollectMap.Find("Text").GetComponent<Text>();
        m_NowMapProGress = m_CollectMap.Find("Slider").GetComponent<Slider>();
        m_FlyMapTargetPos = m_CollectMap.Find("FlyPos");

        m_AutoSpinSelect = transform.Find("AutoSpinSelect");
        m_AutoSpinhidPos = m_AutoSpinSelect.Find("HideenPos");
        m_AutoSpinContent = m_AutoSpinSelect.Find("Content");
        m_AutoSpinBackButton = m_AutoSpinSelect.Find("backButton").gameObject;
        m_AutoSpinBackButton.GetComponent<Button>().onClick.AddListener(HidenAutoSpinSelect);

        m_OpenBigBox = transform.Find("OpenBigBox");
        m_OpenBigBoxContent = m_OpenBigBox.Find("Content");
        m_OpenBigBoxIcon = m_OpenBigBox.Find("Box");
        m_OpenBigBoxUseDiamonCountText = m_OpenBigBoxContent.Find("OpenBox/UseDiamonCount").GetComponent<Text>();
        m_OpenBox = m_OpenBigBoxContent.Find("OpenBoxEffect");
        m_OpenBoxAddText = m_OpenBox.Find("AddText/Text").GetComponent<Text>();
        m_CoinEffect = m_OpenBox.Find("CoinEffect").GetComponent<ParticleSystem>();
        m_OpenBigBoxContent.Find("BackToGame").GetComponent<Button>().onClick.AddListener(OnClickOpenBigBoxBackGame);
        m_OpenBigBoxContent.Find("OpenBox").GetComponent<Button>().onClick.AddListener(OnClickOpenBigBox);

        m_FlyCoin = transform.Find("FlyCoin");
        m_FlyCoinTemp = m_FlyCoin.Find("FlyCoin").gameObject;
        m_FlyDiamonTemp = m_FlyCoin.Find("FlyDiamon").gameObject;
        m_FlyCoinTempParent = m_FlyCoin.Find("TempObj");

        m_FiveKindEffect = transform.Find("FiveKill");
        m_FiveKindEffectContent = m_FiveKindEffect.Find("Content");

        m_BigWinEffect = transform.Find("BigWin");
        m_BigWinEffectContent = m_BigWinEffect.Find("Content");

        m_FreeSpinTip = transform.Find("FreeTip").gameObject;

        // Runs after all references are cached, so an override can use any of the cached fields.
        MyAwake();
    }

    protected virtual void MyAwake()
    {
        
    }


    void Start() {
        // The shown position must be read before the content is moved to the hidden point.
        // Reversing these two lines would store the hidden position as the shown one.
        m_AutoSpinShowPos = m_AutoSpinContent.transform.position;
        m_AutoSpinContent.transform.position = m_AutoSpinhidPos.position;
        InitUI();
    }

    private void InitUI()
    {
        InitMap();
        InitAutoSpin();
    }


    public void InitMap()
    {
        UpdateMapCloum();
    }


    private void InitAutoSpin()
    {
        m_AutoSpinContent.Find("MaxBet").GetComponent<Button>().onClick.AddListener(OnClickMaxBet);
        Transform listParents = m_AutoSpinContent.Find("ButtonList");
        for (int i = 0; i < listParents.childCount; i++)
        {
            int temp = i;
            // temp is captured per iteration so each button passes its own child index to
            // OnClickAutoSpinButton.
            listParents.GetChild(i).GetComponent<Button>().onClick.AddListener(() => {

                OnClickAutoSpinButton(temp);

            });
        }
    }

    void Update() {

    }




    

    public void ClickShowBoundpool()
    {
        // Clicks are ignored while ShowBoundPoolAnimation's chain is running.
        if (m_IsAutoShowBounds)
        {
            return;
        }
        m_ClickBoundsShowClick++;
        if (m_ClickBoundsShowClick % 2 == 1)
        {
            ShowBoundPool();
        }
        else
        {
            HidenBoundPool();
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
    }

    public void ClickHiddenBoundpool()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        HidenBoundPool();
    }




    public void ShowBoundPool()
    {
    }


    public void ShowBoundPoolAnimation(SlotItemCtrl itemCtrl)
    {
        // Timeline: after 0.5 s an icon clone appears at the slot item and flies to the pool's
        // diamond position while shrinking to 0.3 over 1 s. It is then destroyed and ShowNowDiamon
        // runs. After another 1 s the pool hides and clicks are accepted again, 2.5 s in all.
        ShowBoundPool();
        m_IsAutoShowBounds = true;
        SingleObject<SchudleManger>.instance.Schudle(() => {
            GameObject icon = GameObject.Instantiate(itemCtrl.iconObj);
            icon.transform.SetParent(transform, false);
            icon.transform.position = itemCtrl.transform.position;
            iTween.LinerScaleTo(icon, new Vector3(0.3f, 0.3f, 0.3f), flyObjUseTime);
            iTween.LinerMoveTo(icon, BoundPoolCtrl.instance.nowDiamonUiPos.position, flyObjUseTime);
            SingleObject<SchudleManger>.instance.Schudle(() => {
                Destroy(icon);
                BoundPoolCtrl.instance.ShowNowDiamon();
                SingleObject<SchudleManger>.instance.Schudle(() => {
                    HidenBoundPool();
                    m_IsAutoShowBounds = false;
                }, flyObjUseTime);
            }, flyObjUseTime);
        },showToolsUiUseTime);
    }


    public void HidenBoundPool()
    {
    }



    public void ShowMap()
    {
    }



    public void ClickShowMap()
    {
        if (m_IsAutoShowMap)
        {
            return;
        }
        m_ClickMapShowClick++;
        if (m_ClickMapShowClick % 2 == 1)
        {
            ShowMap();
        }
        else
        {
            HidenMap();
        }

        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
    }

    public void ClickHiddenMap()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        HidenMap();
    }


    public void ShowGetMapAnimation(SlotItemCtrl itemCtrl)
    {
    }

    public void HidenMap()
    {
    }

    public void FlyMap(SlotItemCtrl itemCtrl)
    {
        // Same chain as the pool animation, but the clone shrinks to 0.5, flies to the map counter
        // and then refreshes it.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            GameObject icon = GameObject.Instantiate(itemCtrl.iconObj);
            icon.transform.SetParent(transform, false);
            icon.transform.position = itemCtrl.transform.position;
            iTween.LinerScaleTo(icon, new Vector3(0.5f, 0.5f, 0.5f), flyObjUseTime);
            iTween.LinerMoveTo(icon, m_FlyMapTargetPos.position, flyObjUseTime);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                // Unity's == null is also true for a destroyed object, so an icon that has already
                // been removed is skipped.
                if (icon == null)
                {
                    return;
                }
                Destroy(icon);
                UpdateMapCloum();
            }, flyObjUseTime);
        }, showToolsUiUseTime);
    }

    public void UpdateMapCloum()
    {
        // The count is shown out of 10 and the slider fill is count / 10. For example, 3 maps show
        // "3/10" and the slider animates to 0.3 over 0.3 s.
        m_NowMapCount.text = PriteSlotPlayerDataMannager.playerNowGetMapCount + "/10";
        float lerpValue = PriteSlotPlayerDataMannager.playerNowGetMapCount * 1f / 10;
        SingleObject<SmallAnimationTools>.instance.LerpSlider(m_NowMapProGress, lerpValue, 0.3f);
    }


    public void ShowAutoSpinSelect()
    {
        // The panel is activated before the slide, and it is deactivated only after the slide back
        // finishes in HidenAutoSpinSelect.
        m_AutoSpinSelect.gameObject.SetActive(true);
        iTween.MoveTo(m_AutoSpinContent.gameObject, m_AutoSpinShowPos, showToolsUiUseTime);
    }


    public void HidenAutoSpinSelect()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        iTween.MoveTo(m_AutoSpinContent.gameObject, m_AutoSpinhidPos.position, showToolsUiUseTime);
        SingleObject<SchudleManger>.instance.Schudle(() => {
            m_AutoSpinSelect.gameObject.SetActive(false);
        }, showToolsUiUseTime);
    }
    

    private void OnClickAutoSpinButton(int index)
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        // Indices 0 to 3 start auto spin with the matching count. Index 4 only clears
        // autoIsMaxBet. Every index closes the picker.
        if (index < 4)
        {
            SlotsMachineCtrl.instance.StartAutoSpin(m_AutoSpinTimes[index]);
        }
        if (index == 4)
        {
            PriteSlotPlayerDataMannager.autoIsMaxBet = false;
        }
        HidenAutoSpinSelect();
    }


    private void OnClickMaxBet()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        BottomUICtrl.instance.SetMaxBet();
        HidenAutoSpinSelect();
    }

    public void ShowOpenBigBox(Vector3 startPos)
    {
        // State from a previous opening is reset here: the cost goes back to the minimum and the
        // closing guard is cleared.
        m_OpenBigBoxUseDiamonCount = m_OpenBigBoxUseMinDiamonCount;
        m_OpenBigBoxClosing = false;
        m_OpenBigBox.gameObject.SetActive(true);
        m_OpenBigBoxContent.GetComponent<CanvasGroup>().alpha = 0;
        m_OpenBigBoxIcon.gameObject.SetActive(true);
        m_OpenBigBoxIcon.GetComponent<Image>().color = Color.white;
        Vector3 targetPos = m_OpenBigBoxIcon.position;
        // The box icon starts at the caller's position at half size and moves to its laid-out
        // position while growing to full size over 1.5 s. The stored target is read before the
        // icon is moved.
        m_OpenBigBoxIcon.position = startPos;
        m_OpenBigBoxIcon.localScale = new Vector3(0.5f, 0.5f, 1);
        iTween.LinerMoveTo(m_OpenBigBoxIcon.gameObject, targetPos, 1.5f);
        iTween.LinerScaleTo(m_OpenBigBoxIcon.gameObject, Vector3.one, 1.5f);
        SingleObject<SchudleManger>.instance.Schudle(() => {
            // The open button is re-enabled here because OnClickOpenBigBox disables it after a
            // purchase.
            m_OpenBigBoxContent.Find("OpenBox").GetComponent<Button>().interactable = true;
            ColorAnimation.OnlyCanvasGroup(m_OpenBigBoxContent.gameObject, 1, PlayerGlobalData.openUIUseTime);
            // The cost scales with the total bet. For example, perBit 100 and perBitTimes 20 give
            // 2000 / 500 = 4, which raises the cost from 2 to 4. A smaller bet keeps the minimum
            // of 2.
            int minDiamonCount = Mathf.FloorToInt((PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes) / 500f);
            if (m_OpenBigBoxUseDiamonCount < minDiamonCount)
            {
                m_OpenBigBoxUseDiamonCount = minDiamonCount;
            }
            m_OpenBigBoxUseDiamonCountText.text = "" + m_OpenBigBoxUseDiamonCount;
        }, 1.5f);
    }

    private void OnClickOpenBigBoxBackGame()
    {
        // Guards against closing twice. This can happen when the back button is pressed during the
        // purchase sequence, which also calls this method at 3.5 s.
        if (m_OpenBigBoxClosing)
        {
            return;
        }
        m_OpenBigBoxClosing = true;
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_back_game);
        ColorAnimation.OnlyCanvasGroup(m_OpenBigBoxContent.gameObject, 0, PlayerGlobalData.openUIUseTime);
        if (m_OpenBigBoxIcon.gameObject.activeSelf)
        {
            ColorAnimation.ColorTo(m_OpenBigBoxIcon.gameObject, PlayerGlobalData.transparent, PlayerGlobalData.openUIUseTime);
        }
        // The slot machine is told the post-spin extras are over, and the overlay is hidden, only
        // after the fade completes.
        SingleObject<SchudleManger>.instance.Schudle(() => {
            SlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
            m_OpenBigBox.gameObject.SetActive(false);
        }, PlayerGlobalData.openUIUseTime);
    }

    private void OnClickOpenBigBox()
    {
        // Without enough diamonds nothing is spent. The shop is opened with SetType(2) instead,
        // and the box stays open.
        if (PlayerGlobalData.PlayerDiamonCount < m_OpenBigBoxUseDiamonCount)
        {
            SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
            SingleObject<UIManager>.instance.OpenUI(UIType.BuyCoinAndDiamon, null, (obj) => {
                BuyCoinAndDiamonShopUICtrl ctrl = obj.GetComponent<BuyCoinAndDiamonShopUICtrl>();
                ctrl.SetType(2);
            });
            return;
        }
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_chest_open);
        // The button is disabled so a second click cannot charge again while the sequence runs.
        m_OpenBigBoxContent.Find("OpenBox").GetComponent<Button>().interactable = false;
        PlayerGlobalData.PlayerDiamonCount -= m_OpenBigBoxUseDiamonCount;
        TopBarCtrl.instance.InitTopBarData();
        // The payout is twice the total bet. For example, 100 × 20 × 2 gives 4000 coins.
        int getCoin = (PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes) * 2;
        // After 0.5 s the closed box is swapped for the open-box effect. At 3.5 s the effect
        // hides, the coins are added to the top bar and the overlay closes.
        SingleObject<SchudleManger>.instance.Schudle(()=> {
            m_OpenBigBoxIcon.gameObject.SetActive(false);
            ShowOpenBox(getCoin);
        }, 0.5f);
        SingleObject<SchudleManger>.instance.Schudle(() => {
            m_OpenBox.gameObject.SetActive(false);
            TopBarCtrl.instance.LerpAddCoin(getCoin, 1);
            OnClickOpenBigBoxBackGame();
        }, 3.5f);
    }


    void ShowOpenBox(int coin)
    {
        m_OpenBox.gameObject.SetActive(true);
        m_OpenBoxAddText.text = "+"+PlayerGlobalData.GetMonoyString(coin);
        m_OpenBox.gameObject.SetActive(true);
        m_CoinEffect.Play();
    }


    public void FlyCoin(int count, Vector3 targetPos)
    {
        // Schudle also receives true and count alongside the 0.1 interval. The pay-out type
        // decides whether a coin or a diamond template is flown.
        SingleObject<SchudleManger>.instance.Schudle(() => {
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Coin)
            {
                FlyCoinObj(targetPos, m_FlyCoinTemp);
            }
            if (PriteSlotPlayerDataMannager.slotsPayOutType == GamePayOutType.Diamon)
            {
                FlyCoinObj(targetPos, m_FlyDiamonTemp);
            }
        }, 0.1f, true,count);
    }

    void FlyCoinObj(Vector3 targetPos,GameObject prefab)
    {
        // The clone waits 1 s, then its first child moves to the target over 0.3 s, and the whole
        // clone is destroyed 0.3 s later.
        GameObject flyCoinObj = CreteFlyCoin(prefab);
        SingleObject<SchudleManger>.instance.Schudle(() => {
            if (flyCoinObj == null)
            {
                return;
            }
            GameObject icon = flyCoinObj.transform.GetChild(0).gameObject;
            iTween.LinerMoveTo(icon, targetPos, 0.3f);
            SingleObject<SchudleManger>.instance.Schudle(() => {
                if (flyCoinObj != null)
                {
                    Destroy(flyCoinObj);
                }
            }, 0.3f);
        }, 1f);
    }


    GameObject CreteFlyCoin(GameObject prefab)
    {
        GameObject obj = GameObject.Instantiate(prefab);
        obj.SetActive(true);
        obj.transform.SetParent(m_FlyCoinTempParent, false);
        Vector3 defaultPos = obj.transform.position;
        // The integer Random.Range excludes its upper bound, so the offset is -100 to -1 units,
        // scaled by localToWroldRate.x into world space.
        obj.transform.position = defaultPos + new Vector3(Random.Range(-100, 0), 0, 0)* PriteSlotPlayerDataMannager.localToWroldRate.x;
        return obj;
    }


    public void ShowFiveKindEffect(UnityAction callback = null)
    {
        ShowEffect(m_FiveKindEffect, m_FiveKindEffectContent, callback);
    }


    public void ShowBigWinEffect(UnityAction callback = null)
    {
        ShowEffect(m_BigWinEffect, m_BigWinEffectContent, callback);
    }



    void ShowEffect(Transform parent, Transform content, UnityAction callback = null)
    {
        parent.gameObject.SetActive(true);
        // Content grows from zero over half of openUIUseTime and stays up for 2.5 s. It then
        // shrinks over the other half, after which the callback runs and only then is the panel
        // deactivated.
        content.transform.localScale = Vector3.zero;
        iTween.ScaleTo(content.gameObject, Vector3.one, PlayerGlobalData.openUIUseTime /2f);
        SingleObject<SchudleManger>.instance.Schudle(()=> {
            iTween.ScaleTo(content.gameObject, Vector3.zero, PlayerGlobalData.openUIUseTime / 2f);
            SingleObject<SchudleManger>.instance.Schudle(() => {
                if (callback != null)
                {
                    callback();
                }
                parent.gameObject.SetActive(false);
            }, PlayerGlobalData.openUIUseTime / 2f);
        }, 2.5f);
    }


    public void ShowFreeTip(int times)
    {
        m_FreeSpinTip.SetActive(true);
        // The banner shows "Free Spins x" with the count, for example "Free Spins x10", and hides
        // itself after 2 s.
        m_FreeSpinTip.transform.Find("FreeTip/Text").GetComponent<Text>().text = "Free Spins x" + times;
        SingleObject<SchudleManger>.instance.Schudle(() => {
            m_FreeSpinTip.SetActive(false);
        },2f);
    }
}
