/*
 * Builds and shows the payout table for the current slot level. Start finds child objects by fixed
 * paths, hides the list item template, and clones it once per reward entry in the level config,
 * filling in icons, the multiplier and tips. It then loads the level's pay picture and plays a
 * scale-in animation. Layout sizing runs 0.1 seconds later, after the items exist. CloseUI plays a
 * sound and shrinks the panel before the UI manager closes it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ClassSlotsPayoutUICtrl : MonoBehaviour {
	private Transform _payOutListContent;
	private GameObject _payOutItemPrefab;
	private Transform _content;
	private Image _instraduceImage;
	private RectTransform _payoutListContentParent;
	// Use this for initialization
	void Start () {
		_content = this.transform.Find ("Content");
		_payOutListContent = _content.Find ("PayoutList/Viewport/Content/ItemList");
		_payOutItemPrefab = _payOutListContent.Find ("Item").gameObject;
		_payOutItemPrefab.gameObject.SetActive (false);
		_instraduceImage = _content.Find ("PayoutList/Viewport/Content/Insraduce").GetComponent<Image> ();
		_payoutListContentParent = _content.Find ("PayoutList/Viewport/Content").GetComponent<RectTransform> ();
		_content.Find ("CloseButton").GetComponent<Button> ().onClick.AddListener (CloseUI);
		InitUI ();
		JianBianInterCtrl.JianBianByScale (_content.gameObject, Vector2.zero, Vector3.one, 0.3f);

		SingleObject<SchudleManger>.instance.Schudle (InitUILayout,0.1f);
	}
	
	private void InitUI () {
		
		ArrayList itemDatas = PriteSlotPlayerDataMannager.GetClassSlotsLevelIconReward ();
		foreach (object item in itemDatas) {
			CreateItem (item as Hashtable);
		}
		
		// The path is the level sprite path plus the game index and "/pay". If nothing loads, the
		// image keeps its sprite and size.
		Sprite sp = SingleObject<ResourceManager>.instance.LoadAsset<Sprite> (string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex () + "/pay");
		if (sp != null) {
			_instraduceImage.sprite = sp;
			_instraduceImage.SetNativeSize ();
		}
	}

	/// <summary>
	/// Places the picture at the top and the reward grid 10 units below it. A 400-high picture with
	/// a 600-high grid puts the grid at y -410 and makes the content 1010 high.
	/// </summary>
	private void InitUILayout () {
		//计算说明图片位置layout 
		float topheight = _instraduceImage.GetComponent<RectTransform> ().sizeDelta.y;
		_instraduceImage.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
		//计算奖励列表位置
		float listheight = _payOutListContent.GetComponent<GridLayoutGroup> ().preferredHeight;

		_payOutListContent.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, -(topheight + 10), 0);
		//计算整张图片的位置
		Vector2 oldSize = _payoutListContentParent.sizeDelta;
		_payoutListContentParent.sizeDelta = new Vector2 (oldSize.x, topheight + listheight + 10);

	}

	/// <summary>
	/// Icon slots are children named 1, 2 and so on, and a None type hides its slot. A jackpot
	/// entry shows the template's bottom tip, and a config string replaces that text. Entries
	/// allowing any combination show the top tip if they have no empty icons, otherwise the config
	/// top string or per-icon tips. Config icon tip strings are applied last.
	/// </summary>
	private void CreateItem (Hashtable itemData) {
		List<SlotItemType> types = TypeArrayListToList (itemData ["type"] as ArrayList);
		List<SlotItemType> specilTypes = ClassSlotConfigDataTools.ReadIconSpecilType (itemData);
		if (specilTypes != null) {
			types.AddRange (specilTypes);
		}

		int value = Convert.ToInt32 (itemData ["value"]);
		Transform item = CreteItemObject ();
		item.Find ("Value").GetComponent<Text> ().text = "*" + value;
		Transform icons = item.Find ("Icons");
		for (int i = 0; i < types.Count; i++) {
			Image image = icons.Find ((i + 1).ToString ()).GetComponent<Image> ();
			image.gameObject.SetActive (true);
			if (types [i] == SlotItemType.None) {
				image.gameObject.SetActive (false);
			}
			image.sprite = SlotItemCtrl.LoadSpriteByItemType (types [i]);
			image.SetNativeSize ();
		}
		GameObject topTipObj = item.Find ("TipTextTop").gameObject;
		GameObject bottomTipObj = item.Find ("TipTextBottom").gameObject;
		GameObject iocnTip = item.Find ("IconTips").gameObject;

		string bottomTip = ClassSlotConfigDataTools.ReadBottomTipString (itemData);
		string topTip = ClassSlotConfigDataTools.ReadTopTipString (itemData);
		ArrayList iconTipStrings = ClassSlotConfigDataTools.ReadIconTipStrings (itemData);
		if (ClassSlotConfigDataTools.IsJackpotReward (itemData)) {
			bottomTipObj.SetActive (true);
		}
		if (!string.IsNullOrEmpty (bottomTip)) {
			bottomTipObj.SetActive (true);
			bottomTipObj.GetComponent<Text> ().text = bottomTip;
		}
		if (ClassSlotConfigDataTools.AllowAnyCondination (itemData)) {
			if (ClassSlotConfigDataTools.GetEmpyIconCount (itemData) == 0) {
				topTipObj.SetActive (true);
			} else if (!string.IsNullOrEmpty (topTip)) {
				topTipObj.SetActive (true);
				topTipObj.GetComponent<Text> ().text = topTip;
			} else {
				ShowIconTips (types, iocnTip);
			}
		}
		ShowIconTipStrings (iconTipStrings, iocnTip);

	}

	/// <summary>
	/// Needs at least as many types as tip children, since child i follows types[i].
	/// </summary>
	private void ShowIconTips (List<SlotItemType> types, GameObject iconTips) {
		iconTips.SetActive (true);
		for (int i = 0; i < iconTips.transform.childCount; i++) {
			iconTips.transform.Find ((i + 1).ToString ()).gameObject.SetActive (types [i] != SlotItemType.None);
		}
	}

	private void ShowIconTipStrings (ArrayList arryList, GameObject iconTips) {
		if (arryList == null || arryList.Count < 1) {
			return;
		}
		iconTips.SetActive (true);
		for (int i = 0; i < arryList.Count; i++) {
			string textString = arryList [i] as string;
			Text text = iconTips.transform.Find ((i + 1).ToString ()).GetComponent<Text> ();
			text.text = textString;
			text.gameObject.SetActive (!string.IsNullOrEmpty (textString));
		}
	}

	private Transform CreteItemObject () {
		GameObject item = GameObject.Instantiate (_payOutItemPrefab);
		item.SetActive (true);
		item.transform.SetParent (_payOutListContent, false);
		return item.transform;
	}

	/// <summary>
	/// Config ids start at 1, so 3 becomes (SlotItemType)2; -1 marks an empty slot.
	/// </summary>
	private List<SlotItemType> TypeArrayListToList (ArrayList types) {
		List<SlotItemType> hel = new List<SlotItemType> ();
		foreach (object obj in types) {
			int type = Convert.ToInt32 (obj);
			if (type == -1) {
				hel.Add (SlotItemType.None);
				continue;
			}
			hel.Add ((SlotItemType)(type - 1));
		}
		return hel;
	}

	/// <summary>
	/// The panel closes only in the completion callback, after the 0.3 second shrink.
	/// </summary>
	private void CloseUI () {
		SingleObject<SoundManager>.instance.PlayPrivateSlotsSound (SoundType.rulerBackToGame, false, false);
		JianBianInterCtrl.JianBianByScale (_content.gameObject, Vector2.one, Vector3.zero, 0.3f, ()=>{
			SingleObject<UIManager>.instance.Close (UIType.ClassSlotsPayOutUI);
		});
	}
}
