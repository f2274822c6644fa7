/*
 * Base of the recycling scrollers (FixCountScollPro, FixCountScorllPro2). It fills activeSize
 * with copies of childPrefab, one per childSize slot plus one spare slot at the end, and keeps
 * them in m_AllChildItems in slot order (index 0 is the top, or the left, slot). Moving the items
 * towards the end recycles the last item to the front (and towards the front the first to the
 * end); every recycle renumbers the slots, reports the new slot of each item and asks for new
 * data for the recycled one. m_LimitChangeTimes, when set, caps the recycles of one move. All
 * positions are world positions, the area being centred on this object.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Core.Singleton
{
	public class FixCountScorll : MonoBehaviour
	{
		public GameObject childPrefab;

		public Vector2 activeSize = Vector2.zero;

		public Vector2 childSize = Vector2.zero;

		//(dataIndex, posIndex, obj)
		public UnityAction<int, int, GameObject> onCreateChildItem;

		//(posIndex, obj)
		public UnityAction<int, GameObject> onUpdateChildItemPosIndex;

		//(dataIndex, obj)
		public UnityAction<int, GameObject> onUpdateChildItemDataIndex;

		protected List<FixedCountChildItem> m_AllChildItems = new List<FixedCountChildItem>();

		protected FixCountScorllAspect aspect = FixCountScorllAspect.vertical;

		protected bool canMove = false;

		/// <summary>
		/// The area's edges in world space: x top, y bottom, z left, w right.
		/// </summary>
		protected Vector4 m_ScorllSize = Vector4.zero;

		protected int m_LimitChangeTimes = 0;

		protected int m_NowChangeTimes = 0;

		public virtual void InitFixCountScorll()
		{
			for (int i = 0; i < m_AllChildItems.Count; i++)
			{
				Destroy(m_AllChildItems[i].item);
			}
			m_AllChildItems.Clear();

			float rows = childSize.y > 0 ? activeSize.y / childSize.y : 0;
			float cloums = childSize.x > 0 ? activeSize.x / childSize.x : 0;
			aspect = cloums > rows ? FixCountScorllAspect.horizontal : FixCountScorllAspect.vertical;

			Vector3 center = transform.position;
			m_ScorllSize = new Vector4(center.y + activeSize.y / 2, center.y - activeSize.y / 2, center.x - activeSize.x / 2, center.x + activeSize.x / 2);

			//区域能放下的个数再加一个备用的
			int count = Mathf.CeilToInt((aspect == FixCountScorllAspect.vertical ? rows : cloums) - 0.01f) + 1;
			for (int i = 0; i < count; i++)
			{
				GameObject obj = Instantiate(childPrefab) as GameObject;
				obj.transform.SetParent(transform, false);
				obj.SetActive(true);
				FixedCountChildItem child = new FixedCountChildItem(obj, i, i);
				child.position = GetSlotPos(i);
				m_AllChildItems.Add(child);
				if (onCreateChildItem != null)
				{
					onCreateChildItem(i, i, obj);
				}
			}

			UpdateTargetPos();
			canMove = true;
		}

		/// <summary>
		/// Snaps every item onto its slot.
		/// </summary>
		public virtual void FocusPos()
		{
			UpdateTargetPos();
			for (int i = 0; i < m_AllChildItems.Count; i++)
			{
				m_AllChildItems[i].position = m_AllChildItems[i].targetPos;
			}
		}

		public void UpdatePosIndex()
		{
			for (int i = 0; i < m_AllChildItems.Count; i++)
			{
				m_AllChildItems[i].posIndex = i;
				if (onUpdateChildItemPosIndex != null)
				{
					onUpdateChildItemPosIndex(i, m_AllChildItems[i].item);
				}
			}
		}

		public void UpdateTargetPos()
		{
			for (int i = 0; i < m_AllChildItems.Count; i++)
			{
				m_AllChildItems[i].targetPos = GetSlotPos(i);
			}
		}

		/// <summary>
		/// Recycles one item. isAdd false: the last item goes in front of the first (the column
		/// moves one slot towards the end); isAdd true: the first item goes behind the last.
		/// </summary>
		protected void DoChange(bool isAdd)
		{
			if (m_AllChildItems.Count < 1)
			{
				return;
			}

			Vector3 step = GetSlotStep();
			FixedCountChildItem child = null;
			if (isAdd)
			{
				child = m_AllChildItems[0];
				FixedCountChildItem last = m_AllChildItems[m_AllChildItems.Count - 1];
				m_AllChildItems.RemoveAt(0);
				child.position = last.position + step;
				child.dataIndex = last.dataIndex + 1;
				m_AllChildItems.Add(child);
			}
			else
			{
				child = m_AllChildItems[m_AllChildItems.Count - 1];
				FixedCountChildItem first = m_AllChildItems[0];
				m_AllChildItems.RemoveAt(m_AllChildItems.Count - 1);
				child.position = first.position - step;
				child.dataIndex = first.dataIndex - 1;
				m_AllChildItems.Insert(0, child);
			}

			m_NowChangeTimes++;
			UpdatePosIndex();
			UpdateTargetPos();

			if (onUpdateChildItemDataIndex != null)
			{
				onUpdateChildItemDataIndex(child.dataIndex, child.item);
			}
		}

		/// <summary>
		/// Moves every item by delta, then recycles each end item that has passed its own slot
		/// going outwards.
		/// </summary>
		protected void Move(Vector3 delta)
		{
			if (!canMove || m_AllChildItems.Count < 1)
			{
				return;
			}

			for (int i = 0; i < m_AllChildItems.Count; i++)
			{
				m_AllChildItems[i].position += delta;
			}

			float size = aspect == FixCountScorllAspect.vertical ? childSize.y : childSize.x;
			if (size <= 0)
			{
				return;
			}
			float miss = size * 0.0001f;
			int last = m_AllChildItems.Count - 1;

			if (aspect == FixCountScorllAspect.vertical)
			{
				if (delta.y < 0)
				{
					while (CanChange() && m_AllChildItems[last].position.y < GetSlotPos(last).y - miss)
					{
						DoChange(false);
					}
				}
				else if (delta.y > 0)
				{
					while (CanChange() && m_AllChildItems[0].position.y > GetSlotPos(0).y + miss)
					{
						DoChange(true);
					}
				}
			}
			else
			{
				if (delta.x < 0)
				{
					while (CanChange() && m_AllChildItems[0].position.x < GetSlotPos(0).x - miss)
					{
						DoChange(true);
					}
				}
				else if (delta.x > 0)
				{
					while (CanChange() && m_AllChildItems[last].position.x > GetSlotPos(last).x + miss)
					{
						DoChange(false);
					}
				}
			}
		}

		private bool CanChange()
		{
			return m_LimitChangeTimes <= 0 || m_NowChangeTimes < m_LimitChangeTimes;
		}

		//第index个格子的中心
		private Vector3 GetSlotPos(int index)
		{
			Vector3 pos = transform.position;
			if (aspect == FixCountScorllAspect.vertical)
			{
				return new Vector3(pos.x, m_ScorllSize.x - childSize.y / 2 - index * childSize.y, pos.z);
			}
			return new Vector3(m_ScorllSize.z + childSize.x / 2 + index * childSize.x, pos.y, pos.z);
		}

		//从一个格子到下一个格子的位移
		private Vector3 GetSlotStep()
		{
			if (aspect == FixCountScorllAspect.vertical)
			{
				return new Vector3(0, -childSize.y, 0);
			}
			return new Vector3(childSize.x, 0, 0);
		}
	}
}
