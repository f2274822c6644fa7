/*
 * The video-poker scene's start: builds that scene as the Unity player would load it (the canvas
 * root holding the video-poker lobby view: VideoPukerDating with its top bar, game-type list, type
 * select and bottom bar), so the game's own code takes over from there.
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
		GameObject lobby = Object.Instantiate(Resources.Load<GameObject>("Prefabs/VideoPoker/VideoPukerDating"));
		lobby.name = "VideoPukerDating";
		lobby.transform.SetParent(root.transform, false);
		return root;
	}
}
