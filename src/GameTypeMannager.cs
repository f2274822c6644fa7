/*
 * Routes a level to its game screen and closes the lobby. The level's play type is stored in a
 * static field that other code can read. Bingo types open the betting screen instead, while other
 * types point the shared GameMain asset at the level's prefab and open it. Opening the lobby also
 * opens the chip popup, and closing it closes both and clears loaded sprites and memory.
 */
using UnityEngine;
using Core.Singleton;
using UnityEngine.Events;

public class GameTypeMannager :SingleObject<GameTypeMannager> {

	public static GamePalyType gamePlayType = GamePalyType.Pirate;

	public void OpenGameMianByLevel(int level,UnityAction<GameObject> callback = null)
	{
		gamePlayType = GetPlayType(level);
		if (!OprationSpeci (gamePlayType, level, callback)) 
		{
			OpenGameMain(level, callback);
		}
		// Runs straight after the open request rather than from its callback.
		CloseDating (); 
	}

	private bool OprationSpeci(GamePalyType type,int level, UnityAction<GameObject> callback = null)
	{
		if (type == GamePalyType.BingoTime || type == GamePalyType.VdioBingo) 
		{
			SingleObject<UIManager>.instance.OpenUI (UIType.BingoTimeYaZhu, null, (GameObject obj) => {
				if (callback != null) {
					callback (obj);	
				}
			});
			return true;
		}
		return false;
	}

	private GamePalyType GetPlayType(int level)
	{
		GamePalyType type = PlayerGlobalData.GetLevelPlayType (level);
		return type;
	}

	private void OpenGameMain(int level, UnityAction<GameObject> callback = null)
	{
		string mainPaht = PlayerGlobalData.GetGameMainPrefabPath(level);
		// The prefab name is written into the shared UIType.GameMain before opening, so the last
		// level opened decides what that asset loads.
		UIType.GameMain.prefabName = mainPaht;
		SingleObject<UIManager>.instance.OpenUI (UIType.GameMain, null, (GameObject obj) => {
			if (callback != null) 
			{
				callback (obj);	
			}
		});
	}

	/// <summary>
	/// Opens the dating.
	///  选择那种老虎机界面
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void OpenDating(UnityAction<GameObject> callback = null)
	{
		if (callback == null) 
		{
			SingleObject<UIManager>.instance.OpenUI (UIType.Dating, null, null);
		} else 
		{
			SingleObject<UIManager>.instance.OpenUI (UIType.Dating, null, (GameObject obj) => {
				if (callback != null) {
					callback (obj);	
				}
			});
		}
		SingleObject<UIManager>.instance.OpenUI (UIType.EarnChipsPopup, null, null); 
	}

	/// <summary>
	/// Closes the dating.
	/// </summary>
	public void CloseDating()
	{
		SingleObject<UIManager>.instance.Close (UIType.Dating,true,false);
		SingleObject<UIManager>.instance.Close (UIType.EarnChipsPopup, true, false); 
		PriteSlotPlayerDataMannager.ClearnLoadSprites ();
		Util.ClearMemory ();
	}

	public void OpenBingoMainGame(UnityAction<GameObject> callback = null)
	{
		// Goes straight to the main screen for the stored level, skipping the bingo check that
		// would otherwise route to the betting screen.
		OpenGameMain(PlayerGlobalData.gameNowPlayLevel,callback);
	}

	public static bool IsPriteGameType(GamePalyType type)
	{
		if (type == GamePalyType.Pirate || type == GamePalyType.Pirate2 || type == GamePalyType.Pirate3 || type == GamePalyType.Pirate4) 
		{
			return true;
		}
		return false;
	}

	public static bool IsVideoPuker(GamePalyType type)
	{
		if (type == GamePalyType.VideoPuker || type == GamePalyType.MultiPukers || type == GamePalyType.MultiSpritePukers)
		{
			return true;
		}
		return false;
	}

	public static bool IsBingoGame(GamePalyType type)
	{  
		if(type == GamePalyType.BingoTime || type == GamePalyType.VdioBingo)
		{  
			return true; 
		}
		return false; 
	} 
}
