/*
 * Instantiates the template line count times under this object and toggles YellowBox or ColorBox
 * highlights on one line. Indices at or past the created count are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
public class Priate3BefoLineCtrl : LineBefoCtrl
{
    private List<Transform> m_AllLines = new List<Transform>();
    public override void CreateLine(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each call appends, so calling CreateLine twice doubles the list.
            var temp = GameObject.Instantiate(_tempLine);
            temp.SetActive(true);
            temp.transform.SetParent(transform, false);
            m_AllLines.Add(temp.transform);
        }
    }

    public void YellowBox(int index, bool isShow)
    {
        if (index >= m_AllLines.Count)
        {
            return;
        }
        m_AllLines[index].Find("YellowBox").gameObject.SetActive(isShow);
    }
    public void ColorBox(int index, bool isShow)
    {
        if (index >= m_AllLines.Count)
        {
            return;
        }
        m_AllLines[index].Find("ColorBox").gameObject.SetActive(isShow);
    } 
}
