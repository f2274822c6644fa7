/*
 * Pay table popup for the current classic-slots level. It builds one row per group of three icon
 * reward entries from the level config, shows a level-specific introduction sprite above the list,
 * and sizes the scroll content to fit both. Start wires the close button, fills the UI, scales the
 * panel in and defers the layout pass by 0.1, so that sizes are read after the rows and sprite
 * have been set. Closing plays a click sound, scales the panel out and closes the window through
 * UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ClassSlotPayout7 : MonoBehaviour
{
    private Transform _payOutListContent;
    private GameObject _payOutItemPrefab;
    private Transform _content;
    private Image _instraduceImage;
    private RectTransform _payoutListContentParent;

    private void Start()
    {
        _content = transform.Find("Content");
        _payOutListContent = _content.Find("PayoutList/Viewport/Content/ItemList");
        _payOutItemPrefab = _payOutListContent.Find("Item").gameObject;
        // The in-scene Item serves as a hidden template; each row is an activated clone made in
        // CreteItemObject.
        _payOutItemPrefab.gameObject.SetActive(false);
        _instraduceImage = _content.Find("PayoutList/Viewport/Content/Insraduce").GetComponent<Image>();
        _payoutListContentParent = _content.Find("PayoutList/Viewport/Content").GetComponent<RectTransform>();
        _content.Find("CloseButton").GetComponent<Button>().onClick.AddListener(CloseUI);
        InitUI();
        JianBianInterCtrl.JianBianByScale(this._content.gameObject, Vector2.zero, Vector3.one, 0.3f);
        SingleObject<SchudleManger>.instance.Schudle(InitUILayout, 0.1f);
    }
    private void InitUI()
    {
        var lists = PriteSlotPlayerDataMannager.GetClassSlotsLevelIconReward();
        // Entries are consumed three at a time, so the list length must be a multiple of 3; a
        // leftover entry would index past the end.
        for (int i = 0; i < lists.Count; i += 3)
        {
            var list = new List<Hashtable>();
            list.Add(lists[i] as Hashtable);
            list.Add(lists[i + 1] as Hashtable);
            list.Add(lists[i + 2] as Hashtable);
            CreateItem(list);
        }
        // If no sprite is found at LevelSpritePath + level + "/pay", the image keeps its existing
        // sprite and size.
        var pay = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.gameNowPlayLevel + "/pay");
        if (pay != null)
        {
            _instraduceImage.sprite = pay;
            _instraduceImage.SetNativeSize();
        }
    }
    private void InitUILayout()
    {
        // The image is pinned to the top and the list is placed 10 below it. Example: an image
        // height of 300 and a grid preferred height of 600 put the list at y = -310 and make the
        // content 910 tall.
        var imageHegiht = _instraduceImage.GetComponent<RectTransform>().sizeDelta.y;
        _instraduceImage.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        var itemHeight = _payOutListContent.GetComponent<GridLayoutGroup>().preferredHeight;
        _payOutListContent.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -(imageHegiht + 10), 0);
        var thisSize = _payoutListContentParent.sizeDelta;
        _payoutListContentParent.sizeDelta = new Vector2(thisSize.x, imageHegiht + itemHeight + 10);
    }
    private void CreateItem(List<Hashtable> itemdatas)
    {
        // The row icon comes from the first type of the first entry only; the other two entries'
        // types are not read.
        var slottype = TypeArrayListToList(itemdatas[0]["type"] as ArrayList);
        var go = CreteItemObject();
        var values = go.Find("Values");
        var icons = go.Find("Icons");
        var icon = icons.Find(1.ToString()).GetComponent<Image>();
        icon.sprite = SlotItemCtrl.LoadSpriteByItemType(slottype[0]);
        icon.SetNativeSize();
        for (int i = 0; i < itemdatas.Count; i++)
        {
            var reward = ClassSlotConfigDataTools.ReadIconReward(itemdatas[i]);
            values.Find((i + 1).ToString()).GetComponent<Text>().text = "*" + reward;
            // Entry i is labelled with the count 5 - i, so the three entries read 5, 4 and 3.
            values.Find(i + 1 + "/Count").GetComponent<Text>().text = (5 - i).ToString();
        }
    }
    private void ShowIconTips(List<SlotItemType> types, GameObject iconTips)
    {
        iconTips.SetActive(true);
        for (int i = 0; i < iconTips.transform.childCount; i++)
        {
            // Child k+1 is shown unless types[k] is None; types must have at least as many items
            // as iconTips has children.
            iconTips.transform.Find((i + 1).ToString()).gameObject.SetActive(types[i] != SlotItemType.None);
        }
    }
    private void ShowIconTipStrings(ArrayList arryList, GameObject iconTips)
    {
        if (arryList ==null || arryList.Count <1)
        {
            return;
        }
        iconTips.SetActive(true);
        for (int i = 0; i < arryList.Count; i++)
        {
            var str = arryList[i] as string;
            var text = iconTips.transform.Find((i + 1).ToString()).GetComponent<Text>();
            text.text = str;
            // Null or empty strings hide their text child; children named 1 to n must exist for
            // every list entry.
            text.gameObject.SetActive(!string.IsNullOrEmpty(str));
        }
    }
    private Transform CreteItemObject()
    {
        var gomain = GameObject.Instantiate(_payOutItemPrefab);
        gomain.SetActive(true);
        gomain.transform.SetParent(_payOutListContent, false);
        return gomain.transform;
    }
    private List<SlotItemType> TypeArrayListToList(ArrayList types)
    {
        var hList = new List<SlotItemType>();
        foreach (var t in types)
        {
            int icount = System.Convert.ToInt32(t);
            // -1 marks an empty slot; other values are 1-based, so a config value of 3 becomes the
            // enum value 2.
            if (icount == -1)
            {
                hList.Add(SlotItemType.None);
                continue;
            }
            hList.Add((SlotItemType)(icount - 1));
        }
        return hList;
    }
    private void CloseUI()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.click);
        // The window is closed only after the scale-out finishes.
        JianBianInterCtrl.JianBianByScale(this._content.gameObject, Vector2.one, Vector3.zero, 0.3f, () =>
        {
            SingleObject<UIManager>.instance.Close(UIType.ClassSlotsPayOutUI);
        });
    }
}
