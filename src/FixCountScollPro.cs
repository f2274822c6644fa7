/*
 * Drives a column of recycled reel items held by the base scroller. Containers record each slot's
 * starting position after base init, so items can be dropped and later refilled by sliding
 * survivors down and feeding recycled items in from above. MoveTo and MoveToNextItem reorder the
 * list and tween the items, while Move steps the column tick by tick from FixedUpdate. After every
 * reorder the list index must still match the container index, because ReFillCantaner pairs the
 * two by index.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;
using Core.Singleton;

public class FixCountScollPro : FixCountScorll {

	int _moveStep = 0;
	float _movePerStepUseTime = 0;

	Vector3 _moveYOffset = Vector3.zero;
	Vector3 _moveXOffset = Vector3.zero;

	float _useTime = 0;

	bool _isMove = false;
	bool _isAdd = false;

	/// <summary>
	/// One entry per slot, built once in InitFixCountScorll; afterwards only the child reference
	/// changes and the positions stay fixed.
	/// </summary>
	private List<FixCountContaner> _allFixCountItemContaner = new List<FixCountContaner>();

	private class FixCountContaner
	{
		public FixCountContaner(FixedCountChildItem child,Vector3 pos)
		{
			this.child = child;		
			this.position = pos;
		}
		
		public FixedCountChildItem child;

		public Vector3 position = Vector3.zero;
	}

	public override void InitFixCountScorll ()
	{
		base.InitFixCountScorll ();

		for (int i = 0; i < m_AllChildItems.Count; i++) {
			FixCountContaner pro = new FixCountContaner(m_AllChildItems[i],m_AllChildItems[i].position);
			_allFixCountItemContaner.Add(pro);
		}
	}

	//移动多步
	public void MoveTo(int start,int target,float time)
	{
		if (start == target)
		{
			return;
		}
		// Only a forward move does anything; when target is below start the call returns with
		// nothing changed.
		if (target > start)
		{
			Vector3 z = m_AllChildItems[0].position;
			List<FixedCountChildItem> tEm = new List<FixedCountChildItem>();

			for (int i = target; i >= start; i--) 
			{
				FixedCountChildItem child = m_AllChildItems[i];
				tEm.Add(child);	
			}

			for (int i = 0; i < tEm.Count; i++) {
				m_AllChildItems.Remove(tEm[i]);
			}
			// Each moved item goes one row above the one before. For example, start 2 and target 4
			// take items 4, 3 and 2, placing 4 one row up, 3 two rows up and 2 three rows up, so
			// item 2 ends first in the list.
			for (int i = 0; i < tEm.Count; i++) {
				Vector2 childSizeOffset = (i + 1 ) * (childSize);
				tEm [i].position = z + new Vector3 (0f, childSizeOffset.y, 0f);
				m_AllChildItems.Insert (0, tEm [i]);
			}
			UpdatePosIndex ();
			UpdateTargetPos ();

			for (int i = 0; i < tEm.Count; i++)
			{
				if (this.onUpdateChildItemDataIndex != null)
				{
					this.onUpdateChildItemDataIndex(0,tEm[i].item);
				}
			}

			// With start 2 and target 4, this tweens the three moved items plus the old items 0
			// and 1, which were pushed down to indices 3 and 4.
			for (int i = target; i >= 0; i--) {
				iTween.LinerMoveTo(m_AllChildItems[i].item,m_AllChildItems[i].targetPos,time);
			}
		}
	}

	public void MoveToNextItem(int index,float time)
	{
		Vector3 z = m_AllChildItems[0].position;
		FixedCountChildItem tEm = m_AllChildItems[index + 1];
		m_AllChildItems.Remove(tEm);
		tEm.position = z + new Vector3(0f, this.childSize.y, 0f);
		m_AllChildItems.Insert (0, tEm);
		
		this.UpdatePosIndex ();
		this.UpdateTargetPos ();

		if (this.onUpdateChildItemDataIndex != null)
		{
			this.onUpdateChildItemDataIndex(0,tEm.item);
		}

		for (int i = index + 1; i >= 0; i--) {
			iTween.LinerMoveTo(m_AllChildItems[i].item,m_AllChildItems[i].targetPos,time);
		}
	}

	/// <summary>
	/// 移动step步
	/// </summary>
	/// <param name="step">Step.</param>
	/// <param name="time">Time.</param>
	public void Move(int step,float time)
	{
		if (!canMove)
		{
			return;
		}
		if (m_AllChildItems == null || m_AllChildItems.Count < 1 || step == 0)
		{
			return;
		}

		// Each step gets an equal share of the time; for example, step 3 over 0.6 seconds gives
		// 0.2 seconds per step.
		_movePerStepUseTime = time/Mathf.Abs(step);
		_useTime = 0;            

		_isMove = true;

		_moveStep = Mathf.Abs(step);
		// A positive step sets the flag in horizontal mode but clears it in vertical mode, and
		// DoPreFrameMove only animates vertical columns with the flag cleared.
		if (aspect == FixCountScorllAspect.horizontal)
		{
			if (step > 0)
			{
				_isAdd = true;
			}
			else
			{
				_isAdd = false;
			}
			
			_moveXOffset = new Vector3(childSize.x,0,0);
		}
		
		if (aspect == FixCountScorllAspect.vertical)
		{			
			if (step > 0)
			{
				_isAdd = false;
			}
			else
			{
				_isAdd = true;
			}
			_moveYOffset = new Vector3(0,childSize.y,0);
		}

		// The first row change happens here and DoPreFrameMove does the rest, so step 3 leads to
		// three DoChange calls in all.
		DoChange(_isAdd);
		UpdateStartMovePos ();
	}

	public void StopMove(bool isFocucePos)
	{
		_isMove = false;

		if (isFocucePos)
		{
			FocusPos();
		}
	}

	void DoPreFrameMove()
	{
		if (!_isMove)
		{
			return;
		}

		if (_moveStep <= 0)
		{
			return;
		}

		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so progress follows
		// physics ticks rather than rendered frames.
		_useTime += Time.deltaTime;

		for (int i = 0; i < m_AllChildItems.Count; i++) {
			if (aspect == FixCountScorllAspect.vertical)
			{
				if (_isAdd)
				{
					continue;
				}
				if (i < m_AllChildItems.Count - 1)
				{
					// Vector3.Lerp clamps its factor to 1, so a tick past the end of a step lands
					// exactly on targetPos.
					m_AllChildItems[i].position = Vector3.Lerp(m_AllChildItems[i].starMovePos,m_AllChildItems[i].targetPos,_useTime/_movePerStepUseTime);
				}	
				else
				{
					m_AllChildItems[i].position = Vector3.Lerp(m_AllChildItems[i].starMovePos,m_AllChildItems[i].targetPos,_useTime/_movePerStepUseTime);
				}
			}
		}
		
		if (_useTime >= _movePerStepUseTime)
		{
			_moveStep --;
			// Leftover time carries into the next step, which keeps the total close to the
			// requested time.
			_useTime = _useTime - _movePerStepUseTime;

			if (_moveStep == 0)
			{
				_isMove = false;
				return;
			}
			DoChange (_isAdd);
			UpdateStartMovePos();
		}
	}

	public void UpdateStartMovePos()
	{
		for (int i = 0; i < m_AllChildItems.Count; i++) {
			m_AllChildItems[i].starMovePos = m_AllChildItems[i].position;
		}
	}

	void FixedUpdate()
	{
		DoPreFrameMove ();
	}

	/// <summary>
	/// Removes the cantaner child.
	/// </summary>
	/// <param name="index">Index.</param>
	public void RemoveCantanerChild(int index)
	{
		if (index >= _allFixCountItemContaner.Count)
		{
			return;
		}

		_allFixCountItemContaner [index].child = null;
	}

	/// <summary>
	/// 将null的容器从下往上移动填满null的位置
	/// </summary>
	public void ReFillCantaner(float perItemUseTime)
	{
		//计算null容器格子的数量
		int count = 0;
		for (int i = 0; i < _allFixCountItemContaner.Count; i++)
		{
			if (_allFixCountItemContaner[i].child == null)
			{
				count ++;
			}
		}

		if (count == 0)
		{
			return;	
		}

		//从底部往上查找container中的child,如果容器上面有child 则找到最高的child替换前面的child
		//并且改变child在list中的位置
		for (int i = _allFixCountItemContaner.Count - 1; i >= 0  ; i--) {
			if (_allFixCountItemContaner[i].child != null)
			{
				int changeIndex = i;
				FixCountContaner tEm = null;
				// Keeps the farthest empty slot below i (the highest index). For example, with
				// five slots and slots 1 and 3 emptied, slot 2's child falls to 3, then slot 0's
				// child falls to 2, leaving slots 0 and 1 empty.
				for (int j = i + 1; j < _allFixCountItemContaner.Count; j++) {
					if (_allFixCountItemContaner[j].child == null)
					{
						tEm = _allFixCountItemContaner[j];
						changeIndex = j;
					}
				}
				if (tEm == null)
				{
					continue;
				}
				tEm.child = _allFixCountItemContaner[i].child;
				_allFixCountItemContaner[i].child = null;

				// The list swap keeps m_AllChildItems in step with the containers, so the emptied
				// items gather at the front of the list.
				FixedCountChildItem temp =	m_AllChildItems[i];
				m_AllChildItems[i] = m_AllChildItems[changeIndex];
				m_AllChildItems[changeIndex] = temp;
				// Tween time grows with the number of slots fallen, so every child falls at the
				// same speed.
				iTween.LinerMoveTo(m_AllChildItems[changeIndex].item,_allFixCountItemContaner[changeIndex].position,perItemUseTime * (changeIndex - i));
			}
		}

		this.UpdatePosIndex ();
		this.UpdateTargetPos ();

		//将null容器移动到他原本该在的位置
		for (int i = 0; i < count; i++) {
			// Emptied items restart above slot 0, one row per gap. With count 2, item 0 starts two
			// rows up and item 1 one row up, and both slide down over count step times.
			m_AllChildItems[i].position = _allFixCountItemContaner[0].position + new Vector3(0,(count - i) * childSize.y,0);
			_allFixCountItemContaner[i].child = m_AllChildItems[i];
			if (this.onUpdateChildItemDataIndex != null)
			{
				this.onUpdateChildItemDataIndex(0,m_AllChildItems[i].item);
			}
			iTween.LinerMoveTo(m_AllChildItems[i].item,_allFixCountItemContaner[i].position,perItemUseTime * count);
		}
	}
}
