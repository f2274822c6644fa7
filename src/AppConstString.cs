/// <summary>
/// 游戏的一些常量
/// </summary>
public class AppConstString
{
    /// <summary>
    /// 关卡Item需要的图片
    /// </summary>
    public const string levelItemSpritePath = "Sprite/Common/Level/targetAtlas/";

    /// <summary>
    /// 关卡策划配置的表的药准确路径
    /// </summary>
    public const string levelCongfigPath = "GameData/GameLevelData";
    /// <summary>
    /// 关卡界面所需要的资源的路径
    /// </summary>
    public const string levelSpritePath = "Sprite/Common/Level/";
    /// <summary>
    /// 头像路径
    /// </summary>
    public const string playerHeadPicPath = "Sprite/Common/HeadPic/";
    /// <summary>
    /// 头像图片名称
    /// </summary>
    public const string headPicTempImageName = "headPic.png";

    #region 经典老虎机
    /// <summary>
    /// 经典老虎机图片路径
    /// </summary>
    public const string classSlotsSpritePath = "Sprite/ClassSlot/";
    /// <summary>
    /// 经典老虎机Prefabes路径
    /// </summary>
    public const string classSlotsPrefabPath = "Prefabs/ClassSlot/";
    /// <summary>
    /// 经典老虎机音效的路径
    /// </summary>
    public const string classSlotsSoundPath = "Sound/ClassSlot/";
    /// <summary>
    /// 经典老虎机主游戏界面预制体的路径
    /// </summary>
    public const string classSlotGamePrefabsPath = "Prefabs/ClassSlot/Level/";
    /// <summary>
    /// 经典老虎机主游戏界面的预制体名称
    /// </summary>
    public const string classSlotGamePrefabName = "MainGameUI";
    /// <summary>
    /// 经典老虎机赔率表预制体路径
    /// </summary>
    public const string classSlotPayOutTablePrefabPath = "Prefabs/ClassSlot/ClassPayTableUI";
    /// <summary>
    /// 经典老虎机赔率表预制体名称
    /// </summary>
    public const string classSlotPayOutTablePrefabName = "ClassPayTableUI";
    #endregion
    #region 视讯扑克

    /// <summary>
    /// 视讯Puker图片资源路径
    /// </summary>
    public const string videoPukerSpritePath = "Sprite/VideoPuker/";
    /// <summary>
    /// 视频扑克Prefabs路径
    /// </summary>
    public const string VideoPukerPrefabPath = "Prefabs/Videopuker/";

    /// <summary>
    /// 视频扑克音效的路径
    /// </summary>
    public const string VideoPukerSoundPath = "Sound/VideoPuker/";

    /// <summary>
    /// 视讯Puker图片资源路径
    /// </summary>
    public const string pukerSpritePath = "Sprite/VideoPuker/Poker/";
    /// <summary>
    /// 视频扑克Title图片所在路径
    /// </summary>
    public const string videoPukerGameTypeTitlePath = "Sprite/VideoPoker/GameTitle/";
    /// <summary>
    /// 视频扑克规则文件配置文件
    /// </summary>
    public const string videoRulersConfigPath = "GameData/VideoPukerRuler";
    /// <summary>
    /// 游戏类型类型选择界面图片资源路径
    /// </summary>
    public const string videoPukerGameTypeLevelSelect = "Sprite/VideoPoker/TypeSelect/";
    /// <summary>
    /// 游戏主界面Prefabs资源路径
    /// </summary>
    public const string videoPukerGameMainPrefabs = "Prefabs/VideoPoker/GameMain/";
    /// <summary>
    /// 视讯Poker总界面游戏界面的背景图片内容
    /// </summary>
    public const string videoPukerBackSpritePath = "Sprite/VideoPuker/BackSprite/";
    /// <summary>
    /// 视讯扑克公用的图片的存放路径
    /// </summary>
    public const string videoPukerCommonSpritePath = "Sprite/VideoPuker/Common/";

    #endregion
    #region Jackpot老虎机
    /// <summary>
    /// 累积奖池老虎机图片路径
    /// </summary>
    public const string jackPotSlotsSpritePath = "Sprite/JackpotSots/";
    /// <summary>
    /// 累积老虎机Prefabes路径
    /// </summary>
    public const string jackPotSlotsPrefabPath = "Prefabs/JackPotSlots/";
    /// <summary>
    /// 累积老虎机音效的路径
    /// </summary>
    public const string jackPotSlotsSoundPath = "Sound/JackpotSlots/";
    #endregion
    #region PriteSlot老虎机
    /// <summary>
    /// PriteSlot老虎机图片路径
    /// </summary>
    public const string privateSlotsSpritePath = "Sprite/PriteSlot/";
    /// <summary>
    /// PriteSlot老虎机Prefabes路径
    /// </summary>
    public const string privateSlotsPrefabPath = "Prefabs/PrivateSlots/";
    /// <summary>
    /// PriteSlot老虎机音效的路径
    /// </summary>
    public const string privateSlotsSoundPath = "Sound/PriteSlots/";
    #endregion
    #region 项目的一些key定义
    /// <summary>
    /// 多人扑克的手中线条显示
    /// </summary>
    public static string mulitPukerNowPlayerLineCountkey = "mulitPukerNowPlayerLineCountkey";


