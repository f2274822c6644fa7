/*
 * Dresses a game screen's backdrop for the current game index. It loads that game's background
 * sprite, adds its small animation prefab when one exists, then gives every particle renderer
 * below it the enclosing canvas's sorting order.
 */
using UnityEngine;
using Core.Singleton;
using UnityEngine.UI;

public class GameMainBackgroundUICtrl : MonoBehaviour {

	private Transform _smallAnimation;

	private Image _backGroundImage;

	// Use this for initialization
	void Start () {
		_smallAnimation = this.transform.Find ("SmallAnimation");
		_backGroundImage = this.transform.Find ("BackGround").GetComponent<Image> ();
		InitUI ();
		SetParticleSystemLayer ();
	}

	void InitUI()
	{
		
		_backGroundImage.overrideSprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex(-1) + "/bg");

		GameObject tEm = SingleObject<ResourceManager>.instance.LoadAsset<GameObject>(string.Empty, PriteSlotPlayerDataMannager.smallAnimationPath + PlayerGlobalData.GetGameIndex(-1));
		if (tEm != null)
		{
			GameObject sAO = GameObject.Instantiate(tEm) as GameObject;
			sAO.transform.SetParent(_smallAnimation,false);
		}
	}

	private void SetParticleSystemLayer()
	{
		Canvas cansvas = GetComponentInParent<Canvas> ();
		if (cansvas == null)
		{
			return;
		}
		// Passing true also collects particle systems on inactive children, so ones enabled later
		// already carry the right order.
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem> (true);
		if (systems == null)
		{
			return;
		}
		for (int i = 0; i < systems.Length; i++) {
			Renderer render = systems[i].GetComponent<Renderer>();
			if (render != null)
			{
				render.sortingOrder = cansvas.sortingOrder;
			}
		}
	}
}
