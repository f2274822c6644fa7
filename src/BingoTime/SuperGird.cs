/*
 * Base of a card grid (BingoTimeGird): a lattice of horiCount x vertCount vertex nodes of type T,
 * vertex (h, v) placed at startPos + (h * width, v * height). A mouse or touch release is passed
 * on, as a screen position, to ExecuteClick, which the subclass overrides to find the tapped cell.
 */
using UnityEngine;

namespace BingoTime
{
    public class SuperGird<T> : MonoBehaviour where T : GirdNode, new()
    {
        protected int m_HorizontalCount;    //横向顶点数
        protected int m_VerticalCount;      //竖向顶点数
        protected float m_GirdWidth;        //格子宽度（世界坐标）
        protected float m_GirdHeight;       //格子高度（世界坐标）
        protected Vector3 m_StartPos = Vector3.zero;    //顶点(0,0)的世界坐标

        private T[,] m_Nodes;

        /// <summary>
        /// 第h列、第v行的顶点
        /// </summary>
        public T this[int h, int v]
        {
            get { return m_Nodes[h, v]; }
        }

        /// <summary>
        /// 初始化网格：生成所有顶点并算出它们的坐标
        /// </summary>
        protected void InitGird(int horiCount, int vertCount, float width, float height, Vector3 startPos)
        {
            m_HorizontalCount = horiCount;
            m_VerticalCount = vertCount;
            m_GirdWidth = width;
            m_GirdHeight = height;
            m_Nodes = new T[horiCount, vertCount];
            for (int h = 0; h < horiCount; h++)
            {
                for (int v = 0; v < vertCount; v++)
                {
                    T node = new T();
                    node.hori = (byte)h;
                    node.vert = (byte)v;
                    m_Nodes[h, v] = node;
                }
            }
            ReInitGirdPos(startPos);
        }

        /// <summary>
        /// 网格移动后，以新的起点重新计算顶点坐标
        /// </summary>
        protected void ReInitGirdPos(Vector3 startPos)
        {
            m_StartPos = startPos;
            if (m_Nodes == null)
            {
                return;
            }
            for (int h = 0; h < m_HorizontalCount; h++)
            {
                for (int v = 0; v < m_VerticalCount; v++)
                {
                    m_Nodes[h, v].pos = new Vector3(startPos.x + h * m_GirdWidth, startPos.y + v * m_GirdHeight, startPos.z);
                }
            }
        }

        /// <summary>
        /// 点击（抬起）时调用，参数为屏幕坐标
        /// </summary>
        public virtual void ExecuteClick(Vector3 screenPos)
        {
        }

        protected void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                ExecuteClick(Input.mousePosition);
            }
        }
    }
}
