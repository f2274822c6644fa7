/*
 * Pays out through symbol chains across columns, a one-time Icon1 re-spin, and diamond counts that
 * either multiply the win or pay a stored jackpot. ChildAwake loads the jackpot labels and
 * schedules UpdateJackPot, which grows each jackpot by a random step and saves it to PlayerPrefs
 * as JSON. After a spin, DoFinishScrollOtherThingIsOver clears locks and runs
 * DohaveSpecilIconThing. When that starts a re-spin or payout, the base finish runs later.
 * GetMaxTailIconItems and GetRewardValue search recursively for the best-paying chain, with dic
 * letting some types stand in for others.
 */
using System.Collections;
using System;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ClassSlotMachine7 : ClassSlotMachineCtrl
{

    private Transform _jackpotTexts;
    /// <summary>
    /// One label per JackPotList child, filled in InitUI and rewritten by UpdateJackPot.
    /// </summary>
    private Text[] _jackpotTextValues;

    /// <summary>
    /// Set when an Icon1 re-spin starts and cleared on the next finish, so re-spins don't chain.
    /// </summary>
    private bool _isReFreeSpin;

    /// <summary>
    /// Growth bounds: jackpot i rises by Random.Range(step[i], step[i + 1]), whose integer maximum
    /// is exclusive, so six entries serve five jackpots.
    /// </summary>
    private int[] _jackpotAddStep = new int[] { 0, 2, 4, 8, 16, 32 };
    private bool _isUpdateJackPot = true;

    /// <summary>
    /// PlayerPrefs key under which the jackpot JSON is stored.
    /// </summary>
    private string japckpotDataKey = "ClasssSlotMachine7Jackpot";

    protected override void ChildAwake()
    {
        base.ChildAwake();
        _jackpotTexts = transform.Find("JackPotList");
        // UpdateJackPot goes to the scheduler with a 1 s delay and a true flag; it writes to
        // _jackpotTextValues, which InitUI fills right after.
        SingleObject<SchudleManger>.instance.Schudle(new UnityAction(UpdateJackPot), 1f, true);

        InitUI();
    }



    private void InitUI()
    {
        // Children must be named "1", "2" and so on in order, and the stored data must hold at
        // least as many values as there are children.
        _jackpotTextValues = new Text[_jackpotTexts.childCount];
        int[] jackpotDatas = ReadJackPotData();

        for (int i = 0; i < _jackpotTexts.childCount; i++)
        {
            _jackpotTextValues[i] = _jackpotTexts.Find((i + 1).ToString()).GetComponent<Text>();
            _jackpotTextValues[i].text = jackpotDatas[i].ToString();
        }


    }

    protected override int GetReward(List<SlotItemCtrl> rewardItems = null)
    {
        return GetRward2(rewardItems);
    }

    public override void DoFinishScrollOtherThingIsOver()
    {
        // Clears locks from the previous re-spin before the special checks.
        m_LockLines.Clear();
        if (!DohaveSpecilIconThing())
            base.DoFinishScrollOtherThingIsOver();
    }

    protected List<SlotItemCtrl> GetLineItemCtrlByClomu(int cloum, int count)
    {

        // cloum indexes m_AllLines, and positions 0 to count - 1 are read from that line.
        SlotLineCtrl lineCtrl = m_AllLines[cloum];
        List<SlotItemCtrl> iconItems = new List<SlotItemCtrl>();
        for (int i = 0; i < count; i++)
        {
            iconItems.Add(lineCtrl.GetSlotItemByPos(i));
        }

        return iconItems;
    }

    /// <summary>
    /// 取得的图示索引
    /// </summary>
    private List<List<SlotItemCtrl>> GetRewarIconsItems(Dictionary<SlotItemType, List<SlotItemType>> dic, List<Hashtable> sortRewardicons)
    {
        List<List<SlotItemCtrl>> rewardItems = new List<List<SlotItemCtrl>>();
        // Each column-0 item seeds a chain starting at column 1. Chains that cannot reach three
        // items come back null and are dropped.
        List<SlotItemCtrl> iconItemsByClumu = GetLineItemCtrlByClomu(0, PriteSlotPlayerDataMannager.nowSlotIconCount);

        //顺序尝试拥有成为最大Icon的资格
        for (int i = 0; i < iconItemsByClumu.Count; i++)
        {
            List<SlotItemCtrl> icons = new List<SlotItemCtrl>();
            icons.Add(iconItemsByClumu[i]);
            icons = GetMaxTailIconItems(icons, iconItemsByClumu[i].itemType, 1, dic, sortRewardicons);
            if (icons != null)
                rewardItems.Add(icons);

        }

        
        return rewardItems;
    }

    private string GetSLoteItemDebugString(List<SlotItemCtrl> alery)
    {
        string content = string.Empty;
        for (int i = 0; i < alery.Count; i++)
        {
            // The trailing separator is kept: two items give "Icon1, Icon2, ".
            content += alery[i].itemType.ToString() + ", ";
        }

        return content;
    }

    /// <summary>
    /// 取得能成立最大的奖励
    /// </summary>
    private List<SlotItemCtrl> GetMaxTailIconItems(List<SlotItemCtrl> alery,SlotItemType aleryType, int nowindex, Dictionary<SlotItemType, List<SlotItemType>> dic, List<Hashtable> sortRewardicons)
    {

        // Past the last column the chain is complete and is returned as is.
        if (nowindex > PriteSlotPlayerDataMannager.nowSlotColumnCount - 1)
            return alery;

        int copyNowIndex = nowindex + 1;

        //对能够参与比较的ICON组成进行存放
        List<List<SlotItemCtrl>> iconAls = new List<List<SlotItemCtrl>>();

        List<SlotItemCtrl> iconItemsByClumu = GetLineItemCtrlByClomu(nowindex, PriteSlotPlayerDataMannager.nowSlotIconCount);
        for (int j = 0; j < iconItemsByClumu.Count; j++)
        {

            // Only items that match aleryType under IsSuperEqual with dic extend the chain, and
            // each match forks its own copy.
            if (CommonTools.IsSuperEqual<SlotItemType>(aleryType, iconItemsByClumu[j].itemType, dic))
            {
                List<SlotItemCtrl> icons = new List<SlotItemCtrl>();

                icons.AddRange(alery);

                icons.Add(iconItemsByClumu[j]);
                var nowType =aleryType;

                // While the chain type is a dic key, the new item's type takes over, so later
                // columns compare against the first non-key type.
                if (dic.ContainsKey(nowType))
                    nowType = iconItemsByClumu[j].itemType;

                icons = GetMaxTailIconItems(icons, nowType, copyNowIndex, dic, sortRewardicons);
                if (icons != null)
                    iconAls.Add(icons);

            }
        }


        // Index of the branch with the highest GetRewardValue.
        int x = SomeExtend.Max<List<SlotItemCtrl>>(iconAls, (List<SlotItemCtrl> a, List<SlotItemCtrl> n) => { return GetRewardValue(n, sortRewardicons, dic) > GetRewardValue(a, sortRewardicons, dic); });

        // Chains under three items never pay. A best branch shorter than three falls back to the
        // current chain, which returns null if it is shorter than three too. Example: matches in
        // columns 0, 1 and 2 but not in column 3 return a 3-item chain that every level above
        // keeps.
        if (x == -1 || iconAls[x].Count < 3)
        {
            if (alery.Count < 3)
                return null;
            return alery;
        }

        return iconAls[x];
    }

    protected int GetRewardValue(List<SlotItemCtrl> items, List<Hashtable> sortRewardicons, Dictionary<SlotItemType, List<SlotItemType>> dic)
    {
        // items must be non-empty. The type is the first one that isn't a dic key, or the last
        // item's type if all of them are keys.
        SlotItemType type = items[0].itemType;

        for (int i = 0; i < items.Count; i++)
        {
            type = items[i].itemType;
            if (!dic.ContainsKey(type))
                break;
        }
        // The first entry whose non-empty icon count equals the chain length and whose type
        // matches wins, so list order decides. A dic key type also matches any type in its dic
        // list. No match gives 0.
        for (int i = 0; i < sortRewardicons.Count; i++)
        {
            SlotItemType rewardIconType = ClassSlotConfigDataTools.ReadSameRewarIconsTypes(sortRewardicons[i]);
            int sortlen = ClassSlotConfigDataTools.GetNoEmpyIconCount(sortRewardicons[i]);

            if (items.Count == sortlen)
            {
                if (dic.ContainsKey(type))
                {
                    List<SlotItemType> ConditionTypes = dic[type];
                    if (ConditionTypes.IndexOf(rewardIconType) != -1)
                        return ClassSlotConfigDataTools.ReadIconReward(sortRewardicons[i]);
                }
                if (rewardIconType == type)
                    return ClassSlotConfigDataTools.ReadIconReward(sortRewardicons[i]);
            }

        }

        return 0;
    }

    private bool DohaveSpecilIconThing()
    {

        if (!_isReFreeSpin)
        {
            // Icon1 anywhere on the grid: three or more lock their lines and re-spin once.
            List<SlotItemCtrl> freeSpinItems = GetSpecilTypeIconItem(new SlotItemType[] { SlotItemType.Icon1 });
            if (freeSpinItems.Count > 2)
            {
                _isReFreeSpin = true;
                ReScrollLine(freeSpinItems);
                return true;
            }
        }
        // The diamond check also runs on the finish that follows a re-spin.
        _isReFreeSpin = false;

        //數量鑽石判斷獎勵
        List<SlotItemCtrl> diamonItems = GetSpecilTypeIconItem(new SlotItemType[] { SlotItemType.Icon11, SlotItemType.Icon12, SlotItemType.Icon13 });
        // The count is weighted, so one Icon11 plus one Icon13 totals 4 and triggers a payout.
        int diamonCountTotal = GetDiamonCount(diamonItems);
        if (diamonCountTotal > 2)
        {
            DoHaveMoreDiamonThing(diamonCountTotal, diamonItems);
            // The base finish is run later by the payout callbacks.
            return true;
        }

        return false;


    }


    /// <summary>
    /// 重新滾動Lines
    /// </summary>
    /// <param name="iconItems"></param>
    private void ReScrollLine(List<SlotItemCtrl> iconItems)
    {
        for (int i = 0; i < iconItems.Count; i++)
        {
            // Each item's parent must carry its SlotLineCtrl; items that share a line add that
            // line again.
            SlotLineCtrl lineCtrl = iconItems[i].transform.parent.GetComponent<SlotLineCtrl>();
            m_LockLines.Add(lineCtrl);
        }

        //设定游戏状态为Free
        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.Free;

        // The state is Free only while StartScrollLine runs.
        StartScrollLine();

        PriteSlotPlayerDataMannager.slotsMachineState = SlotsMachineState.None;
    }

    private int GetDiamonCount(List<SlotItemCtrl> iconItems)
    {

        int diamonCount = 0;
        if (iconItems == null || iconItems.Count < 1)
            return diamonCount;

        for (int i = 0; i < iconItems.Count; i++)
        {
            // Icon11 counts 3, Icon12 counts 2 and Icon13 counts 1.
            if (iconItems[i].itemType == SlotItemType.Icon11)
                diamonCount += 3;
            if (iconItems[i].itemType == SlotItemType.Icon12)
                diamonCount += 2;
            if (iconItems[i].itemType == SlotItemType.Icon13)
                diamonCount++;

        }
        return diamonCount;
    }

    /// <summary>
    /// 取得所有的特殊類型的ICON
    /// </summary>
    private List<SlotItemCtrl> GetSpecilTypeIconItem(SlotItemType[] types)
    {

        List<SlotItemCtrl> iconItems = new List<SlotItemCtrl>();

        // GetSloteItemList is called with indexes 0 to nowSlotIconCount - 1, and every match is
        // collected.
        for (int j = 0; j < PriteSlotPlayerDataMannager.nowSlotIconCount; j++)
        {
            List<SlotItemCtrl> items = GetSloteItemList(j);
            for (int i = 0; i < items.Count; i++)
            {
                if (Array.IndexOf(types, items[i].itemType) != -1)
                    iconItems.Add(items[i]);
            }
        }


        return iconItems;
    }

    /// <summary>
    /// 處理鑽石獎勵
    /// </summary>
    private void DoHaveMoreDiamonThing(int count, List<SlotItemCtrl> items)
    {


        // The caller ensures count is above 2, so 3 and 4 multiply the win. Counts of 5 and up pay
        // a jackpot, capped at 9 so the index stays within 0 to 4. Example: 11 becomes 9 and pays
        // the fifth jackpot.
        if (count < 5)
        {
            DoDimaonCoinDouble(count, items);
            return;
        }
        if (count > 9)
            count = 9;
        if (count <= 9 && count >= 5)
        {
            DoDiamonGetJackPot(count, items);
            return;
        }
    }

    private void DoDimaonCoinDouble(int count, List<SlotItemCtrl> items)
    {
        int doubleCount = 0;
        // A count of 3 gives multiplier 2 and 4 gives 3. Only the win times (multiplier - 1) is
        // added: a win of 100 with count 4 adds 200.
        if (count == 3)
            doubleCount = 2;
        if (count == 4)
            doubleCount = 3;

        int addCount = PriteSlotPlayerDataMannager.playerNowSingleWinCount * (doubleCount - 1);
        // With no win nothing is added, and the base finish runs at once.
        if (addCount > 0)
        {

            // After 2 s the animations switch to the diamond items, the coins lerp and fly, then
            // the base finish runs.
            SingleObject<SchudleManger>.instance.Schudle(new UnityAction(() =>
            {
                StopRewardIconAnimation(null);
                PlayRewardIconAnimation(items);
                TopBarCtrl.instance.LerpAddCoin(addCount, 1f);
                FlyCoin(addCount);
                base.DoFinishScrollOtherThingIsOver();
            }), 2f);
        }
        else
            base.DoFinishScrollOtherThingIsOver();
    }

    private void DoDiamonGetJackPot(int count, List<SlotItemCtrl> items)
    {

        // Counts 5 to 9 give indexes 0 to 4, and the stored value is paid as is.
        int sindex = count - 5;


        int[] _japckpotValues = ReadJackPotData();
        int reward = _japckpotValues[sindex];
        SingleObject<SchudleManger>.instance.Schudle(new UnityAction(() =>
        {
            StopRewardIconAnimation(null);
            PlayRewardIconAnimation(items);
            TopBarCtrl.instance.LerpAddCoin(reward, 1f);
            FlyCoin(reward);
            base.DoFinishScrollOtherThingIsOver();
        }), 2f);

    }

    /// <summary>
    /// 更新japckpot
    /// </summary>
    private void UpdateJackPot()
    {
        int[] japckpotDatas = ReadJackPotData();

        for (int i = 0; i < japckpotDatas.Length; i++)
        {
            // Example: jackpot 2 grows by 4 to 7 per call. This needs at most five values and a
            // label for each value.
            japckpotDatas[i] += UnityEngine.Random.Range(_jackpotAddStep[i], _jackpotAddStep[i + 1]);
            _jackpotTextValues[i].text = japckpotDatas[i].ToString();
        }
        SaveJackPotData(japckpotDatas);
    }

    private int[] ReadJackPotData()
    {

        string content = PlayerPrefs.GetString(japckpotDataKey, string.Empty);
        // A missing key yields five defaults, which are stored only once UpdateJackPot saves.
        if (string.IsNullOrEmpty(content))
        {
            return new int[] { 1000, 3000, 5000, 10000, 100000 };
        }
        Hashtable data = MiniJsonExtensions.HashtableFromJson(content);
        // Expects a "japckpot" array, the key that SaveJackPotData writes.
        ArrayList jackpots = data["japckpot"] as ArrayList;
        int[] japckpotDatas = new int[jackpots.Count];
        for (int i = 0; i < jackpots.Count; i++)
        {
            japckpotDatas[i] = Convert.ToInt32(jackpots[i]);
        }
        return japckpotDatas;
    }

    private void SaveJackPotData(int[] data)
    {
        // A null array is ignored, leaving the stored data as it was.
        if (data == null)
            return;
        Hashtable dic = new Hashtable();
        dic["japckpot"] = data;


        PlayerPrefs.SetString(japckpotDataKey, MiniJsonExtensions.ToJson(dic, false, false));
    }
}
