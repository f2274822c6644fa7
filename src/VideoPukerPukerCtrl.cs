/*
 * A card that can be held: clicking its button plays a sound, toggles the hold flag and its mark,
 * and reports through onSelectChange. SetSelect sets the hold without sound or event, while
 * SetPukerMarkShowAndHidden changes only the mark, not the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using VideoPukerPrefabUtility.VideoPukerResourcesFormat;
using VPrefabList = VideoPukerPrefabUtility.VideoPukerPrefabList;
using VResList = VideoPukerPrefabUtility.VideoPukerResourcesFormat.VideoPukerResources;
using UnityEngine.Events;

public class VideoPukerPukerCtrl : PukerCtrl
{
    public UnityAction<VideoPukerPukerCtrl> onSelectChange;
    private Button _pukerButton;
    private GameObject _pukerSelectMark;
    private bool _isSelect = false;

    protected override void ChildAwake()
    {
        base.ChildAwake();
        _pukerSelectMark = transform.Find("HeldMark").gameObject;
        _pukerButton = GetComponent<Button>();
        if (_pukerButton != null)
        {
            // Cards without a Button are never clickable, and SetPukerCanSelect ignores them.
            _pukerButton.onClick.AddListener(OnPukerSelectChange);
        }
    }

    public bool selected
    {
        get
        {
            return _isSelect;
        }
    }

    public void SetSelect(bool isSelect)
    {
        _isSelect = isSelect;
        _pukerSelectMark.SetActive(isSelect);
    }
    public void SetPukerCanSelect(bool canSelect)
    {
        if (_pukerButton == null)
        {
            return;
        }
        _pukerButton.interactable = canSelect;
    }
    public void SetPukerMarkShowAndHidden(bool isShow)
    {
        _pukerSelectMark.SetActive(isShow);
    }
    private void OnPukerSelectChange()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.hold_card);
        _isSelect = !_isSelect;
        _pukerSelectMark.SetActive(_isSelect);
        if (onSelectChange != null)
        {
            onSelectChange(this);
        }
    }
    public void SetPukerColor(Color color)
    {
        // The tint is applied to the back, the face and the hold mark alike.
        _pukerBack.GetComponent<Image>().color = color;
        _pukerSprite.color = color;
        _pukerSelectMark.GetComponent<Image>().color = color;
    }

    public override Sprite LoadSprite(int puker)
    {
        // Card sprites come from VideoPokerManager keyed by the card value.
        return VideoPokerManager.GetPukerSprite(puker);

    }

}
