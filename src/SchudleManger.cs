/*
 * Timer service on the frame clock. Schudle runs a callback after a time, once or in a loop (loop
 * with no loopNumber: for ever; with loopNumber N: N times, time apart, then onDone). Update walks
 * a copy of the list, so a callback may schedule or unschedule while it runs; what it schedules
 * first runs on a later frame. UnSchudle drops the pending calls of one delegate. ClearAll drops
 * every pending call except those made with MustExecuteSchudle, which game screens use for steps
 * that must still happen after the screen that scheduled them is left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SchudleManger : SingleObject<SchudleManger>
{
    //调用方把它当作第4个参数传入 (不重复时该参数不起作用)
    public enum SchudIdDefKey
    {
        Def,
    }

    private class SchudleItem
    {
        public UnityAction action;
        public float delay;
        public float nextTime;
        public bool repeat;
        public int leftCount;          // runs left when repeating; -1 = for ever
        public UnityAction onDone;
        public bool mustExecute;
        public bool removed;
    }

    // Time.time stays the same within one frame; this small margin keeps float sums such as
    // 15 frames of 1/30 s from missing a 0.5 s delay by a rounding error.
    private const float TimeTolerance = 0.0001f;

    private List<SchudleItem> m_Items = new List<SchudleItem>();

    /// <summary>
    /// Runs action after time seconds. With loop it runs again every time seconds: for ever when
    /// loopNumber is left out, else loopNumber times in all (0 times if it is 0); onDone runs after
    /// the last run. Without loop it runs once and loopNumber is not used.
    /// </summary>
    public void Schudle(UnityAction action, float time, bool loop = false, int loopNumber = -1, UnityAction onDone = null)
    {
        Add(action, time, loop, loopNumber, onDone, false);
    }

    /// <summary>
    /// Runs action once after time seconds, even if ClearAll is called meanwhile.
    /// </summary>
    public void MustExecuteSchudle(UnityAction action, float time)
    {
        Add(action, time, false, -1, null, true);
    }

    /// <summary>
    /// Drops every pending call of this delegate.
    /// </summary>
    public void UnSchudle(UnityAction action)
    {
        for (int i = m_Items.Count - 1; i >= 0; i--)
        {
            if (m_Items[i].action == action)
            {
                m_Items[i].removed = true;
                m_Items.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Drops every pending call except the MustExecuteSchudle ones.
    /// </summary>
    public void ClearAll()
    {
        for (int i = m_Items.Count - 1; i >= 0; i--)
        {
            if (!m_Items[i].mustExecute)
            {
                m_Items[i].removed = true;
                m_Items.RemoveAt(i);
            }
        }
    }

    private void Add(UnityAction action, float delay, bool repeat, int count, UnityAction onDone, bool mustExecute)
    {
        if (action == null)
        {
            return;
        }
        SchudleItem item = new SchudleItem();
        item.action = action;
        item.delay = delay < 0 ? 0 : delay;
        item.nextTime = Time.time + item.delay;
        item.repeat = repeat;
        item.leftCount = repeat ? (count < 0 ? -1 : count) : 1;
        item.onDone = onDone;
        item.mustExecute = mustExecute;
        m_Items.Add(item);
    }

    private void Update()
    {
        if (m_Items.Count == 0)
        {
            return;
        }
        float now = Time.time + TimeTolerance;
        SchudleItem[] items = m_Items.ToArray();
        for (int i = 0; i < items.Length; i++)
        {
            SchudleItem item = items[i];
            if (item.removed || item.nextTime > now)
            {
                continue;
            }

            bool run = item.leftCount != 0;
            if (item.leftCount > 0)
            {
                item.leftCount--;
            }
            bool finished = item.leftCount == 0;
            if (finished)
            {
                item.removed = true;
                m_Items.Remove(item);
            }
            else
            {
                item.nextTime += item.delay;
            }

            if (run)
            {
                item.action();
            }
            if (finished && item.onDone != null)
            {
                item.onDone();
            }
        }
    }
}
