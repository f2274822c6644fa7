/*
 * Adds a big-win countdown tip to the tool UI. Showing it slides the FreeTip panel onto the
 * BigWinTip anchor, updates rewrite its text, and hiding slides the panel back and then
 * deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pirate4ToolUICtrl : ToolUiCtrl{
    private Text _bigWinTipText;
    private GameObject _bigWinTimeTip;
    private Vector3 _BigTipWinOldPos = Vector3.zero;
    private bool _bigTipWinOldPosSaved = false;

    protected override void MyAwake() {
        base.MyAwake();
        _bigWinTimeTip = this.transform.Find("BigWinTip").gameObject;
    }

    public void ShowBigWinTimeTip(float times) {
        _bigWinTimeTip.SetActive(true);
        _bigWinTipText = _bigWinTimeTip.transform.Find("FreeTip/Text").GetComponent<Text>();
        // Times are formatted with one decimal, so 7 becomes "big win 7.0 s".
        _bigWinTipText.text = "big win " + times.ToString("f1")+" s";
        var freeTip = _bigWinTimeTip.transform.Find("FreeTip").gameObject;
        // The resting position is captured only on the first show, so a repeat show during a slide
        // does not record a moved position as home.
        if (!_bigTipWinOldPosSaved) {
            _BigTipWinOldPos = freeTip.transform.position;
            _bigTipWinOldPosSaved = true;
        }
        iTween.LinerMoveTo(freeTip, _bigWinTimeTip.transform.position, 0.5f);
    }

    public void UpdateBigWinTimeTipText(float times) {
        // ShowBigWinTimeTip must have run first, because that is where the text component is
        // looked up.
        _bigWinTipText.text = "big win " + times.ToString("f1") + " s";
    }

    public void HiddenBigWinTimeTip() {
        var freeTip = _bigWinTimeTip.transform.Find("FreeTip").gameObject;
        iTween.LinerMoveTo(freeTip, _BigTipWinOldPos, 0.5f);
        // Deactivation is scheduled after the same 0.5 seconds as the slide, so the panel stays
        // visible while it moves back.
        SingleObject<SchudleManger>.instance.Schudle(() => {
            _bigWinTimeTip.SetActive(false);
        }, 0.5f);
    }
}
