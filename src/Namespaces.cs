/*
 * Namespaces that only `using` lines name: Core.Singleton, PlayerData, GameCtrl,
 * DragonLianji.Game and LuaFramework. The types their importers use are global, so each namespace
 * holds only an empty placeholder that makes it exist.
 */

namespace Core.Singleton
{
    internal static class CoreSingletonNamespace { }
}

namespace PlayerData
{
    internal static class PlayerDataNamespace { }
}

namespace GameCtrl
{
    internal static class GameCtrlNamespace { }
}

namespace DragonLianji.Game
{
    internal static class DragonLianjiGameNamespace { }
}

namespace LuaFramework
{
    internal static class LuaFrameworkNamespace { }
}
