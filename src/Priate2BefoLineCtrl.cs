/*
 * Builds the row of lamp indicators and switches them on and off; callers pass 0-based indexes,
 * while each Befoline's own index is 1-based.
 */
using System.Collections.Generic;
using UnityEngine;

public class Priate2BefoLineCtrl : LineBefoCtrl
{
    protected List<Befoline> _allLines = new List<Befoline>();

    /// <summary>
    /// Each clone starts with its lamp off, and a Befoline component is added when the template
    /// lacks one, so every entry can be lit later.
    /// </summary>
    public override void CreateLine(int count) {
        for(int i = 0; i < count; i++) {
            GameObject temp = GameObject.Instantiate(_tempLine);
            temp.transform.SetParent(this.transform, false);
            Befoline refBefoLine = temp.GetComponent<Befoline>();
            if (refBefoLine == null) {
                refBefoLine = temp.AddComponent<Befoline>();
            }
            refBefoLine.index = i + 1;
            temp.SetActive(true);
            refBefoLine.lamp.SetActive(false);
            _allLines.Add(refBefoLine);
        }
    }

    public Vector3 GetLightPos(int index) {
        // Out-of-range indexes return the world origin instead of throwing; the slot machine
        // passes the lit count minus one.
        if(index >= _allLines.Count) {
            return Vector3.zero;
        }
        return _allLines[index].lamp.transform.position;
    }


    public void OnLight(int index) {
        if(index >= _allLines.Count) {
            return;
        }
        _allLines[index].lamp.SetActive(true);
    }

    public void OffLight(int index) {
        if (index >= _allLines.Count) {
            return;
        }
        _allLines[index].lamp.SetActive(false);
    }

    public void OffAllLight() {
        for(int i = 0; i < _allLines.Count; i++) {
            _allLines[i].lamp.SetActive(false);
        }
    }
}
