/*
 * Extension methods on arrays and lists the callers use without a using line: Max, the index of
 * the best element by a caller's "is the second better than the first" test, and ToList for
 * arrays in files that do not import System.Linq.
 */
using System;
using System.Collections.Generic;

public static class SomeExtend
{
    /// <summary>
    /// Index of the best element: the first one, replaced by each later element for which
    /// isBetter(best, element) is true. -1 for an empty list.
    /// </summary>
    public static int Max<T>(this IList<T> src, Func<T, T, bool> isBetter)
    {
        int index = -1;
        for (int i = 0; i < src.Count; i++)
        {
            if (index == -1 || isBetter(src[index], src[i]))
            {
                index = i;
            }
        }
        return index;
    }

    public static List<T> ToList<T>(this T[] src)
    {
        return new List<T>(src);
    }
}
