/*
 * Decides which symbol each reel line shows while it scrolls. In a normal spin a line gets random
 * symbols, then the line's planned final symbols. After a win, ReScorllReset clears the winning
 * cells, shifts the surviving symbols and re-rolls only the cleared cells. Per-line LineScrollData
 * is kept both in a dictionary keyed by line and in an ordered list. The re-scroll helpers index
 * that list as 5 columns of 3 rows, so InitRewadClat must have received at least 5 lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pirate2RewardClat : RewardClat{
    private float[] m_HeightProbability = new float[] { 0.3f,0.6f,0.1f,0.1f};


    /// <summary>
    /// Chance that a re-scroll is forced to win, indexed by lit lamp count minus one; GetIsReWin
    /// returns before reading it at five lamps.
    /// </summary>
    private float[] m_LowProbability = new float[] { 0.2f, 0.4f, 0.1f, 0.05f };



    public override void InitRewadClat(List<SlotLineCtrl> allLines,int step) {
        if(allLines == null) { return; }
        m_AllLines = allLines;
        for(int i = 0; i < allLines.Count; i++) {
            LineScrollData data = new LineScrollData(allLines[i], step, PriteSlotPlayerDataMannager.nowSlotIconCount);
            m_AllLineData.Add(allLines[i], data);
            m_ScorllLineDataList.Add(data);
        }
    }

    /// <summary>
    /// Zeroes each line's step counter and takes the step total from PriteSlotPlayerDataMannager,
    /// so GetSlotItemType counts a fresh spin from its first step.
    /// </summary>
    public override void StartScrollLine() {
        foreach(LineScrollData data in m_AllLineData.Values) {
            data.nowMoveStep = 0;
            data.perMoveStep = PriteSlotPlayerDataMannager.perScrollStep;
        }
        ReSetMasks(0);
        InitSrcollLineItem();
    }


    /// <summary>
    /// Tries the special item creators in a fixed order and stops at the first one that returns
    /// true.
    /// </summary>
    protected override void CreateOtherItem() {
        if(CreateGlodBox()) {
            return;
        }
        else if(CreateMap()) {
            return;
        }
        else if(CreateDiamon()) {
            return;
        }
        else if(CreateBounsGame()) {
            return;
        }
    }

    public override SlotItemType GetSlotItemType(SlotLineCtrl line) {
        // During a re-scroll, successive steps return the planned symbols from index 0 upward;
        // ReSetStep limits the step count to the number of cleared cells.
        if (PriteSlotPlayerDataMannager.isReSlotReScroll) {
            LineScrollData scrollData = null;
            if(m_AllLineData.TryGetValue(line, out scrollData)) {
                scrollData.nowMoveStep++;
                return scrollData.lineFinishShow[scrollData.nowMoveStep - 1];
            }
            return GetRandomSlotItemType(true);
        }
        else {
            LineScrollData scrollData = null;
            if(m_AllLineData.TryGetValue(line, out scrollData)) {
                scrollData.nowMoveStep++;
                // Only the last three steps show planned symbols, counting down from index 2: with
                // perMoveStep 5, steps 1 and 2 are random and steps 3, 4 and 5 return indexes 2, 1
                // and 0.
                int num = scrollData.perMoveStep - scrollData.nowMoveStep;
                if(num > 2) {
                    return GetRandomSlotItemType(true);
                }
                else {
                    return scrollData.lineFinishShow[num];
                }
            }
            return GetRandomSlotItemType(true);
        }
    }


    #region ReScroll
    /// <summary>
    /// Order matters: marks and counters are cleared before the current wins are marked, and step
    /// totals are counted only after MarkRwardItem has shifted the marks.
    /// </summary>
    public override void ReScorllReset() {
        ReSetMasks(0);
        ReSetNowStep();
        List<RewardItem> ri = RewardItem.CheckRewardItems(GetItemTypeMap(m_AllLines));
        MarkRwardItem(ri);
        ReSetStep();
        CreateReScrollItem(GetIsReWin());
    }

    private bool GetIsReWin() {
        float ran = UnityEngine.Random.value;
        int nowLight = PriteSlotPlayerDataMannager.playerNowLightCount;
        // Example: with 2 lamps lit the index is 1, so a Random.value below 0.4 forces a winning
        // re-roll.
        if(nowLight == 5) {
            return false;
        }
        int index = nowLight - 1;
        if(ran < m_LowProbability[index]) {
            return true;
        }
        else {
            return false;
        }
    }

    private void ReSetMasks(int mark) {
        for(int i = 0; i < 5; i++) {
            for(int j = 2; j >= 0; j--) {
                m_ScorllLineDataList[i].rewardMarks[j] = mark;
            }
        }
    }

    private void ReSetNowStep() {
        for(int i = 0; i < 5; i++) {
            m_ScorllLineDataList[i].nowMoveStep = 0;
        }
    }

    /// <summary>
    /// Each line's step total becomes its count of cleared cells, which is how many new symbols the
    /// re-scroll feeds it.
    /// </summary>
    private void ReSetStep() {
        for(int i = 0; i < 5; i++) {
            int reward = 0;
            for(int j = 2; j >= 0; j--) {
                if(m_ScorllLineDataList[i].rewardMarks[j] == 1) {
                    reward++;
                }
            }
            m_ScorllLineDataList[i].perMoveStep = reward;
        }
    }

    private void MarkRwardItem(List<RewardItem> rewardLines) {
        if(rewardLines == null || rewardLines.Count < 1) { return; }
        foreach(var itme in rewardLines) {
            for(int num = 0; num < 5; num++) {
                // Maps each column of the paying line to its row through the shared line table and
                // marks that cell as cleared.
                int indexInLine = PriteSlotPlayerDataMannager.line[itme.lineIndex, num];
                m_ScorllLineDataList[num].rewardMarks[indexInLine] = 1;
            }
        }
        // Moves each mark toward index 0 and moves the symbol at the lower index up one place,
        // stopping at the first mark that cannot move; with marks 0,0,1 the cleared cell ends at
        // index 0, index 2 takes the old index 1 symbol and index 1 takes the old index 0 symbol.
        for(int i = 0; i < 5; i++) {
            for(int j = 2; j >= 0; j--) {
                if(m_ScorllLineDataList[i].rewardMarks[j] == 1) {
                    bool succ = false;
                    int k = j - 1;
                    if(k >= 0) {
                        if(m_ScorllLineDataList[i].rewardMarks[k] == 0) {
                            m_ScorllLineDataList[i].rewardMarks[j] = 0;
                            m_ScorllLineDataList[i].rewardMarks[k] = 1;
                            m_ScorllLineDataList[i].lineFinishShow[j] = m_ScorllLineDataList[i].lineFinishShow[k];
                            succ = true;
                        }
                    }
                    if(succ == false) {
                        break;
                    }
                }
            }
        }
    }

    private bool CreateReScrollItem(bool isWin) {
        bool finishOrNo = false;
        int count = 0;
        // Makes at most nine random attempts, because the count check runs before each roll; if
        // none matches isWin, the last roll stays and false is returned.
        while(true) {
            count++;
            if(count == 10) {
                finishOrNo = false;
                break;
            }
            RandmonSetItem();
            List<RewardItem> rewards = RewardItem.CheckRewardItems(GetItemTypeMap(m_AllLines));
            if(isWin && rewards.Count > 0) {
                finishOrNo = true;
                break;
            }
            else if(!isWin && rewards.Count == 0) {
                finishOrNo = true;
                break;
            }
        }
        return finishOrNo;
    }

    private void RandmonSetItem() {
        for(int line = 0; line < 5; line++) {
            for(int j = 2; j >= 0; j--) {
                if(m_ScorllLineDataList[line].rewardMarks[j] == 1) {
                    m_ScorllLineDataList[line].lineFinishShow[j] = GetRandomSlotItemType(true);
                }
            }
        }
    }
    #endregion

}
