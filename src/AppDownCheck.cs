using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;
using MiniJSON;
using LitJson;
using System.Security.Cryptography;

// A stale copy of AppItemState: callers use src/AppItemState.cs, so this one stays out of the build.
#if false
public enum AppItemState
{
    none,
    NoInstalled,
    Installed,
    Download,
    NoInstalledAndNoDown,
}
#endif

public class AppItem
{
    public string appName = string.Empty;
    public string pakageName = string.Empty;
    public string lastInstallTime = string.Empty;
    public AppItemState state;
    //已经体验过了
    public bool isReward;

    public AppItem(string an, string pn)
    {
        appName = an;
        pakageName = pn;
    }
}
