/*
 * Drives a tutorial overlay over the video poker main screen. It starts at step 3 and moves one
 * step forward each time ContiuneGuide is called. ChangeStepByStep maps the step number to one
 * child of "Step", shows only that child and points the HightLinghtMask at the child's "Hight"
 * rect. Clicking the button of any step hides the overlay and reports the current step through
 * touristGuideUI.EndGuide; the next step appears only when ContiuneGuide is called again. Past the
 * last step a second character animates for about 5.5 seconds, then the guide is marked done and
 * its UI asset is closed, with MultiSpritePukers getting one extra step, 7.
 */
using UnityEngine;
using UnityEngine.UI;

public class MulitpVideoPukerGameMainToruiGuide : TouristGuideUICtrl
{
    public static MulitpVideoPukerGameMainToruiGuide instance = null;
    private Transform _myStep;
    private GameObject _people1;
    private GameObject _people2;
    private HightLinghtMask _myHightMask = null;
    /// <summary>
    /// Starts at 3, not 0 or 1; ChangeStepByStep and OnClickButton both treat 3 as the first step
    /// shown.
    /// </summary>
    private int _nowStep = 3;

    private void Awake()
    {
        instance = this;
        _myStep = transform.Find("Step");
        _myHightMask = GetComponent<HightLinghtMask>();
        _people1 = transform.Find("People1").gameObject;
        _people2 = transform.Find("People2").gameObject;
    }

    private void Start()
    {
        ChangeStepByStep(_nowStep);
        InitUI();
    }

    private void InitUI()
    {
        for (int i = 0; i < _myStep.childCount; i++)
        {
            Transform tempStep = _myStep.GetChild(i);
            // Copy the loop index so each closure keeps its own value rather than the final value
            // of i.
            int temp = i;
            tempStep.Find("Button").GetComponent<Button>().onClick.AddListener(delegate
            {
                OnClickButton(temp);
            });
        }
        _people1.SetActive(true);
        AnimationExtent.ReserverPlay(_people1.GetComponent<Animation>());
    }

    public void ContiuneGuide()
    {
        _nowStep++;
        gameObject.SetActive(true);
        // Steps 4, 5 and 6 are shown for every play type; step 7 is one more shown step only for
        // MultiSpritePukers.
        if(_nowStep < 7 || (GameTypeMannager.gamePlayType ==
            GamePalyType.MultiSpritePukers && _nowStep == 7))
        {
            ChangeStepByStep(_nowStep);
        }
        else if(GameTypeMannager.gamePlayType != GamePalyType.MultiSpritePukers ||
            _nowStep == 8)
        {
            // Ending branch: reached at step 7 for other play types, or at step 8 for
            // MultiSpritePukers. For MultiSpritePukers above 8 neither branch runs, so the object
            // is only reactivated. Clearing the mask and calling ChangeStepByStep with no argument
            // hides every step child.
            _myHightMask.mask = null;
            ChangeStepByStep();
            _people2.SetActive(true);
            AnimationExtent.ReserverPlay(_people2.GetComponent<Animation>());
            // Character 2 plays reversed, then forward after 5 seconds; 0.5 seconds after that the
            // guide ends, its state is stored as 1 and the UI asset closes.
            SingleObject<SchudleManger>.instance.Schudle(delegate
            {
                AnimationExtent.OrderPlay(_people2.GetComponent<Animation>());
                SingleObject<SchudleManger>.instance.Schudle(delegate
                {
                    if (touristGuideUI != null)
                    {
                        touristGuideUI.EndGuide(_nowStep);
                    }
                    TouristGuideManager.SetTouristGuideState(nowTouristGuideIndex, 1);
                    SingleObject<UIManager>.instance.Close(myToutistUIAsset);
                }, 0.5f);
            }, 5);
        }
    }

    private void OnClickButton(int temp)
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        // Step 3 requires that the player can spin; otherwise the shop opens with argument 1 and
        // the overlay stays open.
        if (_nowStep == 3)
        {
            if (!VideoPukerGameMainUICtrl.instance.CheckCanSpin())
            {
                BuyCoinAndDiamonShopUICtrl.Show(1);
                return;
            }
            AnimationExtent.OrderPlay(_people1.GetComponent<Animation>());
            // Overlay and character are hidden 0.5 seconds after the character's forward animation
            // starts.
            SingleObject<SchudleManger>.instance.Schudle(delegate
            {
                if (touristGuideUI != null)
                {
                    touristGuideUI.EndGuide(_nowStep);
                }
                gameObject.SetActive(false);
                _people1.SetActive(false);
            }, 0.5f);
        }
        else
        {
            gameObject.SetActive(false);
            if (touristGuideUI != null)
            {
                touristGuideUI.EndGuide(_nowStep);
            }
        }
    }

    private void ChangeStepByStep(int step = -1)
    {
        // Step to child mapping (child = openStep - 1): 3 gives child 0, 4 gives child 1, 5 gives
        // child 2, and 6 or MultiSpritePukers 7 fall back to child 0. A step of -1 yields -2,
        // which matches no child, so all children are hidden.
        int openStep = 1;
        if (step == 4)
        {
            openStep = 2;
        }
        if (step == 5)
        {
            openStep = 3;
        }
        if (step == 7)
        {
            if (GameTypeMannager.gamePlayType == GamePalyType.MultiSpritePukers)
            {
                openStep = 1;
            }
        }
        if (step == -1)
        {
            openStep = -2;
        }
        for (int i = 0; i < _myStep.childCount; i++)
        {
            if (i + 1 == openStep)
            {
                Transform tempStep = _myStep.GetChild(i);
                tempStep.gameObject.SetActive(true);
                // At step 7 in MultiSpritePukers the child first shows its "Sprite" for 2 seconds,
                // then swaps to its "Arrow", and only then sets the mask target.
                if (GameTypeMannager.gamePlayType == GamePalyType.MultiSpritePukers
                    && step == 7)
                {
                    GameObject sprite = tempStep.Find("Sprite").gameObject;
                    GameObject Arrow = tempStep.Find("Arrow").gameObject;
                    sprite.SetActive(true);
                    Arrow.SetActive(false);
                    SingleObject<SchudleManger>.instance.Schudle(delegate
                    {
                        sprite.SetActive(false);
                        Arrow.SetActive(true);
                        _myHightMask.mask = tempStep.Find("Hight").GetComponent<
                            RectTransform>();
                    }, 2);
                }
                else
                {
                    _myHightMask.mask = tempStep.Find("Hight").GetComponent<
                        RectTransform>();
                }
            }
            else
            {
                _myStep.GetChild(i).gameObject.SetActive(false);
            }
        }
        // The highlight mask is off during step 7 and on for every other call, including the -1
        // hide-all call.
        _myHightMask.enabled = (step != 7);
    }
}
