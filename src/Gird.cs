/*
 * Precomputes a horiCount by vertCount grid of positions, stepping width and height from startPos,
 * all at z = 1. Cells can be fetched by column and row or by flat index. GetRandPos picks distinct
 * cells by copying all positions into a list and removing each one it draws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Gird //格子
{
    private float m_GirdWidth;  //格子 宽度
    private float m_GirdHeight; //格子 高度

    private int m_HorizontalCount;  //水平计数
    private int m_VerticalCount;    //垂直计数

    private Vector3[,] m_GirdPos;   //格子坐标
    private int m_GirdCount;        //格子的数量
    private Vector3 m_StartPos = Vector3.zero;  //起始位置

	

	public Gird (int horiCount, int vertCount, float width, float height, Vector3 startPos)
    {   
        m_HorizontalCount = horiCount;
        m_VerticalCount = vertCount;

        m_GirdWidth = width;
        m_GirdHeight = height;
        m_StartPos = startPos;

        m_GirdPos = new Vector3[horiCount, vertCount];

        for (int i = 0; i < horiCount; i++)
        {
            for (int j = 0; j < vertCount; j++)
            {
                m_GirdCount++;
                // Cell (i, j) sits at startPos plus (i * width, j * height). startPos.z is
                // ignored.
                m_GirdPos[i, j] = new Vector3(i*width + startPos.x, j*height + startPos.y,1);
            }
        }



    }

    public List<Vector3> GetRandPos(int cout) {
        List<Vector3> tempPos = new List<Vector3>();

        // A count above the number of cells, or below 1, returns an empty list rather than a
        // partial one.
        if (cout > m_GirdCount || cout < 1) {
            return tempPos;
        }

        List<Vector3> tempGirdPos = new List<Vector3>();

        for (int i = 0; i < m_GirdCount; i++) {
            tempGirdPos.Add(GetPosByIndex(i));
        }

        for (int i = 0; i < cout; i++) {
            // Removing each pick keeps the results distinct. The exclusive upper bound shrinks
            // with the list.
            int index = UnityEngine.Random.Range(0, tempGirdPos.Count);    //取随机的值
            tempPos.Add(tempGirdPos[index]);
            tempGirdPos.RemoveAt(index);
        }

        return tempPos;
    }

    public Vector3 GetPosByIndex(int index)
    {
        if (index >= m_GirdCount || index < 0)
        {
            return Vector3.zero;
        }
        // Flat indices go through the rows of one column first. Example: vertCount 3 and index 7
        // give column 2, row 1.
        int addIndex = index%m_VerticalCount;

        int horiIndex = (index - addIndex)/m_VerticalCount;

        int vertIndex = addIndex;

        return m_GirdPos[horiIndex,vertIndex];

    }

    public Vector3 GetPos(int ho, int ve) {
        // An out-of-range cell returns Vector3.zero.
        if (ho < m_HorizontalCount && ve < m_VerticalCount)
        {
            return m_GirdPos[ho, ve];
        }

        return Vector3.zero;
    }
}
