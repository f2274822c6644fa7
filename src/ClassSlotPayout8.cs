/*
 * Static pay table popup: Start scales Content in from zero and hooks the close button, which
 * plays a click sound, scales Content back out and then closes the ClassSlotsPayOutUI window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClassSlotPayout8 : MonoBehaviour
{
    private Transform _content;

    private void Start()
    {
        _content = transform.Find("Content");
        _content.Find("CloseButton").GetComponent<Button>().onClick.AddListener(CloseUI);
        JianBianInterCtrl.JianBianByScale(this._content.gameObject, Vector2.zero, Vector3.one, 0.3f);
    }
    private void CloseUI()
    {
        SingleObject<SoundManager>.instance.PlayPrivateSlotsSound(SoundType.click);
        JianBianInterCtrl.JianBianByScale(this._content.gameObject, Vector2.one, Vector3.zero, 0.3f, () =>
        {
            SingleObject<UIManager>.instance.Close(UIType.ClassSlotsPayOutUI);
        });
    }
}
