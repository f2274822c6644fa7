/*
 * Runs a pick-a-card bonus of up to five draws. Start caches the cards, stacks them on the middle
 * card and deals them out after a delay. A click reveals a coin prize scaled by the current bet,
 * drawn from a weighted table row chosen by the draw number. Each further draw is bought through
 * an in-app purchase and redeals the cards. Taking the prize flies the total coins to the top bar,
 * fades the panel and tells the jackpot machine it may continue.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawCardUICtrl : MonoBehaviour
{
    /// <summary>
    /// Multiplier boundaries: range i runs from element i up to, but not including, element i + 1.
    /// The last element is also the fixed multiplier of the fifth draw.
    /// </summary>
    private int[] _rewardBetTimes = new int[] { 3, 7, 11, 31, 60, 100 };

    /// <summary>
    /// One row of range weights per draw; row n is used for draw n + 1.
    /// </summary>
    private float[][] _rewardProbality = new float[][] {
        new float[]{0.6f, 0.3f, 0.1f, 0f,0f},
        new float[]{0f, 0.2f, 0.7f, 0.1f,0f},
        new float[]{0f,0f,0.4f,0.5f,0.1f},
        new float[]{0f,0f,0.1f,0.7f,0.2f},
        new float[]{0f,0f,0f,0f,1}
    };

    private Transform _pukers;

    /// <summary>
    /// Dealt positions, recorded before the cards are stacked, used as the dealing targets.
    /// </summary>
    private Vector3[] _pukerOldPos = new Vector3[5];
    private Transform[] _pukerTransforms = new Transform[5];

    private bool _canClickPuker;
    private int _nowTryPlayTimes;
    private int _nowGetCoinSum;

    private Button _takeInButton;
    private Button _tryAgainButton;

    private Text _rewardGetCoinCount;

    private Image _bakcGroundImage;

    private Text _drawTimes;

    void Start()
    {
        _pukers = transform.Find("Content/CardList");
        _takeInButton = transform.Find("Content/TakeIn").GetComponent<Button>();
        _takeInButton.onClick.AddListener(OnClickTakeIn);
        _tryAgainButton = transform.Find("Content/TryAgain").GetComponent<Button>();
        _tryAgainButton.onClick.AddListener(OnClickTryAgain);
        _rewardGetCoinCount = transform.Find("Content/GetBigRewardText").GetComponent<Text>();
        _drawTimes = transform.Find("Content/DrawTimes").GetComponent<Text>();


        _intiUI();
        RestPukersPos(false);
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            DeliverPuker();
        },1.5f);
        ShowButton(false);
        JianBianInterCtrl.JianBianByAlpha(gameObject, 0, 1);
    }

    private void ShowButton(bool isActive)
    {
        _takeInButton.gameObject.SetActive(isActive);
        _tryAgainButton.gameObject.SetActive(isActive);
    }
    private void _intiUI()
    {
        for (int a = 0; a < _pukers.childCount; a++)
        {
            Transform team = _pukers.GetChild(a);
            _pukerTransforms[a] = team;
            _pukerOldPos[a] = team.transform.position;
            RestPukerCard(team);
            int index = a;
            team.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!_canClickPuker)
                {
                    return;
                }
                OnClickPuker(index);
            });
        }

        // Before any retry the counter shows the top prize, 100 times the bet.
        _rewardGetCoinCount.text = (PriteSlotPlayerDataMannager.perBitTimes * PriteSlotPlayerDataMannager.perBit * 100).ToString();
        _drawTimes.text = "1/5";
    }

    private void RestPukersPos(bool isShowAnimation)
    {
        // Card 2 never moves; the other cards are stacked on its position, which is also where
        // dealing starts.
        Vector3 targetPos = _pukerOldPos[2];
        for (int a = 0; a < _pukerTransforms.Length; a++)
        {
            if (a != 2)
            {
                if (isShowAnimation)
                {
                    iTween.LinerMoveTo(_pukerTransforms[a].gameObject, targetPos, 0.3f);
                }
                else
                {
                    _pukerTransforms[a].position = targetPos;
                }
            }
        }
    }

    private void RestPukerCard(Transform card)
    {
        card.Find("Back").gameObject.SetActive(true);
        card.Find("Face").gameObject.SetActive(false);
        card.Find("Gold").gameObject.SetActive(false);
    }

    private void ShowPukerFace(Transform card, int count = 0)
    {
        card.GetComponent<Animation>().OrderPlay();
        if(count>0)
        {
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                card.Find("Gold/Count").GetComponent<Text>().text = count.ToString();
                card.Find("Gold").gameObject.SetActive(true);
            },0.5f);
        }
    }

    private void DeliverPuker()
    {
        int nowIndex = 0;


        // Ticks four times at 0.2 second intervals and moves cards 0, 1, 3 and 4 in turn. After
        // moving index 1, the counter skips 2 and goes straight to 3.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            iTween.LinerMoveTo(_pukerTransforms[nowIndex].gameObject, _pukerOldPos[nowIndex], 0.3f);
            nowIndex++;
            if (nowIndex == 2)
            {
                nowIndex++;
            }
        }, 0.2f, true, 4);

        // Clicks open only after a delay that gives the dealing tweens time to finish.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            _canClickPuker = true;
        }, 1.2f);
    }

    private void OnClickPuker(int index)
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_card_flip);
        Transform taget = _pukerTransforms[index];
        int playCoin = GetNowCoinCount();
        _nowGetCoinSum += playCoin;
        ShowPukerFace(taget, playCoin);
        _canClickPuker = false;

        ShowButton(true);
        // The fifth draw is the last one, so only take-in is offered.
        if (_nowTryPlayTimes == 4)
        {
            _tryAgainButton.gameObject.SetActive(false);
        }

        // The first draw leaves the top-prize text in place; later draws show the running total.
        if(_nowTryPlayTimes>0)
        {
            _rewardGetCoinCount.text = _nowGetCoinSum.ToString();
        }

    }

    private int GetNowCoinCount()
    {
        if (_nowTryPlayTimes >= _rewardProbality.Length)
        {
            return 0;
        }

        // The fifth draw always pays 100 times the bet.
        if (_nowTryPlayTimes == 4)
        {
            return PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes * _rewardBetTimes[5];
        }

        float[] rewardProbality = _rewardProbality[_nowTryPlayTimes];
        // The returned index i picks a multiplier from _rewardBetTimes[i] to _rewardBetTimes[i +
        // 1] minus one. Example for the first draw: range 0 gives 3 to 6, range 1 gives 7 to 10
        // and range 2 gives 11 to 30, each multiplied by perBit × perBitTimes.
        int index = CommonTools.RandomGetIndexByProbability(rewardProbality);

        return Random.Range(_rewardBetTimes[index], _rewardBetTimes[index + 1]) * PriteSlotPlayerDataMannager.perBit * PriteSlotPlayerDataMannager.perBitTimes;
    }

    private void OnClickTakeIn()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        CloseUI();
    }

    private void CloseUI()
    {
        Vector3 coinBeginFlayPos = Vector3.zero;

        // After retries, the text counts down from the total while coins fly from its position;
        // otherwise the coins start from the world origin.
        if(_nowTryPlayTimes>0)
        {
            TextNumberLerp.TextLerp(_rewardGetCoinCount.gameObject, _nowGetCoinSum, 0, 1, (count) => { return Mathf.FloorToInt(count).ToString(); });
            coinBeginFlayPos = _rewardGetCoinCount.transform.position;
        }

        TopBarCtrl.FlyAddCoin(coinBeginFlayPos, _nowGetCoinSum, () =>
          {
              JianBianInterCtrl.JianBianByAlpha(gameObject, 1, 0,0.3f,()=> {
                  JackpotSlotsMachineCtrl.instance.DoFinishScrollOtherThingIsOver();
                  SingleObject<UIManager>.instance.Close(UIType.DrawCardUI);
              });
          });
    }

    private void OnClickTryAgain()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound);
        // Redeal only when the purchase callback reports success; a failed purchase leaves the
        // current result and buttons in place.
        SingleObject<UnityInAppPurchManager>.instance.Purch(UnityInAppPurchManager.myGoods[11], (bool isok,string data)=> {
            if(isok)
            {
                DoTryAgain();
            }
           });

    }

    private void DoTryAgain()
    {
        for (int a = 0; a < _pukerTransforms.Length; a++)
        {
            RestPukerCard(_pukerTransforms[a]);
        }

        RestPukersPos(true);

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            DeliverPuker();

        },0.8f);

        // Example: after the first retry the count is 1 and the label reads 2/5.
        _nowTryPlayTimes++;
        ShowButton(false);
        _rewardGetCoinCount.text = _nowGetCoinSum.ToString();
        _drawTimes.text = (_nowTryPlayTimes+1)+ "/5";
    }
}
