/*
 * Runs the settings panel: on Awake it finds its child buttons, wires their click handlers, shows
 * Application.version and scales the panel in over 0.3 seconds. The sound and music toggles read
 * and flip the PlayerPrefs flags, which default to 1 (on), then redraw both ON/OFF indicators from
 * those flags. The FAQ sub-panel and the panel itself close with a 0.3 second scale-out, and the
 * object is only deactivated or the UI closed once that time has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPukerSetUICtrl : MonoBehaviour
{
    Transform _SoundButton;
    Transform _MusicButton;

    GameObject _content;
    GameObject _fqa;
    GameObject _fqaContent;
    void Awake()
    {
        // All child paths are looked up once here, so renaming any of these objects in the scene
        // breaks the panel when it opens.
        _content = transform.Find("Content").gameObject;
        _SoundButton = transform.Find("Content/SoundEffect");
        _MusicButton = transform.Find("Content/Music");

        transform.Find("Content/Fqa").GetComponent<Button>().onClick.AddListener(OnClickFQA);
        transform.Find("Content/FeedBackButton").GetComponent<Button>().onClick.AddListener(OnClickFeedBack);

        transform.Find("Content/CloseButton").GetComponent<Button>().onClick.AddListener(CloseUI);

        _fqa = transform.Find("FqaContent").gameObject;
        _fqaContent = transform.Find("FqaContent/Content").gameObject;
        _fqaContent.transform.Find("CloseButton").GetComponent<Button>().onClick.AddListener(OnClickCloseFqa);

        _SoundButton.GetComponent<Button>().onClick.AddListener(OnClickSoundButton);
        _MusicButton.GetComponent<Button>().onClick.AddListener(OnClickMusicButton);
        transform.Find("Content/Vesrion").GetComponent<Text>().text = Application.version;
        InitUI();
        JianBianInterCtrl.JianBianByScale(_content, Vector3.zero, Vector3.one, 0.3f);
    }

    private void InitUI()
    {

        // A missing key reads as 1, so both options show ON until the player turns them off.
        SetButtonOnOrOff(_SoundButton, PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 1) == 1);
        SetButtonOnOrOff(_MusicButton, PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 1) == 1);
    }

    private void OnClickSoundButton()
    {
        if (PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 1) == 1)
        {
            PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 0);
        }
        else
        {
            PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 1);

        }
        // The click plays after the flag changes, so it follows the new setting.
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        InitUI();
    }
    private void OnClickMusicButton()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        if (PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey,1)==1)
        {
            PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 0);
            // Turning music off stops the running background track at once instead of waiting for
            // a later check.
            SingleObject<SoundManager>.instance.StopAllBackGroundMusic();
        }
        else
        {
            PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 1);
            SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.videopuker_background, true);
        }
        InitUI();
    }

    private void SetButtonOnOrOff(Transform button, bool isOn)
    {
        bool on = true;
        // Exactly one of the OFF and ON children is active for any isOn value.
        button.Find("OFF").gameObject.SetActive(!isOn);
        button.Find("ON").gameObject.SetActive(isOn == on);
    }

    private void OnClickFeedBack()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        SingleObject<SDKManager>.instance.SendEmail();
    }

    private void OnClickFQA()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        _fqa.SetActive(true);
        JianBianInterCtrl.JianBianByScale(_fqaContent, Vector3.zero, Vector3.one, 0.3f);
    }
    private void OnClickCloseFqa()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        JianBianInterCtrl.JianBianByScale(_fqaContent, Vector3.one, Vector3.zero, 0.3f);
        // The delay matches the 0.3 second scale-out, so the FAQ object is hidden only after it
        // has shrunk to zero.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            _fqa.SetActive(false);
        }, 0.3f);

    }

    private void CloseUI()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        JianBianInterCtrl.JianBianByScale(_content, Vector3.one, Vector3.zero, 0.3f);
        // The close request waits for the same 0.3 seconds as the shrink animation, and it closes
        // UIType.BingoTimeSetUI.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            SingleObject<UIManager>.instance.Close(UIType.BingoTimeSetUI);
        }, 0.3f);
    }
}
