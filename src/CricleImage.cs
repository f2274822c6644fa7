/*
 * Turns the Image quad into a fan of triangles that forms an ellipse sized to the RectTransform
 * rect and samples the sprite. OnPopulateMesh first adds one centre vertex at index 0. It then
 * adds segements rim vertices at indices 1 to segements, and joins each rim vertex to the centre
 * and to its neighbour. The last triangle wraps back to vertex 1 to close the fan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CricleImage : Image
{
    /*
        产生的 多边形 的边数
        使用RangeAttribute在外观检查器中创建一个滚动条
    */
    [Range (10, 100)]
    public int segements = 30;

    protected override void OnPopulateMesh (VertexHelper toFill)
    {
        //创建 顶点 Mesh 信息之前先 清空
        toFill.Clear ();    
        
        //获得矩形的 Rect 信息，然后通过 Rect 信息可以获得 顶点的 4个点位
            //Rect：提供矩形的访问器。它还提供了在一些有用的坐标系中定义的矩形的 查看、获取和设置属性
        Rect imagecoord = rectTransform.rect;   

        Vector4 overuv = overrideSprite != null ? DataUtility.GetOuterUV (overrideSprite) : new Vector4 (0, 0, 0, 0);


        //根据在 Image 组件上添加的 Sprite 计算出 UV [Sprites类，DataUtily类，GetOuterUV]
            /*
                以为使用多边形 画完之后会 采取 对应的 Image上添加的 图片[默认中有一个 ] 渲染，
                所以需要计算出：UV相对于图片的 UV
            */
        float xOffset = (overuv.x + overuv.z) * 0.5f;   
        float yOffset = (overuv.y + overuv.w) * 0.5f;
        // UV units per local unit. Multiplying a rim offset by this maps half the rect to half the
        // sprite's UV span around its centre. Example: rect width 200 and UV 0 to 1 give 0.005, so
        // x = 100 maps to 100 * 0.005 + 0.5 = 1.
        float uvwidth = (overuv.z - overuv.x) / imagecoord.width;
        float uvheight = (overuv.w - overuv.y) / imagecoord.height;

        // Angle between neighbouring rim vertices. Example: 30 segments give 2π / 30, or 12
        // degrees.
        float unitAngle = 2 * Mathf.PI / segements;
        
        //因为一个是三角形需要3个顶点组成，所以把 Mesh 制作为即将绘制的图形的 中心点
        UIVertex pCenter = new UIVertex ();
        pCenter.position = Vector3.zero;
        pCenter.color = color;
        pCenter.uv0 = new Vector2 (xOffset, yOffset);

        // The centre must be added first so that index 0 is always the centre in the triangles
        // below.
        toFill.AddVert (pCenter);

        List < UIVertex > pVerts = new List < UIVertex > ();    //顶点集合
        for (int i = 0; i < segements; i++)
        {
            UIVertex pVert = new UIVertex ();

            //根据 中心点 和 Cos 或 Sin 方法，制作假想三角
            float pVerx = imagecoord.width * Mathf.Cos (unitAngle * i) * 0.5f;
            float pVery = imagecoord.height * Mathf.Sin (unitAngle * i) * 0.5f;

            pVert.position = new Vector3 (pVerx, pVery);
            pVert.color = color;
            pVert.uv0 = new Vector2 (pVerx * uvwidth + xOffset, pVery * uvheight + yOffset);

            //添加顶点
            toFill.AddVert (pVert);

            //将前面添加的顶点，以索引的方式 添加三角形 Mesh 
            if (i == segements - 1)
            {
                // Closing triangle: the last rim vertex (index segements), the centre, then the
                // first rim vertex (index 1).
                toFill.AddTriangle (segements, 0, 1);
            }
            else
            {
                // Rim vertex i sits at index i + 1. Index i + 2 is the rim vertex that the next
                // iteration adds.
                toFill.AddTriangle (i + 1, 0, i + 2);
            }
        }
    }
}
