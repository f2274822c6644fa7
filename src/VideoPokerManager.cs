/*
 * Scores five-card video poker hands and supplies card sprites and the 52-card deck, with
 * extension methods on the int card encoding. Each card is rank*10 + suit, with rank 1 to 13 and
 * suit 1 to 4, so 124 is rank 12, suit 4; PukerExtent splits and compares these values.
 * GetTypeTimes sorts the hand in place in ascending order, measures its longest run of equal
 * ranks, and then sends it to the pair-based checks or to the straight and flush checks. The
 * overload that takes wild cards first moves the wilds to the end, strips them, scores the
 * remaining cards and adjusts the result by the wild count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class VideoPokerManager
{
    /// <summary>
    /// 获取扑克牌的图片
    /// </summary>
    /// <param name="puker"></param>
    public static Sprite GetPukerSprite(int puker)
    {
        // Builds the asset name from the rank and a suit letter, so 124 gives
        // "Sprite/VideoPuker/Poker/12_d"; a suit outside 1 to 4 leaves the name ending in "_".
        string spriteName = "Sprite/VideoPuker/Poker/" + PukerExtent.GetPukerIndex(puker) + "_" + TypeToIndex(PukerExtent.GetPukerType(puker));
        return SingleObject<ResourceManager>.instance.LoadAsset<Sprite>("puker", spriteName);
    }
    /// <summary>
    /// 花色转换为图片名后缀
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    static string TypeToIndex(int type)
    {
        switch (type)
        {
            case 1:
                return "a";
            case 2:
                return "b";
            case 3:
                return "c";
            case 4:
                return "d";
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// 缓存的整副牌
    /// </summary>
    static int[] _sPukers = null;
    /// <summary>
    /// 获取总牌
    /// </summary>
    public static int[] pukers
    {
        // Builds the deck once and then returns the same cached array on every call, so a caller
        // that sorts or shuffles it in place changes the deck for every other caller.
        get
        {
            if (_sPukers!=null)
            {
                return _sPukers;
            }
            _sPukers = CreatePuker();
            return _sPukers;
        }
    }
    /// <summary>
    /// 创建扑克牌
    /// </summary>
    /// <returns></returns>
    static int[] CreatePuker()
    {
        List<int> pukers = CreateNumberPuker();
        return pukers.ToArray();
    }
    /// <summary>
    /// 生成数字牌
    /// </summary>
    /// <returns></returns>
    static List<int> CreateNumberPuker()
    {
        List<int> pukers = new List<int>();

        // Ranks 1 to 13 times suits 1 to 4 give 52 values from 11 to 134 in rank-major order: 11,
        // 12, 13, 14, 21, and so on.
        for (int i = 1; i < 14; i++)
        {
            for (int j = 1; j < 5; j++)
            {
                pukers.Add(i * 10 + j);
            }
        }
        return pukers;
    }

    /// <summary>
    /// 特殊牌
    /// </summary>
    public static  int[] jokerPukers = new int[] { 152 };
    /// <summary>
    /// The joker 152 and the wild cards 161 to 164 lie above the regular range, so GetPukerIndex
    /// gives them ranks 15 and 16.
    /// </summary>
    public static  int[] wildPukers = new int[] { 161, 162, 163, 164 };
    public static  int[] wildAndJokerPukes = new int[] { 161, 162, 163, 164, 152 };

    /// <summary>
    /// 得到传进扑克牌的倍数
    /// </summary>
    /// <param name="pukers"></param>
    public static int GetTypeTimes(int[] pukers)
    {
        // The comparator swaps when the earlier card is larger, so the caller's array ends up
        // ascending by value. This groups equal ranks next to each other and puts rank 1 first,
        // and every check below relies on that order.
        SortPukers(pukers, (a, b) => a > b);
        int maxSameNumPuker //对数中较大的那个
            = 0;
        // maxSameCount counts equal adjacent pairs in the longest run: 1 for two cards of a rank,
        // 2 for three, 3 for four.
        int maxSameCount = GetMaxSameCount(pukers, ref maxSameNumPuker);//查询获取到牌中对数最多的那一堆和其中最大的那张牌
        if (maxSameCount > 0)//有相同对子
        {
            return CheckHaveSameCount(pukers, maxSameCount, maxSameNumPuker);
        }
        return CheckNoSameCount(pukers);
    }

    public static void SortPukersNoTingYong(int[] pukers)
    {
        SortPukers(pukers, (a, b) => a > b);
    }

    /// <summary>
    /// 排序牌
    /// </summary>
    /// <param name="pukers"></param>
    /// <param name="compreMath"></param>
    public static void SortPukers(int[] pukers, Func<int, int, bool> compreMath)
    {
        if (pukers == null || pukers.Length < 1)
        {
            return;
        }

        // An exchange sort: each slot i is compared with every later slot and swapped whenever
        // compreMath returns true, so the comparator means "these two should change places"; five
        // cards take ten comparisons.
        for (int i = 0; i < pukers.Length - 1; i++)
        {
            for (int j = i + 1; j < pukers.Length; j++)
            {
                if (compreMath(pukers[i], pukers[j]))
                {
                    CommonTools.Swap(pukers, i, j);
                }
            }
        }
    }

    /// <summary>
    /// 查询最多的一堆有重复牌
    /// </summary>
    /// <param name="pukers"></param>
    public static int GetMaxSameCount(int[] pukers,ref int puker)
    {
        int nowCount = 0;//当前最多重复的总数
        int picount = 0;
        // Walks the adjacent pairs of the sorted hand. Equal ranks extend the current run, and a
        // break records the run in picount and puker when it beats the best so far. For example,
        // with [21, 22, 53, 71, 112], 21 and 22 match, the break at 22/53 sets picount to 1 and
        // puker to 22, nothing else matches, and the method returns 1.
        for (int i = 0; i < pukers.Length - 1; i++)
        {
            if (PukerExtent.IsPukerEquel(pukers[i], pukers[i + 1]))
            {
                nowCount++;
            }
            else if (nowCount > picount)
            {
                picount = nowCount;
                puker = pukers[i];
                nowCount = 0;
            }
        }
        // A run that reaches the last card never meets a break inside the loop, so it is recorded
        // here with the last card as puker.
        if (nowCount > picount)
        {
            picount = nowCount;
            puker = pukers[pukers.Length - 1];
        }
        return picount;
    }
    /// <summary>
    /// 查有相同数的牌
    /// </summary>
    /// <param name="pukers"></param>
    /// <param name="sameCount"></param>
    private static int CheckHaveSameCount(int[] pukers, int sameCount,int samePuker)
    {
        // Returns 7 for four cards of one rank, 6 or 3 for three of a rank depending on
        // IsFullhouse, 2 for two pairs, 1 for a single pair of rank 10 or higher or of rank 1, and
        // 0 otherwise.
        if (sameCount == 3)//四个一样
        {
            return 7;
        }
        else if (sameCount == 2)
        {
            //葫芦
            if (IsFullhouse(pukers,samePuker))
            {
                return 6;
            }
            //三条
            return 3;
        }
        else if (sameCount == 1)
        {
            //两对
            if (IsTwopairs(pukers,samePuker))
            {
                return 2;
            }
           //就对子
            if (samePuker.GetPukerIndex() >= 10 || samePuker.GetPukerIndex()== 1)
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// 判读是不是葫芦
    /// </summary>
    /// <param name="pukers"></param>
    /// <param name="samePuker"></param>
    /// <returns></returns>
    private static bool IsFullhouse(int[] pukers, int samePuker)
    {
        // Works on a copy because RemoveAtPuker deletes in place. Dropping all three cards of
        // samePuker's rank from five leaves two, and the hand qualifies when those two share a
        // rank.
        List<int> checkPukers = pukers.ToList();
        checkPukers.RemoveAtPuker(samePuker);
        
        return checkPukers[0].IsPukerEquel(checkPukers[1]);
    }
    /// <summary>
    /// 判读是不是两对
    /// </summary>
    /// <param name="pukers"></param>
    /// <param name="samePuker"></param>
    /// <returns></returns>
    private static bool IsTwopairs(int[] pukers, int samePuker)
    {
        List<int> checkPukers = pukers.ToList();
        // Removes every card of the known pair's rank and then looks for equal ranks among the
        // three cards left; a nonzero count means there is a second pair.
        checkPukers.RemoveAtPuker(samePuker);
        int newSamePuker = 0;
        int mex = GetMaxSameCount(checkPukers.ToArray(), ref newSamePuker);
        if (mex == 0)
        {
            return false;//另外不是一对
        }
        return true;
    }

    /// <summary>
    /// 没有相同牌的
    /// </summary>
    /// <param name="pukers"></param>
    /// <returns></returns>
    static int CheckNoSameCount(int[] pukers)
    {
        int maxPpker=0;
        // maxPpker receives the top card of a straight, which IsStraight sets to the rank 1 card
        // only for 10, 11, 12, 13, 1.
        bool istriaght = IsStraight(pukers,ref maxPpker);
        bool isflush = IsFlush(pukers);
        if (!isflush && !istriaght)
        {
            return 0;
        }
        // A straight flush returns 9 when that top card has rank 1 and 8 otherwise; a flush alone
        // gives 5 and a straight alone gives 4.
        if (isflush && istriaght)
        {
            if (maxPpker.GetPukerIndex() == 1)
            {
                return 9;
            }
            return 8;
        }

        if (isflush)
        {
            return 5;
        }
        if (istriaght)
        {
            return 4;
        }
        return 0;
    }
    /// <summary>
    /// 是不是顺子
    /// </summary>
    /// <param name="pukers"></param>
    /// <returns></returns>
    static bool IsStraight(int[] pukers, ref int maxPuker)
    {
        /**
         * 检查后四张点数是否连续
         */
        for (int i = 1; i < pukers.Length - 1; i++)
        {
            // Needs an ascending five-card hand. Cards 1 to 4 must each step up by one rank, and
            // card 0 is checked separately so that rank 1 can sit either below 2 or above 13.
            if (pukers[i].GetPukerIndex() + 1 != (pukers[i + 1].GetPukerIndex()))
            {
                return false;
            }
        }

        if (pukers[0].GetPukerIndex() + 1 == pukers[1].GetPukerIndex())
        {
            maxPuker = pukers[4];
            return true;
        }
        //如果是10~A顺子
        if (pukers[4].GetPukerIndex() == 13 && pukers[0].GetPukerIndex() == 1)
        {
            maxPuker = pukers[0];
            return true;
        }

        return false;
    }

    /// <summary>
    /// 是否是同花
    /// </summary>
    /// <param name="pukers"></param>
    static bool IsFlush(int[] pukers)
    {
        for (int i = 0; i < pukers.Length - 1; i++)
        {
            if (pukers[i].GetPukerType() != pukers[i + 1].GetPukerType())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 排序有听用牌的序列
    /// </summary>
    /// <param name="pukers"></param>
    /// <param name="tingyong"></param>
    public static void SortHaveTingYongPukers(int[] pukers, int[] tingyong)
    {
        // The comparator swaps whenever the earlier card is wild and never when only the later one
        // is, so wild cards move to the end while the others stay ascending in front.
        // GetNoTingYongPukers relies on this to cut the wilds off the tail.
        SortPukers(pukers, (a, b) =>
        {
            if (tingyong != null)
            {
                if (Array.IndexOf(tingyong, a) != -1)
                {
                    return true;
                }
                if (Array.IndexOf(tingyong, b) != -1)
                {
                    return false;
                }
            }
            return a > b;
        });
    }

    /// <summary>
    /// 获取有听用牌的倍数
    /// </summary>
    /// <param name="pukers"></param>
    /// <param name="tingyong"></param>
    /// <returns></returns>
    public static int GetTypeTimes(int[] pukers, int[] tingyong)
    {
        // tingyong must not be null, because Array.IndexOf throws on a null array. A hand with no
        // wild cards goes through the plain scoring and gets its values.
        int mytingyongCount = GetTingYongCount(pukers, tingyong);
        if (mytingyongCount == 0)
        {
            return GetTypeTimes(pukers);
        }
        SortHaveTingYongPukers(pukers, tingyong);
        return TingYongGetTypeTimes(pukers, tingyong, mytingyongCount);
    }
    /// <summary>
    /// 返回该牌有几个听用牌
    /// </summary>
    /// <param name="pukers"></param>
    /// <param name="tingyong"></param>
    public static int GetTingYongCount(int[] pukers, int[] tingyong)
    {
        int myTIngYongCount = 0;
        for (int i = 0; i < pukers.Length; i++)
        {
            if (Array.IndexOf(tingyong, pukers[i]) != -1)
            {
                myTIngYongCount++;
            }
        }
        return myTIngYongCount;
    }
    /// <summary>
    /// 获取没有听用牌的牌
    /// </summary>
    /// <param name="sortedPukers"></param>
    /// <param name="tingyongCount"></param>
    /// <returns></returns>
    public static int[] GetNoTingYongPukers(int[] sortedPukers, int tingyongCount)
    {
        // Expects the order from SortHaveTingYongPukers: it drops the last tingyongCount entries
        // without checking that they are wild. It works on a copy, so sortedPukers is left
        // unchanged.
        List<int> noTingYongpukers = sortedPukers.ToList();
        if (tingyongCount > 0)
        {
            noTingYongpukers.RemoveRange(noTingYongpukers.Count - tingyongCount, tingyongCount);
        }
        return noTingYongpukers.ToArray();
    }
    /// <summary>
    /// 获取有听用牌时的倍数
    /// </summary>
    /// <param name="sortedPukers"></param>
    /// <param name="tingyongCount"></param>
    /// <returns></returns>
    static int TingYongGetTypeTimes(int[] sortedPukers, int[] tingyong, int tingyongCount)
    {
        int[] noTingYongpukers = GetNoTingYongPukers(sortedPukers, tingyongCount);//获取出听用牌
        // With four or five wilds at most one real card remains, so the pair, straight and flush
        // checks are skipped.
        if (tingyongCount > 3)//听用牌多于3张时
        {
            return GetNowTimeByMangyTiongCount(noTingYongpukers, tingyongCount);
        }

        int sameNumPuker = 0;
        // The pair count of the real cards chooses between the same-rank table and the
        // straight/flush table, and GetNowTimeByTingYongCount then adjusts the result for the
        // number of wilds.
        int maxsameCount = GetMaxSameCount(noTingYongpukers, ref sameNumPuker);//先查询获取到牌中对数最多的那一堆和其中最大的那张牌
        int nowTimes = 0;
        if (maxsameCount > 0)//如果有有相同对子
        {
            nowTimes = GetHaveSameCountTimes(noTingYongpukers, maxsameCount, tingyongCount);
        }
        else
        {
            int nonNowTimes = GetNoHaveSameCountTimes(noTingYongpukers);
            if (nonNowTimes > nowTimes)
            {
                nowTimes = nonNowTimes;
            }
        }
        nowTimes = GetNowTimeByTingYongCount(nowTimes, tingyongCount);
        return nowTimes;
    }

    private static int GetNowTimeByMangyTiongCount(int[] noTingYongPukers, int tingyongCount)
    {
        // Four wilds plus one real card of rank 10 to 13 or rank 1 give 29, five wilds give 29,
        // and four wilds with a lower card give 10.
        if (tingyongCount == 4)
        {
            if (noTingYongPukers[0].GetPukerIndex() >= 10 || noTingYongPukers[0].GetPukerIndex() == 1)
            {
                return 29;//4个听用牌且点大于等于10
            }
        }
        if (tingyongCount == 5)
        {
            return 29;//5张
        }
        return 10;
    }

    static int GetNowTimeByTingYongCount(int nowtimes, int tingyongCount)
    {
        // Raises weak results. No made hand becomes 21 with one wild and 23 with two. With three
        // wilds, any value whose remainder mod 20 is below 8 becomes 27: 24 and 0 become 27, while
        // 28, 29 and 10 stay as they are.
        if (nowtimes == 0 && tingyongCount == 1)
        {
            return 21;
        }
        if (nowtimes == 0 && tingyongCount == 2)
        {
            return 23;
        }
        if (nowtimes % 20 < 8 && tingyongCount == 3)
        {
            return 27;
        }
        return nowtimes;
    }

    /// <summary>
    /// 计算听用牌中有相同的
    /// </summary>
    /// <param name="noTingYongPukers"></param>
    /// <param name="maxSamCount"></param>
    /// <param name="tingyongCount"></param>
    /// <returns></returns>
    private static int GetHaveSameCountTimes(int[] noTingYongPukers, int maxSamCount, int tingyongCount)
    {
        // maxSamCount + tingyongCount is the size of the best same-rank group once the wilds join
        // it: 4 gives 10 and 3 gives 27.
        if (maxSamCount + tingyongCount == 4)//4张同点
        {
            return 10;
        }
        if (maxSamCount + tingyongCount == 3)//3张同点 即3条
        {
            return 27;
        }
        if (maxSamCount + tingyongCount == 2)//2张同点即两对
        {
            //剩余的牌本身是两对
            if (noTingYongPukers[0].GetPukerIndex() == noTingYongPukers[1].GetPukerIndex() && noTingYongPukers[2].GetPukerIndex() == noTingYongPukers[3].GetPukerIndex())
            {
                return 26;//2张同点即两对
            }
            //就是对子
            return 23;
        }
        return 0;
    }

    /// <summary>
    /// 计算听用牌中没有相同点的
    /// </summary>
    /// <param name="noTingYongPukers"></param>
    /// <returns></returns>
    static int GetNoHaveSameCountTimes(int[] noTingYongPukers)
    {
        // IsOk holds the straight test and IsStr holds the flush test.
        bool IsOk = false;
        bool IsStr = false;
        if (IsStraight(noTingYongPukers, 5))
        {
            IsOk = true;
        }
        if (IsFlush(noTingYongPukers))
        {
            IsStr = true;
        }
        if (IsStr && IsOk)
        {
            // A straight flush whose lowest real rank is 10 or more, or that has rank 1 followed
            // by ranks from 10 up, returns 29. Other straight flushes return 28, a flush alone 25,
            // a straight alone 24, and anything else 0.
            if (noTingYongPukers[0].GetPukerIndex() >= 10)
            {
                return 29;
            }
            if (noTingYongPukers[0].GetPukerIndex() == 1 && noTingYongPukers[1].GetPukerIndex() >= 10)//A与10以上的牌组成的同花顺
            {
                return 29;
            }
            return 28;
        }
        if (IsStr)
        {
            return 25;
        }
        if (IsOk)
        {
            return 24;
        }
        return 0;
    }

    /// <summary>
    /// 听用牌专用的是否是顺子判读
    /// </summary>
    /// <param name="sortedPukers"></param>
    /// <param name="allPaiCount"></param>
    /// <returns></returns>
    static bool IsStraight(int[] sortedPukers, int allPaiCount)
    {
        int addTotal = 0;
        for (int i = 0; i < sortedPukers.Length - 1; i++)
        {
            // The summed neighbour differences reduce to the highest rank minus the lowest. With
            // no repeated ranks, a span of at most allPaiCount - 1 means the wilds can fill the
            // gaps; for example, ranks 3, 5, 6 have a span of 3, which is at most 4, so the test
            // passes.
            addTotal += sortedPukers[i + 1].GetPukerIndex() - sortedPukers[i].GetPukerIndex();
        }
        if (addTotal <= allPaiCount - 1)
        {
            return true;
        }

        //特殊情况判断
        if (sortedPukers[0].GetPukerIndex() == 1)
        {
            // Retries with rank 1 counted as high: the first card is removed and 141 (rank 14)
            // appended, so ranks 1, 11, 13 (span 12) become 11, 13, 14 (span 3) and pass.
            List<int> tempPukers = sortedPukers.ToList();
            tempPukers.Add(141);
            tempPukers.RemoveAt(0);
            addTotal = 0;
            for (int i = 0; i < tempPukers.Count - 1; i++)
            {
                addTotal += tempPukers[i + 1].GetPukerIndex() - tempPukers[i].GetPukerIndex();
            }
            if (addTotal <= allPaiCount - 1)
            {
                return true;
            }
        }

        return false;
    }
}

/// <summary>
/// 扑克的扩展方法
/// </summary>
public static class PukerExtent
{
    /// <summary>
    /// 返回是否同花色
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool IsPukerFlush(this int a, int b)
    {
        // 134 is the highest value CreateNumberPuker makes, so the joker and wild values never
        // match any suit here.
        if (a > 134 || b > 134)
        {
            return false;
        }
        return a % 10 == b % 10;
    }
    /// <summary>
    /// 是否同点数
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool IsPukerEquel(this int a, int b, int c=-1)
    {
        // When c is given, either card being equal to c counts as a match before ranks are
        // compared. Otherwise integer division compares ranks, which also makes 161 to 164 all
        // rank 16.
        if (c!=-1)
        {
            if (a == c || b == c)
            {
                return true;
            }
        }
        return a / 10 == b / 10;
    }


    /// <summary>
    /// 取得数字
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    public static int GetPukerIndex(this int a)
    {
        return a / 10;
    }
    /// <summary>
    /// 得到扑克的花色
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    public static int GetPukerType(this int a)
    {
        return a % 10;
    }
    /// <summary>
    /// 从牌组移除相同的牌
    /// </summary>
    /// <param name="pukers"></param>
    /// <param name="puker"></param>
    public static void RemoveAtPuker(this List<int> pukers , int puker)
    {
        if (pukers==null ||pukers.Count < 1)
        {
            return;
        }
        for (int i = 0; i < pukers.Count; i++)
        {
            if (pukers[i].IsPukerEquel(puker))
            {
                pukers.RemoveAt(i);
                // Removes every card of puker's rank; i-- re-checks the slot that the removal
                // shifted down.
                i--;
            }
        }
    }
    /// <summary>
    /// 转出index数组
    /// </summary>
    /// <param name="pukers"></param>
    /// <returns></returns>
    public static int[] ToPukerIndex(this int[] pukers)
    {
        if (pukers==null || pukers.Length < 1)
        {
            // Returns null rather than an empty array for null or empty input.
            return null;
        }
        int[] tempPukers = new int[pukers.Length];
        for (int i = 0; i < pukers.Length; i++)
        {
            tempPukers[i] = pukers[i].GetPukerIndex();
        }
        return tempPukers;
    }
}
