/*
 * Decides, before each spin, the final faces every reel will stop on, then feeds symbols to each
 * reel one at a time. StartScrollLine resets each reel's step counter and runs InitSrcollLineItem.
 * On a winning spin, that draws a win multiplier from a shuffled queue and builds paylines whose
 * payouts come near it. On a losing spin, it fills the reels at random, rerolls until no line
 * pays, and may then add one special symbol. All writes go into each LineScrollData's
 * lineFinishShow arrays in place, because GetItemTypeMap caches references to those arrays for
 * RewardItem.CheckRewardItems. GetSlotItemType then counts each reel down so that its final calls
 * return the planned faces.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class RewardClat{
	/// <summary>
	/// Reward lines planned for the current target multiplier; CreateRewardLindDatas clears it,
	/// NewCreateRewardIcons refills it and CreateRewardLineItems reads it.
	/// </summary>
	protected List<RewardLineData> m_RwardLineDatas = new List<RewardLineData>();
	/// <summary>
	/// Maps each reel to its scroll data; m_ScorllLineDataList holds the same objects in reel
	/// order, so index i there is reel (column) i.
	/// </summary>
	protected Dictionary<SlotLineCtrl,LineScrollData> m_AllLineData=new Dictionary<SlotLineCtrl, LineScrollData>();
	protected List<LineScrollData> m_ScorllLineDataList = new List<LineScrollData>();//ascrill数据
	protected List<SlotLineCtrl> m_AllLines;
	protected int m_WinBit; //赢的总倍数
	protected float m_PlayerNowWinProbability=1f;//玩家当前赢钱的概率
	/// <summary>
	/// Queue of upcoming win multipliers, taken from the end; when it is empty,
	/// CreateScrollLineItems refills it with 20 shuffled values.
	/// </summary>
	protected List<int> m_RewardTimes = new List<int>();

	 private static SlotItemType m_CurentRewardType = SlotItemType.Icon9;
	 /// <summary>
	 /// Cached list of each reel's lineFinishShow array, built once by GetItemTypeMap.
	 /// </summary>
	 private List<SlotItemType[]>  m_ItemTypeMap;

	public RewardClat ()
	{
	}

    /// <summary>
    /// Registers each reel once; Dictionary.Add throws if a reel is already present, so a second
    /// call with the same reels fails. Reel i gets step + i * 2, so step 20 gives 20, 22, 24 for
    /// the first three reels. A null list leaves everything unregistered.
    /// </summary>
    virtual public void InitRewadClat(List<SlotLineCtrl> allLines,int step)
    {
        if (allLines == null)
            return;

        m_AllLines = allLines;
        for (int i = 0; i < allLines.Count; i++)
        {
            LineScrollData lineDatas = new LineScrollData(allLines[i], step + i * 2, PriteSlotPlayerDataMannager.nowSlotIconCount);
            m_AllLineData.Add(allLines[i], lineDatas);
            m_ScorllLineDataList.Add(lineDatas);
        }
    }

	/// <summary>
	/// Step counters must be zeroed before new faces are built, because GetSlotItemType counts each
	/// reel down from perMoveStep using nowMoveStep.
	/// </summary>
	virtual public void StartScrollLine()
	{
		foreach(var data in m_AllLineData.Values)
		{
			data.nowMoveStep = 0;
		}
		InitSrcollLineItem ();
    }

    /// <summary>
    /// The start hook runs first so that CheckIsRewardCoinAdd can empty the multiplier queue before
    /// CreateScrollLineItems draws from it; CreateItemFinsh is an empty hook for subclasses.
    /// </summary>
    virtual protected void InitSrcollLineItem()
	{
		DoCreateItemStartThing ();
		CreateScrollLineItems ();
		CreateItemFinsh ();
    }


	public void CleranRewardTimes()
	{
		m_RewardTimes.Clear ();
	}

	void CreateScrollLineItems()
	{
		// Refills with a batch of 20 and shuffles it so the order of wins varies.
		if (m_RewardTimes.Count <= 0) {
			m_RewardTimes = CreateWinTimes(20);
			CommonTools.RandomConfuseList<int> (m_RewardTimes, 0);
		}

		int winTimes = 0;
		// A win happens only with probability rewardRate, and only then is the last queue entry
		// consumed; otherwise winTimes stays 0 and the losing branch runs.
		if (UnityEngine.Random.value < PriteSlotPlayerDataMannager.rewardRate)
		{
			winTimes = m_RewardTimes[m_RewardTimes.Count - 1];
			m_RewardTimes.RemoveAt (m_RewardTimes.Count - 1);
		}



		if (winTimes > 0)
		{
			CreateItemAndRestLineShow (winTimes);
		} else
		{
			CreateRandomItems ();
			//创建随机物品后调节一下中奖数有没有到一键起浮线
			if (CheckItemMapAndTryChangeToNoReward ())
			{
				// A special symbol is placed only when CheckItemMapAndTryChangeToNoReward
				// confirmed a layout with no paying line; winning spins never get one here.
				CreateOtherItem ();
			}
		}
	}


	List<int> CreateWinTimes(int count)
	{
		float averageRate = 1;
		int min = 1;
		int max = 400;
		// The batch total is ceil(perBitTimes * count): with perBitTimes 30 and count 20 that is
		// 600, passed to CommonTools.RandomAlloc with the count and the local bounds 400 and 1.
		int sum = Mathf.CeilToInt(PriteSlotPlayerDataMannager.perBitTimes * averageRate * count);
		return CommonTools.RandomAlloc (sum, count,max, min).ToList ();
	}

	/// <summary>
	/// Makes up to three attempts to reach the target. Each attempt builds reward lines, writes
	/// them to the reels and measures what the reels really pay, since the random filler can add
	/// extra wins. The first attempt within GetNowMiss is kept as is; otherwise each attempt's
	/// faces are saved with its payout. The parameter hides the m_WinBit field.
	/// </summary>
	void CreateItemAndRestLineShow (int m_WinBit)
	{
		Dictionary<List<SlotItemType[]>,int> tempItemMaps = new Dictionary<List<SlotItemType[]>,int>();
		bool isLowDinamanyeIiza = false;
		for(int i = 0;i < 3;i++)
		{
			CreateRewardLindDatas (m_WinBit);
			CreateRewardLineItems();
			List<RewardItem> rewardItems = RewardItem.CheckRewardItems (GetItemTypeMap (m_AllLines));
			int vidw = GetTotalWinTimes (rewardItems);
			if (Mathf.Abs (vidw - m_WinBit) < GetNowMiss (m_WinBit)) {
				isLowDinamanyeIiza = true;
				break;
			} else {
				// Each clone is a new list, so dictionary keys never collide.
				List<SlotItemType[]> itemTypeMap = GetAllLineShowClone();
				tempItemMaps.Add(itemTypeMap,vidw);
			}
		}

		// All three attempts missed, so tempItemMaps holds three entries and bestMap is always
		// found; the one nearest the target is written back, and on ties the first met in
		// enumeration is kept.
		if(!isLowDinamanyeIiza)
		{
			List<SlotItemType[]> bestMap = null;
			int misV=int.MaxValue;
			foreach(var map in tempItemMaps.Keys)
			{
				int thisV = Mathf.Abs( tempItemMaps[map]-m_WinBit);
				if(thisV<misV)
				{
					misV = thisV;
					bestMap = map;
				}
			}

			ResetAllineLineShow(bestMap);
		}

	}


	/// <summary>
	/// Tolerance is one seventh of the target, at least 10. m_winTimes / 7 is integer division, so
	/// CeilToInt changes nothing: a target of 100 gives 14, accepting payouts 87 to 113, while 40
	/// gives 5, which is raised to 10.
	/// </summary>
	int GetNowMiss(int m_winTimes)
	{
		int res = Mathf.CeilToInt (m_winTimes / 7);
		if (res < 10)
			return 10;
		return res;
	}


	List<SlotItemType[]> GetAllLineShowClone()
	{
		List<SlotItemType[]> tempItemMaps = new List<SlotItemType[]>();
		for(int i = 0;i < m_ScorllLineDataList.Count;i++)
		{
			SlotItemType[] iconTypes = m_ScorllLineDataList[i].lineFinishShow.MyClone();
			tempItemMaps.Add(iconTypes);
		}
		return tempItemMaps;
	}

	/// <summary>
	/// Writes element by element into the existing arrays rather than replacing them, so the
	/// references cached in m_ItemTypeMap stay live. data needs at least one entry per reel.
	/// </summary>
	void ResetAllineLineShow(List<SlotItemType[]> data)
	{
		for (int i = 0; i < m_ScorllLineDataList.Count; i++) {
			for(int j = 0;j < data[i].Length;j++)
			{
				m_ScorllLineDataList [i].lineFinishShow [j] = data [i] [j];
			}
		}
	}

	/// <summary>
	/// Chooses how many distinct symbols the win uses. The cap is 4, 3 above 60, 2 above 200,
	/// ceil(n / 10) below perBitTimes, and at least 1. Random.Range excludes its upper bound, and
	/// the result never exceeds nowWinTimes. For example, 25 with perBitTimes 30 gives a cap of 3,
	/// so 2 or 3 symbols.
	/// </summary>
	int GetNowIcomTypeCount(int nowWinTimes)
	{
		int maxIconTypeCount = 4;
		if (nowWinTimes > 60) {
			maxIconTypeCount = 3;
		}

		if (nowWinTimes > 200) {
			maxIconTypeCount = 2;
		}

		if (nowWinTimes < PriteSlotPlayerDataMannager.perBitTimes) {
			maxIconTypeCount = Mathf.CeilToInt (nowWinTimes / 10f);
		}

		if (maxIconTypeCount < 1) {
			maxIconTypeCount = 1;
		}

		int nowIconTypeCount = UnityEngine.Random.Range(2, maxIconTypeCount + 1);

		if (nowWinTimes < nowIconTypeCount) {
			return nowWinTimes;
		}

		return nowIconTypeCount;
	}

	/// <summary>
	/// Chooses the number of paylines: 4 types give 4 lines, 3 types give 3 to 5, and 2 types give
	/// 2 to 11. Below perBitTimes it becomes ceil(n / 10) + types. If a line would average over 50
	/// (integer division), the count is raised: n 300 with 2 types and 3 lines averages 100, so it
	/// becomes ceil(300 / 50) + 2 = 8.
	/// </summary>
	int GetNowLineCount(int IconTypeCount, int nowWinTimes)
	{
		if (nowWinTimes <= IconTypeCount) {
			return UnityEngine.Random.Range (1, nowWinTimes + 1);
		}
		int lineCount = 0;
		if (IconTypeCount == 4) {
			lineCount = 4;
		}
		if (IconTypeCount == 3) {
			lineCount =  3 + UnityEngine.Random.Range (0, 3);
		}

		if (IconTypeCount == 2) {
			lineCount = 2 + UnityEngine.Random.Range (0, 10);
		}

		if(nowWinTimes <PriteSlotPlayerDataMannager.perBitTimes)
		{
			lineCount = Mathf.CeilToInt (nowWinTimes / 10f) +IconTypeCount;
		}
		if ((nowWinTimes / lineCount)>50) {//不能让线路图标过多
			lineCount = Mathf.CeilToInt (nowWinTimes / 50f) +IconTypeCount;
		}

		return lineCount;
	}

	/// <summary>
	/// Candidates are the first randomPresentSlotItemTypeCount enum values; each symbol should pay
	/// about ceil(win / lines) per line, so 100 over 8 lines aims at 13.
	/// </summary>
	List<SlotItemType> GetNowIconTypes(int count, int lineCount,int nowWinTimes)
	{
		List<SlotItemType> canuseIconTypes = new List<SlotItemType> ();
		for (int i = 0; i < PriteSlotPlayerDataMannager.randomPresentSlotItemTypeCount; i++) {
			canuseIconTypes.Add ((SlotItemType)i);
		}
		int average = Mathf.CeilToInt ((float)nowWinTimes / lineCount);
		List<SlotItemType> nowUseSlotItemTypes = GetNowIconTypesByAverage (average,count,canuseIconTypes);

		return nowUseSlotItemTypes;
	}

	/// <summary>
	/// The whole set targets count * average, which CommonTools.RandomAlloc splits into one share
	/// per symbol. Each symbol is the remaining candidate whose three-in-a-row payout is nearest
	/// its share. When the split is null, symbols are picked greedily against the remaining total,
	/// which drops by each pick's payout but stays at least 1. Removing each pick keeps the symbols
	/// distinct.
	/// </summary>
	List<SlotItemType> GetNowIconTypesByAverage(int average,int count,List<SlotItemType> canuseIconTypes)
	{
		SlotItemType[] resultTypes = new SlotItemType[count];
		int needRate = count * average;
		List<SlotItemType> canuseTypes = canuseIconTypes.MyClone ();
		int[] totals = CommonTools.RandomAlloc (needRate,count,-1,1);
		for (int i = 0; i < count; i++) {
			if (totals != null) {
				resultTypes [i] = GetMaxApproximateSusplusTime (canuseTypes, totals[i]);
			} else {
				resultTypes[i] = GetMaxApproximateSusplusTime (canuseTypes, needRate);
				needRate-=PriteSlotPlayerDataMannager.GetIconDataByType(resultTypes[i],3);
				if(needRate<1)
					needRate = 1;
			}

			canuseTypes.Remove (resultTypes [i]);
		}

		return resultTypes.ToList ();
	}


	/// <summary>
	/// Returns the candidate whose three-in-a-row payout is closest to susplus; ties keep the
	/// earlier one, and an empty list yields SlotItemType.None.
	/// </summary>
	SlotItemType GetMaxApproximateSusplusTime(List<SlotItemType> canuseIconTypes,int susplus)
	{
		int minhasue = int.MaxValue;

		SlotItemType resulType = SlotItemType.None;

		for(int i = 0;i < canuseIconTypes.Count;i++)
		{
			int totlase = PriteSlotPlayerDataMannager.GetIconDataByType (canuseIconTypes [i],3);
			int missHause = Mathf.Abs(totlase - susplus);
			if (minhasue > missHause) {
                minhasue = missHause;
				resulType = canuseIconTypes [i];
			}

		}

		return resulType;
	}
		
	/// <summary>
	/// Plans the reward lines for one target. lineShow is a scratch grid of columns by rows, used
	/// only to stop lines of different symbols from sharing a cell; the reels themselves are
	/// written later by CreateRewardLineItems from m_RwardLineDatas.
	/// </summary>
	void NewCreateRewardIcons(int nowWinTimes)
	{
		int IconTypeCount = GetNowIcomTypeCount (nowWinTimes);

		int lineCount = GetNowLineCount (IconTypeCount,nowWinTimes);
		if (lineCount < IconTypeCount)
			lineCount = IconTypeCount;
				

		List<SlotItemType> nowUseSlotItemTypes= GetNowIconTypes (IconTypeCount, lineCount,nowWinTimes);

		// Splits the line count among the symbols; on null, no line is planned and the reels end
		// up fully random.
		int[] iconLineCounts = CommonTools.RandomAlloc (lineCount, IconTypeCount,-1,1);

		if (iconLineCounts == null)
			return;

		SlotItemType[,] lineShow = new SlotItemType[PriteSlotPlayerDataMannager.nowSlotColumnCount, PriteSlotPlayerDataMannager.nowSlotIconCount];
		ReSetSlotTypeLineShow (lineShow,SlotItemType.None);
		// Starting rows 0 to 3 on the first reel are tried in random order. Each row offers its
		// paylines to the current symbol until that symbol's quota is used up, and a row that
		// cannot place them all leaves the rest to the next row. Lines still unplaced after four
		// rows are dropped.
		int[]  indexs = new int[]{ 0, 1, 2, 3 };
		CommonTools.RandomConfuseList<int> (indexs, 0);

		int iconIndex = 0;
		for(int i = 0;i < indexs.Length;i++)
		{
			int needCount =AddRewardLineData (lineShow,m_RwardLineDatas,nowUseSlotItemTypes[iconIndex],indexs[i],iconLineCounts[iconIndex]);
			iconLineCounts [iconIndex] -= needCount;
			if (iconLineCounts [iconIndex] <= 0) {
				iconIndex++;
			}

			if (iconIndex >= nowUseSlotItemTypes.Count)
				break;
		}


	}

    /// <summary>
    /// 创建中奖线条，并将存储的结果放置到lineShow中
    /// </summary>
	int  AddRewardLineData(SlotItemType[,] lineShow,List<RewardLineData> rewardLineDatas,SlotItemType iocnType,int startIndex,int count)
	{

		// A payline is accepted only if its cells in columns 0 to 2 are empty or already hold
		// iocnType; any other symbol there rejects it. Each accepted line records a three-long
		// RewardLineData and stamps those cells, and placing stops once count lines fit. The
		// return value may be less than count.
		List<int> indexs = GetLindexByStartIndex (startIndex);
		CommonTools.RandomConfuseList<int> (indexs, 0);

		int[,] line = PriteSlotPlayerDataMannager.line;
		int addCount = 0;
		for (int i = 0; i < indexs.Count; i++) {
			for (int j = 0; j < lineShow.GetLength (0); j++) {
				int index = line [indexs [i], j];
				if (lineShow [j, index] == iocnType || lineShow [j, index] == SlotItemType.None) {
					if (j < 2) {
						continue;
					} else {
                       

						RewardLineData rewardLineData = new RewardLineData (iocnType, 3);
						rewardLineData.lineIndex = indexs [i];
						rewardLineDatas.Add (rewardLineData);
						ReSetSlotTypeLineShow (lineShow, indexs [i], new IconItem (iocnType, 3, 0));
						addCount++;
						break;
					}
				}
				break;
			}
			if (addCount == count)
				break;
		}
		return addCount;
	}


	/// <summary>
	/// Paylines whose cell on the first reel is in row startIndex.
	/// </summary>
	List<int> GetLindexByStartIndex(int startIndex)
	{
		int[,] lines = PriteSlotPlayerDataMannager.line;
		List<int> indexs = new List<int> ();
		for (int i = 0; i < lines.GetLength (0); i++) {
			if (lines [i,0] == startIndex) {
				indexs.Add (i);
			}
		}

		return indexs;
	}

    /// <summary>
    /// Clears the previous plan so that lines from an earlier attempt do not carry over.
    /// </summary>
    virtual protected void CreateRewardLindDatas(int totalBet)
    {
        m_RwardLineDatas.Clear();

		NewCreateRewardIcons (totalBet);
    }

	void ReSetSlotTypeLineShow(SlotItemType[,] lineShow,SlotItemType type)
	{
		for (int i = 0; i < lineShow.GetLength (0); i++) {
			for (int j = 0; j < lineShow.GetLength (1); j++) {
				lineShow [i, j] = type;
			}
		}
	}

	/// <summary>
	/// Stamps the type on the first iconItem.count columns along the payline.
	/// </summary>
	void ReSetSlotTypeLineShow(SlotItemType[,] lineShow,int lineIndex,IconItem iconItem)
	{
		int[,] line = PriteSlotPlayerDataMannager.line;
		for (int i = 0; i < lineShow.GetLength (0); i++) {
			int index = line [lineIndex, i];
			if (i < iconItem.count) {
				lineShow [i, index] = iconItem.type;
			} else {
				break;
			}
		}
	}

    /// <summary>
    /// 创建奖励位置数据
    /// </summary>
	protected void CreateRewardLineItems()
    {

		// Clears every face so that only cells still None afterwards get random filler; where two
		// lines cross, the first one written keeps the cell. Column j maps to reel j in
		// m_ScorllLineDataList.
		ReSetAllLineDataType (SlotItemType.None);
        for (int i = 0; i < m_RwardLineDatas.Count; i++)
        {
            RewardLineData iconData = m_RwardLineDatas[i];
            for (int j = 0; j < iconData.count; j++)
            {
				LineScrollData LineScrollData = m_ScorllLineDataList[j];
				int indexPos = PriteSlotPlayerDataMannager.line[iconData.lineIndex, j];
				if (LineScrollData.lineFinishShow [indexPos] == SlotItemType.None) {
					LineScrollData.lineFinishShow [indexPos] = iconData.slotType;
				}
            }
        }

		// Random filler can form extra paying lines, which is why CreateItemAndRestLineShow
		// measures the real payout.
		CheckNoneAndResetRandmon ();
    }

	/// <summary>
	/// 先创建随机数据放进去
	/// </summary>
	void CreateRandomItems()
	{
		for (int i = 0; i < m_ScorllLineDataList.Count; i++) {
			for (int j = 0; j < m_ScorllLineDataList [i].lineFinishShow.Length; j++) {
				m_ScorllLineDataList [i].lineFinishShow [j] = GetRandomSlotItemType ();
			}
		}
	}

	void ReSetAllLineDataType(SlotItemType type)
	{
		for (int i = 0; i < m_ScorllLineDataList.Count; i++) {
			for (int j = 0; j < m_ScorllLineDataList [i].lineFinishShow.Length; j++) {
				m_ScorllLineDataList [i].lineFinishShow [j] = type;
			}
		}
	}

	void CheckNoneAndResetRandmon()
	{
		for (int i = 0; i < m_ScorllLineDataList.Count; i++) {
			for (int j = 0; j < m_ScorllLineDataList [i].lineFinishShow.Length; j++) {
				if (m_ScorllLineDataList [i].lineFinishShow [j] == SlotItemType.None) {
					m_ScorllLineDataList [i].lineFinishShow [j] = GetRandomSlotItemType ();
				}
			}
		}
	}

	/// <summary>
	/// Rerolls every cell of every paying line, then checks again, returning true as soon as no
	/// line pays. The eleventh pass gives up before checking, so false means ten checks all found
	/// wins. itemPosList[j] is the row on reel j. A reroll can produce EveryThing, so new wins can
	/// appear.
	/// </summary>
	virtual protected bool CheckItemMapAndTryChangeToNoReward()
	{
		int maxCount = 0;
		bool isChangeSucess = true;
		while(true)
		{
			maxCount++;
			if(maxCount > 10)
			{
				isChangeSucess = false;
				break;
			}
			List<RewardItem> rewardItems = RewardItem.CheckRewardItems (GetItemTypeMap (m_AllLines));
			if (rewardItems.Count == 0)
				break;
			for(int i = 0;i < rewardItems.Count;i++)
			{
				for(int j = 0;j < rewardItems[i].itemPosList.Count;j++)
				{
					int posIndex = rewardItems [i].itemPosList [j];
					m_ScorllLineDataList [j].lineFinishShow [posIndex] = GetRandomSlotItemType ();
				}
			}
		}
		return isChangeSucess;
	}

    /// <summary>
    /// Nudges the reels toward totalBet, to within missChange (default ceil(totalBet * 0.2), e.g.
    /// 20 for 100), for at most ten rounds. totalBet 0 skips the loop and returns true. Cells on
    /// reel dontChangeLine are not rewritten.
    /// </summary>
    virtual protected bool CheckItemMapAndTryChange(int totalBet,int dontChangeLine = -1,int missChange = -1)
    {

        if (missChange == -1)
        {
            missChange = Mathf.CeilToInt(totalBet * 0.2f);
        }

        int maxChangeCount = 0;
        bool isChangeSucess = true;
        while (totalBet != 0)
        {
            maxChangeCount++;
            if (maxChangeCount > 10)
            {
                isChangeSucess = false;
                break;
            }

            List<RewardItem> rewardItems = RewardItem.CheckRewardItems(GetItemTypeMap(m_AllLines));

            int winTimes = GetTotalWinTimes(rewardItems);

            if (Mathf.Abs(winTimes - totalBet) < missChange)
                break;

            if (winTimes - totalBet < 0)
            {
                if (rewardItems.Count != 0)
                    rewardItems.Sort((a, b) => 
                        {
                            return PriteSlotPlayerDataMannager.GetIconDataByType(a.slotType,a.sameCount).CompareTo
                                (PriteSlotPlayerDataMannager.GetIconDataByType (b.slotType,b.sameCount));
                            
                        });
                else
                {
                    RewardItem rewardItem = new RewardItem(UnityEngine.Random.Range(0, 30), SlotItemType.Icon1);
                    rewardItem.sameCount = 3;
                    rewardItems.Add(rewardItem);
                }

                RewardItem lessItem = rewardItems[0];

                IconItem iconItem = PriteSlotPlayerDataMannager.GetMaxApproximateIconItem(Mathf.Abs(winTimes - PriteSlotPlayerDataMannager.GetIconDataByType(lessItem.slotType, lessItem.sameCount) - totalBet));

                for (int i = 0; i < iconItem.count; i++)
                {
					if(i==4)
						continue;
                    if (i != dontChangeLine)
                    {
                        m_ScorllLineDataList[i].lineFinishShow[PriteSlotPlayerDataMannager.line[lessItem.lineIndex, i]] = iconItem.type;
                    }
              }
            }
            else {
                // Over target: picks the paying line whose payout is nearest the excess and
                // rerolls its cell on one of reels 0 to 2. With target 50, current 80 and lines
                // paying 25 and 10, the excess is 30, so the 25 line is broken.
                RewardItem moreItem = null;
                int maxMiss = 10000000;
                for (int i = 0; i < rewardItems.Count; i++)
                {
                    int tHause = Mathf.Abs(PriteSlotPlayerDataMannager.GetIconDataByType(rewardItems[i].slotType, rewardItems[i].sameCount) - Mathf.Abs(winTimes - totalBet));
                    if (tHause < maxMiss)
                    {
                        maxMiss = tHause;
                        moreItem = rewardItems[i];
                    }
                }

                int changeIndex = UnityEngine.Random.Range(0, 3);
                while (changeIndex == dontChangeLine)
                {
                    changeIndex = UnityEngine.Random.Range(0, 3);
                }

                m_ScorllLineDataList[changeIndex].lineFinishShow[moreItem.itemPosList[changeIndex]] = GetRandomSlotItemType();
            }
        }

      return isChangeSucess;

    }

    /// <summary>
    /// 创建其他额外的游戏物品放入lineShow中
    /// </summary>
    virtual protected void CreateOtherItem()
    {
        // At most one special is placed per spin, tried in fixed priority: gold box, map, diamond,
        // scatter, bonus game. The first one placed ends the chain.
        if(CreateGlodBox())
            return;
        if (CreateMap())
            return;
        if(CreateDiamon())
            return;
        if (CreateScatter())
            return;
        if (CreateBounsGame())
            return;
    }


    virtual public bool CreateGlodBox()
    {
        // Needs more than getGoldBoxMinIntevarl spins since the last box, then succeeds with
        // probability getGoldBoxProbablitiy.
        if ((PriteSlotPlayerDataMannager.playerNowSpinTime - PriteSlotPlayerDataMannager.lastGetGoldBoxSpinTimes) > PriteSlotPlayerDataMannager.getGoldBoxMinIntevarl)
        {
            if(UnityEngine.Random.value < PriteSlotPlayerDataMannager.getGoldBoxProbablitiy)
            {
                PriteSlotPlayerDataMannager.lastGetGoldBoxSpinTimes = PriteSlotPlayerDataMannager.playerNowSpinTime;
                RndomSetType(SlotItemType.GoldBox);
                return true;
            }
        }

        return false;
    }

    virtual public bool CreateMap()
    {
		if (GameTypeMannager.gamePlayType == GamePalyType.JapckPotSlot)
			return CreateJackPotSlotMap ();

        int spinIntevel = PriteSlotPlayerDataMannager.playerNowSpinTime - PriteSlotPlayerDataMannager.lastGetMapSpinTimes;
        if (spinIntevel > PriteSlotPlayerDataMannager.getMapMinInterval)
        {
            // Once the interval has passed, a map is placed on every check, except that a player
            // holding 9 maps is refused with probability about interval / (getMapMinInterval + 30)
            // times 0.9967; min 50 and interval 60 give about 0.75.
            if (UnityEngine.Random.value < ((float)spinIntevel /(PriteSlotPlayerDataMannager.getMapMinInterval+30)) && PriteSlotPlayerDataMannager.playerNowGetMapCount==9 && UnityEngine.Random.value>0.0033f)
            {
                return false;
            }

            PriteSlotPlayerDataMannager.lastGetMapSpinTimes = PriteSlotPlayerDataMannager.playerNowSpinTime;
            RndomSetType(SlotItemType.GoldMap);
            return true;
        }

        return false;
    }

	/// <summary>
	/// Has a 20% chance of placing one or two maps, each on a random reel and row, so two can land
	/// on the same cell.
	/// </summary>
	virtual public bool CreateJackPotSlotMap()
	{
		if (UnityEngine.Random.value < 0.2f) {
			PriteSlotPlayerDataMannager.lastGetMapSpinTimes = PriteSlotPlayerDataMannager.playerNowSpinTime;
			int mapCount = GetMapCount ();
			for (int i = 0; i < mapCount; i++) {
				RndomSetType (SlotItemType.GoldMap);
			}
			return true;

		}

		return false;
	}

	/// <summary>
	/// Gives one map 80% of the time, otherwise two, capped by the 10 - playerNowGetMapCount maps
	/// still missing: holding 9 allows at most 1, and holding 10 allows 0.
	/// </summary>
	int GetMapCount()
	{
		float mapRate = UnityEngine.Random.value;
		int mapCount = 2;
		if (mapRate < 0.8f)
			mapCount = 1;
		if ((10 - PriteSlotPlayerDataMannager.playerNowGetMapCount) < mapCount) {
			mapCount = 10 - PriteSlotPlayerDataMannager.playerNowGetMapCount;
		}
		return mapCount;
	}



    virtual public bool CreateDiamon()
    {
		if (!GameTypeMannager.IsPriteGameType (GameTypeMannager.gamePlayType))
			return false;

        // Up to four diamonds. presentBoundDiamonSpinTimes holds cumulative spin marks, so the
        // wait is the gap between marks. If it held 10, 30, 60 and 100, the third diamond (count
        // 2) would need more than 30 spins since the last.
        int spinTime = 0;
        if(PriteSlotPlayerDataMannager.playerGameDiamonCount < 4)
        {
            if (PriteSlotPlayerDataMannager.playerGameDiamonCount == 0)
            {
                spinTime = PriteSlotPlayerDataMannager.presentBoundDiamonSpinTimes[PriteSlotPlayerDataMannager.playerGameDiamonCount];
            }
            else
            {
                spinTime = PriteSlotPlayerDataMannager.presentBoundDiamonSpinTimes[PriteSlotPlayerDataMannager.playerGameDiamonCount] -
                    PriteSlotPlayerDataMannager.presentBoundDiamonSpinTimes[PriteSlotPlayerDataMannager.playerGameDiamonCount - 1];
            }

            if ((PriteSlotPlayerDataMannager.playerNowSpinTime - PriteSlotPlayerDataMannager.lastGetBoundDiamonSpinTimes) > spinTime)
            {
                PriteSlotPlayerDataMannager.lastGetBoundDiamonSpinTimes = PriteSlotPlayerDataMannager.playerNowSpinTime;
                RndomSetType(SlotItemType.BoundsDiamon);
                return true;
            }
            
        }

        return false;
    }

    virtual public bool CreateBounsGame()
    {
        int spinTimes = PriteSlotPlayerDataMannager.playerNowSpinTime - PriteSlotPlayerDataMannager.lastPresentBoundGameSpinTime;

        // Needs more than 80 spins since the last bonus, then has a 20% chance; three bonus
        // symbols go on one random payline.
        if(spinTimes > 80)
        {
            if(UnityEngine.Random.value < 0.2f)
            {
                PriteSlotPlayerDataMannager.lastPresentBoundGameSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
                RandomSetLineType(SlotItemType.BoundGame, 3);
                return true;
            }
        }

        return false;
    }
    virtual public bool CreateScatter()
    {
        int scatterCount = PriteSlotPlayerDataMannager.playerNowSpinTime - PriteSlotPlayerDataMannager.lastPresentScatterSpinTime;
        // Needs more than 30 spins since the last scatter, then has a 10% chance.
        if (scatterCount > 30)
        {
            if (UnityEngine.Random.value < 0.1f)
            {
                PriteSlotPlayerDataMannager.lastPresentScatterSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
                RandomSetLineType(SlotItemType.Scatter, GetScatterCount());
                return true;
            }
        }

        return false;
    }
    //概率设置出scatter个数
    int GetScatterCount()
    {
        // Gives three scatters 70% of the time, four 20% and five 10%.
        float scatterKaiBeaosahubg = UnityEngine.Random.value;
        if (scatterKaiBeaosahubg>0.9f) {
            return 5;
        }else if(scatterKaiBeaosahubg>0.7f){
            return 4;
        }
        return 3;
    }

    /// <summary>
    /// Picks a random reel among the first five of m_AllLines and a random row 0 to 2, so it needs
    /// at least five reels; a reel without scroll data is skipped.
    /// </summary>
    virtual public void RndomSetType(SlotItemType type)
    {
        LineScrollData data = GetScorllData(m_AllLines[UnityEngine.Random.Range(0, 5)]);
		if (data != null)
			data.lineFinishShow [UnityEngine.Random.Range (0, 3)] = type;
    }

	/// <summary>
	/// Places count symbols on one random payline, at the columns chosen by
	/// CommonTools.RandomCreateIndex; column c is reel c in m_ScorllLineDataList.
	/// </summary>
	protected void RandomSetLineType(SlotItemType type,int count)
    {
        int lineIndex = UnityEngine.Random.Range(0, PriteSlotPlayerDataMannager.line.GetLength(0));
		int[] posIndexs = CommonTools.RandomCreateIndex (count, 0, PriteSlotPlayerDataMannager.nowSlotColumnCount);
		for (int i = 0; i < posIndexs.Length; i++) {
			int index = PriteSlotPlayerDataMannager.line [lineIndex, posIndexs [i]];
			LineScrollData data = m_ScorllLineDataList [posIndexs[i]];
			data.lineFinishShow [index] = type;
		}
    }

	/// <summary>
	/// Ignores a reel or row index past the end of its list or array.
	/// </summary>
	virtual protected void SetLineType(int lineIndex,int tempIndex,SlotItemType type)
    {
        if (lineIndex >= m_ScorllLineDataList.Count)
            return;

        LineScrollData lineData = m_ScorllLineDataList[lineIndex];

        if (tempIndex >= lineData.lineFinishShow.Length)
            return;
        
        lineData.lineFinishShow[tempIndex] = type;
    }


    /// <summary>
    /// Overrides must call the base to keep the coin check, which can reset the multiplier queue.
    /// </summary>
    virtual protected void DoCreateItemStartThing()
    {
        CheckIsRewardCoinAdd();
    
    }

    virtual protected void CreateItemFinsh()
    {
      
    }
		

    /// <summary>
    /// Acts once per player: the first time the coin count exceeds coinAddFlage, the flag is set
    /// and the queue emptied, so CreateScrollLineItems draws a new batch of 20 in the same spin.
    /// </summary>
    void CheckIsRewardCoinAdd()
    {
		if (PriteSlotPlayerDataMannager.nowPlayerIsPassCoinAddFlage)
			return;
		
        if (PlayerGlobalData.PlayerCoinCount > PriteSlotPlayerDataMannager.coinAddFlage)
        {
			PriteSlotPlayerDataMannager.nowPlayerIsPassCoinAddFlage = true;
			CleranRewardTimes();
        }
    }

    /// <summary>
    /// Empty hook; ReSlotTest calls it before scoring.
    /// </summary>
    virtual public void ReScorllReset()
    {

    }


    private void ClassSlotsCreateRewardIcons(int nowWinTimes)
    {

    }

    /// <summary>
    /// Returns true, and records the spin, only when at least getBigJiangIntervarTime spins have
    /// passed both since the last big reward and in total.
    /// </summary>
    virtual protected bool CreateBigJiangRewardItems()
    {
        int intevalSpinTime = PriteSlotPlayerDataMannager.playerNowSpinTime - PriteSlotPlayerDataMannager.lastGetBigRewardTime;
        if (intevalSpinTime < PriteSlotPlayerDataMannager.getBigJiangIntervarTime || PriteSlotPlayerDataMannager.playerNowSpinTime < PriteSlotPlayerDataMannager.getBigJiangIntervarTime)
        {
            return false;
        }


        PriteSlotPlayerDataMannager.lastGetBigRewardTime = PriteSlotPlayerDataMannager.playerNowSpinTime;
        return true;

    }

    /// <summary>
    /// Picks an index below randomPresentSlotItemTypeCount and maps it through sortSlotItemTypes.
    /// With the flag false, the index is rerolled while it equals type's numeric value. The 2%
    /// EveryThing roll comes after that, so EveryThing can be returned whatever type was excluded.
    /// </summary>
    public static SlotItemType GetRandomSlotItemType(bool isCantanNowTargetItempType = true,SlotItemType type = SlotItemType.None)
    {

        int index = UnityEngine.Random.Range(0,PriteSlotPlayerDataMannager.randomPresentSlotItemTypeCount);
        if (!isCantanNowTargetItempType)
        {

            while ((int)type == index)
            {
                index = UnityEngine.Random.Range(0, PriteSlotPlayerDataMannager.randomPresentSlotItemTypeCount);
            }
        }

        if (UnityEngine.Random.value < 0.02f)
            return SlotItemType.EveryThing;


        return PriteSlotPlayerDataMannager.sortSlotItemTypes[index];
    }

    /// <summary>
    /// Builds a full layout without resetting step counters and returns what it pays; ReSlotTest
    /// rescores after the ReScorllReset hook.
    /// </summary>
    public int SlotTest()
    {
        InitSrcollLineItem();

        List<RewardItem> rewardItems = RewardItem.CheckRewardItems(GetItemTypeMap(m_AllLines));

        return GetTotalWinTimes(rewardItems);
    }

    public int ReSlotTest()
    {
        ReScorllReset();
        List<RewardItem> rewardItems = RewardItem.CheckRewardItems(GetItemTypeMap(m_AllLines));

        return GetTotalWinTimes(rewardItems);
    }

    /// <summary>
    /// Sums each paying line's payout for its symbol and run length; null or empty input gives 0.
    /// </summary>
    public int GetTotalWinTimes(List<RewardItem> rewardLines)
    {
        if (rewardLines == null || rewardLines.Count < 1)
            return 0;

        int totalWinTimese = 0;
        for (int i = 0; i < rewardLines.Count; i++)
        {
            totalWinTimese += PriteSlotPlayerDataMannager.GetIconDataByType(rewardLines[i].slotType, rewardLines[i].sameCount);
        }

        return totalWinTimese;
    }

    /// <summary>
    /// Built once from the reels passed on the first call; later calls return the same list and
    /// ignore lines. It holds the lineFinishShow arrays themselves, which is why every writer here
    /// changes them in place. A reel without scroll data throws on the first call.
    /// </summary>
    protected virtual  List<SlotItemType[]> GetItemTypeMap(List<SlotLineCtrl> lines)
    {
        if (m_ItemTypeMap == null)
        {
            m_ItemTypeMap = new List<SlotItemType[]>();
            for (int i = 0; i < lines.Count; i++)
            {
                m_ItemTypeMap.Add(GetScorllData(lines[i]).lineFinishShow);
            }
        }

        return m_ItemTypeMap;
    }

    /// <summary>
    /// TryGetValue leaves scorllData null on a miss, so an unregistered reel gives null.
    /// </summary>
    public LineScrollData GetScorllData(SlotLineCtrl linectrl)
    {
        LineScrollData scorllData = null;
        if (m_AllLineData.TryGetValue(linectrl, out scorllData))
        {
            return scorllData;
        }

        return scorllData;
    }
    //成功的几率直接插入转动滚轮中
    virtual public SlotItemType GetSlotItemType(SlotLineCtrl line)
    {
        // Each call advances the reel one step, and index = perMoveStep - nowMoveStep. Random
        // filler is returned while index is above the last row; after that the planned faces come
        // from the bottom row up. With perMoveStep 20 and 3 rows, calls 1 to 17 are random and
        // calls 18, 19, 20 give rows 2, 1, 0. A reel must stop after perMoveStep calls, since
        // another call yields a negative index. An unregistered reel always gets random symbols.
        LineScrollData scorllData = null;
        if (m_AllLineData.TryGetValue(line, out scorllData))
        {
			scorllData.nowMoveStep++;
			int index = scorllData.perMoveStep - scorllData.nowMoveStep;
			if(index > PriteSlotPlayerDataMannager.nowSlotIconCount - 1)
				return GetRandomSlotItemType();
			return scorllData.lineFinishShow[index];
        }

        return GetRandomSlotItemType();
    }

    /// <summary>
    /// Counts bonus and map symbols in rows 0 to 2 of every reel together, in one RewardItem typed
    /// by the first one found; returns null when none is present.
    /// </summary>
    public RewardItem GetOtherReward()
    {
        RewardItem rewardItem = null;
        for (int i = 0; i < m_ScorllLineDataList.Count; i++)
        {
			for (int j = 0; j < 3; j++)
            {
				SlotItemType type = m_ScorllLineDataList[i].lineFinishShow[j];
                if (type == SlotItemType.BoundGame || type == SlotItemType.GoldMap)
                {
          
                    if (rewardItem == null)
                        rewardItem = new RewardItem(0,type);

                    rewardItem.sameCount++;
                }
            }
        }

        return rewardItem;
    }



}
