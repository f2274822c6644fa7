/*
 * Places the pirate slot's special symbols on top of RewardClat, gating each kind by spin counts
 * measured against PriteSlotPlayerDataMannager.playerNowSpinTime. After the reels are generated,
 * CreateOtherItem tries each special symbol in a fixed priority and stops at the first that
 * succeeds. The last option places BigWinIcon symbols on reel columns chosen from a five-lamp
 * state. lampStates is public and shared with callers; this class only reads it or turns every
 * lamp off. InitRewadClat must run first so the interval markers start from the current spin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pirate4RewardCat : RewardClat{
    //是否是中间wild,目的为了区分这版是否中间也可以是wild游戏
    private bool _isCenterWild=false;
    //是否创建了bigwin和big lamp
    private int _tempFlage = 0;
    //上次创建小灯事件
    private int _lastCreateScrollFive = 0;
    //上次出现bigwin的spin次数
    private int _lastGetbigWinIconSpinTimes=0;
    //出现五小闪电点时候的spin次数
    public int lastGetFiveLampSpinTimes;
    //两次固定出现the fire of prometheus间隔
    private int _createBigWinIconIntervar = 20;
    //出现小闪电事件后，必要条件：bigwin和the fire of prometheus间隔
    private int _createFiveLampIntervarl = 300;
    /// <summary>
    /// 五个灯状态：true（亮） false（灭）
    /// </summary>
    public bool[] lampStates = new bool[5];

    // 检查是否全亮
    public bool CheckIsFiveLampLight() {
        foreach(var a in lampStates) {
            if(!a) {
                return false;
            }	
        }
        return true;
    }
    //找到熄灭的所有灯,并且返回灯泡索引
    public int[] GetOffLightIndex() {
        // Two passes are made: count the off lamps to size the array, then fill it in index order.
        // With lamps [on, off, on, off, on] the result is [1, 3].
        int count = 0;
        foreach(var a in lampStates) {
            if(!a) {
                count++;
            }
        }

        // When every lamp is lit the result is null rather than an empty array, and
        // CreateFiveBigwin checks for that.
        if(count == 0) {
            return null;
        }
        var falseIndexs = new int[count];
        count = 0;
        for(int i = 0; i < lampStates.Length;i++) {
            if(!lampStates[i]) {
                falseIndexs[count] = i;
                count++;
            }
        }

        return falseIndexs;
    }

    //把五个灯全部熄灭
    public void OffAllLamp() {
        for(int i = 0; i < lampStates.Length; i++) {
            lampStates[i] = false;
        }
    }
    public override void InitRewadClat(List<SlotLineCtrl> allLines, int step) {
        base.InitRewadClat(allLines, step);
        // Setting both markers to the current spin makes the five-spin scroll gate and the
        // 300-spin five-lamp window count from initialisation rather than from zero.
        _lastCreateScrollFive = PriteSlotPlayerDataMannager.playerNowSpinTime;
        lastGetFiveLampSpinTimes = PriteSlotPlayerDataMannager.playerNowSpinTime;
        OffAllLamp();
    }

    protected override bool CreateBigJiangRewardItems() {
        // During the first 10 spins, if no big reward has been recorded yet, there is a 30% chance
        // to grant one immediately.
        if(PriteSlotPlayerDataMannager.playerNowSpinTime < 10 &&
            UnityEngine.Random.value < 0.3f && PriteSlotPlayerDataMannager.lastGetBigRewardTime == 0) {
            PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
            return true;
        }
        // Otherwise the gap since the last big reward and the total spin count must both reach
        // getBigJiangIntervarTime. With an interval of 50, the last reward at 60 and now at 120,
        // the gap is 60, so the reward is granted and the marker moves to 120.
        int tempCount = PriteSlotPlayerDataMannager.playerNowSpinTime - PriteSlotPlayerDataMannager.lastGetBigRewardTime;
        if(tempCount < PriteSlotPlayerDataMannager.getBigJiangIntervarTime
            || PriteSlotPlayerDataMannager.playerNowSpinTime < PriteSlotPlayerDataMannager.getBigJiangIntervarTime) {
            return false;
        }
        PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
        return true;
    }

    /// <summary>
    /// The checks run in priority order and the first one returning true ends the chain, so at most
    /// one of these creators succeeds per call.
    /// </summary>
    protected override void CreateOtherItem() {
        //创建金箱子符号
        if(CreateGlodBox()) {
            return;
        }
        //创建金地图符号
        if(CreateMap()) {
            return;
        }
        //创建两个钻石的符号
        if(CreateDiamon()) {
            return;
        }
        //创建scatter
        if(CreateScatter()) {
            return;
        }
        //创建bouns
        if(CreateBounsGame()) {
            return;
        }
        //创建bigwin
        if(CreateBigWin()) {
            return;
        }
    }

    /// <summary>
    /// 创建bigwin
    /// </summary>
    /// <returns></returns>
    private bool CreateBigWin() {
        //确保bigwin在 -- spin时创建,熄灭了灯泡，两次bigwin间隔大于20次spin 不满足这2条不创建
        if(PriteSlotPlayerDataMannager.playerNowSpinTime - _lastGetbigWinIconSpinTimes < _createBigWinIconIntervar) {
            return false;
        }

        // BigWin symbols are placed only while at least one lamp is off; with all five lit, this
        // creator returns false.
        if(CheckIsFiveLampLight()) {
            return false;
        }


        int createCount = 1;

        // A 0.3% chance places two symbols instead of one, though each call may still place
        // nothing if the chosen column already holds one.
        if(UnityEngine.Random.value < 0.003) {
            createCount = 2;
        }
        bool isCreate = false;
        // isCreate is true only within 300 spins of the last five-lamp event, and then only with a
        // 10% chance; it steers placement onto an unlit lamp's column.
        if(PriteSlotPlayerDataMannager.playerNowSpinTime - lastGetFiveLampSpinTimes < _createFiveLampIntervarl &&
            UnityEngine.Random.value < 0.1f) {
            isCreate = true;
        }

        for(int i = 0; i < createCount; i++) {
            CreateFiveBigwin(isCreate);
        }

        // The marker and the true result are recorded even when CreateFiveBigwin placed nothing,
        // so the 20-spin interval restarts anyway.
        _lastGetbigWinIconSpinTimes = PriteSlotPlayerDataMannager.playerNowSpinTime;
        return true;
    }

    private void CreateFiveBigwin(bool isCreate) {
        int[] falseIndexs = GetOffLightIndex();
        if(falseIndexs == null) {
            return;
        }

        //找出那个出现irc的点
        int createLampIndex = 0;
        if(isCreate) {
            // Targeted placement picks uniformly among the unlit lamps, and the lamp index is also
            // used as the reel column index.
            createLampIndex = falseIndexs[UnityEngine.Random.Range(0, falseIndexs.Length)];
        }
        else {
            // With exactly one unlit lamp, the loop rerolls until it lands on one of the four lit
            // lamps, so the last missing lamp is avoided. The loop ends because four of the five
            // indexes qualify.
            if(falseIndexs.Length < 2) {
                createLampIndex = UnityEngine.Random.Range(0, 5);
                while(Array.IndexOf(falseIndexs, createLampIndex) != -1) {
                    createLampIndex = UnityEngine.Random.Range(0, 5);
                }
            }
            else {
                // With two or more unlit lamps, half the time any of the five columns is used and
                // half the time an unlit one.
                if(UnityEngine.Random.value < 0.5f) {
                    createLampIndex = UnityEngine.Random.Range(0, 5);
                }
                else {
                    createLampIndex = falseIndexs[UnityEngine.Random.Range(0, falseIndexs.Length)];
                }
            }
        }

        var lineDate = m_ScorllLineDataList[createLampIndex];
        // A column that already shows BigWinIcon is left alone, so this method never adds a second
        // one to a column.
        for(int i = 0; i < lineDate.lineFinishShow.Length;i++) {
            if(lineDate.lineFinishShow[i] == SlotItemType.BigWinIcon) {
                return;
            }
        }

        // The row is chosen from 0 to 2, because the upper bound of integer Random.Range is
        // exclusive.
        this.SetLineType(createLampIndex, UnityEngine.Random.Range(0, 3), SlotItemType.BigWinIcon);
    }

    protected override void CreateItemFinsh() {
        base.CreateItemFinsh();
    }

    public bool CanCreateScrollFive() {
        // A scroll-five needs at least 5 spins since the last one, then a 50% roll, then at least
        // one reward found in the current item map. The marker moves only on success.
        if(PriteSlotPlayerDataMannager.playerNowSpinTime - _lastCreateScrollFive < 5) {
            return false;
        }

        if(UnityEngine.Random.value < 0.5f) {
            List<RewardItem> temp = RewardItem.CheckRewardItems(GetItemTypeMap(m_AllLines));
            if(temp.Count > 0) {
                _lastCreateScrollFive = PriteSlotPlayerDataMannager.playerNowSpinTime;
                return true;
            }
        }
        return false;
    }

    private void RemoveOtherSpecilType() {
        for(var i = 0; i < m_ScorllLineDataList.Count; i++) {
            var lineData = m_ScorllLineDataList[i];
            for(int j = 0; j < lineData.lineFinishShow.Length; j++) {
                var type = lineData.lineFinishShow[j];
                // Bonus, diamond, gold box, gold map and scatter symbols in every column's final
                // display are replaced with a value from GetRandomSlotItemType.
                if(type == SlotItemType.BoundGame || type == SlotItemType.BoundsDiamon 
                    || type == SlotItemType.GoldBox || type == SlotItemType.GoldMap 
                    || type == SlotItemType.Scatter) {
                    lineData.lineFinishShow[j] = RewardClat.GetRandomSlotItemType(true, SlotItemType.None);
                }
            }
        }
    }

    public void ChangeLineScrollStep(SlotLineCtrl line, int step) {
        LineScrollData lineData = null;
        // Lines not registered in m_AllLineData are ignored without error, and the same holds in
        // ChangeLineNowScrollStep.
        if(m_AllLineData.TryGetValue(line, out lineData)) {
            lineData.perMoveStep = step;
        }
    }

    public void ChangeLineNowScrollStep(SlotLineCtrl line, int step) {
        LineScrollData lineData = null;
        if(m_AllLineData.TryGetValue(line, out lineData)) {
            lineData.nowMoveStep = step;
        }
    }
}
