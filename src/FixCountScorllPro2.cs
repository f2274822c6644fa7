/*
 * Scrolls a column of base-scroller items downward by a whole- or half-row distance over a fixed
 * time. Move and MoveHalf set the distance and reset progress, and Update then moves the items
 * each frame by the share still owed. When the distance or the time runs out, the items snap to
 * their grid and the callback receives this object. Whether the previous move ended on a half row
 * shapes both the next distance and the snap layout.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;
using Core.Singleton;
using UnityEngine.Events;

public class FixCountScorllPro2 : FixCountScorll 
{
	float _sumDistance = 0;
	
	float _nowMoveDistance = 0;

	float _sumUseTime = 0;

	float _nowUseTime = 0;

	bool _isMove = false;

	/// <summary>
	/// Updated only after GetMoveDistance has read it, so each distance is worked out from the
	/// previous move's mode.
	/// </summary>
	bool _lastIsMoveHalf = false;
	
	UnityAction<GameObject> _onFishMove;
	
	Vector3 _nowMoveSpeed = Vector3.zero;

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
	
	public void Move(int step,float time,UnityAction<GameObject> fishMoveCallback = null)
	{
		_onFishMove = fishMoveCallback;
	
		_sumDistance = GetMoveDistance(step,childSize.y,false);
		
		_sumUseTime = time;

		m_LimitChangeTimes = step;

		m_NowChangeTimes = 0;

		_isMove = true;

		_lastIsMoveHalf = false;

		_nowMoveDistance = 0;

		_nowUseTime = 0;
	}

	/// <summary>
	/// Resumes after StopMove(false) with distance and time progress kept, since neither is reset
	/// here.
	/// </summary>
	public void CotiuneMove()
	{
		_isMove = true;
	}

	public void MoveHalf(int step,float time,UnityAction<GameObject> fishMoveCallback = null)
	{
		_onFishMove = fishMoveCallback;

		_sumDistance = GetMoveDistance(step,childSize.y,true);
		
		_sumUseTime = time;
		
		m_LimitChangeTimes = step;
		
		m_NowChangeTimes = 0;
		
		_isMove = true;

		_lastIsMoveHalf = true;

		_nowMoveDistance = 0;
		
		_nowUseTime = 0;
	}

	/// <summary>
	/// Realigns half-row offsets. With childSize 100 and a full previous move, MoveHalf(3) covers
	/// 350; a following Move(2) covers 150, for 500 in total, which is five whole rows.
	/// </summary>
	private float GetMoveDistance(int stpe,float childSize,bool isMoveHalf)
	{
		if (isMoveHalf)
		{
			if (_lastIsMoveHalf)
			{
				return stpe * childSize;
			}
			return stpe * childSize + childSize/2;
		}
		else
		{
			if (_lastIsMoveHalf)
			{
				return stpe * childSize - childSize/2;
			}
			return stpe * childSize;

		}
	}
	
	void Update()
	{
		if (!_isMove)
		{
			return;
		}
		DoMove ();
	}
	
	private void DoMove()
	{
		float surplusDistance = _sumDistance - _nowMoveDistance;
		
		float surplusTime = _sumUseTime - _nowUseTime;
		
		if (surplusDistance <= 0 || surplusTime <= 0)
		{
			_isMove = false;
			this.OnFishMove();
			return;
		}
		
		// Speed is recomputed from what is left; for example, 300 units over 0.5 seconds with a
		// 0.02 second frame moves 12, so a slow frame is made up on later ones.
		float useDistance = (surplusDistance/surplusTime) * Time.deltaTime;
		
		// Negative y, so the column always scrolls down.
		_nowMoveSpeed.y = -useDistance;
		
		this.Move (_nowMoveSpeed);
		
		_nowMoveDistance += useDistance;
		
		_nowUseTime += Time.deltaTime;
	}

	//鱼跳转位置
	private void OnFishMove()
	{
		_nowMoveDistance = 0;
		_nowUseTime = 0;

		// Snapping here removes whatever the last frame overshot or fell short of the grid.
		FocusPos ();
		if (_onFishMove != null)
		{
			_onFishMove(gameObject);
		}
	}
	
	public void StopMove(bool isFocucePos)
	{
		_isMove = false;
		
		if (isFocucePos)
		{
			FocusPos();
		}
	}

	public override void InitFixCountScorll ()
	{
		base.InitFixCountScorll ();
		
		for (int i = 0; i < m_AllChildItems.Count; i++) {
			FixCountContaner pro = new FixCountContaner(m_AllChildItems[i],m_AllChildItems[i].position);
			_allFixCountItemContaner.Add(pro);
		}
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
				
				FixedCountChildItem temp =	m_AllChildItems[i];
				m_AllChildItems[i] = m_AllChildItems[changeIndex];
				m_AllChildItems[changeIndex] = temp;
				// Tween time grows with the number of slots fallen, so every child falls at the
				// same rate.
				iTween.LinerMoveTo(m_AllChildItems[changeIndex].item,_allFixCountItemContaner[changeIndex].position,perItemUseTime * (changeIndex - i));
			}
		}
		
		this.UpdatePosIndex ();
		this.UpdateTargetPos ();
		
		//将null容器移动到他原本该在的位置
		for (int i = 0; i < count; i++) {
			m_AllChildItems[i].position = _allFixCountItemContaner[0].position + new Vector3(0,(count - i) * childSize.y,0);
			_allFixCountItemContaner[i].child = m_AllChildItems[i];
			if (this.onUpdateChildItemDataIndex != null)
			{
				this.onUpdateChildItemDataIndex(0,m_AllChildItems[i].item);
			}
			iTween.LinerMoveTo(m_AllChildItems[i].item,_allFixCountItemContaner[i].position,perItemUseTime * count);
		}
	}

	public override void FocusPos ()
	{
		if (m_AllChildItems == null || m_AllChildItems.Count < 1)
		{
			return;
		}

		for (int i = 0; i < m_AllChildItems.Count; i++) {

			// Uses world positions. The half-row layout puts item centres on row boundaries
			// (vertical item 0 sits at m_ScorllSize.x itself), while after a full move items sit
			// half a row further in.
			if (aspect == FixCountScorllAspect.horizontal)
			{
				if (_lastIsMoveHalf)
				{
					m_AllChildItems[i].item.transform.position = new Vector3(m_ScorllSize.z + i * childSize.x,transform.position.y,transform.position.z);
				}
				else
				{
					m_AllChildItems[i].item.transform.position = new Vector3(m_ScorllSize.z + childSize.x/2 + i * childSize.x,transform.position.y,transform.position.z);
				}

			}
			
			if (aspect == FixCountScorllAspect.vertical)
			{
				if (_lastIsMoveHalf)
				{
					m_AllChildItems[i].item.transform.position = new Vector3(transform.position.x,m_ScorllSize.x - i * childSize.y,transform.position.z);
				}
				else
				{
					m_AllChildItems[i].item.transform.position = new Vector3(transform.position.x,m_ScorllSize.x - childSize.y/2 - i * childSize.y,transform.position.z);
				}
			}
		}
	}
}
