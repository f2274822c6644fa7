/*
 * The start: builds the start scene as the Unity player would load it (the canvas root carrying
 * StartMain and the Tapjoy bridge's TapjoyUnityInit), so the game's own code takes over from its
 * StartMain.Start.
 */
using UnityEngine;
using UnityStandIn;

public static class StartScene
{
	public static GameObject Build()
	{
		EngineLoop.Reset();
		GameObject root = new GameObject("Canvas");
		root.AddComponent<Canvas>();
		// The scene's canvas is scaled to 0.01, which StartMain reads as the world scale.
		root.transform.localScale = Vector3.one * 0.01f;
		root.AddComponent<StartMain>();
		root.AddComponent<TapjoyUnity.Internal.TapjoyUnityInit>();
		return root;
	}
}
