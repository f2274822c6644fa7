/*
 * Turns a Text into a typewriter effect: Start stores the text set on the component and blanks it,
 * and after waitTime seconds a typing sound plays and TextPrint.TextLerp reveals the stored string
 * over useTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrintTouristGuideText : MonoBehaviour
{
    public float useTime = 2.0f;
    public string soundType = string.Empty;
    public float waitTime = 0.5f;
    private Text _tipText;
    private string tempString = string.Empty;

    private void Start()
    {
        _tipText = GetComponent<Text>();
        tempString = _tipText.text;
        _tipText.text = string.Empty;
        SingleObject<SchudleManger>.instance.Schudle(StartPrintText, waitTime);
    }

    private void StartPrintText()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.typeWriter);
        TextPrint.TextLerp(_tipText.gameObject, tempString, useTime);
    }
}
