/*
 * Shows a win banner with a counting-up amount and then closes itself. ShowWinTip opens the UI,
 * and its load callback stores the tip index, the amount and the finish callback on the new
 * instance. Start waits 0.5 s, reveals the child named after the index along with the light and
 * rotations, and counts the text from 0 to the amount over 1 s. After 3 more seconds, CloseUI
 * plays the show animation in reverse, and 0.7 s later it runs the stored callback and closes the
 * UI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 视频扑克显示赢取文字的UI控制
/// </summary>
public class VideoPukerWinTipUICtrl : MonoBehaviour {



    UnityEngine.Events.UnityAction _finishCallBack;

    Animation _showAnimaion;

    Text _winText;

    GameObject _light;

    /// <summary>
    /// Default amount, overwritten by ShowWinTip's open callback.
    /// </summary>
    int _nowWInCount = 10000;

    /// <summary>
    /// Also the name of the child under Content that gets revealed; it chooses the sound as well (1
    /// big, 2 mega, 3 super win), and any other value plays no sound.
    /// </summary>
    int _nowTipIndex = 1;

	void Start () {
        _showAnimaion = transform.Find("Content").GetComponent<Animation>();
        _winText = transform.Find("Content/WinText").GetComponent<Text>();
        _winText.text = "0";

        _light = transform.Find("Content/Light").gameObject;

        SingleObject<SchudleManger>.instance.Schudle(OnAimationPlayFinish, 0.5f);

    }

    /// <summary>
    /// 当动画播放完成的时候
    /// </summary>
    void OnAimationPlayFinish()
    {
        PlayWinSound();

        GameObject temp = transform.Find("Content/" + _nowTipIndex).gameObject;
        temp.SetActive(true);
        _light.SetActive(true);

        RotationBack[] rotations = GetComponentsInChildren<RotationBack>();
        for (int i = 0; i < rotations.Length; i++)
        {
            rotations[i].enabled = true;
        }

        // Counts the shown text up from 0 over 1 s, formatting each step with Format.
        TextNumberLerp.TextLerp(_winText.gameObject, 0, _nowWInCount, 1.0f, Format);

        SingleObject<SchudleManger>.instance.Schudle(CloseUI, 3.0f);
    }


    void PlayWinSound()
    {

        if (_nowTipIndex == 1)
        {
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.big_win);
        }

        if (_nowTipIndex == 2)
        {
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.mega_win);
        }

        if (_nowTipIndex == 3)
        {
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.super_win);
        }

    }

    void CloseUI()
    {
        // Plays the show animation backwards; the close waits 0.7 s so that animation can run
        // first.
        AnimationExtent.ReserverPlay(_showAnimaion, string.Empty);

        SingleObject<SchudleManger>.instance.Schudle(() =>
        {

            if (_finishCallBack != null)
            {
                _finishCallBack();
            }

            SingleObject<UIManager>.instance.Close(UIType.VideoPukerWinTip);

        }, 0.7f);
    }

    string Format(float number)
    {
        // Drops the fraction of the lerped value before formatting it with commas.
        return PlayerGlobalData.GetMonoyString((int)number, ',', 3);
    }


    /// <summary>
    /// 显示赢得文字
    /// </summary>
    /// <param name="index">1：大赢，2：超赢，3：超级赢</param>
    public static void ShowWinTip(int index,int winCount, UnityEngine.Events.UnityAction callback = null )
    {

        // Runs when the UI object is created, copying the arguments onto that instance's fields
        // for Start to use.
        UnityEngine.Events.UnityAction<GameObject> on = (GameObject obj) =>
        {
            VideoPukerWinTipUICtrl ctrl = obj.GetComponent<VideoPukerWinTipUICtrl>();
            ctrl._finishCallBack = callback;
            ctrl._nowTipIndex = index;
            ctrl._nowWInCount = winCount;
        };

        SingleObject<UIManager>.instance.OpenUI(UIType.VideoPukerWinTip, null, on, null);

    }



}