    #endregion

    #region Bingo



    /// <summary>
    /// 资源路径
    /// </summary>
    public const string bingoSpritePath = "Sprite/Bingo/";
    /// <summary>
    /// 资源路径
    /// </summary>
    public const string bingoPrefabPath = "Prefabs/Bingo/";
    /// <summary>
    /// 资源路径
    /// </summary>
    public const string bingoSoundPath = "Sound/BingoTime/";
    #endregion

    #region 游戏资源和音效的路径
    /// <summary>
    /// 获取资源路径
    /// </summary>
    public static string spritePath
    {
        // Picks the sprite folder for the game type currently stored in GameTypeMannager, so the
        // result changes whenever the played game type changes and callers must not cache it
        // across games.
        get
        {
            // The checks run in a fixed order and the first match wins: jackpot slots, classic
            // slots, the private slot types, video poker, then bingo. A type matched by two
            // predicates gets the earlier folder.
            if(GameTypeMannager.gamePlayType == GamePalyType.JapckPotSlot)
            {
                return jackPotSlotsSpritePath;
            }
            if (GameTypeMannager.gamePlayType == GamePalyType.ClassSlot)
            {
                return classSlotsSpritePath;
            }
            // This and the following predicates test a family of game types rather than a single
            // enum value, so adding a new type to one of those families routes it here
            // automatically.
            if (GameTypeMannager.IsPriteGameType(GameTypeMannager.gamePlayType))
            {
                return privateSlotsSpritePath;
            }
            if (GameTypeMannager.IsVideoPuker(GameTypeMannager.gamePlayType))
            {
                return videoPukerSpritePath;
            }
            // For bingo, the sprite and prefab folders are named "Bingo" while the sound folder is
            // named "BingoTime", so the three getters cannot share one folder name.
            if (GameTypeMannager.IsBingoGame(GameTypeMannager.gamePlayType))
            {
                return bingoSpritePath;
            }
            // Any game type matched by none of the checks gets an empty string instead of an
            // error, so callers need to check for it before building resource paths.
            return string.Empty;
        }
    }
    /// <summary>
    /// 获取音效路径
    /// </summary>
    public static string soundPath
    {
        // Uses the same checks in the same order as spritePath but returns the sound folders; any
        // change to one getter's order should be mirrored in the other two.
        get
        {
            if (GameTypeMannager.gamePlayType == GamePalyType.JapckPotSlot)
            {
                return jackPotSlotsSoundPath;
            }
            if (GameTypeMannager.gamePlayType == GamePalyType.ClassSlot)
            {
                return classSlotsSoundPath;
            }
            if (GameTypeMannager.IsPriteGameType(GameTypeMannager.gamePlayType))
            {
                return privateSlotsSoundPath;
            }
            if (GameTypeMannager.IsVideoPuker(GameTypeMannager.gamePlayType))
            {
                // Video poker sounds come from "Sound/VideoPuker/", with the same spelling as its
                // sprite folder.
                return VideoPukerSoundPath;
            }
            if (GameTypeMannager.IsBingoGame(GameTypeMannager.gamePlayType))
            {
                return bingoSoundPath;
            }
            // An unmatched game type again gives an empty sound folder.
            return string.Empty;
        }
    }
    /// <summary>
    /// 获取Prefab路径
    /// </summary>
    public static string prefabPath
    {
        // Returns the prefab folder for the current game type using the same ordered checks as
        // spritePath and soundPath.
        get
        {
            if (GameTypeMannager.gamePlayType == GamePalyType.JapckPotSlot)
            {
                return jackPotSlotsPrefabPath;
            }
            if (GameTypeMannager.gamePlayType == GamePalyType.ClassSlot)
            {
                return classSlotsPrefabPath;
            }
            if (GameTypeMannager.IsPriteGameType(GameTypeMannager.gamePlayType))
            {
                return privateSlotsPrefabPath;
            }
            if (GameTypeMannager.IsVideoPuker(GameTypeMannager.gamePlayType))
            {
                // Video poker prefabs use the lower-case "Videopuker" folder, unlike its sprite
                // and sound folders, so the casing must match the project's folder exactly.
                return VideoPukerPrefabPath;
            }
            if (GameTypeMannager.IsBingoGame(GameTypeMannager.gamePlayType))
            {
                return bingoPrefabPath;
            }
            // An unmatched game type gives an empty prefab folder.
            return string.Empty;
        }
    }
    #endregion

}
