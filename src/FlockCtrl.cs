/*
 * Drives a school of FlockItem fish: one head travels between the targetPoss waypoints and the
 * others follow it. Call SetAllItems, then Sethead, then StartMove. StartMove sends the head to
 * waypoint 1 and lets every fish move. Each arrival of the head calls OnArrivedTarget, which picks
 * the next waypoint and a random travel time within timeRange. In Loop mode the index walks to the
 * end, then back to 0, then forward again.
 */
using System;
using UnityEngine;

public class FlockCtrl : MonoBehaviour {
    //集群运动类型
    public enum MoveType {
        Once,
        Loop
    }

    public MoveType moveType = MoveType.Loop;

    public Vector3[] targetPoss;   //目标位置的数组

    public Vector2 timeRange = new Vector2(3, 5);   //使用的时间范围

    public float[] useTimes;   //使用的时间数组

    private FlockItem[] _allItem;  //所有的鱼

    private FlockItem _head;       //头

    private int _nowPosIndex = 0;  //现在坐标索引

    private int _moveIndexState = 0;  //坐标索引的移动方向，0 前进，1 后退

    /// <summary>
    /// 设置所有鱼
    /// </summary>
    /// <param name="items">所有鱼</param>
    public void SetAllItems(FlockItem[] items = null) {
        FlockItem[] tempItems = null;

        //如果传入鱼数组 不为 null, temp items 则为 items
        if (items != null) {
            tempItems = items;
        }


        //如果鱼 为 null，则根据 组件查找 的方法 获取
        if (tempItems == null) {
            // A null argument falls back to the FlockItems on this object and its active children.
            tempItems = transform.GetComponentsInChildren<FlockItem>();
        }

        // If nothing is found, the previously stored items are kept.
        if (tempItems != null) {
            _allItem = tempItems;
        }
    } 
	

    /// <summary>
    /// 设置头
    /// </summary>
    /// <param name="index">默认为-1</param>
    public void Sethead(int index = -1) {
        FlockItem tempHead = null;

        //鱼 为 null 或 鱼的大小<1 则 返回
        if (_allItem == null || _allItem.Length < 1) {
            return;
        }

        //如果索引不小于0 并且 小于鱼的长度 则 temp Head 的值为 第 index 个鱼
        if (index >= 0 && index < _allItem.Length) {
            tempHead = _allItem[index];
        }

        //如果 temp head 为 null
        if (tempHead == null)
        {
            for (int i = 0; i < _allItem.Length; i++)
            {
                if (_allItem[i].type == FlockItem.FlockItemType.Head)
                {
                    tempHead = _allItem[i];
                    break;
                }
            }
        }

        if (tempHead == null) {
            return;
        }

        // The old head becomes a follower of the new one, and SetToFollow clears its callbacks.
        if (_head != null) {  //原来的头 改为跟随新的头
            _head.SetToFollow(tempHead);
        }

        _head = tempHead;
        // Only the head reports arrivals, and each arrival advances the waypoint index through
        // OnArrivedTarget.
        _head.SetTopHead(OnArrivedTarget);

        // Every item that is not the head, including the old head now marked Follow, is rebound to
        // the new head.
        for (int i = 0; i < _allItem.Length; i++)
        {
            if (_allItem[i].type != FlockItem.FlockItemType.Head)
            {
                _allItem[i].ChangeHead(_head);
            }
        }

    }

    /// <summary>
    /// 到达目标的事件
    /// </summary>
    /// <param name="headItem">Head item.</param>
    private void OnArrivedTarget(FlockItem headItem)
    {
        // Example with 4 waypoints: the targets run 1, 2, 3, then index 4 turns into 2 and runs
        // backwards 2, 1, 0. Then index -1 turns into 1 and runs forward again.
        if (_nowPosIndex >= targetPoss.Length && moveType == MoveType.Once)
        {
            return;
        }

        if (_nowPosIndex == targetPoss.Length && moveType == MoveType.Loop)
        {
            _nowPosIndex = targetPoss.Length - 2;
            _moveIndexState = 1;
        }

        if (_nowPosIndex < 0)
        {
            _nowPosIndex = targetPoss.Length > 1 ? 1 : 0;
            _moveIndexState = 0;
        }


        // The waypoint is read before the index moves, so _nowPosIndex always holds the next
        // target.
        Vector3 target = targetPoss[_nowPosIndex];


        float useTime = UnityEngine.Random.Range(timeRange.x, timeRange.y);
        headItem.ChangeTarget(target, useTime);

        if (_moveIndexState == 0)
        {
            _nowPosIndex ++;
        }
        else
        {
            _nowPosIndex --;
        }
    }

    //开始运动
    public void StartMove()
    {

        //没有鱼则返回
        if (_allItem == null || _allItem.Length < 1)
        {
            return;
        }

        //从第1个目标位置开始
        _nowPosIndex = targetPoss.Length > 1 ? 1 : 0;

        //让头 向目标位置移动
        _head.ChangeTarget(targetPoss[_nowPosIndex],
                                   UnityEngine.Random.Range(timeRange.x, timeRange.y));

        
        for (int i = 0; i < _allItem.Length; i++)
        {
            _allItem[i].isCanMove = true;
        }

        // Waypoint 1 is already in use, so the first arrival heads for waypoint 2.
        _nowPosIndex++;
    }

 
    
}
