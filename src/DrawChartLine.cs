/*
 * Plots a list of integers as a polyline on the attached LineRenderer, placed inside the area the
 * main camera shows. Awake stores the world-space screen corners and sets the static instance, so
 * DrawLine only works after Awake has run. DrawLine scales the values between their own min and
 * max into a vertical band and steps them evenly from a left margin. Clearn empties the line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (LineRenderer))]  //使用 RequireComponent 属性自动添加所需的相关组件。
public class DrawChartLine : MonoBehaviour
{

    private LineRenderer m_LineRnder;   //划线

    private Vector3 m_WorldMinPos = Vector3.zero;   //世界 的 最小坐标
    private Vector3 m_WorldMaxPos = Vector3.zero;   //世界 的 最大坐标

    private float m_WorldMaxWidth;  //获取世界 宽 度
    private float m_WorldMaxHeight; //获取世界 高 度

    public float yStartPos = 0.1f;  //该值 0～1之间  其值乘以世界最大的高度加上最小的高度一起得到要在世界的哪个高度开始
    private void Awake () {
		instance = this; //设置静态实例
        m_LineRnder = GetComponent < LineRenderer > ();

        // The screen corners are taken one unit in front of the camera, so widths and heights are
        // measured at that depth.
        m_WorldMinPos = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 1));
        m_WorldMaxPos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 1));

        m_WorldMaxWidth = m_WorldMaxPos.x - m_WorldMinPos.x;
        m_WorldMaxHeight = m_WorldMaxPos.y - m_WorldMinPos.y;
    }
	public static DrawChartLine instance = null;    //静态

    /*
       将 列表中的数据，转化为3D虚拟出来的坐标，然后划线
       width：占世界宽度的比例
       height：顶部留出的世界高度比例
       refencePos：参考坐标
    */
    public void DrawLine (List < int > datas, float width, float height, Vector3 refencePos) {
        if (datas == null || datas.Count < 1) {
            return;
        }

        int maxValue = datas[0];    //最大值
        int minValue = datas[0];    //最小值
        int addValue = 0;           //数据的差值取出来要画的线段的高度

        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i] < minValue)
            {
                minValue = datas[i];
            }

            if (datas[i] > maxValue)
            {
                maxValue = datas[i];
            }
        }

        addValue = maxValue - minValue;

        // Example: a world width of 10, width 0.8 and 4 points give 10 * (0.8 / 4) = 2, so
        // the points sit at offsets 0, 2, 4 and 6.
        float xStartItem = m_WorldMaxWidth * (width / datas.Count); //每个数据点之间的横向间距
        // The left margin is half the unused width. For width 10 and width ratio 0.8 it is 1 unit
        // from the left edge.
        float xStartPos = m_WorldMinPos.x + m_WorldMaxWidth * (1f - width) * 0.5f;
        float yStartPos = m_WorldMinPos.y + m_WorldMaxHeight * this.yStartPos; //每个折线型线的开始位置的高度
        // The band height is the screen height minus the bottom share yStartPos and the top share
        // height. Example: height 6, 0.1 and 0.2 give 6 * 0.7 = 4.2.
        float yAddPos = m_WorldMaxHeight * (1f - this.yStartPos - height);//计算出要生成世界的多高的线          

        List < Vector3 > tempVector = new List < Vector3 > ();  //坐标集合
        
        for (int i = 0; i < datas.Count; i++)
        {
            // Min maps to the band's bottom and max to its top. When all values are equal,
            // addValue is 0, so the line lies flat at the bottom and no division by zero happens.
            float pItemHeight = yStartPos + (addValue == 0 ? 0f : yAddPos * ((datas[i] - minValue) * 1f / addValue));
            // The points are placed 0.2 units closer on z than the reference position.
            Vector3 pos = new Vector3 (xStartPos + i * xStartItem, pItemHeight, refencePos.z - 0.2f);   //返回一个新的三维矢量
            tempVector.Add (pos);
        }

        // The vertex count must be set before SetPositions so the renderer uses exactly
        // datas.Count points.
        m_LineRnder.SetVertexCount (datas.Count);
        m_LineRnder.SetPositions (tempVector.ToArray ());

    }

    //清除顶点
    public void Clearn()
    {
        m_LineRnder.SetVertexCount(0);
    }
}
