/*
 * Runs a video-poker round with one main hand plus a group of slave hands that copy its held
 * cards, building on the single-hand controller. Spin is a two-press cycle tracked by
 * _nowSpinTimesState. The first press checks and takes the stake, then starts the deal. The second
 * press flips every hand face-up, pays out and fires the end event. The active slave group is
 * picked by VideoPukerDataMannager.mulitPukerNowPlayerLineCount and cached in
 * _nowUseSlaveLineCtrls, which every later step reads, so ChangeSlavePukers must run before any
 * spin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 多个扑克的主界面控制器
/// </summary>
public class MutliPukerGameMainUICtrl : VideoPukerGameMainUICtrl
{
    //是从的扑克区域
    Transform _slavePukes;
    //当前被使用的从扑克控制器
    List< PukerListCtrl> _nowUseSlaveLineCtrls;

    public MutliPukerGameMainUICtrl():base()
    {
    }
    /// <summary>
    /// Calls the base setup first, caches the slave container and subscribes OnPukerStartSpin so
    /// tips are cleared when a round starts.
    /// </summary>
    protected override void ChildAwake()
    {
        base.ChildAwake();
        // The path must match the prefab hierarchy; if Find returns null, ChangeSlavePukers fails
        // on its first childCount access.
        _slavePukes = transform.Find("Content/PukerLists/SlavePukers");
        onPukerStartSpin += OnPukerStartSpin;
    }

    protected override void ToristGuide()
    {
        TouristGuideManager.TouristGuide(5, this);
    }

    protected override void InitGameMain()
    {
        // Base initialisation runs first, then the slave hands are rebuilt for the current hand
        // count.
        base.InitGameMain();
        ChangeSlavePukers();
    }

    /// <summary>
    /// 切换玩家数量的攻
    /// </summary>
    public void ChangeSlavePukers()
    {
        //隐藏所有的
        for (int i = 0; i < _slavePukes.childCount; i++)
        {
            // Only the child whose index equals mulitPukerNowPlayerLineCount stays active; e.g. a
            // count of 2 keeps the third child and hides the rest, so child order encodes the
            // hand-count option.
            _slavePukes.GetChild(i).gameObject.SetActive(i == VideoPukerDataMannager.mulitPukerNowPlayerLineCount);
        }
        //设置当前被激发的
        Transform nowUseSalveParent = _slavePukes.GetChild(VideoPukerDataMannager. mulitPukerNowPlayerLineCount);
        // GetComponentsInChildren skips inactive objects by default, so the list holds only the
        // hands under the group just activated.
        _nowUseSlaveLineCtrls = nowUseSalveParent.GetComponentsInChildren<PukerListCtrl>().ToList();
        // Back art is shared per pair of hands: i / 2 + 1 gives 1 for hands 0 and 1 and 2 for
        // hands 2 and 3, in the folder of the current level config.
        for (int i = 0; i < _nowUseSlaveLineCtrls.Count; i++)
        {
            //获得背景
         Sprite backSprite=   SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(
             string.Empty, "Sprite/VideoPuker/BackSprite/" + VideoPukerDataMannager.GetLevelConfigIndexByPlayType() + "/" + (i / 2 + 1));
            //添加孩子
            _nowUseSlaveLineCtrls[i].AddSelfChildPukers(true);
            _nowUseSlaveLineCtrls[i].ChangePukerBack(backSprite);
            _nowUseSlaveLineCtrls[i].ClearnAllPukerSelect(false);
            // Every slave hand starts face-down and unselected before the first deal.
            _nowUseSlaveLineCtrls[i].SetBackAndFace(true);
        }
    }

    //开始转动
    private void OnPukerStartSpin(int times)
    {
        //清除提示
        if(times==1)
        {
            // Tips are cleared only on the first press, so result tips from the second press stay
            // visible until the next deal.
            MutiPokerToolUICtrl.instance.ClearnTipItemObj();
        }
    }

    /// <summary>
    /// State 0 is idle and 1 means the first deal is shown and holds are open; the second press
    /// resets it to 0. The coin check guards only the first press, and if it fails the state stays
    /// 0.
    /// </summary>
    public override void Spin()
    {
        if (_nowSpinTimesState == 0)
        {
            //判断是否有足够的钱
            if (!CheckCanSpin()) return;
        }
        _nowSpinTimesState += 1;
        if(_nowSpinTimesState==1)
        {
            //转动之前处理的事情
            DoSpinBeforThing();
            // Listeners get 1 here and 2 on the draw press, which lets them react differently to
            // each press.
            onPukerStartSpin?.Invoke(1);
            _mRwardManager.ResetCanUsePuker();
            RestPukersState();
            RestPukersNumber();
            // Slave hands go face-down and unselected so holds mirrored in the last round don't
            // carry over.
            ResetSalvePukersState();
            PukersShowFace(1f, GetIntervalTime());
            // DoPukerShowFaceFish1 runs after the deal wait from GetWaitTime(0).
            SingleObject<SchudleManger>.instance.Schudle(DoPukerShowFaceFish1, GetWaitTime(0));
        }
        if (_nowSpinTimesState == 2)
        {
            onPukerStartSpin?.Invoke(2);
            // Reset before the reveal, so the next press starts a new round and must pass
            // CheckCanSpin again.
            _nowSpinTimesState = 0;
            SetPukerShowBackOrFace(true);
            SetPukersCanSelect(false);
            ShowAllPukerFace();
            PlayerGlobalData.PlayerNowPlayThisGameTimes++;
        }
    }

    /// <summary>
    /// The stake is bet × multiplier × the line-count value for the hand count; e.g. bet 25,
    /// multiplier 5, value 10 needs 1250 coins, and exactly 1250 passes.
    /// </summary>
    public override bool CheckCanSpin()
    {
        if (PlayerGlobalData.PlayerCoinCount < VideoPukerDataMannager.nowBreauceBet * VideoPukerDataMannager.nowBreauceTimes * VideoPukerDataMannager.lineCountValue[VideoPukerDataMannager.mulitPukerNowPlayerLineCount])
            return false;
        else
            return true;
    }

    protected override void DoSpinBeforThing()
    {
       // Takes the same amount CheckCanSpin tested, so the two formulas must stay identical.
       PlayerGlobalData.PlayerCoinCount -= VideoPukerDataMannager.nowBreauceBet * VideoPukerDataMannager.nowBreauceTimes * VideoPukerDataMannager.lineCountValue[VideoPukerDataMannager.mulitPukerNowPlayerLineCount];
        CallPlayerDataUpdate();
    }

    /// <summary>
    /// 显示所有的扑克脸
    /// </summary>
    private void ShowAllPukerFace()
    {
        // Speed level 3 takes the batch path, which flips whole hands at once instead of one card
        // per tick.
        if(VideoPukerDataMannager.nowSpinPukerSpeedlevel==3)
        {
            ShowAllPukerFace2();
            return;
        }
        List<VideoPukerPukerCtrl> allNeedShowFacePukers = new List<VideoPukerPukerCtrl>();
        for (int i = 0; i < _nowUseSlaveLineCtrls.Count; i++)
        {
            allNeedShowFacePukers.AddRange(_nowUseSlaveLineCtrls[i].GetNeedChangePuker());
        }
        // Slave hands are queued first and the main hand last; nowIndex runs over this combined
        // list, so card values from _mRwardManager are used in that order.
        allNeedShowFacePukers.AddRange(lineCtrls[0].GetNeedChangePuker());
        int nowIndex = 0;
        // The closure repeats Count times, once every GetIntervalTime() seconds, setting and
        // flipping one card per tick with the captured nowIndex; DoShowFaceFinshThing runs once
        // the repeats finish.
        SingleObject<SchudleManger>.instance.Schudle(() => { allNeedShowFacePukers[nowIndex].SetPuker( _mRwardManager.GetPuker(nowIndex));  allNeedShowFacePukers[nowIndex].ShowFace(1); nowIndex++; }, GetIntervalTime(), true, allNeedShowFacePukers.Count, DoShowFaceFinshThing);
    }

    private void ShowAllPukerFace2()
    {
        for (int i = 0; i < _nowUseSlaveLineCtrls.Count; i++)
        {
            List<VideoPukerPukerCtrl> allNeedShowFacePukers = _nowUseSlaveLineCtrls[i].GetNeedChangePuker();
            for (int j = 0; j < allNeedShowFacePukers.Count; j++)
            {
                // Card values come from _mRwardManager.GetPuker by the card's position within its
                // own hand's list.
                allNeedShowFacePukers[j].SetPuker(_mRwardManager.GetPuker(j));
            }
            _nowUseSlaveLineCtrls[i].ShowPukersFace(1f, GetIntervalTime());
        }
        lineCtrls[0].ReSetPukerNumber();
        lineCtrls[0].ShowPukersFace(1, GetIntervalTime());
        // Payout runs GetWaitTime(0) after all hands start flipping.
        SingleObject<SchudleManger>.instance.Schudle(DoShowFaceFinshThing, GetWaitTime(0));
    }

    /// <summary>
    /// 获取间隔时间
    /// </summary>
    /// <returns></returns>
    protected override float GetIntervalTime()
    {
        // Level 1 reads spinPukerSpeedValues[1]; levels 2 and 3 both read index 2.
        if (VideoPukerDataMannager.nowSpinPukerSpeedlevel == 1)  return VideoPukerDataMannager.spinPukerSpeedValues[1];
        else if (VideoPukerDataMannager.nowSpinPukerSpeedlevel == 3) return VideoPukerDataMannager.spinPukerSpeedValues[2];
        else return VideoPukerDataMannager.spinPukerSpeedValues[2];
    }
    /// <summary>
    /// 显示完成之后的事情
    /// </summary>
    private void DoShowFaceFinshThing()
    {
       //显示广告
       SingleObject<AdsSuperManager>.instance.FromMultiVPDealBackShowAds();
        // This must run before the win check below, since it sets nowBreauceWinDollarCount.
        MutlityCaculatReward();
        if (VideoPukerDataMannager.nowBreauceWinDollarCount > 0)
        {
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.win);
        }
        ShowWInTip(() => { onPukerEndSpin?.Invoke(2); });
        
    }

    /// <summary>
    /// 多个计算奖励
    /// </summary>
    private void MutlityCaculatReward()
    {
        // Sums payout multipliers over every slave hand and the main hand.
        int times = 0;
        for (int i = 0; i < _nowUseSlaveLineCtrls.Count; i++)
        {
            int[] numuers = _nowUseSlaveLineCtrls[i].GetPukerNumbers();
            int nowLineCounttimes = _mRwardManager.GetRewardTimes(numuers);
            // A result of 0 means no paying hand; slave hands then show no tip, while the main
            // hand shows "game over". A result of 3 picks pukersTypeTimesNames[2] and
            // GetRewarTimesByBetTimes(2).
            if (nowLineCounttimes == 0) continue;
            MutiPokerToolUICtrl.instance.ShowTips(_nowUseSlaveLineCtrls[i].transform.position, VideoPukerDataMannager.pukersTypeTimesNames[nowLineCounttimes - 1], VideoPukerDataMannager.mulitPukerNowPlayerLineCount);
            times += VideoPukerDataMannager.GetRewarTimesByBetTimes(nowLineCounttimes - 1);
        }
        for (int i = 0; i < lineCtrls.Count; i++)
        {
            int[] numuers = lineCtrls[i].GetPukerNumbers();
            int nowLineCounttimes = _mRwardManager.GetRewardTimes(numuers);
            if (nowLineCounttimes == 0)
            {
                MutiPokerToolUICtrl.instance.ShowTips(lineCtrls[i].transform.position, "game over", 0);

            }
            else
            {
                MutiPokerToolUICtrl.instance.ShowTips(lineCtrls[i].transform.position, VideoPukerDataMannager.pukersTypeTimesNames[nowLineCounttimes - 1], 0);
                times += VideoPukerDataMannager.GetRewarTimesByBetTimes(nowLineCounttimes - 1);
            }
        }
        VideoPukerDataMannager.nowBreauceWinTimes = times;
        // Winnings are the multiplier total × bet; e.g. total 9 with bet 25 gives 225.
        VideoPukerDataMannager.nowBreauceWinDollarCount = VideoPukerDataMannager.nowBreauceWinTimes * VideoPukerDataMannager.nowBreauceBet;
        if (PlayerGlobalData.gameNowPlayLevel>42)
        {
            // Above level 42 winnings are scaled by 1.2 and rounded, so 225 becomes 270.
            VideoPukerDataMannager.nowBreauceWinDollarCount = Mathf.RoundToInt( VideoPukerDataMannager.nowBreauceWinDollarCount * 1.2f);
        }
        PlayerGlobalData.PlayerCoinCount += VideoPukerDataMannager.nowBreauceWinDollarCount;
        CallPlayerDataUpdate();
    }

    private void ResetSalvePukersState()
    {
        for (int i = 0; i < _nowUseSlaveLineCtrls.Count; i++)
        {
            _nowUseSlaveLineCtrls[i].ClearnAllPukerSelect( false);
            _nowUseSlaveLineCtrls[i].SetBackAndFace(true);
        }
    }
    protected override void OnPukerSelectStateChnage(PukerListCtrl listCtrl,int index)
    {
        // The base handler runs first, then the change is copied to the same slot in every slave
        // hand.
        base.OnPukerSelectStateChnage( listCtrl, index);
        if(listCtrl[index].selected)
        {
            ShowSalvePukerNumber(index, listCtrl[index].pukerNumber);
        }
        else
        {
            HideenSavePukerNumber(index);
        }
    }

    private void ShowSalvePukerNumber(int index,int pukerNumber)
    {
        for (int i = 0; i < _nowUseSlaveLineCtrls.Count; i++)
        {
            _nowUseSlaveLineCtrls[i][index].SetBackAndFace(false);
            _nowUseSlaveLineCtrls[i][index].SetPuker(pukerNumber);
            _nowUseSlaveLineCtrls[i][index].SetSelect(true);
        }
    }

    private void HideenSavePukerNumber(int index)
    {
        for (int i = 0; i < _nowUseSlaveLineCtrls.Count; i++)
        {
            // Releasing a hold flips that slot face-down and unselected in every slave hand.
            _nowUseSlaveLineCtrls[i][index].SetBackAndFace(true);
            _nowUseSlaveLineCtrls[i][index].SetSelect(false);
        }
    }

    public override void StartGuide(int index)
    {
    }

    public override void EndGuide(int index)
    {
        // Step 3 deals, overwrites the main hand with fixed card numbers so the guide always shows
        // the same hand, then continues after the deal wait.
        if(index==3)
        {
            Spin();
            lineCtrls[0].ReSetPukerNumber(new int[] { 11, 63, 12, 71, 133 });
            SingleObject<SchudleManger>.instance.Schudle(()=>MulitpVideoPukerGameMainToruiGuide.instance.ContiuneGuide(), GetWaitTime(0));
        }
        if (index == 4 || index == 5)
        {
            if (index == 4)
            {
                // Steps 4 and 5 hold the first and third cards through the same handler a tap
                // uses, so slave hands copy them too.
                lineCtrls[0][0].SetSelect(true);
                OnPukerSelectStateChnage(lineCtrls[0], 0);
            }
            if (index == 5)
            {
                lineCtrls[0][2].SetSelect(true);
                OnPukerSelectStateChnage(lineCtrls[0], 2);
            }
            MulitpVideoPukerGameMainToruiGuide.instance.ContiuneGuide();
        }
        if(index==6)
        {
            // Step 6 is the draw press that ends the round; the guide continues after 2 seconds.
            Spin();
            SingleObject<SchudleManger>.instance.Schudle(() => MulitpVideoPukerGameMainToruiGuide.instance.ContiuneGuide(), 2f);
        }
    }
}
