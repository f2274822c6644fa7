/*
 * One recycled child of a FixCountScorll: the object, its slot in the list (posIndex), the data
 * index it shows, where it is heading (targetPos) and where its current step began (starMovePos).
 * position reads and moves the object itself, in world space.
 */
using UnityEngine;

namespace Core.Singleton
{
	public class FixedCountChildItem
	{
		public GameObject item;

		public int posIndex;

		public int dataIndex;

		public Vector3 targetPos = Vector3.zero;

		public Vector3 starMovePos = Vector3.zero;

		public FixedCountChildItem(GameObject item, int posIndex, int dataIndex)
		{
			this.item = item;
			this.posIndex = posIndex;
			this.dataIndex = dataIndex;
		}

		public Vector3 position
		{
			get
			{
				return item.transform.position;
			}
			set
			{
				item.transform.position = value;
			}
		}
	}
}
