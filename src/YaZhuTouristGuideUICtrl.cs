/*
 * Shows three arrow and highlight pairs one at a time and points the HightLinghtMask at the
 * highlight being shown. The button appears only with the last pair; clicking it ends the guide,
 * closes its UI and marks it used.
 */
using UnityEngine;
using UnityEngine.UI;

public class YaZhuTouristGuideUICtrl : TouristGuideUICtrl
{
	public GameObject[] _arrows;
	public GameObject[] _heightLights;

	Button _button;
	int _nowIndex = 0;

	void Start () {
        _button = transform.Find("Button").GetComponent<Button>();
        _button.onClick.AddListener(OnClickTouristGuideButton);
		_button.gameObject.SetActive(false);
		InitUIByIndex(_nowIndex);

		// DealyDoThing runs 1.5 seconds later, and each run shows the next pair.
		SingleObject<SchudleManger>.instance.Schudle(DealyDoThing, 1.5f, true, 2);
    }

	void InitUIByIndex(int index)
	{
		// The count is fixed at 3, so both arrays need at least three entries.
		for(int i = 0; i < 3; i++)
		{
			_arrows[i].SetActive(i == index);
			_heightLights[i].SetActive(i == index);
		}
		GetComponent<HightLinghtMask>().mask = _heightLights[index].GetComponent<RectTransform>();
		if(index == 2)
		{
			_button.gameObject.SetActive(true);
		}
	}

	void DealyDoThing()
	{
		_nowIndex++;
		InitUIByIndex(_nowIndex);
	}

	void OnClickTouristGuideButton()
	{
        touristGuideUI.EndGuide(nowTouristGuideIndex);
        SingleObject<UIManager>.instance.Close(myToutistUIAsset, true);
        TouristGuideManager.SetTouristGuideState(nowTouristGuideIndex, (int)TouristGuideState.HasUse);
    }
}
