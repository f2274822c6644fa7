/*
 * Start-up switches, copied from StartMain's inspector flags. IsOpenLevel lets the lobby open
 * every level without the unlock check; the others are set at start and read nowhere in the game.
 */

public static class AppConst
{
    public static bool IsOpenLevel = false;
    public static bool DebugMode = false;
    public static bool AdIsDebugMode = false;
    public static bool IsAppinPurchDebugMode = false;
    public static bool IsOpenLog = true;
}
