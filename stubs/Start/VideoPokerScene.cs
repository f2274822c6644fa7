/*
 * The video-poker scene's start: builds that scene as the Unity player would load it (the canvas
 * root holding the video-poker lobby view: VideoPukerDating with its top bar, game-type list, type
 * select and bottom bar), so the game's own code takes over from there. In this scene the lobby
 * and its settings screen are what UIType.Dating and UIType.BingoTimeSetUI open (a game's Back,
 * the top bar's Set), the casino's level table holds none of its levels, and the type select
 * carries a top bar of its own (its Back), so the lobby's keeps its Set.
 */
using UnityEngine;
using UnityStandIn;

public static class VideoPokerScene
{
	public static GameObject Build()
	{
		EngineLoop.Reset();
		GameObject root = new GameObject("Canvas");
		root.AddComponent<Canvas>();
		root.transform.localScale = Vector3.one * 0.01f;
		// The scene's type select lists the one-hand levels; nothing in the scene sets the game
		// type, which starts as Pirate.
		GameTypeMannager.gamePlayType = GamePalyType.VideoPuker;
		// With no level entry, type-select level n is game index n: VideoPukerRuler entry n.
		PlayerGlobalData.gameLevelData.Clear();
		UIType.Dating.prefabName = "Prefabs/VideoPoker/VideoPukerDating";
		UIType.BingoTimeSetUI.prefabName = "Prefabs/VideoPoker/VideoPukerSetUI";
		SingleObject<UIManager>.instance.OpenUI(UIType.Dating);
		root.AddComponent<TypeSelectAfterStartTip>();
		return root;
	}

	// The lobby view's type select (inactive there) comes up once the start tip (guide 4) has been
	// answered, so that tip is the first guide after loading; after Yes the type select takes over
	// the guide 2 that the lobby opens, which ends by opening level 1.
	class TypeSelectAfterStartTip : MonoBehaviour
	{
		void Update()
		{
			if (VideoPukerDating.instance != null && TouristGuideManager.GetTouristGuideState((int)VideoTouristGuideTipText.VideoPuker) == 1)
			{
				VideoPukerDating.instance.transform.Find("TypeSelect").gameObject.SetActive(true);
			}
		}
	}
}
