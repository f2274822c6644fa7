/*
 * Stand-in for the game's bridge to the device (installed-app check, feedback e-mail, camera or
 * gallery photo), which is native code not part of this build. The installed apps are the packages
 * listed in installedApps.txt in the data folder (one a line, read at each check; none when it is
 * missing), an e-mail is only logged, and no photo is ever taken: TakePhoto logs and calls back at
 * once without writing the file, so the caller finds no new picture.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class SDKManager : SingleObject<SDKManager>
{
    public bool IsInstallApp(string packageName)
    {
        string path = Application.persistentDataPath + "/installedApps.txt";
        return File.Exists(path) && Array.IndexOf(File.ReadAllLines(path), packageName) >= 0;
    }

    public void SendEmail()
    {
        Debug.Log("SDKManager: SendEmail (no mail app here)");
    }

    public void TakePhoto(int mode, string fileName, UnityAction onFinish)
    {
        Debug.Log("SDKManager: TakePhoto " + mode + " " + fileName + " (no camera here, no photo taken)");
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
