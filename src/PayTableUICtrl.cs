/*
 * Runs the pay table popup, which pages through three rule pages with left and right buttons and
 * closes itself with a scale animation. Start finds the child objects, wires the buttons, scales
 * the panel in from zero and shows page one. InitUI then fills the first two pages' images with
 * sprites loaded by slot item type. AddPage and ReducePage change _currentPage and call UpdateUI,
 * which keeps the arrow buttons and the visible page in step with that one counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayTableUICtrl : MonoBehaviour {

    private Transform _content;
    private Transform _leftButton;
    private Transform _rightButton;
    private Transform _rulerList;
    /// <summary>
    /// Pages are numbered from 1, and page n is child n-1 of _rulerList, so with 3 pages the valid
    /// range is 1 to 3.
    /// </summary>
    private int _maxPage = 3;
    private int _currentPage = 1;

    void Start()
    {
        _content = transform.Find("Content");
        _leftButton = _content.Find("LeftButton"); 
        _rightButton = _content.Find("RightButton"); 
        _rulerList = _content.Find("RulerList"); 

        _content.Find("BackGame").GetComponent<Button>().onClick.AddListener(OnBackGame);
        _leftButton.Find("Can").GetComponent<Button>().onClick.AddListener(ReducePage);
        _rightButton.Find("Can").GetComponent<Button>().onClick.AddListener(AddPage);

        // Scales the panel from zero to full size over 0.3; no callback is needed on the way in.
        JianBianInterCtrl.JianBianByScale(_content.gameObject, Vector3.zero, Vector3.one, 0.3f, null);
        ActiveChild(_rulerList, _currentPage - 1);
        UpdateUI();

        // Runs after the wiring above because it looks up pages under _content, which is only set
        // at the top of Start.
        InitUI();
    }

    void InitUI()
    {
        //animelList
        Transform tf = _content.Find("RulerList/1");
        // Fills each child with the sprite of item type 8 minus its index, so child 0 gets type 8,
        // child 1 gets type 7, and so on downward.
        for (int i = 0; i < tf.childCount; i ++)
        {
            Image image = tf.GetChild(i).GetComponent<Image>();
            image.sprite = SlotItemCtrl.LoadSpriteByItemType((SlotItemType)(8 - i));
        }
        //other
        tf = _content.Find("RulerList/2");
        // Only the first three children get a sprite; any further children keep whatever image
        // they already had.
        for (int i = 0; i < tf.childCount; i++)
        {
            Image image = tf.GetChild(i).GetComponent<Image>();
            if (i == 0)
            {
                image.sprite = SlotItemCtrl.LoadSpriteByItemType(SlotItemType.EveryThing);
            }
            if (i == 1)
            {
                image.sprite = SlotItemCtrl.LoadSpriteByItemType(SlotItemType.BoundGame);
            }
            if (i == 2)
            {
                image.sprite = SlotItemCtrl.LoadSpriteByItemType(SlotItemType.Scatter);
            }
        }
    }

    /// <summary>
    /// Shows exactly one child and hides the rest; an index outside the child range hides them all.
    /// </summary>
    void ActiveChild(Transform parent, int index)
    {
        if (parent == null)
        {
            return;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject go = parent.GetChild(i).gameObject;
            go.SetActive(i == index);
        }
    }

    void UpdateUI()
    {
        // With _maxPage 3, page 1 disables left and enables right, page 2 enables both, and page 3
        // enables left only.
        SetButtonCanuse(_leftButton, _currentPage > 1);
        SetButtonCanuse(_rightButton, _currentPage < _maxPage);
        ActiveChild(_rulerList, _currentPage - 1);
    }

    void AddPage()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound, false, false);
        // The bound check keeps the page at 3 even if a click arrives while the button is being
        // swapped out, and UpdateUI still runs so the view is redrawn.
        if (_currentPage < _maxPage)
        {
            _currentPage++;
        }
        UpdateUI();
    }

    void ReducePage()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_click_sound, false, false);
        if (_currentPage > 1)
        {
            _currentPage--;
        }
        UpdateUI();
    }

    /// <summary>
    /// Each arrow has a "Can" child, which holds the clickable Button wired in Start, and a "NoCan"
    /// child; showing one hides the other, so a disabled arrow cannot be clicked.
    /// </summary>
    void SetButtonCanuse(Transform button, bool canuse)
    {
        bool a = true;
        button.Find("Can").gameObject.SetActive(canuse == a);
        button.Find("NoCan").gameObject.SetActive(!canuse);
    }

    void OnBackGame()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.slots_back_game, false, false);
        // The close request is in the callback passed to the tween, so the UI is closed only when
        // the tween invokes it, after the panel has scaled to zero.
        JianBianInterCtrl.JianBianByScale(_content.gameObject, Vector3.one, Vector3.zero, 0.3f, delegate { SingleObject<UIManager>.instance.Close(UIType.PrivateSlotPayTableUI, true, false); });
    }
}
