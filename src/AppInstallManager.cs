/*
 * Keeps track of which listed apps were installed and when, so each app's install bonus is paid
 * once per install window. GetAppInstallState is the only public entry point. For each package it
 * reads the remembered record and asks the SDK manager whether the app is on the device now. It
 * then moves the item between states and passes it to UpdateItemInfo, which rewrites the whole
 * record into PlayerPrefs. Records are package name to install time in ticks, loaded lazily from
 * one PlayerPrefs string and then kept in memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

// APP安装管理类
public class AppInstallManager : MonoBehaviour
{
    /// <summary>
    /// Builds a host GameObject on first use. Unity's null check also treats a destroyed instance
    /// as null, so a new host is created after the old one is gone.
    /// </summary>
    public static AppInstallManager instance
    {
        get
        {
            if (s_instance != null && s_instance.gameObject != null) return s_instance;
            var gameObject = new GameObject("[AppInstallManager]");
            s_instance = gameObject.AddComponent<AppInstallManager>();
            return s_instance;
        }
    }

    private string appInstallInfoData
    {
        get
        {
            return PlayerPrefs.GetString(appInstallInfoDataKey, string.Empty);
        }
        set
        {
            PlayerPrefs.SetString(appInstallInfoDataKey, value);
        }
    }
    private static AppInstallManager s_instance = null;

    /// <summary>
    /// Maps package name to install time as a ticks string. It stays null until the first read from
    /// storage or the first write.
    /// </summary>
    private Hashtable m_AppInstallInfo;
    /// <summary>
    /// Compared against TotalDays with a strict greater-than, so exactly seven days is not yet
    /// enough.
    /// </summary>
    private int m_ReinstallTime = 7;    // 多少天之后可以重新领取

    private string appInstallInfoDataKey = "appInstallInfoData";   // 记录已安装项目和时间的本地存储数据键
    /// <summary>
    /// The stored form is package$ticks pairs joined by '&amp;'; two apps give, for example,
    /// a$100&amp;b$200.
    /// </summary>
    private char splite = '&';
    private char splite2 = '$';

    /// <summary>
    /// Returns null rather than an empty table for empty input. Every segment needs a '$', because
    /// index 1 of the split is read.
    /// </summary>
    private Hashtable DecodeString(string data)
    {
        if (string.IsNullOrEmpty(data)) return null;
        var index = new Hashtable();
        var split = data.Split(splite);
        foreach (var pairs in split)
        {
            var split2 = pairs.Split(splite2);
            index[split2[0]] = split2[1];
        }

        return index;
    }

    private string EnCodeString(Hashtable data)
    {
        if (data == null) return string.Empty;
        var encodeString = string.Empty;
        foreach (var item in data.Keys)
        {
            encodeString += (item as string) + splite2 + data[item] + splite;
        }

        // Drops the trailing '&' left after the last pair. An empty table encodes to the empty
        // string, which reads back as no records.
        if (encodeString.Length > 0)
            encodeString = encodeString.Substring(0, encodeString.Length - 1);
        return encodeString;
    }

    // 通过packageName请求项目下载情况, 包括时间
    private AppItem GetItemInfoByPackage(string package)
    {
        AppItem item = null;
        // Storage is decoded only once; later calls use the in-memory table, which UpdateItemInfo
        // keeps in step.
        if (m_AppInstallInfo == null)
        {
            if (string.IsNullOrEmpty(appInstallInfoData))
                return null;

            m_AppInstallInfo = DecodeString(appInstallInfoData);
        }

        if (!m_AppInstallInfo.ContainsKey(package))
            return null;

        // Any stored entry is reported as Installed with its saved time. Whether the app is still
        // on the device is decided by the caller.
        item = new AppItem(string.Empty, package)
        {
            lastInstallTime = m_AppInstallInfo[package] as string,
            state = AppItemState.Installed
        };

        return item;
    }

    // 更新本地的下载时间信息，如果删除了app则从记录里移除
    private void UpdateItemInfo(AppItem item)
    {
        if (item == null)
            return;

        // Covers the first install when nothing has been stored yet.
        if (m_AppInstallInfo == null)
            m_AppInstallInfo = new Hashtable();

        // Only a None item drops its record, which lets the bonus be earned again. A Delted item
        // matches neither branch and keeps its record, so it reads back as Installed on the next
        // check.
        if (item.state == AppItemState.None && m_AppInstallInfo.ContainsKey(item.pakageName))
        {
            m_AppInstallInfo.Remove(item.pakageName);
            appInstallInfoData = EnCodeString(m_AppInstallInfo);
            Debug.Log("appInstallInfoData content : " + appInstallInfoData);
        }
        else if (item.state == AppItemState.Installed)
        {
            // Every update re-encodes and saves the whole table, not just this entry.
            m_AppInstallInfo[item.pakageName] = item.lastInstallTime;
            appInstallInfoData = EnCodeString(m_AppInstallInfo);
            Debug.Log("appInstallInfoData content : " + appInstallInfoData);
        }
    }

    // 根据提供的时间和现在的时间，判断是否已经到了需要重新领取的时间
    private bool CheckNeedReInstall(string installTime)
    {
        if (string.IsNullOrEmpty(installTime)) return true;

        // The stored value is DateTime.Ticks taken from DateTime.Now, so both sides use local
        // time.
        var lastInstall = new DateTime(long.Parse(installTime));
        // For example, an install 8 days ago gives 8 > 7 and returns true; one 3 days ago returns
        // false.
        if ((DateTime.Now - lastInstall).TotalDays > m_ReinstallTime)
            return true;

        return false;
    }

    // 提供项目包名称列表，返回包含package和item状态的列表
    public List<AppItem> GetAppInstallState(string[] appPackages)
    {
        var appItems = new List<AppItem>();
        if (appPackages == null || appPackages.Length < 1)
            return appItems;

        for (var i = 0; i < appPackages.Length; i++)
        {
            var item = GetItemInfoByPackage(appPackages[i]);
            if (item == null)
                item = new AppItem(string.Empty, appPackages[i]);

            if (SingleObject<SDKManager>.instance.IsInstallApp(appPackages[i]))
            {
                // Only a package not already recorded as Installed gets a fresh timestamp and
                // isReward. An app that stays installed is therefore rewarded once.
                if (item.state != AppItemState.Installed)
                {
                    item.state = AppItemState.Installed;
                    item.lastInstallTime = DateTime.Now.Ticks.ToString();
                    item.isReward = true;
                }
            }
            else
            {
                // For a removed app, after more than m_ReinstallTime days the item becomes None
                // and its record is dropped, so a later reinstall pays again. Before that it
                // becomes Delted and keeps its original record and time.
                if (item.state == AppItemState.Installed)
                {
                    if (CheckNeedReInstall(item.lastInstallTime))
                        item.state = AppItemState.None;
                    else
                        item.state = AppItemState.Delted;
                }
            }

            UpdateItemInfo(item);
            // The returned list holds one item per input package, in the same order.
            appItems.Add(item);
        }

        return appItems;
    }
}
