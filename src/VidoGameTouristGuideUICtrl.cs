/*
 * Runs video Bingo tutorial steps 3 to 6. Start begins step 3, and ContiuneTouristGuide advances
 * the step and moves the arrow and highlight to the matching PosList child. The arrow button ends
 * the current step; at step 3 it hides the panel after a short delay, and at step 6 it closes the
 * guide and marks it used.
 */
using UnityEngine;
using UnityEngine.UI;

public class VidoGameTouristGuideUICtrl : TouristGuideUICtrl {
    Transform _mArrowPosList;
    Transform _heightLightRect;
    Transform _mArrow;
    GameObject _showText;



    public static VidoGameTouristGuideUICtrl instance = null;

    /// <summary>
    /// Current tutorial step; it starts at 3, the step Start begins.
    /// </summary>
    int _nowTouristGuideIdex = 3;

	void Start () {
        instance = this;
        _mArrowPosList = transform.Find("PosList");
        _heightLightRect = transform.Find("Hight");
        _mArrow = transform.Find("Arrow");
        _showText = transform.Find("ShowText").gameObject;
        _mArrow.transform.Find("Button").GetComponent<Button>().onClick.AddListener(OnClickTouristGuideButton);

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

    public void ContiuneTouristGuide()
    {
        gameObject.SetActive(true);
        _showText.SetActive(false);
        _nowTouristGuideIdex++;
        if(_nowTouristGuideIdex > 6)
        {
            return;
        }
        // The child index is the step minus 3, so steps 4, 5 and 6 use children 1, 2 and 3.
        _mArrow.position = _mArrowPosList.GetChild(_nowTouristGuideIdex - 3).position;
        _heightLightRect.position = _mArrowPosList.GetChild(_nowTouristGuideIdex - 3).position;
    }

    void OnClickTouristGuideButton()
    {
        if (touristGuideUI != null)
        {
            touristGuideUI.EndGuide(_nowTouristGuideIdex);
        }
        if (_nowTouristGuideIdex == 6)
        {
            SingleObject<UIManager>.instance.Close(myToutistUIAsset, true);
            TouristGuideManager.SetTouristGuideState(nowTouristGuideIndex, (int)TouristGuideState.HasUse);
        }
        else if (_nowTouristGuideIdex == 3)
        {
            // At step 3, OrderPlay is called on the text animation and the panel is hidden 0.5
            // seconds later.
            _showText.GetComponent<Animation>().OrderPlay(string.Empty);
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                gameObject.SetActive(false);
            }, 0.5f, false, (int)SchudleManger.SchudIdDefKey.Def);
        }else
        {
            gameObject.SetActive(false);
        }
    }
}
