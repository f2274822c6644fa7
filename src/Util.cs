/*
 * Frees memory after a screen is left: lets Resources drop the assets nothing uses any more and
 * runs the garbage collector.
 */
using System;
using UnityEngine;

public static class Util
{
    public static void ClearMemory()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
