/*
 * Lays a clickable bingo board over a RectTransform. The base grid's lines are placed from the
 * rect's size and world position, and each square between them gets a BingoGirdNode whose pos is
 * the cell centre. Nodes live in one flat list that GetNode or GetPos build on first use and index
 * as h * (m_HorizontalCount - 1) + v. Call InitGird first, then InitGridNumber, which clones the
 * hidden template cell for each node and labels it. Clicks are converted from screen to world,
 * mapped to a cell and forwarded through onClickBingTimeGird; GetBingoShape lists the cell groups
 * that make a bingo on a 5×5 board.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BingoTime
{
    /// <summary>
    /// bingo游戏中的网格组件
    /// </summary>
    public class BingoTimeGird : SuperGird<BingoGirdNode>
    {
        /// <summary>
        /// Passed back unchanged as the first argument of onClickBingTimeGird.
        /// </summary>
        public BingoTimeGamePanelCtrl mPanelCtrl;
        /// <summary>
        /// Receives the panel, horizontal index and vertical index of a clicked cell; ExecuteClick
        /// does nothing while this is null.
        /// </summary>
        public UnityEngine.Events.UnityAction<BingoTimeGamePanelCtrl, int, int> onClickBingTimeGird;
        /// <summary>
        /// Hidden template cell that CreateGirdItem clones.
        /// </summary>
        Transform tempGirdNode;
        private List<BingoGirdNode> m_AllNewGirdNoes = new List<BingoGirdNode>();
        public List<BingoGirdNode> allNewGirdNodes
        {
            get
            {
                return m_AllNewGirdNoes;
            }
        }


        /// <summary>
        /// Set to false to make ExecuteClick ignore all clicks.
        /// </summary>
        public bool girdCanClick = true;

        private void Awake()
        {
            // The template must be a child named "GirdItem"; it is hidden so only its clones show.
            this.tempGirdNode = this.transform.Find("GirdItem");
            this.tempGirdNode.gameObject.SetActive(false);
        }

        /// <summary>
        /// 初始化以BingoGirdNode来存储的网格数据
        /// </summary>
        private void InitMyAllNewGirdNoes()
        {
            // The base grid counts lines, so a side with m_HorizontalCount lines has
            // m_HorizontalCount - 1 cells. Both loops use the horizontal count, which gives
            // (m_HorizontalCount - 1)² nodes with h outer. Example: 6 lines give 25 nodes, and
            // node (2, 3) lands at index 2 * 5 + 3 = 13.
            if (m_AllNewGirdNoes.Count == 0)
            {
                for (int h = 0; h < m_HorizontalCount - 1; h++)
                {
                    for (int v = 0; v < m_HorizontalCount - 1; v++)
                    {
                        BingoGirdNode node = new BingoGirdNode(this[h, v].hori, this[h, v].vert, this[h, v].pos);
                        // Shift from the cell's corner point to its centre.
                        node.pos.x += m_GirdWidth / 2;
                        node.pos.y += m_GirdHeight / 2;
                        m_AllNewGirdNoes.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// 重新赋值网格数据
        /// </summary>
        private void ReInitMyAllNewGirdNoes()
        {
            // Updates the existing nodes in place, so their cell items and states are kept; only
            // pos moves to the new centre.
            for (int h = 0; h < m_HorizontalCount - 1; h++)
            {
                for (int v = 0; v < m_HorizontalCount - 1; v++)
                {
                    BingoGirdNode node = GetNode(h, v);
                    BingoGirdNode girdNode = this[h, v];
                    node.pos.x = girdNode.pos.x + m_GirdWidth / 2;
                    node.pos.y = girdNode.pos.y + m_GirdHeight / 2;
                }
            }
        }

        /// <summary>
        /// 设置网格组件的物体
        /// </summary>
        /// <param name="h"></param>
        /// <param name="v"></param>
        /// <param name="item"></param>
        public void SetGirdItem(int h, int v, Transform item)
        {
            // Indices past the end of the list are ignored.
            if (h * (m_HorizontalCount - 1) + v >= m_AllNewGirdNoes.Count) return;
            m_AllNewGirdNoes[h * (m_HorizontalCount - 1) + v].InitItem(item);
        }

        /// <summary>
        /// 获取一个组件的世界坐标
        /// </summary>
        /// <param name="horIndex"></param>
        /// <param name="vertex"></param>
        /// <returns></returns>
        public Vector3 GetPos(int horIndex, int vertex)
        {
            if (m_AllNewGirdNoes.Count == 0)
            {
                InitMyAllNewGirdNoes();
            }
            // Out-of-range indices give Vector3.zero rather than throwing.
            if (horIndex * (m_HorizontalCount - 1) + vertex >= m_AllNewGirdNoes.Count) return Vector3.zero;
            return m_AllNewGirdNoes[horIndex * (m_HorizontalCount - 1) + vertex].pos;
        }

        /// <summary>
        /// 获取一个组件
        /// </summary>
        /// <param name="horIndex"></param>
        /// <param name="vertex"></param>
        /// <returns></returns>
        public BingoGirdNode GetNode(int horIndex, int vertex)
        {
            if (m_AllNewGirdNoes.Count == 0)
            {
                InitMyAllNewGirdNoes();
            }
            // Returns null past the end of the list, so callers must handle null.
            if (horIndex * (m_HorizontalCount - 1) + vertex >= m_AllNewGirdNoes.Count) return null;
            return m_AllNewGirdNoes[horIndex * (m_HorizontalCount - 1) + vertex];
        }

        /// <summary>
        /// 获取所有的bingo形状
        /// </summary>
        /// <returns></returns>
        public List<List<BingoGirdNode>> GetBingoShape()
        {
            // On a 5×5 board this gives 13 groups: the four corners, the two diagonals, then the
            // ten rows and columns.
            List<List<BingoGirdNode>> bingoShape = new List<List<BingoGirdNode>>();

            // 1 、4个角
            List<BingoGirdNode> fourNodes = GetFourCour();
            bingoShape.Add(fourNodes);

            // 2 对角线
            List<List<BingoGirdNode>> diagonal = GetDiagonal();
            foreach (var item in diagonal)
            {
                bingoShape.Add(item);
            }

            /// 3 横，竖
            List<List<BingoGirdNode>> horiAndVert = GetHoriAndVert();
            foreach (var item in horiAndVert)
            {
                bingoShape.Add(item);
            }

            return bingoShape;
        }

        /// <summary>
        /// 获取4个角的组件
        /// </summary>
        /// <returns></returns>
        private List<BingoGirdNode> GetFourCour()
        {
            // Pairs of (h, v): (0,0), (0,4), (4,0), (4,4); these are fixed for a 5×5 board.
            int[] fourCour = new int[] { 0, 0, 0, 4, 4, 0, 4, 4 };
            List<BingoGirdNode> temp = new List<BingoGirdNode>();
            for (int i = 0; i < fourCour.Length; i += 2)
            {
                BingoGirdNode node = GetNode(fourCour[i], fourCour[i + 1]);
                temp.Add(node);
            }

            return temp;
        }

        /// <summary>
        /// 获取对角的组件
        /// </summary>
        /// <returns></returns>
        private List<List<BingoGirdNode>> GetDiagonal()
        {
            List<List<BingoGirdNode>> result = new List<List<BingoGirdNode>>();
            List<BingoGirdNode> temp1 = new List<BingoGirdNode>();
            List<BingoGirdNode> temp2 = new List<BingoGirdNode>();
            for (int i = 0; i < 5; i++)
            {
                // temp1 runs from (0,4) to (4,0), temp2 from (0,0) to (4,4).
                temp1.Add(GetNode(i, 4 - i));
                temp2.Add(GetNode(i, i));
            }
            result.Add(temp1);
            result.Add(temp2);

            return result;
        }

        /// <summary>
        /// 获取竖和横的组件
        /// </summary>
        /// <returns></returns>
        private List<List<BingoGirdNode>> GetHoriAndVert()
        {
            List<List<BingoGirdNode>> result = new List<List<BingoGirdNode>>();

            for (int i = 0; i < 5; i++)
            {
                List<BingoGirdNode> temp1 = new List<BingoGirdNode>();
                List<BingoGirdNode> temp2 = new List<BingoGirdNode>();

                for (int j = 0; j < 5; j++)
                {
                    // For each i, temp1 holds the five cells with h = i and temp2 the five with v
                    // = i, so the result alternates between the two kinds.
                    temp1.Add(GetNode(i, j));
                    temp2.Add(GetNode(j, i));
                }

                result.Add(temp1);
                result.Add(temp2);
            }

            return result;
        }

        /// <summary>
        /// 点击响应方法
        /// </summary>
        /// <param name="upPos"></param>
        public override void ExecuteClick(Vector3 upPos)
        {
            if (!girdCanClick)
            {
                return;
            }

            if (onClickBingTimeGird == null)
                return;

            // Input is in screen pixels; Camera.main converts it to world space to match
            // m_StartPos and the world-space cell sizes.
            upPos = Camera.main.ScreenToWorldPoint(upPos);
            // Points outside the board are dropped before indexing.
            if (upPos.x < m_StartPos.x || upPos.x > m_StartPos.x + m_GirdWidth * (m_HorizontalCount - 1))
                return;

            if (upPos.y < m_StartPos.y || upPos.y > m_StartPos.y + m_GirdHeight * (m_VerticalCount - 1))
                return;

            var x_distance = upPos.x - m_StartPos.x;
            var y_distance = upPos.y - m_StartPos.y;

            // Flooring the offset picks the cell. Example: with a cell width of 100, a point 250
            // past the start gives horIndex 2.
            int horIndex = (Mathf.FloorToInt(x_distance / m_GirdWidth));
            int vertex = (Mathf.FloorToInt(y_distance / m_GirdHeight));
          
            BingoGirdNode node = GetNode(horIndex, vertex);
            // Only unselected cells are reported. ExecuteClick does not select the cell itself;
            // SetGridSelecd does that.
            if (node != null && node.itemState == ItemState.UnSelected)
            {
                onClickBingTimeGird(this.mPanelCtrl, horIndex, vertex);
            }
        }

        /// <summary>
        /// 显示格子被选中后的效果
        /// </summary>
        /// <param name="horIndex"></param>
        /// <param name="vertex"></param>
        public void SetGridSelecd(int horIndex, int vertex)
        {
            BingoGirdNode node = GetNode(horIndex, vertex);
            if (node == null)
                return;

            // Uses the defaults: show the overlay, apply rewards and play effects.
            node.SetNodeSelectd();
        }

        /// <summary>
        /// 初始化网格组件
        /// </summary>
        /// <param name="horiCount"></param>
        /// <param name="vertCount"></param>
        public void InitGird(int horiCount, int vertCount)
        {
            RectTransform rf = (RectTransform)this.transform;
            Vector2 sizeDelta = rf.sizeDelta;
            // Bottom-left corner of the rect in local space, with z = 1.
            Vector3 v1 = new Vector3(-sizeDelta.x / 2, -sizeDelta.y / 2, 1);
            // Counts are line counts, so a 500-wide rect with 6 lines gives 100 per cell, which is
            // then scaled to world units by localToWroldRate.
            float w = sizeDelta.x / (horiCount - 1);
            float h = sizeDelta.y / (vertCount - 1);

            w*= PlayerDataMannager.localToWroldRate.x;
            h*= PlayerDataMannager.localToWroldRate.y;

            // The corner is converted to world space to match the world-space cell sizes before
            // both go to the base InitGird.
            v1 = rf.TransformPoint(v1);
            InitGird(horiCount, vertCount, w, h, v1);
        }

        /// <summary>
        /// 重新初始化网格组件
        /// </summary>
        public void ReInitGird()
        {
            RectTransform rf = (RectTransform)this.transform;
            Vector3 v1 = new Vector3(-rf.sizeDelta.x / 2, -rf.sizeDelta.y / 2, 1);
            // Only the start position is recomputed; cell width and height stay as InitGird set
            // them, and the node centres then follow the moved grid.
            v1 = rf.TransformPoint(v1);
            ReInitGirdPos(v1);
            ReInitMyAllNewGirdNoes();
        }

        /// <summary>
        /// 设置每一个格子的数据
        /// </summary>
        /// <param name="numbers"></param>
        public void InitGridNumber(List<int> numbers)
        {
            // Null or empty input changes nothing.
            if (numbers == null || numbers.Count < 1)
            {
                return;
            }
            // Cell objects are created only while the node list is empty; if nodes already exist,
            // their current items are labelled and no new ones are created.
            if (m_AllNewGirdNoes == null || m_AllNewGirdNoes.Count < 1)
            {
                InitGirdItem();
            }
            // A count mismatch leaves every label unchanged. Numbers are assigned in list order,
            // so numbers[i] lands on node i = h * cells + v.
            if (numbers.Count != m_AllNewGirdNoes.Count)
            {
                return;
            }

            for (int i = 0; i < numbers.Count; i++)
            {
                m_AllNewGirdNoes[i].SetNumber(numbers[i]);
            }
        }

        /// <summary>
        /// 初始化网格物体
        /// </summary>
        private void InitGirdItem()
        {
            for (int h = 0; h < m_HorizontalCount - 1; h++)
            {
                for (int v = 0; v < m_HorizontalCount - 1; v++)
                {
                    // The first GetNode call builds the node list.
                    BingoGirdNode g_node = GetNode(h, v);

                    Transform girdItem = CreateGirdItem(g_node.pos);
                    SetGirdItem(h, v, girdItem);
                }
            }
        }

        /// <summary>
        /// 创建一个网格物体
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        private Transform CreateGirdItem(Vector3 position)
        {
            var obj = GameObject.Instantiate(this.tempGirdNode.gameObject);
            // Parented without keeping world position, then moved to the node's world-space
            // centre.
            obj.transform.SetParent(transform, false);
            obj.transform.position = position;
            obj.SetActive(true);
            return obj.transform;
        }
    }
}
