/*
 * Gives a coin reward once at least four hours have passed since the last one, and keeps the last
 * reward moment in PlayerPrefs as DateTime ticks. Update checks about every 10 seconds whether
 * four hours have passed. If they have, it stores the current time before showing the reward.
 */
using System;
using UnityEngine;

public class RewardManager : SingleObject<RewardManager> {

    private float _lastCheckTime = 0;
    private TimeSpan _intervalTime = new TimeSpan(4, 0, 0);
    private float _checkInterval = 10;
    private string _rewardManaerLastRewardTimeKey = "RewardManaerLastRewardTime";

    private string _lastRewardTime
    {
        get { return PlayerPrefs.GetString(_rewardManaerLastRewardTimeKey,string.Empty); }
        set {PlayerPrefs.SetString(_rewardManaerLastRewardTimeKey,value);}
    }

    public void Init()
    {
    }

    private void Update()
    {
        _lastCheckTime += Time.deltaTime;
        if (_lastCheckTime > _checkInterval)
        {
            _lastCheckTime = 0;
            if ((_intervalTime - GetLastRewardInterval()).TotalSeconds <= 0)
            {
                _lastRewardTime = DateTime.Now.Ticks.ToString();
                ShowReward();
            }
        }
    }

    private TimeSpan GetLastRewardInterval()
    {
        if (string.IsNullOrEmpty(_lastRewardTime))
        {
            // The first check only stores the current time, so the first reward comes four hours
            // later.
            _lastRewardTime = DateTime.Now.Ticks.ToString();
            return new TimeSpan(0,0,0);
        }

        DateTime lastRewardTime = new DateTime(long.Parse(_lastRewardTime));
        TimeSpan nowTime = DateTime.Now - lastRewardTime;
        return nowTime;
    }

    private void ShowReward()
    {
        // The reward grows with level: level 5 gives 500 + 100 = 600 coins.
        int rewardCount = 500 + (PlayerGlobalData.PlayerCurrentLevel * 20);
        ShowRewardCoinUICtrl.ShowRewardCoin(rewardCount,null);
    }
}
