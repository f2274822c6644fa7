/*
 * Plans where every reel will stop for one spin, so the stop grid either hits a drawn payout
 * multiplier or misses on purpose. InitRewadClat wraps each reel controller in a LineScrollData
 * whose lineFinishShow array holds one planned symbol per row. ReScrollLine refills those arrays
 * before a spin, and GetSlotItemType reads them back while the reels move. Multipliers come from a
 * shuffled pool in _rewardTimes, drawn with probability getRewardRate. Game indexes up to 5 plan
 * each row from config combinations; higher indexes place three-symbol wins along the paylines in
 * PriteSlotPlayerDataMannager.line.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using System.Collections;

public class ClassSlotRewardClat {
	//所有老虎机配置图中的奖励
	protected Dictionary<int, List<Hashtable>> _rewardToTypesDic;

	//所有控制老虎机的线控制器
	protected List<SlotLineCtrl> _allines = new List<SlotLineCtrl>();
	/// <summary>
	/// Maps each reel controller to its LineScrollData. _allLineDatas holds the same objects in the
	/// order the controllers were passed, and the payline code treats that order as the column
	/// index.
	/// </summary>
	protected Dictionary<SlotLineCtrl, LineScrollData> _alllinCtrlToLineDatas = new Dictionary<SlotLineCtrl, LineScrollData>();
	protected List<LineScrollData> _allLineDatas = new List<LineScrollData>();
	//当前机型的时所有中奖概率
	protected List<int> _rewardTimes = new List<int>();

	/// <summary>
	/// Payline wins planned on the game-index-above-5 path: cleared at the start of each such spin,
	/// filled by AddRewardLineData, then written into the reels by CreateRewardLineItems.
	/// </summary>
	protected List<RewardLineData> m_RwardLineDatas = new List<RewardLineData>();

	// Use this for initialization
	public virtual void InitRewadClat (List<SlotLineCtrl> allLines, int step) {
		// Call once before any spin. A null list leaves the state empty, and registering a
		// controller twice makes Dictionary.Add throw. Each reel gets step + 2 * its position, so
		// step 20 gives 20, 22 and 24 for three reels.
		if (allLines == null) {
			return;
		}
		_allines = allLines;
		for (int i = 0; i < allLines.Count; i++) {
			LineScrollData data = new LineScrollData(allLines[i], step + i * 2, PriteSlotPlayerDataMannager.nowSlotIconCount);
			_alllinCtrlToLineDatas.Add(allLines[i], data);
			_allLineDatas.Add(data);
		}
	}

	public virtual void ReScrollLine () {
		// Game indexes above 5 use the payline planner and skip both the row planner and
		// MixLineShow.
		if (PlayerGlobalData.GetGameIndex() > 5) {
			Create_6_8_SloteItemStopShow ();
			return;
		}
		// Resets every reel's planned symbols, reward marks and move step, so nothing from the
		// previous spin leaks into this plan.
		DoScrollStartClearn ();
		CreateScrollAllLineItems ();
		ReMixLineShow();
	}

	private void ReMixLineShow () {
		if (!PriteSlotPlayerDataMannager.IsMixLineShow ()) {
			return;
		}

		for (int i = 0; i < _allLineDatas.Count; i++) {
			_allLineDatas [i].MixLineShow ();
		}
	}

	//整理随机数据参数，并转换数据到每个LinesData中
	private void CreateScrollAllLineItems () {
		// Each row is planned on its own, so one spin can consume several multipliers, one per row
		// that passes the getRewardRate check.
		for (int i = 0; i < PriteSlotPlayerDataMannager.nowSlotIconCount; i++) {
			CreateScrollLineItems (i);
		}
	}

	/// <summary>
	/// While a reel scrolls, nowSusplusStep indexes the planned stop symbols. A step past the
	/// planned rows, or a reel that was never registered, gets a fresh weighted random symbol
	/// instead.
	/// </summary>
	public virtual SlotItemType GetSlotItemType (SlotLineCtrl line, int nowSusplusStep) {
		LineScrollData data = null;
		if (_alllinCtrlToLineDatas.TryGetValue (line, out data)) {
			if (nowSusplusStep >= data.lineFinishShow.Length) {
				return GetRandomSlotItemType (true, SlotItemType.None);
			}
			return data.lineFinishShow [nowSusplusStep];
		}
		return GetRandomSlotItemType (true, SlotItemType.None);
	}

	public LineScrollData GetScorllData (SlotLineCtrl linectrl) {
		LineScrollData data = null;
		if (_alllinCtrlToLineDatas.TryGetValue (linectrl, out data)) {
			return data;
		}
		return data;
	}

	protected virtual void DoScrollStartClearn () {
		ClearnLineDatas ();
	}

	private void ClearnLineDatas () {
		for (int i = 0; i < _allLineDatas.Count; i++) {
			_allLineDatas [i].RestLineFinishow (SlotItemType.None);
			_allLineDatas [i].RestRewardMarks (0);
			_allLineDatas [i].nowMoveStep = 0;
		}
	}


	//随机中奖概率
	//创建所有随机图标
	private void CreateScrollLineItems (int lineIndex) {
		// _rewardTimes is refilled with a new shuffled batch whenever it is empty.
		if (_rewardTimes.Count <= 0 || _rewardTimes == null) {
			CreateRewardTimes ();
		}
		int nowWinTimes = 0;
		// With probability getRewardRate, a multiplier is popped from the end of the pool, so each
		// prepared value is used once. Otherwise nowWinTimes stays 0 and the row gets a
		// non-winning random mix.
		if (UnityEngine.Random.value < PriteSlotPlayerDataMannager.getRewardRate) {
			nowWinTimes = _rewardTimes[_rewardTimes.Count - 1];
			_rewardTimes.RemoveAt (_rewardTimes.Count - 1);
		}
		if (nowWinTimes > 0) {
			CreateItemAndRestLineShow (nowWinTimes, lineIndex);
		} else {
			CreateRandomItems (lineIndex);
		}
	}

	//创建中奖倍数
	//乘上当前标准倍率因子
	private void CreateRewardTimes () {
		// Builds 10 multipliers through CommonTools.RandomAlloc, passing 1 and 15 * perBitTimes as
		// bounds. The total is 10 * perBitTimes / getRewardRate * rewardRate, rounded. With
		// perBitTimes 2, getRewardRate 0.5 and rewardRate 0.9, the total is 36.
		int from = 1;
		int to = 15 * PriteSlotPlayerDataMannager.perBitTimes;
		int count = 10;
		int total = Mathf.RoundToInt (count * PriteSlotPlayerDataMannager.perBitTimes / PriteSlotPlayerDataMannager.getRewardRate * PriteSlotPlayerDataMannager.rewardRate);
		_rewardTimes = CommonTools.RandomAlloc (total, count, to, from).ToList ();
		CommonTools.RandomConfuseList (_rewardTimes);
	}

	//根据nowWinTimes 得到一个最符合的workData
	//随机把参数分别设置给lindeData
	private void CreateItemAndRestLineShow (int nowWinTimes, int lineIndex) {
		// The comparison favours b whenever it lies closer to nowWinTimes, and the result is used
		// as an index into keys. With keys 5, 10 and 50 and nowWinTimes 12, the nearest key is 10.
		// One config entry with the chosen reward is then picked at random for this row.
		Dictionary<int, List<Hashtable>> dic = GetRewardToTypeDic ();
		int[] keys = GetDictinaryKeys (dic);
		int maxMix = keys.Max (delegate(int a, int b) {
			return Mathf.Abs (b - nowWinTimes) < Mathf.Abs (a - nowWinTimes);
		}
		);
		List<Hashtable> rewardItems = dic [keys [maxMix]];
		Hashtable rewardItem = CommonTools.RandomGet (rewardItems.ToArray (), 1) [0];
		SetAllDataLineShow (_allLineDatas, rewardItem, lineIndex);
	}

	/// <summary>
	/// Rerolls the whole row up to 5 times and stops as soon as the config reports no reward for
	/// it. If all 5 rolls still pay, the last roll stays.
	/// </summary>
	private void CreateRandomItems (int lineIndex) {
		for (int i = 0; i < 5; i++) {
			RandomSetAllDataLineShow (_allLineDatas, lineIndex);
			Hashtable item = ClassSlotConfigDataTools.GetRewardItemData (GetAllLineDataLineShow (_allLineDatas, lineIndex));
			if (item == null) {
				break;
			}
		}
	}

	//图标和奖励的对应关系
	private Dictionary<int, List<Hashtable>> GetRewardToTypeDic () {
		// Built once from the level's icon reward config and then cached. Config entries are
		// grouped by their reward multiplier.
		if (_rewardToTypesDic != null) {
			return _rewardToTypesDic;
		}
		List<Hashtable> items = PriteSlotPlayerDataMannager.GetClassSlotesLevelSrotIconReward ();
		Dictionary<int, List<Hashtable>> rewardToTypesDic = new Dictionary<int, List<Hashtable>> ();
		for (int i = 0; i < items.Count; i++) {
			int rewardWinTimes = ClassSlotConfigDataTools.ReadIconReward (items [i]);
			List<Hashtable> itemDatas = null;
			if (rewardToTypesDic.TryGetValue (rewardWinTimes, out itemDatas)) {
				itemDatas.Add (items [i]);
			} else {
				itemDatas = new List<Hashtable> ();
				itemDatas.Add (items [i]);
				rewardToTypesDic.Add (rewardWinTimes, itemDatas);
			}
		}
		_rewardToTypesDic = rewardToTypesDic;
		return _rewardToTypesDic;
	}

	private int[] GetDictinaryKeys (Dictionary<int, List<Hashtable>> dic) {
		if (dic == null) {
			return null;
		}
		int[] keys = new int[dic.Count];
		int index = 0;
		foreach (int key in dic.Keys) {
			keys [index] = key;
			index++;
		}
		return keys;
	}

	//得到奖励图标
	//得到是否允许任意组合数据
	//然后根据不同的奖励组合 调整每个图标的位置
	//图标类型不为空
	//第i条控制线设置为图标类型
	//图标为null
	//第i条控制线设置为随机类型
	private void SetAllDataLineShow (List<LineScrollData> alldata, Hashtable rewardItem, int lineIndex) {
		// Places one config combination across the reels on row lineIndex. Entries of None become
		// weighted random symbols.
		bool isAllowAnyCombination = ClassSlotConfigDataTools.AllowAnyCondination (rewardItem);
		List<SlotItemType> rewardtypes = ClassSlotConfigDataTools.ReadRewradIconypes (rewardItem);
		if (isAllowAnyCombination) {
			SetAllDataLineShowAllowCombination (alldata, rewardtypes, lineIndex);
		} else {
			SetAllDataLineShowDontAllowCombination (alldata, rewardtypes, lineIndex);
		}
	}

	/// <summary>
	/// The combination's symbols are shuffled so they land on random reels. The list is indexed by
	/// reel, so it needs at least as many entries as there are reels.
	/// </summary>
	private void SetAllDataLineShowAllowCombination (List<LineScrollData> alldata, List<SlotItemType> rewardtypes, int lineIndex) {
		CommonTools.RandomConfuseList (rewardtypes);
		for (int i = 0; i < alldata.Count; i++) {
			if (rewardtypes [i] == SlotItemType.None) {
				alldata [i].lineFinishShow [lineIndex] = GetRandomSlotItemType (true, SlotItemType.None);
			} else {
				alldata [i].lineFinishShow [lineIndex] = rewardtypes [i];
			}
		}
	}

	/// <summary>
	/// Symbols keep config order, with reel i getting entry i. Only as many reels as there are
	/// entries are written.
	/// </summary>
	private void SetAllDataLineShowDontAllowCombination (List<LineScrollData> alldata, List<SlotItemType> rewardtypes, int lineIndex) {
		for (int i = 0; i < rewardtypes.Count; i++) {
			if (rewardtypes [i] == SlotItemType.None) {
				alldata [i].lineFinishShow [lineIndex] = GetRandomSlotItemType (true, SlotItemType.None);
			} else {
				alldata [i].lineFinishShow [lineIndex] = rewardtypes [i];
			}
		}
	}

	private void RandomSetAllDataLineShow (List<LineScrollData> alldata, int lineIndex) {
		for (int i = 0; i < alldata.Count; i++) {
			alldata [i].lineFinishShow [lineIndex] = GetRandomSlotItemType (true, SlotItemType.None);;
		}
	}

	/// <summary>
	/// Reads row index across the reels in reel order, which is the form GetRewardItemData checks
	/// for a reward.
	/// </summary>
	private List<SlotItemType> GetAllLineDataLineShow (List<LineScrollData> alldata, int index) {
		List<SlotItemType> types = new List<SlotItemType> ();
		if (alldata == null) {
			return null;
		}
		for (int i = 0; i < alldata.Count; i++) {
			types.Add (alldata [i].lineFinishShow [index]);
		}
		return types;
	}

	private void Create_6_8_SloteItemStopShow () {
		DoScrollStartClearn ();
		m_RwardLineDatas.Clear ();
		RealCreate_6_8_ItemIcons ();
	}

	/// <summary>
	/// One draw covers the whole grid. A win plans payline hits and writes them into the reels;
	/// otherwise a grid without hits is rolled.
	/// </summary>
	private void RealCreate_6_8_ItemIcons () {
		if (_rewardTimes.Count <= 0 || _rewardTimes == null) {
			CreateRewardTimes ();
		}
		int nowWinTimes = 0;
		if (UnityEngine.Random.value < PriteSlotPlayerDataMannager.getRewardRate) {
			nowWinTimes = _rewardTimes[_rewardTimes.Count - 1];
			_rewardTimes.RemoveAt (_rewardTimes.Count - 1);
		}
		if (nowWinTimes > 0) {
			NewCreateRewardIcons (nowWinTimes);
			CreateRewardLineItems ();
		} else {
			CreateNoReward_6_8_IconItem ();
		}
	}

	/// <summary>
	/// Rerolls the whole grid up to 3 times and stops at the first roll where GetCanRewardLines
	/// finds no paying line. After 3 paying rolls, the last one stays.
	/// </summary>
	private void CreateNoReward_6_8_IconItem () {
		Hashtable classSlotConfigData = PriteSlotPlayerDataMannager.GetNowLevelConfig ();
		Dictionary<SlotItemType, List<SlotItemType>> superIconData = ClassSlotConfigDataTools.ReadSuperIconData (classSlotConfigData);
		for (int i = 0; i < 3; i++) {
			ResetIconItemRandmon ();
			List<RewardItem> items = GetCanRewardLines (superIconData);
			if (items == null || items.Count == 0) {
				break;
			}
		}
	}

	/// <summary>
	/// Sets how many distinct symbols share the win. The limit is 4, dropping to 3 above 60 and to
	/// 2 above 200. Below perBitTimes the limit is ceil(n / 10), with a minimum of 1. A value from
	/// 2 up to the limit is drawn, then capped at nowWinTimes. So 100 gives 2 or 3, while 1 gives a
	/// limit of 1, a draw of 2 and a result of 1.
	/// </summary>
	private int GetNowIcomTypeCount (int nowWinTimes) {
		int minIconCount = 4;
		if (nowWinTimes > 60) {
			minIconCount = 3;
		}
		if (nowWinTimes > 200) {
			minIconCount = 2;
		}
		if (nowWinTimes < PriteSlotPlayerDataMannager.perBitTimes) {
			minIconCount = Mathf.CeilToInt (nowWinTimes / 10f);
		}
		if (minIconCount < 1) {
			minIconCount = 1;
		}
		int count = UnityEngine.Random.Range (2, minIconCount + 1) ;
		if (nowWinTimes < count) {
			return nowWinTimes;
		}
		return count;
	}

	/// <summary>
	/// Sets how many paylines carry the win. If nowWinTimes is at most the symbol count, the result
	/// is 1 to nowWinTimes. Otherwise 4 symbols give 4 lines, 3 give 3 to 5, and 2 give 2 to 11.
	/// Wins below perBitTimes use ceil(n / 10) plus the symbol count. If the integer share per line
	/// still exceeds 50, the result is ceil(n / 50) plus the symbol count. For example, 300 on 5
	/// lines with 2 symbols gives a share of 60, so the result is 6 + 2 = 8.
	/// </summary>
	private int GetNowLineCount (int IconTypeCount, int nowWinTimes) {
		if (nowWinTimes <= IconTypeCount) {
			return UnityEngine.Random.Range (1, nowWinTimes + 1);
		}
		int nowLineCount = 0;
		if (IconTypeCount == 4) {
			nowLineCount = 4;
		}
		if (IconTypeCount == 3) {
			nowLineCount = 3 + UnityEngine.Random.Range (0, 3);
		}
		if (IconTypeCount == 2) {
			nowLineCount = 2 + UnityEngine.Random.Range (0, 10);
		}
		if (nowWinTimes < PriteSlotPlayerDataMannager.perBitTimes) {
			nowLineCount = Mathf.CeilToInt (nowWinTimes / 10f) + IconTypeCount;
		}
		if (nowWinTimes / nowLineCount > 50) {
			nowLineCount = Mathf.CeilToInt (nowWinTimes / 50f) + IconTypeCount;
		}
		return nowLineCount;
	}

	//getMaxApproximateSusplusTime  最小值除以 数量 然后开始数量的数据
	private List<SlotItemType> GetNowIconTypes (int count, int lineCount, int nowWinTimes) {
		// The per-line target rounds up, so 100 over 3 lines targets 34.
		List<SlotItemType> canuseIconTypes = GetCanUseSlotItemTypes ();
		int averageValue = Mathf.CeilToInt ((float)nowWinTimes / lineCount);
		List<SlotItemType> nowIconTypes = GetNowIconTypesByAverage (averageValue, count, canuseIconTypes);
		return nowIconTypes;
	}

	/// <summary>
	/// Picks count distinct symbols. RandomAlloc splits count * average into parts, and each part
	/// selects the symbol whose three-in-a-row reward is nearest to it. If the split is null,
	/// symbols are picked greedily against the remaining balance, which is kept at 1 or more. Each
	/// pick is removed from the clone, so later picks return None once the list runs out.
	/// </summary>
	private List<SlotItemType> GetNowIconTypesByAverage (int average, int count, List<SlotItemType> canuseIconTypes) {
		SlotItemType[] iconTypes = new SlotItemType[count];
		int balance = count * average;
		List<SlotItemType> nowCanuseIconTypes = canuseIconTypes.MyClone ();
		int[] minusJudgeArray = CommonTools.RandomAlloc (balance, count, -1, 1);
		for (int i = 0; i < count; i++) {
			if (minusJudgeArray != null) {
				iconTypes [i] = GetMaxApproximateSusplusTime (nowCanuseIconTypes, minusJudgeArray [i]);
			} else {
				iconTypes [i] = GetMaxApproximateSusplusTime (nowCanuseIconTypes, balance);
	
				balance -= ClassSlotConfigDataTools.GetIconTypeRewaradByCount (iconTypes [i], 3);
				if (balance < 1) {
					balance = 1;
				}
			}
			nowCanuseIconTypes.Remove (iconTypes [i]);
		}
		return iconTypes.ToList ();
	}

	/// <summary>
	/// Picks the symbol whose three-in-a-row reward is closest to susplus. On a tie the earlier
	/// symbol wins, and an empty list gives None.
	/// </summary>
	private SlotItemType GetMaxApproximateSusplusTime (List<SlotItemType> canuseIconTypes, int susplus) {
		int minMix = int.MaxValue;
		SlotItemType iconType = SlotItemType.None;
		for (int i = 0; i < canuseIconTypes.Count; i++) {
			int reward = ClassSlotConfigDataTools.GetIconTypeRewaradByCount (canuseIconTypes [i], 3);
			int intMix = Mathf.Abs (reward - susplus);
			if (minMix > intMix) {
				minMix = intMix;
				iconType = canuseIconTypes [i];
			}
		}
		return iconType;
	}

	/// <summary>
	/// Plans on a scratch grid indexed [column, row]. The lines are shared among the symbols, and a
	/// null share leaves no planned wins. First-column rows 0 to 3 are tried in shuffled order as
	/// line starts. The current symbol keeps taking rows until its share is met, and planning stops
	/// when every symbol is done or all four rows are used.
	/// </summary>
	private void NewCreateRewardIcons (int nowWinTimes) {
		int IconTypeCount = GetNowIcomTypeCount (nowWinTimes);
		int nowLineCount = GetNowLineCount (IconTypeCount, nowWinTimes);
		if (nowLineCount < IconTypeCount) {
			nowLineCount = IconTypeCount;
		}
		List<SlotItemType> nowIconTypes = GetNowIconTypes (IconTypeCount, nowLineCount, nowWinTimes);
		int[] counts = CommonTools.RandomAlloc (nowLineCount, IconTypeCount, -1, 1);
		if (counts == null) {
			return;
		}
		SlotItemType[,] lineShow = new SlotItemType[PriteSlotPlayerDataMannager.nowSlotColumnCount, PriteSlotPlayerDataMannager.nowSlotIconCount];
		ReSetSlotTypeLineShow (lineShow, SlotItemType.None);
		int[] randomIndex = {
			0,
			1,
			2,
			3
		};
		CommonTools.RandomConfuseList (randomIndex);
		int iconTypeIndex = 0;
		for (int i = 0; i < randomIndex.Length; i++) {
			int createCount = AddRewardLineData (lineShow, m_RwardLineDatas, nowIconTypes [iconTypeIndex], randomIndex [i], counts [iconTypeIndex]);
			counts[iconTypeIndex] -= createCount;
			if (counts[iconTypeIndex] <= 0) {
				iconTypeIndex++;
			}
			if (iconTypeIndex >= nowIconTypes.Count) {
				break;
			}
		}
	}

	/// <summary>
	/// Tries the paylines from startIndex in random order. A line is accepted only if its first
	/// three cells are empty or already hold iocnType; any conflicting cell skips it. Each accepted
	/// line marks those three cells and records a three-symbol win. Returns the number made, which
	/// can be fewer than count.
	/// </summary>
	private int AddRewardLineData (SlotItemType[,] lineShow, List<RewardLineData> rewardLineDatas, SlotItemType iocnType, int startIndex, int count) {
		List<int> usedIndexs = GetLindexByStartIndex (startIndex);
		CommonTools.RandomConfuseList (usedIndexs);
		int[,] line = PriteSlotPlayerDataMannager.line;
		int creatoredCount = 0;
		for (int i = 0; i < usedIndexs.Count; i++) {
			for (int j = 0; j < lineShow.GetLength(0); j++) {
				int lineIndex = line [usedIndexs [i], j];
				if (lineShow [j, lineIndex] == iocnType || lineShow [j, lineIndex] == SlotItemType.None) {
					if (j < 2) {
						continue;
					}
					RewardLineData data = new RewardLineData (iocnType, 3);
					data.lineIndex = usedIndexs [i];
					rewardLineDatas.Add (data);
					ReSetSlotTypeLineShow (lineShow, usedIndexs [i], new IconItem (iocnType, 3, 0));
					creatoredCount++;
					break;
				} else {
					break;
				}
			}
			if (creatoredCount == count) {
				break;
			}
		}
		return creatoredCount;
	}

	private List<int> GetLindexByStartIndex (int startIndex) {
		int[,] line = PriteSlotPlayerDataMannager.line;
		List<int> indexs = new List<int> ();
		for (int i = 0; i < line.GetLength(0); i++) {
			if (line [i, 0] == startIndex) {
				indexs.Add (i);
			}
		}
		return indexs;
	}

	private void ReSetSlotTypeLineShow (SlotItemType[,] lineShow, SlotItemType type) {
		for (int i = 0; i < lineShow.GetLength(0); i++) {
			for (int j = 0; j < lineShow.GetLength(1); j++) {
				lineShow [i, j] = type;
			}
		}
	}

	/// <summary>
	/// Writes the type into the first iconItem.count columns along the payline.
	/// </summary>
	private void ReSetSlotTypeLineShow (SlotItemType[,] lineShow, int lineIndex, IconItem iconItem) {
		int[,] line = PriteSlotPlayerDataMannager.line;
		for (int i = 0; i < lineShow.GetLength(0); i++) {
			int slotIconIndex = line [lineIndex, i];
			if (i < iconItem.count) {
				lineShow [i, slotIconIndex] = iconItem.type;
			} else {
				break;
			}
		}
	}

	/// <summary>
	/// A type qualifies when its value is below the length of the probability table and some level
	/// reward entry reports it through ReadSameRewarIconsTypes.
	/// </summary>
	private List<SlotItemType> GetCanUseSlotItemTypes () {
		float[] typeProbalitys = PriteSlotPlayerDataMannager.GetClassSlotIconProbality ();
		List<SlotItemType> listItemType = new List<SlotItemType> ();
		for (int i = 0; i < typeProbalitys.Length; i++) {
			SlotItemType type01 = (SlotItemType)i;
			if (NowSlotItemTypeHaveReward (type01)) {
				listItemType.Add (type01);
			}
		}
		return listItemType;
	}

	private bool NowSlotItemTypeHaveReward (SlotItemType type) {
		List<Hashtable> rewards = PriteSlotPlayerDataMannager.GetClassSlotesLevelSrotIconReward ();
		for (int i = 0; i < rewards.Count; i++) {
			SlotItemType type2 = ClassSlotConfigDataTools.ReadSameRewarIconsTypes (rewards [i]);
			if (type == type2) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Every cell is first reset to None. Each win then fills its first data.count columns along
	/// its payline, with reel j as column j, and a cell already set by an earlier win is kept.
	/// Cells still None are rolled at random afterwards.
	/// </summary>
	private void CreateRewardLineItems () {
		ReSetAllLineDataType (SlotItemType.None);
		for (int i = 0; i < m_RwardLineDatas.Count; i++) {
			RewardLineData data = m_RwardLineDatas [i];
			for (int j = 0; j < data.count; j++) {
				LineScrollData linedata = _allLineDatas [j];
				int scrollIndex = PriteSlotPlayerDataMannager.line [data.lineIndex, j];
				if (linedata.lineFinishShow [scrollIndex] == SlotItemType.None) {
					linedata.lineFinishShow [scrollIndex] = data.slotType;
				}
			}
		}
		CheckNoneAndResetRandmon ();
	}

	private void ReSetAllLineDataType (SlotItemType type) {
		for (int i = 0; i < _allLineDatas.Count; i++) {
			for (int j = 0; j < _allLineDatas [i].lineFinishShow.Length; j++) {
				_allLineDatas [i].lineFinishShow [j] = type;
			}
		}
	}

	private void CheckNoneAndResetRandmon () {
		for (int i = 0; i < _allLineDatas.Count; i++) {
			for (int j = 0; j < _allLineDatas [i].lineFinishShow.Length; j++) {
				if (_allLineDatas [i].lineFinishShow [j] == SlotItemType.None) {
					_allLineDatas [i].lineFinishShow [j] = GetRandomSlotItemType (true, SlotItemType.None);
				}
			}
		}
	}

	private void ResetIconItemRandmon () {
		for (int i = 0; i < _allLineDatas.Count; i++) {
			for (int j = 0; j < _allLineDatas [i].lineFinishShow.Length; j++) {
				_allLineDatas [i].lineFinishShow [j] = GetRandomSlotItemType (true, SlotItemType.None);
			}
		}
	}

	/// <summary>
	/// Walks each payline from column 0. If dic lists the next symbol under the current one, the
	/// run continues and adopts that symbol. Otherwise it continues on an equal symbol or when
	/// IsSuperEqual accepts the pair, and stops at the first mismatch. Runs of 3 or more are
	/// returned, so A, A, B gives no item.
	/// </summary>
	protected virtual List<RewardItem> GetCanRewardLines (Dictionary<SlotItemType, List<SlotItemType>> dic) {
		List<RewardItem> rewardItems = new List<RewardItem> ();
		int[,] line = PriteSlotPlayerDataMannager.line;
		for (int i = 0; i < line.GetLength(0); i++) {
			SlotItemType start = SlotItemType.None;
			int count = 1;
			start = _allLineDatas [0].lineFinishShow [line [i, 0]];
			for (int j = 1; j < PriteSlotPlayerDataMannager.nowSlotColumnCount; j++) {
				SlotItemType newType = _allLineDatas [j].lineFinishShow [line [i, j]];
				if (dic.ContainsKey (start)) {
					List<SlotItemType> hel = dic [start];
					if (hel.IndexOf(newType) != -1) {
						start = newType;
						count++;
						continue;
					}
				}
				if (start == newType || CommonTools.IsSuperEqual (start, newType, dic)) {
					count++;
				} else {
					break;
				}
			}
			if (count >= 3) {
				RewardItem item = new RewardItem (i, start);
				item.sameCount = count;
				rewardItems.Add (item);
			}
		}
		return rewardItems;
	}




	//得到随机图标 isCantanNowTargetItempType false 表示当前数据类型要在随机中剔除
	public static SlotItemType GetRandomSlotItemType (bool isCantanNowTargetItempType = true, SlotItemType type = SlotItemType.None) {
		// Draws an index weighted by the level's icon probabilities. Passing false redraws until
		// the index differs from type; the defaults exclude nothing.
		int index = CommonTools.RandomGetIndexByProbability (PriteSlotPlayerDataMannager.GetClassSlotIconProbality ());
		if (!isCantanNowTargetItempType) {
			while ((int)type == index) {
				index = CommonTools.RandomGetIndexByProbability (PriteSlotPlayerDataMannager.GetClassSlotIconProbality ());
			}
		}
		return (SlotItemType)index;
	}


	public int SlotTest () {
		return 0;
	}

	public int ReSlotTest () {
		return 0;
	}

	public RewardItem GetOtherReward () {
		return null;
	}
}
