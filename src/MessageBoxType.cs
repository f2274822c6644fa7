/*
 * Shared message-box assets for the slot-quit and bingo-tip prompts, each with its prefab path.
 */
using UnityEngine;

public class MessageBoxType {

	public static GameAsset SlotQuit = new GameAsset("messageBox", "Prefabs/Common/MessageBox/MessageBoxSlotQuit");

	public static GameAsset BingoTip = new GameAsset("messageBox", "Prefabs/Common/MessageBox/MessageBoxBingoTip");
}
