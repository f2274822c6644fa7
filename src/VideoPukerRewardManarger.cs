/*
 * Deals cards for a video poker round and turns a finished hand into a payout multiplier. GetPuker
 * takes cards from the end of a copy of VideoPokerManager.pukers that
 * CommonTools.RandomConfuseList has processed, and calls ResetCanUsePuker to refill that copy when
 * it is empty or null. GetPuker can instead hand out the next card from a tingyong list, with a
 * separate chance for each such card; the counter behind this is shared state that only
 * ResetCanUsePuker resets. GetRewardTimes picks one private GetTimeBuyPlayTypeN method by name
 * through reflection, and each of those maps the hand code from VideoPokerManager.GetTypeTimes
 * onto its own multiplier table, using the helpers at the end to find the repeated card and the
 * leftover cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VideoPukerRewardManarger
{
    /// <summary>
    /// Draw pile for the current cycle: a copy of VideoPokerManager.pukers that GetPuker consumes
    /// from the end, so it only refills once it has been emptied or reset.
    /// </summary>
    List<int> canUsePukers;
    /// <summary>
    /// Copy of VideoPukerDataMannager.nowBreausTingYongPukers, handed out in order, one per
    /// successful tingyong roll.
    /// </summary>
    List<int> tingyongPukers;
    /// <summary>
    /// Number of tingyong cards handed out since the last reset; it indexes both
    /// showTingYongProbalitiys and tingyongPukers.
    /// </summary>
    int _tingYongCount=0;
   
    public int GetPuker(int pukerIndex)
    {
        // A null or empty pile triggers a refill, so the first call needs no explicit setup.
        if (canUsePukers == null||canUsePukers.Count == 0)
        {
            ResetCanUsePuker();
        }
        // Each successful roll uses the next probability entry, so the Nth tingyong card is
        // offered with chance showTingYongProbalitiys[N-1]. Once the counter reaches the array
        // length, no more tingyong cards are offered until the next reset.
        if (tingyongPukers != null&&tingyongPukers.Count>0&&_tingYongCount<VideoPukerDataMannager.showTingYongProbalitiys.Length
            && _tingYongCount < VideoPukerDataMannager.showTingYongProbalitiys.Length
            && UnityEngine.Random.value < VideoPukerDataMannager.showTingYongProbalitiys[_tingYongCount])
        {
            _tingYongCount++;
            // The counter was already advanced, so subtracting 1 returns the card that matches the
            // probability just rolled.
            return tingyongPukers[_tingYongCount - 1];
        }
        // Taking from the end keeps RemoveAt cheap and never shifts the remaining cards.
        int p = canUsePukers[canUsePukers.Count - 1];
        canUsePukers.RemoveAt(canUsePukers.Count-1);
        return p;
    }

    public void ResetCanUsePuker()
    {
        // ToList builds new lists, so the processing below never reorders the static source
        // arrays.
        canUsePukers = VideoPokerManager.pukers.ToList();
        tingyongPukers = VideoPukerDataMannager.nowBreausTingYongPukers.ToList();
        _tingYongCount = 0;
        // The main pile goes through RandomConfuseList twice and the tingyong list once.
        CommonTools.RandomConfuseList(canUsePukers);
        CommonTools.RandomConfuseList(canUsePukers);
        CommonTools.RandomConfuseList(tingyongPukers);
    }

    public int[] GetDoublePuker()
    {
        // Random.Range with int arguments excludes the upper bound, so p1 is 4 to 11. This
        // guarantees at least two values below it (2 and 3 when p1 is 4) and at least two above it
        // up to 13 (12 and 13 when p1 is 11), so the [0] and [1] reads below are always in range.
        int p1 = UnityEngine.Random.Range(4, 12);
        List<int> puker1 = new List<int>();
        List<int> puker2 = new List<int>();
        for (int i = 2; i < p1; i++)
        {
            puker1.Add(i);
        }
        for (int i = p1 + 1; i < 14; i++)
        {
            puker2.Add(i);
        }
        CommonTools.RandomConfuseList(puker1);
        CommonTools.RandomConfuseList(puker2);
        // One card p1, two distinct values below it and two distinct values above it; with p1 = 6,
        // the lower pool is 2..5 and the upper pool is 7..13.
        int[] doublePuker = new int[] { p1, puker1[0], puker1[1], puker2[0], puker2[1] };
        CommonTools.RandomConfuseList(doublePuker, 1);
        // Each value becomes value*10 plus a random 1..4, so p1 = 6 ends up as 61, 62, 63 or 64.
        doublePuker = doublePuker.MyClone(b => b * 10 + UnityEngine.Random.Range(1, 5));
        return doublePuker;
    }

    /// <summary>
    /// The reward rule is picked at run time from rewardMethName, so renaming or removing any
    /// GetTimeBuyPlayTypeN breaks dispatch even though nothing calls it directly.
    /// </summary>
    public int GetRewardTimes(int[] pukers)
    {
        Type type = typeof(VideoPukerRewardManarger);
        // The parameter list { int[] } matches only the one-argument overloads, so the (int[],
        // int) versions of Type2 and Type4 are never picked here.
        var m = type.GetMethod(VideoPukerDataMannager.rewardMethName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
            | System.Reflection.BindingFlags.NonPublic
            , null, new Type[] { typeof(int[]) }, null);
        if (m == null)
        {
            // An unknown method name pays nothing instead of throwing.
            return 0;
        }
        object ret = m.Invoke(this, new object[] { pukers });
        return Convert.ToInt32(ret);
    }
    //Jacks or better
    private int GetTimeBuyPlayType1(int[] pukers)
    {
        // Hand code 1 is handed to GetJackBetterTimes, which returns 0 or 1; every other code is
        // returned unchanged.
        int times =VideoPokerManager.GetTypeTimes(pukers);
        if (times == 1)
        {
            return GetJackBetterTimes(pukers, times);
        }
        return times;
    } 
    /// <summary>
    /// nowTimes of -1 means "not computed yet"; callers that already know the code pass it in to
    /// avoid a second evaluation.
    /// </summary>
    private int GetTimeBuyPlayType2(int[] pukers,int nowTimes)
    {
        if (nowTimes == -1)
        {
            nowTimes = VideoPokerManager.GetTypeTimes(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        }
		
        // Codes are read modulo 20 so a code and that code plus 20 fall into the same band; for
        // example 25 gives 5, which is at most 8, and returns 25 % 10 - 2 = 3.
        if (nowTimes % 20 <= 2)
        {
            return 0;
        }
        if (nowTimes % 20 <= 8 )
        {
            return nowTimes % 10 - 2;
        }
        // 9 survives the modulo checks because 9 % 20 is 9, and so does 29, which is checked
        // further down.
        if (nowTimes == 9)  //KING
        {
            return 10;
        }

        // Four tingyong cards are checked before codes 10 and 29, so such a hand pays 9 whatever
        // its code is.
        int ceqCount = VideoPokerManager.GetTingYongCount(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        if (ceqCount == 4)  //4 KING
        {
            return 9;
        }
        if(nowTimes==10)  //KING 2
        {
            return 7;
        }
        if (nowTimes == 29)  //JOKER
        {
            return 8;
        }

        return 0;
    }
    private int GetTimeBuyPlayType2(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
       return GetTimeBuyPlayType2(pukers,times);
    } 
    private int GetTimeBuyPlayType3(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        // Here the modulo also applies to the empty-hand test, so both 1 and 21 go to
        // GetJackBetterTimes, and GetJackBetterTimes pays 1 directly for 21.
        if (times % 20 == 1) //空牌
        {
            return GetJackBetterTimes(pukers, times);
        }

        if (times % 20 <= 8 )
        {
            // Unlike Type2, the remainder is returned without subtracting 2, so 5 pays 5 and 25
            // also pays 5.
            return times % 20;
        }
        if (times == 29)  //JOKER
        {
            return 9;
        }
        if (times == 10)  //KING 2
        {
            return 10;
        }
        if (times == 9)  //KING
        {
            return 11;
        }
        return 0;
    }
    private int GetTimeBuyPlayType4(int[] pukers, int nowTimes)
    {
        if (nowTimes == -1)
        {
            nowTimes = VideoPokerManager.GetTypeTimes(pukers);
        }

        if (nowTimes == 1) //空牌
        {
            return GetJackBetterTimes(pukers, nowTimes);
        }
        // Codes 2 to 6 pay their own value; code 0 also falls here and pays 0.
        if (nowTimes <= 6)
        {
            return nowTimes;
        }
        if (nowTimes == 7)   //三条
        { 
            //判断水果冲关机会
            int sameCount = 0;
            // GetMaxSameCount writes the card of the largest group into its ref argument, so
            // leftPuker holds that card, not a count. The table then splits on its index: 5..13
            // gives 7, 2..4 gives 8 and 1 gives 9.
            VideoPokerManager.SortPukersNoTingYong(pukers);
            VideoPokerManager.GetMaxSameCount(pukers, ref sameCount);
            int leftPuker = sameCount;
            if (leftPuker.GetPukerIndex() >= 5 && leftPuker.GetPukerIndex() <= 13)
            {
                return 7;
            }
            else if (leftPuker.GetPukerIndex() >= 2 && leftPuker.GetPukerIndex() <= 4)
            {
                return 8;
            }
            else if (leftPuker.GetPukerIndex() == 1)
            {
                return 9;
            }

        }
        // A code-7 hand whose index matches none of the ranges above falls through to here and
        // ends with 0.
        if (nowTimes == 8)  //KING 2
        {
            return 10;
        }
        if (nowTimes == 9) //KING
        {
            return 11;
        }

        return 0;
    }
    private int GetTimeBuyPlayType4(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        return GetTimeBuyPlayType4(pukers, times);
    } 
    /// <summary>
    /// Codes 1 to 6, 8 and 9 are handled first; every other code, including 7, is split by the
    /// repeated card below.
    /// </summary>
    private int GetTimeBuyPlayType5(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        if (times == 1) //空牌
        {
            return GetJackBetterTimes(pukers, times);
        }
        if (times <= 6)
        {
            return times;
        }
        if (times == 8)  //KING 2
        {
            return 12;
        }
        if (times == 9) //KING
        {
            return 13;
        }
        int sameCount = 0;
        VideoPokerManager.SortPukersNoTingYong(pukers);
        VideoPokerManager.GetMaxSameCount(pukers, ref sameCount);
        int leftPuker = sameCount;
        // Repeated index 2..10 pays 7. Index 11..13 pays 9 when the first card left after
        // RemoveAtPuker has index 1 or 11..13, and 8 otherwise. Index 1 pays 11 with a leftover of
        // 11..13, and 10 otherwise.
        if (leftPuker.GetPukerIndex() >= 2 && leftPuker.GetPukerIndex() <= 10)
        {
            //水果冲关
            return 7;
        }
        else
        {
            List<int> canUse = pukers.ToList();
            canUse.RemoveAtPuker(sameCount);
            if (sameCount.GetPukerIndex() >= 11 && sameCount.GetPukerIndex() <= 13)
            {
                if ((canUse[0].GetPukerIndex() >= 11 && canUse[0].GetPukerIndex() <= 13) || canUse[0].GetPukerIndex() == 1)
                    return 9;
                else
                    return 8;
            }
            else if (sameCount.GetPukerIndex() == 1)
            {
                if (canUse[0].GetPukerIndex() >= 11 && canUse[0].GetPukerIndex() <= 13)
                {
                    return 11;
                }
                else
                {
                    return 10;
                }
            }
        }

        // Only reached when the repeated card's index is outside 1..13.
        return times;
    }
    /// <summary>
    /// Builds on Type23: results below 7 are kept, results above 7 move up by one (Type23's 12
    /// becomes 13), and 7 is split again below.
    /// </summary>
    private int GetTimeBuyPlayType6(int[] pukers)
    {
        int times = GetTimeBuyPlayType23(pukers);
        if (times < 7)
        {
            return times;
        }
        else if (times>7)
        {
            return times + 1;
        }
        else
        {
            //判断水果冲关机会
            int sameCount = 0;
            VideoPokerManager.SortPukersNoTingYong(pukers);
            VideoPokerManager.GetMaxSameCount(pukers, ref sameCount);
            int leftPuker = sameCount;
            if (leftPuker.GetPukerIndex() >= 5 && leftPuker.GetPukerIndex() <= 13)
            {
                List<int> canUse = pukers.ToList();
                canUse.RemoveAtPuker(sameCount);
                // A repeated card of index 5..13 with a first leftover of index 1 pays 8 instead
                // of 7.
                if (canUse[0].GetPukerIndex() == 1)
                {
                    return 8;
                }
                return 7;
            }
            else
            {
                return times;
            }
        }
    }
    private int GetTimeBuyPlayType7(int[] pukers)
    {
        // Counts how many of the hand's cards are in the current tingyong set; this decides the
        // special cases before the normal code table is used.
        int ceqCount = VideoPokerManager.GetTingYongCount(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        if (ceqCount == 5 || ceqCount == 4)
        {
            int maxSamePuker = 0;
            VideoPokerManager.SortPukersNoTingYong(pukers);
            int maxSameCount = VideoPokerManager.GetMaxSameCount(pukers, ref maxSamePuker);
            // Three cards of index 16 with a first leftover of index 15 pay 11, and without that
            // leftover they pay 9. Five tingyong cards not matching this pay 8, and four fall
            // through to the table below.
            if (maxSamePuker.GetPukerIndex() == 16 && maxSameCount == 3)
            {
                List<int> canUse = pukers.ToList();
                canUse.RemoveAtPuker(maxSamePuker);
                if (canUse[0].GetPukerIndex() == 15)
                {
                    return 11;  //PROGRESSIVE RFLUSH
                }
                return 9;  //JOKER
            }
            if (ceqCount == 5)
            {
                return 8;  //ROYAL FLUSH
            }
        }

        int times = VideoPokerManager.GetTypeTimes(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        // Same band table as Type2, except that there is no four-tingyong override before codes 10
        // and 29.
        if (times % 20 <= 2)
        {
            return 0;
        }
        if (times % 20 <= 8)
        {
            return times % 10 - 2;
        }
        if (times == 9)  //KING
        {
            return 10;
        }
        if (times == 10)  //KING 2
        {
            return 7;
        }
        if (times == 29)  //JOKER
        {
            return 8;
        }
        return 0;
    }
    private int GetTimeBuyPlayType8(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        // Every code except 7 reuses Type4 with the code already computed, which avoids a second
        // GetTypeTimes call.
        if (times != 7)   //兼顾水果冲关
        {
            return GetTimeBuyPlayType4(pukers, times);
        }
        else
        {
            int sameCount = 0;
            VideoPokerManager.SortPukersNoTingYong(pukers);
            VideoPokerManager.GetMaxSameCount(pukers, ref sameCount);
            int leftPuker = sameCount;
            // Repeated index 2..10 pays 7, 11..13 pays 8, 1 pays 9, and anything else pays 0.
            if (leftPuker.GetPukerIndex() >= 2 && leftPuker.GetPukerIndex() <= 10)
            {
                return 7;
            }
            else if (leftPuker.GetPukerIndex() >= 11 && leftPuker.GetPukerIndex() <= 13)
            {
                return 8;
            }
            else if (leftPuker.GetPukerIndex() == 1)
            {
                return 9;
            }
            return 0;
        }
    }
    private int GetTimeBuyPlayType9(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        if (times != 7)   //兼顾水果冲关
        {
            return GetTimeBuyPlayType4(pukers, times);
        }
        else
        {
            int sameCount = 0;
            VideoPokerManager.SortPukersNoTingYong(pukers);
            VideoPokerManager.GetMaxSameCount(pukers, ref sameCount);
            int leftPuker = sameCount;
            // Same split as the code-7 branch of Type4: index 5..13 gives 7, 2..4 gives 8 and 1
            // gives 9.
            if (leftPuker.GetPukerIndex() >= 5 && leftPuker.GetPukerIndex() <= 13)
            {
                return 7;
            }
            else if (leftPuker.GetPukerIndex() >= 2 && leftPuker.GetPukerIndex() <= 4)
            {
                return 8;
            }
            else if (leftPuker.GetPukerIndex() == 1)
            {
                return 9;
            }
            return 0;
        }
    }
    private int GetTimeBuyPlayType10(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        if (times == 9)
        {
            return 10;
        }
        if (times == 8)
        {
            // After sorting, pukers[0] decides the payout: index 2 pays 9, anything else pays 8.
            VideoPokerManager.SortPukersNoTingYong(pukers);
            if (pukers[0].GetPukerIndex() == 2)
            {
                return 9;
            }
            return 8;
        }
        if (times == 1) //空牌
        {
            return GetJackBetterTimes(pukers, times);
        }
        return times;
    }
    private int GetTimeBuyPlayType11(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        // Uses the same band table as Type2 for codes whose remainder modulo 20 is 8 or less, but
        // pays 13 for code 9.
        if (times % 20 <= 2 )
        {
            return 0;
        }
        if (times % 20 <= 8 )
        {
            return times % 10 -2;
        }
        if (times == 9)  //JOKER
        {
            return 13;
        }

        int ceqCount = VideoPokerManager.GetTingYongCount(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        if (ceqCount == 4)  //JOKER（4）张全中
        {
            // With four tingyong cards, the first card left after removing the largest group
            // decides: index 1 pays 12, anything else 11.
            int[] lefts = RemoveMaxSamePuker(pukers);
            if (lefts[0].GetPukerIndex() == 1)
            {
                return 12;  //PROGRESSIVE RFLUSH（4）
            }
            return 11; //JOKER（4）
        }
        if (times == 10)  //KING 
        {
            // For code 10, the first non-tingyong card sets the payout: index 1 gives 9, 3..5
            // gives 8, 6..13 gives 7 and 2 gives 5. Any other index falls through and ends with 0.
            int[] lefts = GetNoTingYongPukers(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
            if (lefts[0].GetPukerIndex() == 1)
            {
                return 9;  //KING 2
            }
            if (lefts[0].GetPukerIndex() >= 3 && lefts[0].GetPukerIndex() <= 5)
            {
                return 8;  //KING
            }
            if (lefts[0].GetPukerIndex() >= 6 && lefts[0].GetPukerIndex() <= 13)
            {
                return 7;  //KING
            }
            if (lefts[0].GetPukerIndex() == 2)
            {
                return 5;  //KING
            }
        }
        if (times == 29)  //JOKER
        {
            return 10;
        }
        return 0;
    }
    private int GetTimeBuyPlayType12(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        if (times % 20 <= 2)
        {
            return 0;
        }
        if (times % 20 <= 8)
        {
            return times % 10 - 2;
        }
        if (times == 9)  //JOKER
        {
            return 12;
        }
        int ceqCount = VideoPokerManager.GetTingYongCount(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        if (ceqCount == 4)  //JOKER（4）张全中
        {
            int[] lefts = RemoveMaxSamePuker(pukers);
            if (lefts[0].GetPukerIndex() == 1)
            {
                return 11;  //PROGRESSIVE RFLUSH（4）
            }
            return 10;//JOKER（4）
        }
        // ceqCount was computed above, so code 10 with exactly one tingyong card pays 9 and any
        // other count pays 7.
        if (times == 10)  //KING 2
        {
            if (ceqCount == 1)
            {
                return 9;  //KING 2（1）
            }
            return 7;  //KING 2（3）
        }
        if (times == 29)  //JOKER
        {
            return 8;
        }
        // Unlike Type11, a code matching none of the cases is returned as is instead of 0.
        return times;
    }
    private int GetTimeBuyPlayType13(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        // Codes up to 6 go through Type4, so code 1 still goes through the jacks-or-better check.
        if (times <= 6)
        {
            return GetTimeBuyPlayType4(pukers, times);
        }
        if (times == 8)  //KING 2
        {
            return 11;
        }
        if (times == 9) //KING
        {
            return 12;
        }
        if (times == 7)    //三条
        { 
            // Repeated index 5..10 pays 7, 2..4 pays 8, 11..13 pays 9 and 1 pays 10; any other
            // index returns the code 7 itself.
            int max = GetMaxSmameCountPuker(pukers);

            //判断水果冲关机会
            if (max.GetPukerIndex() >= 5 && max.GetPukerIndex() <= 10)
            {
                return 7;
            }
            else if (max.GetPukerIndex() >= 2 && max.GetPukerIndex() <= 4)
            {
                return 8;
            }
            else if (max.GetPukerIndex() >= 11 && max.GetPukerIndex() <= 13)
            {
                return 9;
            }
            else if (max.GetPukerIndex() == 1)
            {
                return 10;
            }
        }
        return times;
    }
    private int GetTimeBuyPlayType14(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        if (times <= 6)
        {
            return GetTimeBuyPlayType4(pukers, times);
        }
        if (times == 8)  //KING 2
        {
            return 14;
        }
        if (times == 9) //KING
        {
            return 15;
        }
        if (times == 7)    //三条
        { 
           
            int max=GetMaxSmameCountPuker(pukers);
            // RemoveMaxSamePuker sorts the hand and returns the cards outside the largest group,
            // so leftPuker[0] is the first of those after sorting.
            int[] leftPuker = RemoveMaxSamePuker(pukers);
            //判断水果冲关机会
            if (max.GetPukerIndex() >= 5 && max.GetPukerIndex() <= 10)
            {
                return 7;
            }
            if (max.GetPukerIndex() == 1)
            {
                // With repeated index 1, the kicker decides: 2..4 pays 13, 11..13 pays 12, and
                // anything else pays 9.
                if (leftPuker[0].GetPukerIndex() >= 2 && leftPuker[0].GetPukerIndex() <= 4)
                {
                    return 13;
                }
                if (leftPuker[0].GetPukerIndex() >= 11 && leftPuker[0].GetPukerIndex() <= 13)
                {
                    return 12;
                }
                return 9;
            }
            if (max.GetPukerIndex() >= 2 && max.GetPukerIndex() <= 4)
            {
                // With repeated index 2..4, a first leftover of index 1..4 pays 11 and anything
                // else pays 8; with index 11..13, a first leftover of index 1 or 11..13 pays 10.
                if (leftPuker[0].GetPukerIndex() >= 1 && leftPuker[0].GetPukerIndex() <= 4)
                {
                    return 11;
                }
                return 8;
            }
            if (max.GetPukerIndex() >= 11 && max.GetPukerIndex() <= 13)
            {
                if (leftPuker[0].GetPukerIndex() == 1 || (leftPuker[0].GetPukerIndex() >= 11 && leftPuker[0].GetPukerIndex() <= 13))
                {
                    return 10;
                }
            }
            // Every code-7 hand not matched above pays 7, including repeated index 11..13 with a
            // low kicker.
            return 7;
        }
        return times;
    }
    private int GetTimeBuyPlayType15(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        if (times <= 6)
        {
            return GetTimeBuyPlayType4(pukers, times);
        }
        if (times == 8)  //KING 2
        {
            return 10;
        }
        if (times == 9) //KING
        {
            return 11;
        }
        if (times == 7)    //三条
        {
            int max = GetMaxSmameCountPuker(pukers);
            // Code 7 pays 7, 8 or 9 by the repeated card's index band: 2..10, 11..13 or 1.
            if (max.GetPukerIndex() >= 2 && max.GetPukerIndex() <= 10)
            {
                return 7;
            }
            if (max.GetPukerIndex() >= 11 && max.GetPukerIndex() <= 13)
            {
                return 8;
            }
            if (max.GetPukerIndex() == 1)
            {
                return 9;
            }
        }
        return times;
    }
    private int GetTimeBuyPlayType16(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        if (times <= 6)
        {
            return GetTimeBuyPlayType4(pukers, times);
        }
        if (times == 8)  //KING 2
        {
            return 12;
        }
        if (times == 9) //KING
        {
            return 13;
        }
        if (times == 7)    //三条
        {

            int max = GetMaxSmameCountPuker(pukers);
            int[] leftPuker = RemoveMaxSamePuker(pukers);
            //判断水果冲关机会
            if (max.GetPukerIndex() >= 5 && max.GetPukerIndex() <= 10)
            {
                return 7;
            }
            // Repeated index 1 pays 11 with a leftover of index 11..13, and 9 otherwise. Repeated
            // index 11..13 pays 10 with a leftover of index 1 or 11..13, and 8 otherwise.
            if (max.GetPukerIndex() == 1)
            {
                if (leftPuker[0].GetPukerIndex() >= 11 && leftPuker[0].GetPukerIndex() <= 13)
                {
                    return 11;
                }
                return 9;
            }
            if (max.GetPukerIndex() >= 11 && max.GetPukerIndex() <= 13)
            {
                if (leftPuker[0].GetPukerIndex() == 1 || (leftPuker[0].GetPukerIndex() >= 11 && leftPuker[0].GetPukerIndex() <= 13))
                {
                    return 10;
                }
                return 8;
            }
            return 7;
        }
        return times;
    }
    private int GetTimeBuyPlayType17(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        // Codes whose remainder modulo 20 is 8 or less go to Type2 with the code already known, so
        // its -1 path is skipped.
        if (times % 20 <= 8 )  //KING以下，KING 2，KING以上（包括光面）
        {
            return GetTimeBuyPlayType2(pukers,times);
        }
        if (times == 9)  //JOKER
        {
            return 13;
        }
        int ceqCount = VideoPokerManager.GetTingYongCount(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
        if (ceqCount >= 4)  //4张及以上JOKER
        {
            List<int> lefts = pukers.ToList();
            // ExceptList removes the tingyong cards from the copy. The Count check covers a hand
            // made only of tingyong cards, where nothing is left to read.
            CommonTools.ExceptList(lefts, VideoPukerDataMannager.nowBreausTingYongPukers.ToList());
            if (lefts.Count > 0 && lefts[0].GetPukerIndex() == 1)  //4张及以上JOKER&KING
            {
                return 12; //PROGRESSIVE RFLUSH（包含4张及以上）
            }
            return 11; //JOKER（包含4张及以上）
        }
        if (times == 29)  //JOKER
        {
            return 10;
        }
        if (times == 10)  //KING 2
        {
            // Sorting with the tingyong set comes first so GetNoTingYongPukers can return the
            // non-tingyong cards for ceqCount.
            VideoPokerManager.SortHaveTingYongPukers(pukers, VideoPukerDataMannager.nowBreausTingYongPukers);
            int[] leftPuker = VideoPokerManager.GetNoTingYongPukers(pukers, ceqCount);

            if (leftPuker[0].GetPukerIndex() >= 6 && leftPuker[0].GetPukerIndex() <= 13)
            {
                return 7; //KING 2
            }
            if (leftPuker[0].GetPukerIndex() >= 3 && leftPuker[0].GetPukerIndex() <= 5)
            {
                return 8; //KING 2
            }
            if (leftPuker[0].GetPukerIndex() == 1)
            {
                return 9; //KING 2
            }
            // Reached when the first non-tingyong card has index 2, or any index outside the
            // ranges checked above.
            return 10;
        }
        return times;
    }
    private int GetTimeBuyPlayType18(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        if (times <= 6)
        {
            return GetTimeBuyPlayType4(pukers, times);
        }
        if (times == 8)  //KING 2
        {
            return 10;
        }
        if (times == 9) //KING
        {
            return 11;
        }
        if (times == 7)    //三条
        {
            int max = GetMaxSmameCountPuker(pukers);
            // Code 7 pays 9 when the repeated card's index is 1 or 8, 8 when it is 7, and 7 for
            // every other index.
            if (max.GetPukerIndex() == 1 || max.GetPukerIndex() == 8)
            {
                return 9;
            }
            if (max.GetPukerIndex() == 7)
            {
                return 8;
            }
            return 7;
        }
        return times;
    }
    private int GetTimeBuyPlayType19(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        if (times == 1) //空牌
        {
            return GetJackBetterTimes(pukers,times);
        }
        if (times == 2)  //对子
        {
            return times;
        }
        // Codes 4 to 6 move up by one (4 pays 5); code 3 is handled after the repeated card is
        // found.
        if (times>3 && times <= 6)
        {
            return times+1;
        }
        if (times == 8)  //KING 2
        {
            return 10;
        }
        if (times == 9) //KING
        {
            return 11;
        }
        // Found once here and used by both the code-3 and the code-7 branches: index 1 raises 3 to
        // 4 and pays 9 instead of 8 for code 7.
        int max = GetMaxSmameCountPuker(pukers);

        if (times == 3)  //两对
        {
            if (max.GetPukerIndex() == 1)
            {
                return 4;
            }
            return 3;
        }  
        if (times == 7)    //三条
        {
            if (max.GetPukerIndex() == 1)
            {
                return 9;
            }
            return 8;
        }
        return times;
    }
    private int GetTimeBuyPlayType20(int[] pukers)
    {
        // Type3's table shifted down by one and floored at 0, so 5 becomes 4 and 1 becomes 0.
        int times = GetTimeBuyPlayType3(pukers);
        if (times <= 1)
        {
            return 0;
        }
        return times - 1;
    }

    private int GetTimeBuyPlayType23(int[] pukers)
    {
        int times = VideoPokerManager.GetTypeTimes(pukers);
        // Codes below 7 pay their own value. 8 pays 12 and 9 pays 13; code 7 and codes above 9 are
        // split by the repeated card.
        if (times < 7)
        {
            return times;
        }
        if (times == 8)  //KING 2
        {
            return 12;
        }
        if (times == 9) //KING
        {
            return 13;
        }
        //判断水果冲关机会
        int sameCount = 0;
        VideoPokerManager.SortPukersNoTingYong(pukers);
        VideoPokerManager.GetMaxSameCount(pukers, ref sameCount);
        int leftPuker = sameCount;
        // Repeated index 5..13 pays 7. Index 2..4 pays 10 with a first leftover of index 1..4, and
        // 8 otherwise. Index 1 pays 11 with such a leftover, and 9 otherwise.
        if (leftPuker.GetPukerIndex() >= 5 && leftPuker.GetPukerIndex() <= 13)
        {
            return 7;
        }
        else
        {      
            List<int> canUse = pukers.ToList();
            canUse.RemoveAtPuker(sameCount);
            if (sameCount.GetPukerIndex() >= 2 && sameCount.GetPukerIndex() <= 4)
            {
                if (canUse[0].GetPukerIndex() == 2 || canUse[0].GetPukerIndex() == 3 || canUse[0].GetPukerIndex() == 4 || canUse[0].GetPukerIndex() == 1)
                    return 10;
                else
                    return 8;
            }
            else if (sameCount.GetPukerIndex() == 1)
            {
                if (canUse[0].GetPukerIndex() == 2 || canUse[0].GetPukerIndex() == 3 || canUse[0].GetPukerIndex() == 4 || canUse[0].GetPukerIndex() == 1)
                {
                    return 11;
                }
                else
                {
                    return 9;
                }

            }
        }

        // Only reached when the repeated card's index is outside 1..13.
        return times;
    }

    /// <summary>
    /// Returns 1 or 0: the hand must share an index with jackBetterContantPukers; then code 21
    /// passes at once, and otherwise the card of the largest group must itself be in that set.
    /// </summary>
    private int GetJackBetterTimes(int[] pukers,int nowTimes)
    {
        if (pukers.ToPukerIndex().IntersectAB(VideoPukerDataMannager.jackBetterContantPukers))
        {
            if (nowTimes == 21)
            {
                return 1;
            }
            int sameCount = 0;
            VideoPokerManager.SortPukersNoTingYong(pukers);
            VideoPokerManager.GetMaxSameCount(pukers, ref sameCount);
            if (VideoPukerDataMannager.jackBetterContantPukers.IntersectAB(new int[] { sameCount }.ToPukerIndex()))
            {
                return 1;
            }
        }
        return 0;
    }
    /// <summary>
    /// Returns the card of the largest group that GetMaxSameCount writes into its ref argument,
    /// after sorting the hand.
    /// </summary>
    private int GetMaxSmameCountPuker(int[] pukers)
    {
        int max = 0;
        VideoPokerManager.SortPukersNoTingYong(pukers);
        VideoPokerManager.GetMaxSameCount(pukers, ref max);
        return max;
    }
    /// <summary>
    /// Counterpart of GetMaxSmameCountPuker that returns the group size instead of the card.
    /// </summary>
    private int GetMaxSamePukerCount(int[] pukers)
    {
        int max = 0;
        VideoPokerManager.SortPukersNoTingYong(pukers);
        return VideoPokerManager.GetMaxSameCount(pukers, ref max);
    }

    //剔除相同的最大牌,未实际剔除，返回数组
    private int[] RemoveMaxSamePuker(int[] pukers)
    {
        int max = 0;
        VideoPokerManager.SortPukersNoTingYong(pukers);
        int sameCount = VideoPokerManager.GetMaxSameCount(pukers, ref max);
        // With no group found, the input array itself is returned instead of a copy.
        if (sameCount == 0)
        {
            return pukers;
        }
        List<int> canUse = pukers.ToList();
        canUse.RemoveAtPuker(max);
        return canUse.ToArray();
    }

    //剔除听牌牌,未实际剔除，返回数组
    private int[] GetNoTingYongPukers(int[] pukers, int[] tingyong)
    {
        // The hand must be sorted with the tingyong set before GetNoTingYongPukers can use the
        // count to split it.
        VideoPokerManager.SortHaveTingYongPukers(pukers, tingyong);
        int ceqCount = VideoPokerManager.GetTingYongCount(pukers, tingyong);
        return VideoPokerManager.GetNoTingYongPukers(pukers, ceqCount);
    }
}
