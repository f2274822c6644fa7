/*
 * Steps a Bingo-screen tutorial from step 3 to step 7. It moves an arrow and a highlight rectangle
 * onto children of PosList and points the HightLinghtMask at the highlight. Start begins step 3 on
 * touristGuideUI, and each later step arrives through ContiuneTouristGuide. Each arrow click ends
 * the current step and either hides this panel until the next step or, at step 7, closes the guide
 * and marks it used. Step 5 goes to the separate GuideNext panel instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class BingoTimeGuideUICtrl : TouristGuideUICtrl
{
    Transform _mArrowPosList;
    Transform _heightLightRect;
    Transform _mArrow;
    GameObject _showText;
    Transform _guideNextBall;

    public static BingoTimeGuideUICtrl instance = null;

    HightLinghtMask _thisHightMask;

    /// <summary>
    /// Current tutorial step; it starts at 3, the step Start begins.
    /// </summary>
    int _nowTouristGuideIdex = 3;

    void Start()
    {
        instance = this;
        _mArrowPosList = transform.Find("PosList");
        _heightLightRect = transform.Find("Hight");
        _mArrow = transform.Find("Arrow");
        _showText = transform.Find("ShowText").gameObject;
        _mArrow.transform.Find("Button").GetComponent<Button>().onClick.AddListener(OnClickTouristGuideButton);

        _guideNextBall = transform.Find("GuideNext");
        _guideNextBall.transform.Find("Button").GetComponent<Button>().onClick.AddListener(OnClickGuideNextBall);
        _thisHightMask = GetComponent<HightLinghtMask>();
        if (touristGuideUI != null)
        {
            touristGuideUI.StartGuide(_nowTouristGuideIdex);
        }

        _mArrow.gameObject.SetActive(false);
        _heightLightRect.gameObject.SetActive(false);

        _showText.GetComponent<Animation>().ReserverPlay(string.Empty);
    }

    public void ShowArrowAndButton()
    {
        _heightLightRect.gameObject.SetActive(true);
        _mArrow.gameObject.SetActive(true);
    }

    //继续游戏新手引导
    public void ContiuneTouristGuide()
    {
        gameObject.SetActive(true);
        _showText.SetActive(false);
        _nowTouristGuideIdex++;

        if (_nowTouristGuideIdex == 5)
        {
            GuideNextBall();
            return;
        }

        // Past step 7 the panel is shown again but nothing is repositioned.
        if (_nowTouristGuideIdex > 7)
        {
            return;
        }
        _thisHightMask.mask = _heightLightRect as RectTransform;
        // Step 5 has no PosList entry, so later steps shift down by one: steps 4, 6 and 7 use
        // children 1, 2 and 3. For example, step 6 gives posIndex 5, which is child 2.
        var posIndex = _nowTouristGuideIdex > 5 ? _nowTouristGuideIdex - 1 : _nowTouristGuideIdex;
        _mArrow.gameObject.SetActive(true);
        _mArrow.position = _mArrowPosList.GetChild(posIndex - 3).position;
        _heightLightRect.position = _mArrowPosList.GetChild(posIndex - 3).position;
    }

    void OnClickTouristGuideButton()
    {
        if (touristGuideUI != null)
        {
            touristGuideUI.EndGuide(_nowTouristGuideIdex);
        }
        if (_nowTouristGuideIdex == 7)
        {
            SingleObject<UIManager>.instance.Close(myToutistUIAsset, true);
            TouristGuideManager.SetTouristGuideState(nowTouristGuideIndex, (int)TouristGuideState.HasUse);
        }
        else if (_nowTouristGuideIdex == 3)
        {
            // At step 3, OrderPlay is called on the text animation and hiding the panel is
            // scheduled 0.5 seconds later.
            _showText.GetComponent<Animation>().OrderPlay(string.Empty);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                gameObject.SetActive(false);
            }, 0.5f, false, (int)SchudleManger.SchudIdDefKey.Def);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }


    //引导 礼包和下个球
    void GuideNextBall()
    {
        // Shows the GuideNext panel, hides the arrow and moves the mask to GuideNext's own
        // highlight. OnClickGuideNextBall then ends step 5 and hides both panels.
        _guideNextBall.gameObject.SetActive(true);
        _mArrow.gameObject.SetActive(false);
        var heighLingtRect = _guideNextBall.transform.Find("Hight") as RectTransform;
        _thisHightMask.mask = heighLingtRect;
    }

    void OnClickGuideNextBall()
    {
        _guideNextBall.gameObject.SetActive(false);
        gameObject.SetActive(false);
        if (touristGuideUI != null)
        {
            touristGuideUI.EndGuide(_nowTouristGuideIdex);
        }
    }
}
