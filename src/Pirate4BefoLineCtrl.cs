/*
 * Adds a per-reel ColorBox toggle; indices at or past the line count are ignored.
 */
using UnityEngine;
public class Pirate4BefoLineCtrl : Priate2BefoLineCtrl
{
    public void ColorBox(int index, bool isShow)
    {
        if (index >= _allLines.Count)
        {
            return;
        }
        _allLines[index].transform.Find("ColorBox").gameObject.SetActive(isShow);
    }
}
