/*
 * Shared helpers for lists, random draws and the slot machines' substitute icons. Several are
 * extension methods the callers use on lists and arrays (RandomConfuseList, ExceptList,
 * DistinctList, MyClone, IntersectAB, IsBetween); this class is global, so they need no using.
 * Random draws use UnityEngine.Random like the rest of the game.
 */
using System;
using System.Collections.Generic;

public static class CommonTools
{
    /// <summary>
    /// Shuffles list in place; the elements before start keep their places.
    /// </summary>
    public static void RandomConfuseList<T>(this IList<T> list, int start = 0)
    {
        for (int i = list.Count - 1; i > start; i--)
        {
            int j = UnityEngine.Random.Range(start, i + 1);
            Swap(list, i, j);
        }
    }

    /// <summary>
    /// Removes from a every item that b holds.
    /// </summary>
    public static void ExceptList<T>(this List<T> a, List<T> b)
    {
        a.RemoveAll(item => b.Contains(item));
    }

    /// <summary>
    /// Removes repeated items, keeping the first of each.
    /// </summary>
    public static void DistinctList<T>(this List<T> list)
    {
        HashSet<T> seen = new HashSet<T>();
        list.RemoveAll(item => !seen.Add(item));
    }

    public static void Swap<T>(IList<T> list, int i, int j)
    {
        T temp = list[i];
        list[i] = list[j];
        list[j] = temp;
    }

    /// <summary>
    /// A copy of the array, each element passed through map when one is given.
    /// </summary>
    public static T[] MyClone<T>(this T[] src, Func<T, T> map = null)
    {
        T[] result = new T[src.Length];
        for (int i = 0; i < src.Length; i++)
        {
            result[i] = map != null ? map(src[i]) : src[i];
        }
        return result;
    }

    public static List<T> MyClone<T>(this List<T> src)
    {
        return new List<T>(src);
    }

    /// <summary>
    /// True when min &lt;= value &lt;= max.
    /// </summary>
    public static bool IsBetween(this int value, int min, int max)
    {
        return value >= min && value <= max;
    }

    /// <summary>
    /// True when the two arrays share an element.
    /// </summary>
    public static bool IntersectAB(this int[] a, int[] b)
    {
        for (int i = 0; i < a.Length; i++)
        {
            if (Array.IndexOf(b, a[i]) != -1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An index drawn with the given weights (weights need not add up to 1).
    /// </summary>
    public static int RandomGetIndexByProbability(float[] probabilitys)
    {
        float sum = 0;
        int lastUsable = 0;
        for (int i = 0; i < probabilitys.Length; i++)
        {
            if (probabilitys[i] > 0)
            {
                sum += probabilitys[i];
                lastUsable = i;
            }
        }
        float value = UnityEngine.Random.value * sum;
        for (int i = 0; i < probabilitys.Length; i++)
        {
            if (probabilitys[i] <= 0)
            {
                continue;
            }
            if (value < probabilitys[i])
            {
                return i;
            }
            value -= probabilitys[i];
        }
        // Random.value can be 1, which lands exactly on the end.
        return lastUsable;
    }

    /// <summary>
    /// Splits total into count random whole parts, each between min and max (max -1: no upper
    /// limit). Null when that can't be done.
    /// </summary>
    public static int[] RandomAlloc(int total, int count, int max, int min)
    {
        if (count <= 0 || min * count > total || (max >= 0 && (max < min || max * count < total)))
        {
            return null;
        }
        // The part above min: count-1 random cuts of [0, extra] give count random sizes.
        int extra = total - min * count;
        int[] cuts = new int[count + 1];
        cuts[count] = extra;
        for (int i = 1; i < count; i++)
        {
            cuts[i] = UnityEngine.Random.Range(0, extra + 1);
        }
        Array.Sort(cuts, 1, count - 1);
        int[] parts = new int[count];
        for (int i = 0; i < count; i++)
        {
            parts[i] = min + cuts[i + 1] - cuts[i];
        }
        if (max >= 0)
        {
            // Moves what lies above max, one unit at a time, to random parts still below it.
            List<int> roomy = new List<int>();
            for (int i = 0; i < count; i++)
            {
                if (parts[i] < max)
                {
                    roomy.Add(i);
                }
            }
            for (int i = 0; i < count; i++)
            {
                while (parts[i] > max)
                {
                    int k = UnityEngine.Random.Range(0, roomy.Count);
                    int target = roomy[k];
                    int move = Math.Min(parts[i] - max, max - parts[target]);
                    move = UnityEngine.Random.Range(1, move + 1);
                    parts[i] -= move;
                    parts[target] += move;
                    if (parts[target] >= max)
                    {
                        roomy.RemoveAt(k);
                    }
                }
            }
        }
        return parts;
    }

    /// <summary>
    /// count different whole numbers from min (inclusive) to max (exclusive), in random order;
    /// all of them when count is larger than the range.
    /// </summary>
    public static int[] RandomCreateIndex(int count, int min, int max)
    {
        List<int> all = new List<int>();
        for (int i = min; i < max; i++)
        {
            all.Add(i);
        }
        RandomConfuseList(all);
        if (count < all.Count)
        {
            all.RemoveRange(count, all.Count - count);
        }
        return all.ToArray();
    }

    /// <summary>
    /// count different elements of src, picked at random (all of them when count is larger).
    /// </summary>
    public static T[] RandomGet<T>(T[] src, int count)
    {
        List<T> all = new List<T>(src);
        RandomConfuseList(all);
        if (count < all.Count)
        {
            all.RemoveRange(count, all.Count - count);
        }
        return all.ToArray();
    }

    /// <summary>
    /// True when a and b are equal, or one of them is a substitute icon (a key of superMap) whose
    /// list holds the other.
    /// </summary>
    public static bool IsSuperEqual<T>(T a, T b, Dictionary<T, List<T>> superMap)
    {
        if (EqualityComparer<T>.Default.Equals(a, b))
        {
            return true;
        }
        if (superMap == null)
        {
            return false;
        }
        List<T> types;
        if (superMap.TryGetValue(a, out types) && types != null && types.Contains(b))
        {
            return true;
        }
        return superMap.TryGetValue(b, out types) && types != null && types.Contains(a);
    }

    /// <summary>
    /// One way only: true when type equals target, or target is a substitute icon whose list
    /// holds type (the shown icon type satisfies the wanted icon target).
    /// </summary>
    public static bool IsSuperEqualAngle(SlotItemType type, SlotItemType target, Dictionary<SlotItemType, List<SlotItemType>> superMap)
    {
        if (type == target)
        {
            return true;
        }
        List<SlotItemType> types;
        return superMap != null && superMap.TryGetValue(target, out types) && types != null && types.Contains(type);
    }
}
