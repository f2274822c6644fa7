/*
 * Builds a vertical scrolling picker from an int array and reports the chosen entry through a
 * one-shot callback. CreateItems clones the template at content child 0 and registers the clones,
 * then ReBuildPanle positions the content on a starting entry. Each frame, items are scaled and
 * faded by their height relative to the panel centre, and any snap animation advances. After a
 * drag ends, FixPosition runs 0.2 s later and snaps to the nearest entry. Indices are 1-based
 * throughout, and both buttons pass nowSelectIndex to the callback stored by ShowPanel, then hide
 * the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using Tapjoy;




public class YaZhuPanelCtrl : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler {

	public static YaZhuPanelCtrl instance = null;
	public AnimationCurve scleCurve;
	public AnimationCurve colorCurve;
	private Transform select;
	private ScrollRect scrollRect;
	public Color endColor = Color.white;

	private List<Transform> yaZhunItems = new List<Transform> ();//可选择的item
	public int nowSelectIndex;

	private float _childHeight;//子物体高度
	private float  _panleHieght;
	private bool _islerpContent;
	private float _lerpUseTime = 0.5f;
	private float _tempUseTime;
	private Vector3 _lerpStartPos = Vector3.zero;
	private Vector3 _lerpEndPos = Vector3.zero;
	private UnityAction<int> _onSelectCallBack;

	 void Awake(){
		instance = this;
		select = transform.Find ("Select");
		scrollRect = transform.Find ("Mask/Scroll View").GetComponent<ScrollRect> ();
		select.GetComponent<Button> ().onClick.AddListener (OnClickSelect);
		transform.Find ("Choice").GetComponent<Button> ().onClick.AddListener (OnClickChoiceButton);
	}
	// Use this for initialization
	void Start () {
		InitData ();
	}

	void InitData(){
		Vector2 v2= ((RectTransform)transform).sizeDelta;
		Vector3 top = transform.TransformPoint (0, v2.y / 2, 0);
		Vector3 bottom = transform.TransformPoint (0, -v2.y / 2, 0);
		// World-space height of the panel, used by ScaleItem to turn an item's offset from the
		// centre into a 0..1 position.
		_panleHieght = (top - bottom).y;

	}
	
	// Update is called once per frame
	void Update () {
		ScaleItem ();
		LerpTempContentPos ();
	}

	void ScaleItem(){
		for (int i = 0; i < yaZhunItems.Count; i++) {
			float ypos = (yaZhunItems [i].position - transform.position).y;
			// An item at the panel centre gives 0.5 and one at the top edge gives 1. The result is
			// clamped so items outside the panel keep the end values of the curves.
			float percent =( ypos / _panleHieght)+0.5f;
			percent =Mathf.Min (Mathf.Max (percent, 0), 1);
			yaZhunItems [i].localScale = scleCurve.Evaluate (percent) * Vector3.one;
			yaZhunItems [i].GetComponent<Text> ().color = new Color (1, 1, 1, colorCurve.Evaluate (percent)); 
		}
	}

	//重新创建项
	public void ReBuildPanle(int index = -1){
			
		if (yaZhunItems.Count == 0) {
			return;
		}
		int selectIndex = index;
		// An index that is absent or too large falls back to the middle entry. For example, a
		// count of 4 gives 2 and a count of 5 gives 3.
		if (index == -1 || index > yaZhunItems.Count) {
			if (yaZhunItems.Count % 2 == 0) {
				selectIndex = yaZhunItems.Count  / 2;
			} else {
				selectIndex = (yaZhunItems.Count+1) / 2;
			}
		}
		_childHeight = ((RectTransform)yaZhunItems [0]).rect.height;
		// Each entry is one child height lower than the previous one. Raising the content by
		// (index-1) heights therefore brings entry index to the selection spot.
		scrollRect.content.transform.localPosition = new Vector3 (0, _childHeight * (selectIndex - 1), 0);

		nowSelectIndex = selectIndex;
	}

	void AddChild(){
		Transform content = scrollRect.content;
		// Starts at 1 to skip the hidden template at child 0.
		for(int i =1;i<content.childCount;i++){
			yaZhunItems.Add (content.GetChild (i));
		}
	}

	void LerpTempContentPos(){
		if (!_islerpContent) {
			return;
		}
		_tempUseTime += Time.deltaTime;
		// The elapsed fraction passes 1 on the last frame, and Vector3.Lerp clamps it, so the
		// content lands exactly on the end position.
		scrollRect.content.localPosition = Vector3.Lerp (_lerpStartPos, _lerpEndPos, _tempUseTime / _lerpUseTime);
		if (_tempUseTime >= _lerpUseTime) {
			_islerpContent = false;
		}
	}

	//lerp 平滑滚动到一个位置
	void StartLerpTempCotentPos(Vector3 startPos,Vector3 endpos){
		_islerpContent = true;
		_lerpStartPos = startPos;
		_lerpEndPos = endpos;
		_tempUseTime = 0;
	}

	//修正滚动位置
	void FixPosition(){
		
		RectTransform content = scrollRect.content;
		// Projects the position a short way along the remaining scroll velocity, so a fast flick
		// snaps further.
		Vector2 pos = content.anchoredPosition - new Vector2(0, scrollRect.velocity.y * 0.1f);
		// Past either end, only the index is set: no snap animation starts and the velocity is
		// left as it is.
		if (pos.y >= (yaZhunItems.Count -1) * _childHeight) {
			nowSelectIndex = yaZhunItems.Count;
			return;
		}
		if (pos.y <=0) {
			nowSelectIndex = 1;
			return;
		}
		int page = 0;
		if (scrollRect.velocity.y>0) {
			// Rounds in the scroll direction. With a height of 40 and pos.y of 90, moving up gives
			// page 3, which is index 4 and a snap to y=120.
			page = Mathf.CeilToInt (pos.y / _childHeight);
		} else {
			page = Mathf.FloorToInt(pos.y / _childHeight);
		}
		nowSelectIndex = page + 1;
		scrollRect.velocity = Vector2.zero;
		Vector3 endPos = new Vector3 (0, _childHeight * page, 0);
		StartLerpTempCotentPos (content.localPosition,endPos);


	}

	#region drag
	//拖动item
	public void OnBeginDrag(PointerEventData eventData){
		// Cancels any running snap so it does not fight the new drag.
		_islerpContent = false;
		if (scrollRect != null) {
			scrollRect.OnBeginDrag (eventData);
		}
	}

	public void OnDrag(PointerEventData eventData){
		if (scrollRect != null) {
			scrollRect.OnDrag (eventData);
		}
	}

	public void OnEndDrag(PointerEventData eventData){
		if (scrollRect != null) {
			scrollRect.OnEndDrag (eventData);
		}

		// The delay lets ScrollRect inertia run before the snap is chosen.
		SingleObject<SchudleManger>.instance.Schudle (FixPosition, 0.2f);
	}
		#endregion

	public void CreateItems(int[] yazhuValues){
		if (yazhuValues == null || yazhuValues.Length < 1) {
			return;
		}
		GameObject testItem = scrollRect.content.GetChild (0).gameObject;
		testItem.SetActive (false);
		for (int index = 0; index < yazhuValues.Length; index++) {
			GameObject obj = GameObject.Instantiate (testItem);
			obj.SetActive (true);
			obj.transform.SetParent (scrollRect.content, false);
			if (yazhuValues [index] >= 100) {
				// Values of 100 or more are shown in whole dollars using integer division, so 250
				// shows "$ 2".
				obj.GetComponent<Text> ().text = "$ " + (yazhuValues[index] / 100).ToString ();
			} else {
				obj.GetComponent<Text> ().text = yazhuValues[index].ToString () + " ￠";
			}
		}
		AddChild ();
	}

	void OnClickSelect(){
		SingleObject<SoundManager>.instance.PlayVideoPukerSound (SoundType.click);
		if (_onSelectCallBack != null) {
			_onSelectCallBack.Invoke (nowSelectIndex);
			// Cleared after one use, so a later click without a new ShowPanel only hides the
			// panel.
			_onSelectCallBack = null;
		}
		HiddenPanel ();
	}

	void OnClickChoiceButton(){
		SingleObject<SoundManager>.instance.PlayVideoPukerSound (SoundType.click);
		if (_onSelectCallBack != null) {
			_onSelectCallBack.Invoke (nowSelectIndex);
			_onSelectCallBack = null;
		}
		HiddenPanel ();
	}
	public void ShowPanel(UnityAction<int> selectCallback =null){
		gameObject.SetActive (true);
		this._onSelectCallBack = selectCallback;
	}
	public void HiddenPanel(){
		gameObject.SetActive( false);
	}
}
