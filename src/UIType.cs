/*
 * The UI prefabs the game opens through UIManager, each with its group and Resources path. The
 * game-screen assets (GameMain, VideoPukerGameMain, ClassSlotsPayOutUI) are pointed at the level's
 * prefab by their callers before opening. UIManager keeps open screens by path, so two assets
 * with one path name the same screen: GameRateUI2 (opened) and GameRateUI (closed by its own
 * controller) share the rating prefab, and Priate4SlotMian is the path a Pirate4 level's GameMain
 * must use, since that machine closes its screen through this asset.
 */

public class UIType
{
    // 大厅与公共界面
    public static GameAsset Dating = new GameAsset("common", "Prefabs/Common/Dating");
    public static GameAsset EarnChipsPopup = new GameAsset("common", "Prefabs/Common/EarnChipsPopup");
    public static GameAsset BuyCoinAndDiamon = new GameAsset("common", "Prefabs/Common/BuyCoinAndDiamon");
    public static GameAsset ShowRewardCoinUI = new GameAsset("common", "Prefabs/Common/ShowRewardCoinUI");
    public static GameAsset GameRateUI = new GameAsset("common", "Prefabs/Common/GameRateUI");
    public static GameAsset GameRateUI2 = new GameAsset("common", "Prefabs/Common/GameRateUI");
    public static GameAsset QuitUI = new GameAsset("common", "Prefabs/Common/QuitUI");
    public static GameAsset PlayerChangeNameUI = new GameAsset("common", "Prefabs/Common/PlayerChangeNameUI");
    public static GameAsset PlayerHeadPicUI = new GameAsset("common", "Prefabs/Common/PlayerHeadPicUI");
    public static GameAsset BingoTimePayerUpLevel = new GameAsset("common", "Prefabs/Common/BingoTimePayerUpLevel");
    public static GameAsset BingoTimeSetUI = new GameAsset("common", "Prefabs/Common/BingoTimeSetUI");

    // 游戏主界面 (路径由调用方按关卡改写)
    public static GameAsset GameMain = new GameAsset("game", "Prefabs/GameMain");

    // 老虎机
    public static GameAsset PrivateSlotPayTableUI = new GameAsset("PrivateSlots", "Prefabs/PrivateSlots/PrivateSlotPayTableUI");
    public static GameAsset DoubleGameUI = new GameAsset("PrivateSlots", "Prefabs/PrivateSlots/DoubleGameUI");
    public static GameAsset BounsGame = new GameAsset("PrivateSlots", "Prefabs/PrivateSlots/BounsGame");
    public static GameAsset MapRewardUI = new GameAsset("PrivateSlots", "Prefabs/PrivateSlots/MapRewardUI");
    public static GameAsset FiveLampTipUI = new GameAsset("PrivateSlots", "Prefabs/PrivateSlots/FiveLampTipUI");
    public static GameAsset AskBuySpinTimesUI = new GameAsset("PrivateSlots", "Prefabs/PrivateSlots/AskBuySpinTimesUI");
    public static GameAsset Priate4SlotMian = new GameAsset("PrivateSlots", "Prefabs/PrivateSlots/Priate4SlotMian");
    public static GameAsset JackPotBounsGameUI = new GameAsset("JackPotSlots", "Prefabs/JackPotSlots/JackPotBounsGameUI");
    public static GameAsset DrawCardUI = new GameAsset("JackPotSlots", "Prefabs/JackPotSlots/DrawCardUI");
    public static GameAsset ClassSlotsPayOutUI = new GameAsset("ClassSlot", "Prefabs/ClassSlot/ClassPayTableUI");

    // Bingo
    public static GameAsset BingoTimeYaZhu = new GameAsset("Bingo", "Prefabs/Bingo/BingoTimeYaZhu");
    public static GameAsset BingoTimeSumary = new GameAsset("Bingo", "Prefabs/Bingo/BingoTimeSumary");
    public static GameAsset BingoTimeShop = new GameAsset("Bingo", "Prefabs/Bingo/BingoTimeShop");
    public static GameAsset VdioBingoSetUI = new GameAsset("Bingo", "Prefabs/Bingo/VdioBingoSetUI");

    // 视频扑克
    public static GameAsset VideoPukerGameMain = new GameAsset("VideoPoker", "Prefabs/VideoPoker/GameMain/11");
    public static GameAsset VideoPukerWinTip = new GameAsset("VideoPoker", "Prefabs/VideoPoker/VideoPukerWinTip");
    public static GameAsset VideoPukerMoreGames = new GameAsset("VideoPoker", "Prefabs/VideoPoker/VideoPukerMoreGames");
}
