/*
 * Reads reward and special-icon settings out of Hashtable level configs, and decides which reward
 * entry a row of shown icons wins. Icon ids in the config lists are one higher than SlotItemType
 * values, and -1 means an empty slot; TypesArrayListToList applies that shift for most readers.
 * GetRewardItemData walks the reward table from PriteSlotPlayerDataMannager in order and returns
 * the first entry whose "type" list matches. It uses CheckAllowCombination or
 * CheckDontAllowConbination according to the entry's "allowdanycombination" flag, and the level's
 * "superiocn" map lets one icon stand for others. Most readers return null, 0, false or None when
 * the table or its key is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ClassSlotConfigDataTools
{
    /// <summary>
    /// Counts the None slots of the entry's "type" list: for [3, 3, -1] it gives 1, and
    /// GetNoEmpyIconCount gives 2. A null itemData yields a null icon list, so both counters need a
    /// non-null entry that has a "type" list.
    /// </summary>
    public static int GetEmpyIconCount(Hashtable itemData)
    {
        List<SlotItemType> icons = ReadRewradIconypes(itemData);

        int count = 0;
        for (int i = 0; i < icons.Count; i++)
        {
            if (icons[i] == SlotItemType.None)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Counts the filled slots; GetIconTypeRewaradByCount and GetRewardItemData2 compare this with
    /// a wanted icon count.
    /// </summary>
    public static int GetNoEmpyIconCount(Hashtable itemData)
    {
        List<SlotItemType> icons = ReadRewradIconypes(itemData);

        int count = 0;
        for (int i = 0; i < icons.Count; i++)
        {
            if (icons[i] != SlotItemType.None)
            {
                count++;
            }
        }
        return count;
    }

    public static ArrayList ReadTypesArrayList(Hashtable itemData)
    {
        if (itemData == null)
        {
            return null;
        }

        // Returns null both for a missing "type" key and for a value that is not an ArrayList.
        return itemData["type"] as ArrayList;
    }

    //列表中拿出第一个图标的对应类型
    public static SlotItemType ReadSameRewarIconsTypes(Hashtable itemData)
    {
        // Takes the first raw id and shifts it down by one without the -1 check of
        // TypesArrayListToList, so [3, 3, -1] gives (SlotItemType)2. The list must be non-empty.
        int index = Convert.ToInt32(ReadTypesArrayList(itemData)[0]);
        return (SlotItemType)(index - 1);
    }

    ///以列表的方式来指示显示奖状态
    public static List<SlotItemType> ReadRewradIconypes(Hashtable itemData)
    {
        if (itemData == null)
        {
            return null;
        }
        return TypesArrayListToList(ReadTypesArrayList(itemData));
    }

    public static bool AllowAnyCondination(Hashtable itemData)
    {
        if (itemData == null)
        {
            return false;
        }
        if (!itemData.ContainsKey("allowdanycombination"))
        {
            return false;
        }
        // Only the value 1 enables the any-order matcher CheckAllowCombination; other numbers or a
        // missing key select the strict matcher.
        int index = Convert.ToInt32(itemData["allowdanycombination"]);
        return index == 1;
    }

    //是否是大奖池
    public static bool IsJackpotReward(Hashtable itemData)
    {
        if (itemData == null)
        {
            return false;
        }
        if (!itemData.ContainsKey("isjackpot"))
        {
            return false;
        }
        int isJackpot = Convert.ToInt32(itemData["isjackpot"]);
        return isJackpot == 1;
    }

    /// <summary>
    ///加奖倍率
    /// </summary>
    /// <param name="itemData"></param>
    /// <returns></returns>
    public static int ReadIconReward(Hashtable itemData)
    {
        if (itemData == null)
        {
            return 0;
        }
        if (!itemData.ContainsKey("value"))
        {
            return 0;
        }
        // A missing key gives 0, which differs from the -1 that GetIconTypeRewaradByCount returns
        // when no entry fits.
        int reward = Convert.ToInt32(itemData["value"]);
        return reward;
    }

    /// <summary>
    /// 如果奖池显示中有一个大池就会对应出一个提示 bootomTip
    /// </summary>
    /// <param name="itemData"></param>
    /// <returns></returns>
    public static string ReadBottomTipString(Hashtable itemData)
    {
        if (itemData == null)
        {
            return null;
        }
        if (!itemData.ContainsKey("bottomtip"))
        {
            return null;
        }
        return itemData["bottomtip"] as string;
    }

    /// <summary>
    //特殊图标列表
    /// </summary>
    /// <returns></returns>
    public static List<SlotItemType> ReadIconSpecilType(Hashtable itemData)
    {
        if (itemData == null)
        {
            return null;
        }
        if (!itemData.ContainsKey("specil"))
        {
            return null;
        }
        // A "specil" value that is not an ArrayList becomes null, and TypesArrayListToList then
        // returns null.
        ArrayList arrayList = itemData["specil"] as ArrayList;
        return TypesArrayListToList(arrayList);
    }

    public static List<Hashtable> ReadIconSpecilValue(Hashtable itemData)
    {
        if (itemData == null)
        {
            return null;
        }
        if (!itemData.ContainsKey("specilvalue"))
        {
            return null;
        }
        ArrayList arrayList = itemData["specilvalue"] as ArrayList;
        List<Hashtable> list = new List<Hashtable>();
        // Elements that are not Hashtables are kept as null entries, so the result has the same
        // length and order as the config list.
        foreach (var i in arrayList)
        {
            list.Add(i as Hashtable);
        }
        return list;
    }

    /// <summary>
    /// 刚开始会对应出一个提示  topTip
    /// </summary>
    /// <param name="itemData"></param>
    /// <returns></returns>
    public static string ReadTopTipString(Hashtable itemData)
    {
        if (itemData == null)
        {
            return null;
        }
        if (!itemData.ContainsKey("toptip"))
        {
            return null;
        }
        return itemData["toptip"] as string;
    }

    public static ArrayList ReadIconTipStrings(Hashtable itemData)
    {
        if (itemData == null)
        {
            return null;
        }
        if (!itemData.ContainsKey("icontips"))
        {
            return null;
        }
        return itemData["icontips"] as ArrayList;
    }

    public static SlotItemType ReadSuperIconType(Hashtable itemData)
    {
        if (itemData == null)
        {
            return SlotItemType.None;
        }
        // The super entry's "icon" id uses the same one-based shift as the other icon lists.
        int index = Convert.ToInt32(itemData["icon"]) - 1;
        return (SlotItemType)index;
    }

    public static List<SlotItemType> ReadSuperIconPower(Hashtable itemData)
    {
        if (itemData == null)
        {
            return null;
        }
        // The substitute list is read from the key "vlaue" and converted with the usual shift,
        // with -1 becoming None.
        ArrayList types = itemData["vlaue"] as ArrayList;
        List<SlotItemType> typeList = TypesArrayListToList(types);
        return typeList;
    }

    //用于存储各种图标的力量值 根据key就可以对应几个 互相均可以当成图标使用的列表
    public static Dictionary<SlotItemType, List<SlotItemType>> ReadSuperIconData(Hashtable data)
    {
        if (data == null)
        {
            return null;
        }
        if (!data.ContainsKey("superiocn"))
        {
            return null;
        }
        ArrayList array = data["superiocn"] as ArrayList;
        if (array == null || array.Count < 1)
        {
            return null;
        }
        Dictionary<SlotItemType, List<SlotItemType>> dictionary = new Dictionary<SlotItemType, List<SlotItemType>>();
        for (int i = 0; i < array.Count; i++)
        {
            SlotItemType type = ReadSuperIconType(array[i] as Hashtable);
            List<SlotItemType> values = ReadSuperIconPower(array[i] as Hashtable);
            // Dictionary.Add throws on a repeated key, so each super entry's icon must be
            // distinct.
            dictionary.Add(type, values);
        }
        return dictionary;
    }

    //把列表转换成一个具体的 slot图标方式
    public static List<SlotItemType> TypesArrayListToList(ArrayList types)
    {
        if (types == null)
        {
            return null;
        }
        List<SlotItemType> typeList = new List<SlotItemType>();
        foreach (var i in types)
        {
            int index = Convert.ToInt32(i);
            // -1 marks an empty slot and becomes None. Any other id n becomes (SlotItemType)(n -
            // 1), so [1, 4, -1] gives enum values 0, 3 and None.
            if (index == -1)
            {
                typeList.Add(SlotItemType.None);
                continue;
            }
            typeList.Add((SlotItemType)(index - 1));
        }
        return typeList;
    }

    //读取一个奖的类型中一个 图标使用了多少个的时候奖多少
    public static int GetIconTypeRewaradByCount(SlotItemType type, int count)
    {
        // Returns the "value" of the first table entry whose first icon equals type and whose
        // filled-slot count equals count. For example, type with count 3 fits [n, n, n, -1, -1],
        // where n is type plus one. The result is -1 when nothing fits.
        List<Hashtable> config = PriteSlotPlayerDataMannager.GetClassSlotesLevelSrotIconReward();
        for (int i = 0; i < config.Count; i++)
        {
            SlotItemType slotItemType = ReadSameRewarIconsTypes(config[i]);
            if (slotItemType == type && count == GetNoEmpyIconCount(config[i]))
            {
                int reward = ClassSlotConfigDataTools.ReadIconReward(config[i]);
                return reward;
            }
        }
        return -1;
    }

    //根据当前展示的图像获取图标奖励表
    public static Hashtable GetRewardItemData(List<SlotItemType> present)
    {
        Hashtable config = PriteSlotPlayerDataMannager.GetNowLevelConfig();
        Dictionary<SlotItemType, List<SlotItemType>> dic = ReadSuperIconData(config);
        List<Hashtable> configList = PriteSlotPlayerDataMannager.GetClassSlotesLevelSrotIconReward();
        // Entries are tried in table order and the first match is returned, so earlier entries
        // take priority when several fit.
        for (int i = 0; i < configList.Count; i++)
        {
            bool star = false;
            // allowAny picks exactly one of the two matchers for each entry.
            bool allowAny = AllowAnyCondination(configList[i]);
            List<SlotItemType> checker = ReadRewradIconypes(configList[i]);

            if (allowAny && CheckAllowCombination(present, checker, dic))
            {
                star = true;
            }
            if (!allowAny && CheckDontAllowConbination(present, checker, dic))
            {
                star = true;
            }

            if (star)
            {
                return configList[i];
            }
        }
        return null;
    }


    public static Hashtable GetRewardItemData2(List<SlotItemType> present)
    {
        Hashtable config = PriteSlotPlayerDataMannager.GetNowLevelConfig();
        Dictionary<SlotItemType, List<SlotItemType>> dic = ReadSuperIconData(config);
        List<Hashtable> configList = PriteSlotPlayerDataMannager.GetClassSlotesLevelSrotIconReward();
        for (int i = 0; i < configList.Count; i++)
        {
            bool star = false;
            SlotItemType rewardType = ReadSameRewarIconsTypes(configList[i]);
            SlotItemType type = GetSlotItemType(present, dic);

            // An entry matches on its first icon and on its filled-slot count equalling
            // present.Count; the order and the rest of its list are ignored.
            int currentCount = GetNoEmpyIconCount(configList[i]);
            if (rewardType == type && currentCount == present.Count)
            {
                star = true;
            }

            if (star)
            {
                return configList[i];
            }
        }
        return null;
    }

    //获取列表中具体是某个类型
    static SlotItemType GetSlotItemType(List<SlotItemType> present, Dictionary<SlotItemType, List<SlotItemType>> dic)
    {
        // Without super icons, the row's type is its first icon. With them, the first icon that is
        // not a super key decides, and a row made only of super keys yields None. present must be
        // non-empty.
        if (dic == null || dic.Count == 0)
        {
            return present[0];
        }


        for (int i = 0; i < present.Count; i++)
        {
            if (!dic.ContainsKey(present[i]))
            {
                return present[i];
            }
        }

        return SlotItemType.None;
    }


    //检查是否允许这个组合中存在这个checker中的这个类型
    static bool CheckDontAllowConbination(List<SlotItemType> souce, List<SlotItemType> checker, Dictionary<SlotItemType, List<SlotItemType>> dic)
    {
        // Strict mode requires the row and the entry's list to have the same length, empty slots
        // included.
        if (souce.Count != checker.Count)
        {
            return false;
        }

        //先移除souce中 checker存在的类型 且纪录checker中移除的类型 与这个类型判断
        List<SlotItemType> cloneChecker = checker.MyClone();
        List<SlotItemType> cloneSouce = souce.MyClone();
        for (int i = 0; i < cloneSouce.Count; i++)
        {
            // Each source icon consumes the first checker slot it is IsSuperEqualAngle-equal to.
            // Removing at i and stepping i back keeps the loop on the element that slides into
            // that position.
            int index = cloneChecker.FindIndex((SlotItemType a) =>
            {
                return CommonTools.IsSuperEqualAngle(cloneSouce[i], a, dic);
            });
            if (index != -1)
            {
                cloneSouce.RemoveAt(i);
                cloneChecker.RemoveAt(index);
                i--;
            }
        }
        //再判断剩下的从  checker统计  特殊图标的数量 已经剩下的 对比数 是否相同 相同就中奖了
        int count = ClassSlotConfigDataTools.GetSlotTypeSameCount(cloneChecker, SlotItemType.None);
        if (count != cloneSouce.Count)
        {
            return false;
        }
        return true;

    }

    static bool CheckAllowCombination(List<SlotItemType> souce, List<SlotItemType> checker, Dictionary<SlotItemType, List<SlotItemType>> dic)
    {
        //克隆两个queue附表
        List<SlotItemType> cloneChecker = checker.MyClone();
        List<SlotItemType> cloneSouce = souce.MyClone();

        // noneCount is how many more slots the entry has than the shown row; for checker [A, A,
        // None] and row [A, A] it is 1.
        int noneCount = checker.Count - souce.Count;

        //特殊图标匹配 全特殊图标都在其中 那么中奖
        for (int i = 0; i < cloneChecker.Count; i++)
        {
            //先判断是否已经存在
            int index = cloneSouce.RemoveAll((SlotItemType a) =>
            {
                return a == cloneChecker[i];
            });
            if (index > 0)
            {
                //有才需要移除
                cloneChecker.RemoveAt(i);
                i--;
            }
        }
        // The row wins when it is fully consumed and at most noneCount + 1 checker slots remain.
        // The example ends with 2 left, and 2 <= 1 + 1, so it wins.
        if (cloneChecker.Count <= noneCount + 1 && cloneSouce.Count == 0)
        {
            return true;
        }
        //剩余图标 如果有进行扩展匹配
        for (int i = 0; i < cloneChecker.Count; i++)
        {
            //先判断是否已经存在 若存在不需要判断  反之则需要  再用大类型判断
            int index = cloneSouce.RemoveAll((SlotItemType a) =>
            {
                //大类相同即可
                return CommonTools.IsSuperEqualAngle(a, cloneChecker[i], dic);
            });
            if (index > 0)
            {
                //有才需要移除
                cloneChecker.RemoveAt(i);
                i--;
            }
        }
        if (cloneChecker.Count <= noneCount + 1 && cloneSouce.Count == 0)
        {
            return true;
        }
        return false;
    }

    //获取列表中某个图标类型的计数
    public static int GetSlotTypeSameCount(List<SlotItemType> souce, SlotItemType type)
    {
        // A null or empty list counts as 0.
        if (souce == null || souce.Count == 0)
        {
            return 0;
        }
        int count = 0;
        for (int i = 0; i < souce.Count; i++)
        {
            if (souce[i] == type)
            {
                count++;
            }
        }
        return count;
    }

}
